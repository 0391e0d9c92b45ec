/*
 * Draws a full-screen loading overlay in OnGUI while the static loading_screen_active is set. Only
 * set_loading_texture("load_scenery") sets it. Static percent and text give progress and the
 * status line.
 */
using UnityEngine;

public class preloader_script : MonoBehaviour {
	public Texture2D loading_texture,
					 progress_plane_1,
					 progress_plane_2,
					 progress_plane_3;
					 
	public static string text = "meeeep";
	public static int loading_texture_num = 1;
	public static bool loading_screen_active;
	public static float percent = 1;

	void Start () {
	
	}
	public static void set_loading_texture (string what_to_load)
	{
		if (what_to_load == "load_scenery") loading_screen_active = true;
	}
	
	void OnGUI () {
		if (loading_screen_active)
		{
			// Clamps percent into the range 0 to 1.
			percent = Mathf.Max(percent, 0);
			percent = Mathf.Min(percent, 1);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), loading_texture);
			
			float start_pos = Screen.width*0.25f;	
			float end_pos = Screen.width*0.6770833f;
			
			// Planes 1 and 3 move from end_pos toward start_pos as percent rises, and plane 2
			// moves the other way. At width 1920 and percent 0.25, plane 1 sits at 480 + 820 ×
			// 0.75 = 1095. Other values draw no plane.
			if (loading_texture_num == 1)
				GUI.DrawTexture(new Rect((int)start_pos+((end_pos - start_pos)*(1-percent)), Screen.height*0.46166667f, 25, 13), progress_plane_1);
			else if (loading_texture_num == 2) GUI.DrawTexture(new Rect((int)start_pos+((end_pos - start_pos)*percent), Screen.height*0.46166667f, 25, 13), progress_plane_2);
			else if (loading_texture_num == 3) GUI.DrawTexture(new Rect((int)start_pos+((end_pos - start_pos)*(1-percent)), Screen.height*0.46166667f, 25, 13), progress_plane_3);
				
			GUI.Label(new Rect(0, Screen.height-20, Screen.width, 20), text);
		}
	}

}
