/*
 * Draws the title image over the whole screen from OnGUI and, in its first call, asks Unity to load
 * the 2nd_load_assets scene. Start sets the game's culture to the invariant one, so that numbers are
 * written and read with a dot on every device, as the world data holds them.
 */
using UnityEngine;

public class startup_first_screen : MonoBehaviour {
	public Texture2D title_loading_screen;
	public Texture2D wait_screen;
	public GUISkin main_menu_skin_hidden;
	public Texture2D download_ask_screen;
	bool level_requested = false;
	
	// Use this for initialization
	void Start ()
	{
		System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnGUI()
	{
		// Show first image
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), title_loading_screen);
		
		if (!level_requested) {
			level_requested = true;
			Application.LoadLevel("2nd_load_assets");
		}
	}
}
