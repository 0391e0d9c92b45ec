/*
 * Draws a strip of immediate-mode GUI along the bottom of the screen each frame using the assigned
 * skin. It holds an autopilot toggle whose value persists in state, a fixed "045" label, and minus
 * and plus buttons on either side of it.
 */
using UnityEngine;

public class test_skin : MonoBehaviour {

	public GUISkin skin_test;
	bool state;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnGUI(){
		GUI.skin=skin_test;

		state=GUI.Toggle (new Rect(0,Screen.height-Screen.height*0.1f,Screen.width*0.18f,Screen.height*0.1f) , state ,"autopilot");


		float label_width=0.08f;
		GUI.Label (new Rect (Screen.width*0.5f-Screen.width*(label_width/2),Screen.height-Screen.height*0.1f,Screen.width*label_width,Screen.height*0.1f),"045");

		float center_between_buttons=Screen.width*0.49f-Screen.width*(label_width/2);

		// On a 1000-pixel-wide screen the label spans 460 to 540 and center_between_buttons is
		// 450, so the minus button covers 350 to 450 and the plus button covers 550 to 650.
		float minus_button=center_between_buttons-(Screen.width*0.1f);

		if (GUI.Button (new Rect (minus_button,Screen.height-Screen.height*0.1f,Screen.width*0.1f,Screen.height*0.1f),"-")) {
		}

		float plus_button=center_between_buttons+(Screen.width*0.1f);

		if(GUI.Button (new Rect (plus_button,Screen.height-Screen.height*0.1f,Screen.width*0.1f,Screen.height*0.1f),"+")){

		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
