/*
 * Draws the title image over the whole screen from OnGUI and, in the same call, asks Unity to load
 * the 2nd_load_assets scene.
 */
using UnityEngine;

public class startup_first_screen : MonoBehaviour {
	public Texture2D title_loading_screen;
	public Texture2D wait_screen;
	public GUISkin main_menu_skin_hidden;
	public Texture2D download_ask_screen;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnGUI()
	{
		// Show first image
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), title_loading_screen);
		
		Application.LoadLevel("2nd_load_assets");
	}
}
