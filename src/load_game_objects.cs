/*
 * Runs the startup screen as a small state machine on one counter that OnGUI reads on every GUI
 * pass; the restore callback sets it to 4 or -1, and a two-second coroutine sets it to 1.
 */
using UnityEngine;
using System.Collections;

public class load_game_objects : MonoBehaviour {

		public Texture2D title_loading_screen;
		public Texture2D error_screen;
		public bool debug;
		/// <summary>
		/// Starts at 4, so the first OnGUI pass already loads main_menu.
		/// </summary>
		int INIT_COUNTER = 4;
		
		
		void Start() {

				
				Screen.sleepTimeout = SleepTimeout.NeverSleep;


				if(debug){
					GameObject.Find("menu_settings").GetComponent<settings_global>().Accelerometer = false;
				}else{
					GameObject.Find("menu_settings").GetComponent<settings_global>().Accelerometer = true;
				}
		}

		
		IEnumerator wait_a_bit() {
				yield return new WaitForSeconds(2.0f);
				INIT_COUNTER = 1;
		}	
		
		
		void onTransactionsRestored(bool success) {
				
				//was successful ?
				if(success){
						//go ahead with main load
						INIT_COUNTER = 4;
						
				}else{
						INIT_COUNTER = -1;
				}
				
								
		}	
		
		
		void OnGUI() {
				
		
				if(INIT_COUNTER == 1){
					INIT_COUNTER = 2;
				
				//NEXT LOAD
				}else if(INIT_COUNTER == 4){
					
					Application.LoadLevel("main_menu");
					// Moving to 5 keeps later passes from loading the scene again.
					INIT_COUNTER = 5;
				}
				

		
				//error mode ?
				if(INIT_COUNTER == -1){
						GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), error_screen);

						// The button has an empty label and covers the whole screen over the error
						// image, so any tap quits.
						if (GUI.Button(new Rect(0,0,Screen.width,Screen.height), string.Empty)){
								
								Application.Quit();
						}


				}else{
						GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), title_loading_screen);
				}
				
		}
}
