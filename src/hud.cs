/*
 * Draws the in-flight interface with Unity's immediate-mode GUI and turns taps into changes to
 * shared simulation state, menus and saved data. OnGUI draws one screen per call, in this order of
 * priority: a full-screen wait image, the crash screen, the landing result screen, the flight HUD,
 * the cabin interior view, or a pause submenu chosen by menu_page. Button handlers change static
 * fields in common_vars (gears, seatbelts, autopilot, interior view, simulation_active) and fields
 * on other components of the same GameObject. Coroutines play the gear animation, capture a
 * screenshot and load save slots, and each clears its own flag (GEAR_ANIM_IN_PROGRESS,
 * please_wait_screen_active) or changes the page when it finishes. Update moves the ILS pins every
 * frame from the aircraft's position relative to the approach line, using transforms that Start
 * caches first.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Runtime.InteropServices;
using System.Linq;
using System.IO;

/// <summary>
/// Expects atc_controller, SACMobileSharp, weather, tiles_controller, LoadSaveGame and gameplay
/// components on the same GameObject, fetched with GetComponent when needed, plus scene objects
/// looked up by name with GameObject.Find.
/// </summary>
public class hud : MonoBehaviour
{
    /// <summary>
    /// Throttle value from the vertical slider, ranging from 0 at the bottom to the aircraft's
    /// current MaxSpeed at the top; Start seeds it from the settings object, and a value of exactly
    /// 0 while on the ground switches to the brake skin.
    /// </summary>
    public float speed_slider;

    public GUISkin skin_current_speed;
    /// <summary>
    /// Divisor of the screen width in set_font_size; for example, a 1150 pixel wide screen gives
    /// 1150 / 57.5 = 20 point text.
    /// </summary>
    public float ratio = 57.5f;
    /// <summary>
    /// Chosen instead of skin_throttle only while speed_slider is 0 and ALTITUDE_RAW is 0.
    /// </summary>
    public GUISkin skin_throttle;
    public GUISkin skin_throttle_brake;
    public GUISkin skin_autopilot_off;
    public GUISkin skin_autopilot_on;
    public GUISkin skin_only_text;
    public GUISkin skin_only_black_text;
    public GUISkin skin_only_text_debug;
    public GUISkin skin_heading_autopilot_off;
    public GUISkin skin_heading_autopilot_on;
    public GUISkin skin_altitude_autopilot_off;
    public GUISkin skin_altitude_autopilot_on;
    /// <summary>
    /// Used by the full-screen menu pages, where the buttons act as hit areas laid over a
    /// background texture that already shows the labels.
    /// </summary>
    public GUISkin skin_hide_buttons;
    public GUISkin skin_show_buttons;
    public GUISkin skin_atc_text;
    public GUISkin skin_pink_box;
    public GUISkin skin_pink_box_align_middle;
    public GUISkin skin_red_box;
    public GUISkin skin_speed_needle;
    public GUISkin skin_gears_up;
    public GUISkin skin_new_orange;
    public GUISkin skin_gears_middle;
    public GUISkin skin_new_white;
    public GUISkin skin_gears_down;
    public GUISkin skin_new_green;
    public GUISkin skin_new_interior_blue;
    public GUISkin skin_new_interior_red;
    public GUISkin skin_seatbelts_on;
    public GUISkin skin_seatbelts_off;
    public GUISkin skin_seatbelts_on_fa_alert;
    public GUISkin skin_seatbelts_off_fa_alert;
    public GUISkin skin_new_seatbelts_on;
    public GUISkin skin_new_seatbelts_off;
    public GUISkin skin_new_black;
    
    public Font my_font;
    
    public Texture2D menu_background;
    
    public Texture2D pause_menu_screen;
    
    public Texture2D saved_game_menu_screen;
    public Texture2D saved_game_error_menu_screen;
    public Texture2D save_game_slot_menu_screen;
    
    public Texture2D calibrate_screen;
    
    public Texture2D please_wait_screen;
    
    public Texture2D crashed_screen;
    
    public Texture2D result_screen;
    
    public Texture2D interior_background_screen;
    public Texture2D interior_seats_screen;
    public Texture2D arrow_right_texture;
    public Texture2D arrow_left_texture;
    public Texture2D plane_button;
    public Texture2D fa_button;
    public Texture2D no_icon;
    public Texture2D pengar_icon;
    public Texture2D headset_icon;
    public Texture2D user_icon;
    
    public Texture2D selection_ring_icon;
    /// <summary>
    /// Top-left corner of the 128 by 128 ring in the 960 by 600 layout. Offsets of -48 for a
    /// 32-wide toilet icon and -32 for a 64-wide passenger icon both put the ring's centre (plus
    /// 64) over the icon's centre (plus 16 or plus 32).
    /// </summary>
    Vector2 selection_ring_position;
    bool selection_ring_active;
    /// <summary>
    /// At most one of selection_ring_request and selection_ring_toilet is non-null: selecting
    /// either kind of target sets the other to null.
    /// </summary>
    PassangerRequest selection_ring_request;
    ToiletObject selection_ring_toilet;

    public GUISkin skin_flight_attendant_button;

    /// <summary>
    /// Chooses what OnGUI draws. It holds one of the page codes below; OnGUI compares them with ==,
    /// so every code must stay distinct.
    /// </summary>
    public int menu_page;
    int MENU_PAUSE = 1;
    
    int SAVED_GAME_MENU = 2;
    
    int SAVE_GAME_SLOT_MENU = 3;
    int SAVED_ERROR_GAME_MENU = 4;
    int CALIBRATE_MENU = 5;
    int INTERIOR_MENU = 6;
    int MAP_MENU = 7;
    /// <summary>
    /// FLIGHT_HUD is 0, so a fresh component starts on the HUD page.
    /// </summary>
    int FLIGHT_HUD = 0;
    /// <summary>
    /// Gear states in common_vars.gears_state cycle DOWN (0) to TO_UP (2) to UP (1) to TO_DOWN (3)
    /// and back to DOWN; the two TO_ states last only while play_landing_gear_animation runs.
    /// </summary>
    int GEAR_STATE_UP = 1;
    int GEAR_STATE_TO_UP = 2;
    int GEAR_STATE_TO_DOWN = 3;
    int GEAR_STATE_DOWN = 0;
    /// <summary>
    /// True from the gear tap until the animation coroutine ends. While it is set the gear button
    /// reads WAIT, and taps do nothing because gears_state is neither UP nor DOWN.
    /// </summary>
    bool GEAR_ANIM_IN_PROGRESS = false;

    /// <summary>
    /// Start replaces any value assigned in the inspector with a freshly added AudioSource, so the
    /// seatbelt chime and gear sounds each have their own source and never cut each other off.
    /// </summary>
    public AudioSource cockpit_signal_audio_source;
    AudioSource cockpit_gears_audio_source;

    public GameObject ils_heading_pin_go;
    public GameObject ils_altitude_go;
    Transform ils_altitude_pin_transform;
    Transform ils_heading_pin_transform;

    Transform ils_marker;
    Transform camera_transform;
    public GameObject ils_hud_marker_object;

    /// <summary>
    /// Signed heading difference in the range -180 to 180 between the landing point and the
    /// aircraft; Update rolls the heading pin by this amount.
    /// </summary>
    float final_z_rotation;

    /// <summary>
    /// Sideways offset of the heading pin in its local space, clamped to plus or minus 0.55 and
    /// negated when the aircraft is on the left of the approach line.
    /// </summary>
    float length_to_line;

    /// <summary>
    /// Picks one of two layouts. False means pixel sizes scaled by common_vars.USER_HUD_SCALE; true
    /// means rectangles sized as fractions of the screen, with text buttons.
    /// </summary>
    bool HUD_NEW_STYLE = true;

    /// <summary>
    /// While true, OnGUI draws only please_wait_screen and returns. It is set before loading save
    /// slots and before leaving the scene; load_saved_games clears it when it finishes.
    /// </summary>
    bool please_wait_screen_active;

    /// <summary>
    /// Recomputed each HUD pass: the slider starts a quarter of the way down the screen and is half
    /// the screen height long.
    /// </summary>
    int speed_slider_start_y;
    int speed_slider_length;

    /// <summary>
    /// Settings flag that also enables the seatbelt and cabin buttons outside career flights.
    /// </summary>
    bool interior_gameplane;

    /// <summary>
    /// Eight save slots. Index i matches the PlayerPrefs key "save_game_i" and the file
    /// save_game_screenshot_i.png; a null entry draws as "Empty".
    /// </summary>
    JSONObject[] loaded_game_slots = new JSONObject[8];
    public Texture2D[] saved_game_textures = new Texture2D[8];
    atc_controller atc_component;
    
    /// <summary>
    /// Counts the flight attendants in common_vars.flight_attendants whose busy flag is false.
    /// Start calls it, and so does each change of the interior screen index.
    /// </summary>
    public void set_food_drink_button_icon ()
    {
	    int avalible_staff = 0;
	    
	    foreach (KeyValuePair<string, FlightAttendant> entry in common_vars.flight_attendants) {
		    if (!entry.Value.busy) {
			    avalible_staff += 1;
		    }
	    }
    }

    void Start()
    {
        // Cached once because flight_hud reads the ATC state on every GUI pass.
        atc_component = gameObject.GetComponent<atc_controller>();

        selection_ring_active = false;
        selection_ring_request = null;
        selection_ring_toilet = null;

        please_wait_screen_active = false;

        // Cached pin and camera transforms that Update uses each frame. The ILS objects and the
        // object named "plane_camera" must exist, or these lines throw.
        ils_heading_pin_transform = ils_heading_pin_go.transform;
        ils_altitude_pin_transform = ils_altitude_go.transform;
        camera_transform = GameObject.Find("plane_camera").GetComponent<Transform>();

        // Player settings come from the persistent object named "menu_settings"; the throttle, the
        // HUD style and cabin gameplay are all fixed for the rest of the scene.
        speed_slider = GameObject.Find("menu_settings").GetComponent<settings_global>().SPEED_SLIDER;
        HUD_NEW_STYLE = GameObject.Find("menu_settings").GetComponent<settings_global>().USER_NEW_HUD_STYLE;
        interior_gameplane = GameObject.Find("menu_settings").GetComponent<settings_global>().INTERIOR_GAMEPLAY;

        // Added at runtime, so no AudioSource has to be set up in the scene for the gear and
        // signal sounds.
        cockpit_gears_audio_source = this.gameObject.AddComponent<AudioSource>();
        cockpit_signal_audio_source = this.gameObject.AddComponent<AudioSource>();

        // These run after the transforms are cached: ILS visibility is matched to the current
        // view, and the gear meshes are snapped to the stored gear state without animating.
        change_ils_state();
        set_landing_gear_from_state();
        set_food_drink_button_icon();
        
        // Text size for skin_only_text: 11 by default, 14 at a HUD scale of exactly 1.25 and 18 at
        // exactly 1.5. Any other scale keeps 11, because the checks use exact float equality.
        skin_only_text.box.fontSize = 11;
        if (common_vars.USER_HUD_SCALE == 1.25f)
        {
	        skin_only_text.box.fontSize = 14;    
        }
        if (common_vars.USER_HUD_SCALE == 1.5f)
        {
	        skin_only_text.box.fontSize = 18;    
        }
    }

    void OnDestroy() {
        // Stops only the coroutines started on this component (gear animation, screenshot, slot
        // loading, camera reset), so none of them keeps running against objects that are being
        // destroyed.
        this.StopAllCoroutines();
    }

    void draw_pause_menu()
    {

        // Four invisible buttons over pause_menu_screen, placed as fractions of the screen, from
        // top to bottom: resume, save, calibrate and quit to the main menu.
        GUI.skin = skin_hide_buttons;

        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), pause_menu_screen);
                
        var temp_button = GUI.Button(new Rect((Screen.width * 0.38541666f), (Screen.height *0.25f), (Screen.width *0.23333333f), (Screen.height *0.07666667f)), "");
        // Resume restarts the simulation and restores the ILS renderers. The return skips the
        // other buttons for the rest of this pass.
        if (temp_button == true) {
	        menu_page = FLIGHT_HUD;
	        common_vars.simulation_active = true;
	        change_ils_state();
	        return;
        }
        
        temp_button = GUI.Button(new Rect((Screen.width *0.38541666f), (Screen.height *0.355f), (Screen.width *0.23333333f), (Screen.height *0.07666667f)), "");
        // In free flight, the wait screen covers the slot page until load_saved_games has read all
        // eight slots. In a career flight, the career is written straight away and the
        // confirmation page is shown instead.
        if (temp_button)
        {
	        if(!common_vars.ONGOING_CAREER_FLIGHT) {
			please_wait_screen_active = true;
		        this.StartCoroutine(this.load_saved_games());
	            menu_page = SAVE_GAME_SLOT_MENU;
	        }
	        else {
	            save_career("flying");
	            menu_page = SAVED_GAME_MENU;
	        }
        }
        
        temp_button = GUI.Button(new Rect((Screen.width * 0.34895834f), (Screen.height *0.46333334f), (Screen.width *0.3125f), (Screen.height *0.07666667f)), "");
        if (temp_button == true) {
	        menu_page = CALIBRATE_MENU;
        }
        
        // Quit saves a career in progress while current_career_aircraft_index is still valid;
        // save_career only updates the plane entry when the index is not -1. The index is reset to
        // -1 only after that.
        temp_button = GUI.Button(new Rect((Screen.width *0.38541666f), (Screen.height *0.6716667f), (Screen.width *0.23333333f), (Screen.height *0.07666667f)), "");
        if (temp_button)
        {
	        if(common_vars.ONGOING_CAREER_FLIGHT)
	        {
	            save_career("flying");
	        }
	        common_vars.simulation_active = false;
	        
	        // Drawn during this same GUI pass, and the flag keeps OnGUI drawing only the wait
	        // screen until the level load replaces the scene.
	        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), please_wait_screen);
	        
	        please_wait_screen_active = true;
	        // Stops the weather and tile coroutines before the scene is unloaded.
	        gameObject.GetComponent<weather>().StopAllCoroutines();
	        gameObject.GetComponent<tiles_controller>().StopAllCoroutines();
	        
	        common_vars.current_career_aircraft_index = -1;
	        Application.LoadLevel("main_menu");
        }
    }

    void draw_calibrate_menu()
    {
        GUI.skin = skin_hide_buttons;
        
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), calibrate_screen);
        
        // Tapping anywhere on the screen stores the current device orientation as the rest
        // position.
        var temp_button = GUI.Button(new Rect(0, 0, Screen.width, Screen.height), "");
        if (temp_button == true) {

        	// The rotation carries Vector3.back onto the accelerometer reading, and its inverse
        	// undoes the angle at which the device is held. A device lying flat and face up reads
        	// about (0, 0, -1), which equals back, so the stored matrix is close to the identity.
        	Quaternion rot = Quaternion.FromToRotation(Vector3.back, Input.acceleration);
        	Matrix4x4 mtx = Matrix4x4.TRS(Vector3.zero, rot, Vector3.one);
        	
	        // Stored both in the persistent settings object and in common_vars, so the current
	        // flight and later scenes see the same calibration.
	        GameObject.Find("menu_settings").GetComponent<settings_global>().device_rest_position = mtx.inverse;
	        common_vars.device_rested_position = mtx.inverse;

	        menu_page = MENU_PAUSE;
        }
        
    }

    /// <summary>
    /// Lays the terrain's first four splat textures out in a 2 by 2 grid on a 512 pixel texture,
    /// encodes it as PNG and writes it to disk. It then returns to the pause page, so it runs once
    /// per visit.
    /// </summary>
    void draw_map_menu()
    {
        Terrain terrainScript = GameObject.Find("terrain_new2").GetComponent<Terrain>();
	    
        Texture2D tex = new Texture2D(512, 512);
        
        int current_prototype = 0;
        // Because the inner loop walks y, prototype 0 goes to (0,0), 1 to (0,256), 2 to (256,0)
        // and 3 to (256,256). The terrain needs at least four prototypes, each readable and at
        // least 256 pixels square.
        for(int textures_x = 0; textures_x < 2; textures_x++) {
	        for(int textures_y = 0; textures_y < 2; textures_y++) {
		        int xbase = textures_x*(256);
	            int ybase = textures_y*(256);
	            
	            SplatPrototype prototype = terrainScript.terrainData.splatPrototypes[current_prototype];
	            
	            Color[] texture_pixels = prototype.texture.GetPixels(0,0,256,256);
	            tex.SetPixels(xbase, ybase, 256, 256, texture_pixels);
		        current_prototype += 1;
	        }
        }

        File.WriteAllBytes ("C:\\temp.png", tex.EncodeToPNG ());
        menu_page = MENU_PAUSE;
    }

    void draw_saved_game_menu()
    {
        GUI.skin = skin_hide_buttons;
        
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), saved_game_menu_screen);


        // Tapping anywhere returns to the pause page.
        var temp_button = GUI.Button(new Rect(0, 0, Screen.width, Screen.height), "");
        if (temp_button == true)
        {
            menu_page = MENU_PAUSE;
        }
    }

    void draw_saved_game_error_menu()
    {
        GUI.skin = skin_hide_buttons;

        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), saved_game_error_menu_screen);

        // Tapping anywhere returns to the pause page.
        var temp_button = GUI.Button(new Rect(0, 0, Screen.width, Screen.height), "");
        if (temp_button == true)
        {
            menu_page = MENU_PAUSE;
        }
    }

    IEnumerator load_saved_games()
    {
        // Slots are rebuilt from scratch each time, so a slot deleted since the last visit shows
        // as empty.
        loaded_game_slots = new JSONObject[8];

        for (int i = 0; i < 8; i++)
        {
            loaded_game_slots[i] = null;
            saved_game_textures[i] = null;

            // Only slots that have a PlayerPrefs entry are parsed; the others stay null, and so do
            // their textures.
            if (PlayerPrefs.HasKey("save_game_" + i.ToString()))
            {
                string json_game_text = PlayerPrefs.GetString("save_game_" + i.ToString());
                loaded_game_slots[i] = new JSONObject(json_game_text);

                loaded_game_slots[i].GetField("DEPARTURE_AIRPORT_NAME");

                string filePath = Application.persistentDataPath + "/save_game_screenshot_" + i.ToString() + ".png";

                // The screenshot is optional. A slot with JSON but no image file draws text only.
                if (System.IO.File.Exists(filePath))
                {
                    // Reads the local PNG through a file URL and waits for the request; the
                    // texture is copied out before Dispose.
                    WWW www = new WWW("file:///" + filePath);
                    yield return www;
                    saved_game_textures[i] = www.texture;
                    www.Dispose();
                }
            }

			// Yields once per slot so that the wait screen keeps drawing while the slots load.
			yield return new WaitForEndOfFrame();
        }

        // Clearing the flag reveals draw_save_slot_game_menu, which the pause menu has already
        // selected.
        please_wait_screen_active = false;
        yield return new WaitForEndOfFrame();
    }

    IEnumerator save_screenshot()
    {
        // Waits for the end of the frame so that ReadPixels copies the fully rendered frame, with
        // the HUD still drawn, before the pause menu replaces it.
        yield return new WaitForEndOfFrame();
        
        string temp_image_location = Application.persistentDataPath + "/temp_screenshot.png";
        
        // The old file is deleted first, so a failed capture leaves no image from an earlier pause
        // behind.
        if (System.IO.File.Exists(temp_image_location))
        {
	        System.IO.File.Delete(temp_image_location);
        }
        
        Texture2D tex = new Texture2D(Screen.width, Screen.height);
		try {
			// Any exception from reading the pixels sets tex to null, and the write below is then
			// skipped.
			tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
	        tex.Apply();
		} catch {
			tex = null;
		};

        // The PNG encoding and file write happen one frame after the capture.
        yield return 0;
		
		try {
	        if (tex != null) {
		        // Failures while writing are swallowed, and the pause still happens below. The
		        // texture is destroyed after a successful write.
		        File.WriteAllBytes (temp_image_location, tex.EncodeToPNG ());
				UnityEngine.Object.DestroyObject (tex);
	        }
		} catch {
		}
		
		yield return new WaitForFixedUpdate();
				        
        // The simulation stops and the pause page opens only after the capture, so the saved image
        // shows the flight and not the menu.
        common_vars.simulation_active = false;
        
        menu_page = MENU_PAUSE;
    }
    

    void draw_save_slot_game_menu()
    {
        GUI.skin = skin_hide_buttons;

        // set_font_size must follow the skin assignment, because it changes whichever skin is
        // current.
        this.set_font_size();

        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), save_game_slot_menu_screen);

        // The first loop draws slot contents. Slots 0 to 3 fill the left column and slots 4 to 7
        // the right column, shifted half a screen to the right. rows_column is the row from 0 to
        // 3, with rows 0.175 of the height apart; for example, slot 5 puts its thumbnail at 0.586
        // of the width and 0.375 of the height.
        for (int i = 0; i < 8; i++) {
            float col_offset = .0f;
            
            int rows_column = 1;
            if (i >= 0 && i < 4) {
                rows_column = i;
            }
            
            if (i > 3) {
                col_offset = 0.50f;
                if (i >= 4 && i < 9) {
                    rows_column = i-4;
                }
            }
            
            if (loaded_game_slots[i] != null) {
                if (saved_game_textures[i] != null) {
                    GUI.DrawTexture(new Rect(Screen.width * (0.086f + col_offset), Screen.height * (0.2f + (0.175f * rows_column)), Screen.width *  0.1125f, Screen.height * 0.123f), saved_game_textures[i]);
                }

                // The departure name, the word "To" and the destination name are stacked in three
                // boxes, with any double quotes stripped from the fields' text form.
                GUI.Box(new Rect(Screen.width * (0.20f + col_offset), Screen.height * (0.18f + 0.175f * rows_column), Screen.width *  0.22f, Screen.height * 0.05f), loaded_game_slots[i]["DEPARTURE_AIRPORT_NAME"].ToString().Replace("\"", string.Empty));
                GUI.Box(new Rect(Screen.width * (0.20f + col_offset), Screen.height * (0.23f + 0.175f * rows_column), Screen.width *  0.22f, Screen.height * 0.05f), "To");
                GUI.Box(new Rect(Screen.width * (0.20f + col_offset), Screen.height * (0.28f + 0.175f * rows_column), Screen.width *  0.22f, Screen.height * 0.05f), loaded_game_slots[i]["DESTINATION_AIRPORT_NAME"].ToString().Replace("\"", string.Empty));
            } else
            {
                GUI.Box(new Rect(Screen.width * (0.083f + col_offset), Screen.height * (0.22f + 0.175f * rows_column), Screen.width *  0.35f, Screen.height * 0.05f), "Empty");
            }
        }

        // The second loop lays transparent tap areas over the slots using a separate mapping. Slot
        // 0 is row 1, slots 1 to 3 are rows 2 to 4, slots 4 to 7 are rows 1 to 4, and y is 0.18
        // times the row. For example, slot 2 gets a tap area at x 0.083 and y 0.54 of the screen.
        for (int i = 0; i < 8; i++) {
            float col_offset = .083f;
            
            int rows_column = 1;
            if (i >= 1 && i < 4) {
                rows_column = (i+1);
            }
            
            if (i > 3) {
                col_offset = 0.58f;
                if (i >= 4 && i < 9) {
                    rows_column = i-3;
                }
            }

            var temp_button = GUI.Button(new Rect(Screen.width * col_offset, Screen.height * (0.18f*(rows_column)), Screen.width *  0.35f, Screen.height * 0.15f), "");
            if (temp_button == true)
            {
                try
                {
                    // Writes into slot i through LoadSaveGame. Any exception sends the player to
                    // the error page instead of the confirmation page.
                    gameObject.GetComponent<LoadSaveGame>().save_game(i);
                    menu_page = SAVED_GAME_MENU;
                }
                catch
                {
                    menu_page = SAVED_ERROR_GAME_MENU;
                }
            }
        }
        
        // Small close area near the bottom-left corner that returns to the pause page.
        var button_close_menu = GUI.Button(new Rect((Screen.width *0.02f), (Screen.height *0.9f), (Screen.width *0.09f), (Screen.height *0.07f)), "");
        if (button_close_menu == true) {
            menu_page = MENU_PAUSE;
        }
    }

    /// <summary>
    /// Writes the career to PlayerPrefs under "save_career_" followed by the career index. Callers
    /// pass "flying" when leaving mid-flight and "ready" after a crash or a landing.
    /// </summary>
    void save_career(string status = "flying")
    {
	    
	    // An index of -1 means no career aircraft is attached. The plane's status and flight data
	    // are then left alone, but the career string is still saved.
	    if (common_vars.current_career_aircraft_index != -1)
	    {
		    common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["status"] = status;	
	        string new_career_key = "c_" + common_vars.current_career.career_index.ToString() + "_" + common_vars.current_career_aircraft_index.ToString() + "_";
	        // A snapshot of the running flight from LoadSaveGame is stored on the current
	        // aircraft's career entry.
	        JSONObject career_current_flight_data = gameObject.GetComponent<LoadSaveGame>().json_current_flight_data();
	        
	        common_vars.current_career.set_flight_data(common_vars.current_career_aircraft_index, career_current_flight_data);
	    }
        
        PlayerPrefs.SetString("save_career_" + common_vars.current_career.career_index.ToString(), common_vars.current_career.json_string());
    }

    float calculateDifferenceBetweenAngles(float firstAngle,
         float secondAngle)
    {
        // Wraps the difference into -180 to 180. For example, a first angle of 350 and a second of
        // 10 give -340, plus 360, which is 20.
        float difference = secondAngle - firstAngle;
        while (difference < -180) difference += 360;
        while (difference > 180) difference -= 360;
        return difference;
    }

    Vector2 GetClosestPointOnLineSegment(Vector2 A, Vector2 B, Vector2 P)
    {
        // Projects P onto the line through A and B and clamps the result to the segment. For
        // example, with A at (0,0), B at (10,0) and P at (4,3), t is 40 / 100 = 0.4, which gives
        // (4,0).
        Vector2 AP = P - A;       //Vector from A to P   
        Vector2 AB = B - A;       //Vector from A to B  

        float magnitudeAB = AB.sqrMagnitude;     //Magnitude of AB vector (it's length squared)     
        float ABAPproduct = Vector2.Dot(AP, AB);    //The DOT product of a_to_p and a_to_b     
        float distance = ABAPproduct / magnitudeAB; //The normalized "distance" from a to your closest point  

        // t below 0 or above 1 means the projection falls beyond an endpoint, so that endpoint is
        // the closest point.
        if (distance < 0)     //Check if P projection is over vectorAB     
        {

            return A;

        }
        else if (distance > 1)
        {
            return B;
        }
        else
        {
            return A + AB * distance;
        }
    }

    public void change_ils_state()
    {
        // In the exterior view the three ILS renderers follow common_vars.ils_active; in the
        // interior view they are always hidden. Call this again after either flag changes, as the
        // view switches and the resume button do.
        if (!common_vars.interior_view)
        {
            ils_hud_marker_object.GetComponent<Renderer>().enabled = common_vars.ils_active;
            ils_heading_pin_go.GetComponent<Renderer>().enabled = common_vars.ils_active;
            ils_altitude_go.GetComponent<Renderer>().enabled = common_vars.ils_active;
        }
        else
        {
            ils_hud_marker_object.GetComponent<Renderer>().enabled = false;
            ils_heading_pin_go.GetComponent<Renderer>().enabled = false;
            ils_altitude_go.GetComponent<Renderer>().enabled = false;
        }
    }


    bool isLeft(Vector2 a, Vector2 b, Vector2 c)
    {
        // Positive 2D cross product of (b minus a) and (c minus a). For example, a at (0,0), b at
        // (1,0) and c at (0,1) give 1 times 1 minus 0 times 0, which is 1, so the result is true.
        // A point exactly on the line gives false.
        return ((b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x)) > 0;
    }

    // Init gears from state
    void set_landing_gear_from_state()
    {
        // Snaps the gear to a finished state without playing it. Clip time 0 is gear down and clip
        // length is gear up, matching play_landing_gear_animation, which runs forward to retract
        // and backward to extend.
        GameObject right_wheel = GameObject.Find("gear_right_main");
        GameObject left_wheel = GameObject.Find("gear_left_main");
        GameObject front_wheel = GameObject.Find("gear_front_main");

        GameObject right_wheel_rend = GameObject.Find("gear_right");
        GameObject left_wheel_rend = GameObject.Find("gear_left");
        GameObject front_wheel_rend = GameObject.Find("gear_front");

        // The rear double-bogey gear is optional. It is only touched when both its animated object
        // and its renderer object are found, and the same test appears in every place it is used.
        GameObject right_b_wheel = GameObject.Find("gear_double_right_b_main");
        GameObject left_b_wheel = GameObject.Find("gear_double_left_b_main");
        GameObject right_b_wheel_rend = GameObject.Find("gear_double_right_b");
        GameObject left_b_wheel_rend = GameObject.Find("gear_double_left_b");

        // A gear on its way down counts as down here, and a gear on its way up counts as up. The
        // wheels are visible only when the gear is treated as down.
        if (common_vars.gears_state == GEAR_STATE_TO_DOWN || common_vars.gears_state == GEAR_STATE_DOWN) {
            right_wheel.GetComponent<Animation>()["gear_right_animation"].time = 0;
            left_wheel.GetComponent<Animation>()["gear_left_animation"].time = 0;
            front_wheel.GetComponent<Animation>()["gear_front_animation"].time = 0;

            right_wheel_rend.GetComponent<Renderer>().enabled = true;
            left_wheel_rend.GetComponent<Renderer>().enabled = true;
            front_wheel_rend.GetComponent<Renderer>().enabled = true;

            if (right_b_wheel && right_b_wheel_rend)
            {
                right_b_wheel.GetComponent<Animation>()["right_b_animation"].time = 0;
                right_b_wheel_rend.GetComponent<Renderer>().enabled = true;
            }

            if (left_b_wheel && left_b_wheel_rend)
            {
                left_b_wheel.GetComponent<Animation>()["left_b_animation"].time = 0;
                left_b_wheel_rend.GetComponent<Renderer>().enabled = true;
            }
        } else {

            right_wheel.GetComponent<Animation>()["gear_right_animation"].time = right_wheel.GetComponent<Animation>()["gear_right_animation"].length;
            left_wheel.GetComponent<Animation>()["gear_left_animation"].time = left_wheel.GetComponent<Animation>()["gear_left_animation"].length;
            front_wheel.GetComponent<Animation>()["gear_front_animation"].time = front_wheel.GetComponent<Animation>()["gear_front_animation"].length;
            
            right_wheel_rend.GetComponent<Renderer>().enabled = false;
            left_wheel_rend.GetComponent<Renderer>().enabled = false;
            front_wheel_rend.GetComponent<Renderer>().enabled = false;
            
            if (right_b_wheel && right_b_wheel_rend)
            {
                right_b_wheel.GetComponent<Animation>()["right_b_animation"].time = right_b_wheel.GetComponent<Animation>()["right_b_animation"].length;
                right_b_wheel_rend.GetComponent<Renderer>().enabled = false;
            }

            if (left_b_wheel && left_b_wheel_rend)
            {
                left_b_wheel.GetComponent<Animation>()["left_b_animation"].time = left_b_wheel.GetComponent<Animation>()["left_b_animation"].length;
                left_b_wheel_rend.GetComponent<Renderer>().enabled = false;
            }
        }
    }

    IEnumerator play_landing_gear_animation()
    {
        GameObject right_wheel = GameObject.Find("gear_right_main");
        GameObject left_wheel = GameObject.Find("gear_left_main");
        GameObject front_wheel = GameObject.Find("gear_front_main");

        GameObject right_wheel_rend = GameObject.Find("gear_right");
        GameObject left_wheel_rend = GameObject.Find("gear_left");
        GameObject front_wheel_rend = GameObject.Find("gear_front");

        GameObject right_b_wheel = GameObject.Find("gear_double_right_b_main");
        GameObject left_b_wheel = GameObject.Find("gear_double_left_b_main");
        GameObject right_b_wheel_rend = GameObject.Find("gear_double_right_b");
        GameObject left_b_wheel_rend = GameObject.Find("gear_double_left_b");

        // The caller sets TO_UP or TO_DOWN before it starts this coroutine. Any state other than
        // TO_DOWN takes the retract branch.
        if (common_vars.gears_state == GEAR_STATE_TO_DOWN) {

            // Extending plays each clip backwards at speed -1 from its last frame, and the wheels
            // are made visible first so the whole descent is seen.
            right_wheel.GetComponent<Animation>()["gear_right_animation"].speed = -1f;
            left_wheel.GetComponent<Animation>()["gear_left_animation"].speed = -1f;
            front_wheel.GetComponent<Animation>()["gear_front_animation"].speed = -1f;

            right_wheel.GetComponent<Animation>()["gear_right_animation"].time = right_wheel.GetComponent<Animation>()["gear_right_animation"].length;
            left_wheel.GetComponent<Animation>()["gear_left_animation"].time = left_wheel.GetComponent<Animation>()["gear_left_animation"].length;
            front_wheel.GetComponent<Animation>()["gear_front_animation"].time = front_wheel.GetComponent<Animation>()["gear_front_animation"].length;
            
            right_wheel_rend.GetComponent<Renderer>().enabled = true;
            left_wheel_rend.GetComponent<Renderer>().enabled = true;
            front_wheel_rend.GetComponent<Renderer>().enabled = true;

            if (right_b_wheel && right_b_wheel_rend)
            {
                right_b_wheel.GetComponent<Animation>()["right_b_animation"].speed = -1f;
                right_b_wheel.GetComponent<Animation>()["right_b_animation"].time = right_b_wheel.GetComponent<Animation>()["right_b_animation"].length;
                right_b_wheel_rend.GetComponent<Renderer>().enabled = true;
            }

            if (left_b_wheel && left_b_wheel_rend)
            {
                left_b_wheel.GetComponent<Animation>()["left_b_animation"].speed = -1f;
                left_b_wheel.GetComponent<Animation>()["left_b_animation"].time = left_b_wheel.GetComponent<Animation>()["left_b_animation"].length;
                left_b_wheel_rend.GetComponent<Renderer>().enabled = true;
            }
            
        }
        else {
            // Retracting plays forward from time 0. The wheels stay visible until the clips finish
            // and are hidden afterwards.
            right_wheel.GetComponent<Animation>()["gear_right_animation"].speed = 1f;
            left_wheel.GetComponent<Animation>()["gear_left_animation"].speed = 1f;
            front_wheel.GetComponent<Animation>()["gear_front_animation"].speed = 1f;

            right_wheel.GetComponent<Animation>()["gear_right_animation"].time = 0;
            left_wheel.GetComponent<Animation>()["gear_left_animation"].time = 0;
            front_wheel.GetComponent<Animation>()["gear_front_animation"].time = 0;

            if (right_b_wheel && right_b_wheel_rend) {
                right_b_wheel.GetComponent<Animation>()["right_b_animation"].speed = 1f;
                right_b_wheel.GetComponent<Animation>()["right_b_animation"].time = 0;
            }

            if (left_b_wheel && left_b_wheel_rend) {
                left_b_wheel.GetComponent<Animation>()["left_b_animation"].speed = 1f;
                left_b_wheel.GetComponent<Animation>()["left_b_animation"].time = 0;
            }
        }

        right_wheel.GetComponent<Animation>().Play("gear_right_animation");
        left_wheel.GetComponent<Animation>().Play("gear_left_animation");
        front_wheel.GetComponent<Animation>().Play("gear_front_animation");

        if (right_b_wheel && right_b_wheel_rend)
        {
            right_b_wheel.GetComponent<Animation>().Play("right_b_animation");
        }

        if (left_b_wheel && left_b_wheel_rend)
        {
            left_b_wheel.GetComponent<Animation>().Play("left_b_animation");
        }

        // The clips play at the same time and are waited on one after another, so the total wait
        // is roughly the longest clip.
        while (right_wheel.GetComponent<Animation>().IsPlaying("gear_right_animation")) {
            yield return new WaitForEndOfFrame();
        }
        
        while (left_wheel.GetComponent<Animation>().IsPlaying("gear_left_animation")) {
            yield return new WaitForEndOfFrame();
        }

        while (front_wheel.GetComponent<Animation>().IsPlaying("gear_front_animation")) {
            yield return new WaitForEndOfFrame();
        }
        if (right_b_wheel && right_b_wheel_rend) {
            while (right_b_wheel.GetComponent<Animation>().IsPlaying("right_b_animation")) {
                yield return new WaitForEndOfFrame();
            }
        }

        if (left_b_wheel && left_b_wheel_rend) {
            while (left_b_wheel.GetComponent<Animation>().IsPlaying("left_b_animation")) {
                yield return new WaitForEndOfFrame();
            }
        }

        // Only after every clip has stopped does the state settle on DOWN or UP and the
        // in-progress flag clear, which makes the gear button tappable again.
        if (common_vars.gears_state == GEAR_STATE_TO_DOWN) {
            common_vars.gears_state = GEAR_STATE_DOWN;
        } else {
            common_vars.gears_state = GEAR_STATE_UP;
            right_wheel_rend.GetComponent<Renderer>().enabled = false;
            left_wheel_rend.GetComponent<Renderer>().enabled = false;
            front_wheel_rend.GetComponent<Renderer>().enabled = false;
            
            if (right_b_wheel && right_b_wheel_rend) {
	            right_b_wheel_rend.GetComponent<Renderer>().enabled = false;
            }
            if (left_b_wheel && left_b_wheel_rend) {
 	            left_b_wheel_rend.GetComponent<Renderer>().enabled = false;
            }
        }
        
        GEAR_ANIM_IN_PROGRESS = false;
        yield return new WaitForEndOfFrame();
    }
    
    void draw_interior ()
    {
		GUI.skin = skin_only_black_text;
	
		set_font_size();

        // Textures are loaded only when the background is null. The interior arrows null it, so
        // the next pass loads the new screen's background and seats together.
        if (interior_background_screen == null) {
            interior_background_screen = common_vars.SELECTED_AIRCRAFT_OBJECT.get_current_interior_screen();
            interior_seats_screen = common_vars.SELECTED_AIRCRAFT_OBJECT.get_current_interior_seats_screen();
        }

        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), interior_background_screen);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), interior_seats_screen);
        
        AircraftInteriorObject current_aircraft_interior = common_vars.SELECTED_AIRCRAFT_OBJECT.get_current_interior_object();
        
        // Toilet and passenger positions are in a 960 by 600 layout and scaled to the screen by
        // dividing by 960 and 600.
        foreach (ToiletObject toilet_oject in current_aircraft_interior.toilets) {
	        
	        // A toilet can be selected only when dirty_percent is at least 0 and nobody is
	        // cleaning it. Selecting it moves the ring there and clears any selected request.
	        if ((toilet_oject.dirty_percent >= 0) && (toilet_oject.being_cleaned == false)) {
		        if (GUI.Button (new Rect (Screen.width * (toilet_oject.position.x / 960), Screen.height * (toilet_oject.position.y / 600), Screen.width * (32f / 960), Screen.height * (37f / 600)), "")){
			        selection_ring_active = true;
			        selection_ring_request = null;
			        selection_ring_position = new Vector2(toilet_oject.position.x-48, toilet_oject.position.y-48);
			        selection_ring_toilet = toilet_oject;
		        }
	        }
	        
	        // The icon is drawn after the button, so it appears over the button's area.
	        GUI.DrawTexture(new Rect(Screen.width * (toilet_oject.position.x / 960), Screen.height * (toilet_oject.position.y / 600), Screen.width * (32f / 960), Screen.height * (37f / 600)), toilet_oject.icon);
	        
	        if (toilet_oject.being_cleaned)
	        {
		        // While a toilet is being cleaned, the assigned attendant's face is drawn slightly
		        // inside the icon. The key must be present in common_vars.flight_attendants.
		        if (toilet_oject.flight_attendant_key != null)
		        {
			        GUI.DrawTexture(new Rect(Screen.width * ((toilet_oject.position.x+4) / 960), Screen.height * ((toilet_oject.position.y+4) / 600), Screen.width * (24f / 960), Screen.height * (24f / 600)), common_vars.flight_attendants[toilet_oject.flight_attendant_key].face_icon);
		        }
	        }
        }

        foreach (KeyValuePair<string, PassangerRequest> entry in current_aircraft_interior.passanger_requests) {
            // Requests flagged delete_me are skipped. Unassigned requests can be selected and show
            // their type and flag icons; assigned ones show the passenger and the attendant's face
            // at that attendant's busy_position.
            if (!entry.Value.delete_me)
            {
                if (!entry.Value.req_in_progress) {
                    if (GUI.Button (new Rect (Screen.width * (entry.Value.position.x / 960), Screen.height * (entry.Value.position.y / 600), Screen.width * (64f / 960), Screen.height * (74f / 600)), "")){
                        selection_ring_active = true;
                        selection_ring_toilet = null;
                        selection_ring_position = new Vector2(entry.Value.position.x-32f, entry.Value.position.y-32f);
                        selection_ring_request = entry.Value;
                    }
                    GUI.DrawTexture(new Rect(Screen.width * (entry.Value.position.x / 960), Screen.height * (entry.Value.position.y / 600), Screen.width * (64f / 960), Screen.height * (74f / 600)), entry.Value.icon);
                    GUI.DrawTexture(new Rect(Screen.width * (entry.Value.flag_position.x / 960), Screen.height * (entry.Value.flag_position.y / 600), Screen.width * (32f / 960), Screen.height * (32f / 600)), entry.Value.request_icon_type);
                    GUI.DrawTexture(new Rect(Screen.width * ((entry.Value.flag_position.x+14) / 960), Screen.height * ((entry.Value.flag_position.y+22) / 600), Screen.width * (16f / 960), Screen.height * (11f / 600)), entry.Value.request_icon_flag);
                } else {
                    GUI.DrawTexture(new Rect(Screen.width * (entry.Value.position.x / 960), Screen.height * (entry.Value.position.y / 600), Screen.width * (64f / 960), Screen.height * (74f / 600)), entry.Value.icon);
                    GUI.DrawTexture(new Rect(Screen.width * (common_vars.flight_attendants[entry.Value.flight_attendant_key].busy_position.x / 960), Screen.height * (common_vars.flight_attendants[entry.Value.flight_attendant_key].busy_position.y / 600), Screen.width * (32f / 960), Screen.height * (32f / 600)), common_vars.flight_attendants[entry.Value.flight_attendant_key].face_icon);
                }
            }
        }

        GUI.skin = skin_flight_attendant_button;
        this.set_font_size();

        Color original_color = GUI.color;
        // Only attendants whose busy flag is false get a button, so an attendant cannot be given
        // two jobs.
        foreach (KeyValuePair<string, FlightAttendant> entry in common_vars.flight_attendants) {
            if (!entry.Value.busy) {
                var temp_button = GUI.Button(new Rect(Screen.width * (entry.Value.button_position.x / 960), Screen.height * (entry.Value.button_position.y / 600), Screen.width * (59f / 960), Screen.height * (43f / 600)), "");
                if (temp_button) {
                    
                    if (selection_ring_active && selection_ring_request!= null)
                    {
                        // A request can be given to an attendant whose skill_language matches its
                        // request_language, or to any attendant when the request language is "gb".
                        // Otherwise the tap does nothing and the selection stays.
                        if (selection_ring_request.request_language == entry.Value.skill_language || selection_ring_request.request_language == "gb")
                        {
                            selection_ring_request.req_in_progress = true;
                            selection_ring_active = false;

                            entry.Value.busy = true;
                            selection_ring_request.flight_attendant_key = entry.Key;
				            // busy_position is the ring corner plus (48,50). For a request at
				            // (x,y) the ring corner is (x-32, y-32), so the face lands at (x+16,
				            // y+18).
				            entry.Value.busy_position = new Vector2(selection_ring_position.x+48, selection_ring_position.y+50);
				        }
			        }
			        
			        // Toilets take any attendant. The current dirt level is stored as
			        // start_dirty_value when cleaning starts, and the face goes at the toilet
			        // position plus (48,50).
			        if (selection_ring_active && selection_ring_toilet!= null) {
				            selection_ring_active = false;
				            
				            entry.Value.busy = true;
				            selection_ring_toilet.being_cleaned = true;
				            selection_ring_toilet.start_dirty_value = selection_ring_toilet.dirty_percent;
				            selection_ring_toilet.flight_attendant_key = entry.Key;
				            selection_ring_toilet.flight_attendant = entry.Value;
				            entry.Value.busy_position = new Vector2(selection_ring_toilet.position.x+48, selection_ring_toilet.position.y+50);
			        }
                }

                // With nothing selected, the free attendants are drawn at half opacity. The colour
                // is restored after each attendant, so later drawing is not dimmed.
                if (selection_ring_active == false) {
                    GUI.color = new Color(1, 1, 1, 0.5f);
                }
                GUI.DrawTexture(new Rect(Screen.width * (entry.Value.face_position.x / 960), Screen.height * (entry.Value.face_position.y / 600), Screen.width * (32f / 960), Screen.height * (32f / 600)), entry.Value.face_icon);
                GUI.DrawTexture(new Rect(Screen.width * (entry.Value.skill_position.x / 960), Screen.height * (entry.Value.skill_position.y / 600), Screen.width * (16f / 960), Screen.height * (11f / 600)), entry.Value.flag_icon);
                if (entry.Value.skill_icon) {
                    GUI.DrawTexture(new Rect(Screen.width * (entry.Value.flag_position.x / 960), Screen.height * (entry.Value.flag_position.y / 600), Screen.width * (16f / 960), Screen.height * (16f / 600)), entry.Value.skill_icon);
                }
                
                // The no_icon cross marks every free attendant who cannot take the selected
                // request because of language.
                if (selection_ring_active && selection_ring_request!= null && (selection_ring_request.request_language != entry.Value.skill_language && selection_ring_request.request_language != "gb")) {
		            GUI.DrawTexture(new Rect(Screen.width * ((entry.Value.face_position.x+8) / 960), Screen.height * ((entry.Value.face_position.y-8) / 600), Screen.width * (48f / 960), Screen.height * (48f / 600)), no_icon);
                }

                if (selection_ring_active == false) {
                    GUI.color = original_color;
                }
            }
        }

		GUI.skin = skin_only_black_text;
        this.set_font_size();
        
        if (selection_ring_active) {
	        GUI.DrawTexture(new Rect(Screen.width * (selection_ring_position.x / 960), Screen.height * (selection_ring_position.y / 600), Screen.width * (128f / 960), Screen.height * (128f / 600)), selection_ring_icon);
        }
        
        // The arrows appear only when the aircraft has more than one interior. Right is shown
        // below the last index and left above 0; each one moves the interior camera target to the
        // new screen's position and rotation.
        if (common_vars.SELECTED_AIRCRAFT_OBJECT.INTERIORS_LIST.Count > 1)
        {
	        if (common_vars.SELECTED_AIRCRAFT_OBJECT.CURRENT_INTERIOR_SCREEN_INDEX<common_vars.SELECTED_AIRCRAFT_OBJECT.INTERIORS_LIST.Count-1)
	        {
		         GUI.DrawTexture(new Rect(Screen.width * (0.89166665f), Screen.height * (0.87166667f), Screen.width *  0.083333336f, Screen.height * 0.10166667f), arrow_right_texture);
		        var temp_button = GUI.Button(new Rect(Screen.width * (0.89166665f), Screen.height * (0.87166667f), Screen.width *  0.083333336f, Screen.height * 0.10166667f), "");
		        if (temp_button == true)
		        {
			        selection_ring_active = false;
				        common_vars.SELECTED_AIRCRAFT_OBJECT.CURRENT_INTERIOR_SCREEN_INDEX+=1;
				        
				        GameObject cam_trans = GameObject.Find("camera_look_at_me_interior");

				        cam_trans.transform.localPosition = common_vars.SELECTED_AIRCRAFT_OBJECT.get_current_interior_object().interior_camera_position;
				        cam_trans.transform.localEulerAngles = common_vars.SELECTED_AIRCRAFT_OBJECT.get_current_interior_object().interior_camera_rotation;
				        
				        interior_background_screen = null;
				        set_food_drink_button_icon();
		        }
	        }
	        
	        if (common_vars.SELECTED_AIRCRAFT_OBJECT.CURRENT_INTERIOR_SCREEN_INDEX>0)
	        {
		        GUI.DrawTexture(new Rect(Screen.width * (0.028125f), Screen.height * (0.87166667f), Screen.width *  0.083333336f, Screen.height * 0.10166667f), arrow_left_texture);
		        var temp_button = GUI.Button(new Rect(Screen.width * (0.028125f), Screen.height * (0.87166667f), Screen.width *  0.083333336f, Screen.height * 0.10166667f), "");
		        if (temp_button == true)
		        {
			        selection_ring_active = false;
				        common_vars.SELECTED_AIRCRAFT_OBJECT.CURRENT_INTERIOR_SCREEN_INDEX-=1;
				        
				        GameObject cam_trans = GameObject.Find("camera_look_at_me_interior");

				        cam_trans.transform.localPosition = common_vars.SELECTED_AIRCRAFT_OBJECT.get_current_interior_object().interior_camera_position;
				        cam_trans.transform.localEulerAngles = common_vars.SELECTED_AIRCRAFT_OBJECT.get_current_interior_object().interior_camera_rotation;
				        
				        interior_background_screen = null;
				        set_food_drink_button_icon();
		        }
	        }
        }

		GUI.DrawTexture(new Rect(Screen.width * (0), Screen.height * (0), Screen.width *  0.09583333f, Screen.height * 0.15333334f), plane_button);
        var temp_button_plane = GUI.Button(new Rect(Screen.width * (0), Screen.height * (0), Screen.width *  0.09583333f, Screen.height * 0.15333334f), "");
        // The plane button returns to the exterior view. It restores engine sound and ILS
        // visibility, points the follow camera back at the exterior target, shows all plane
        // renderers and snaps the gear visuals from gears_state again.
        if (temp_button_plane == true) {
	        common_vars.interior_view = false;
	        
	        selection_ring_active = false;

            gameObject.GetComponent<SACMobileSharp>().change_engine_sound();
            change_ils_state();
	        
	        menu_page = FLIGHT_HUD;
	        
	        GameObject gameplane_camera = GameObject.Find("plane_camera");
	        GameObject plane_3ds = GameObject.Find("plane_object");
	        GameObject cam_trans = GameObject.Find("camera_look_at_me");
	        
	        gameplane_camera.GetComponent<smooth_follow_camera>().follow_target = cam_trans.transform;
	        // Started on this component, so OnDestroy also stops it.
	        this.StartCoroutine(gameplane_camera.GetComponent<smooth_follow_camera>().force_reset_camera());
	        
	        foreach (Renderer child_ in plane_3ds.GetComponentsInChildren<Renderer>()) {
	            child_.enabled = true;
	        }
	        
	        set_landing_gear_from_state();

            gameObject.GetComponent<weather>().get_closest_fog_color();
        }
        
        if(common_vars.ONGOING_CAREER_FLIGHT)
        {
            // Display passenger earnings
            GUI.DrawTexture(new Rect((Screen.width * 0.0020833334f), (Screen.height * 0.16f), (Screen.width *0.033333335f), (Screen.height *0.053333335f)), pengar_icon);

            GUI.Label(new Rect((Screen.width * 0.036458332f), (Screen.height *0.16666667f), (Screen.width *0.43645832f), (Screen.height *0.093333334f)), common_vars.current_career.pengar_str);
        }

        GUI.skin = skin_atc_text;
        this.set_font_size();

        // Up to three message rows at the top of the screen: ATC at y 0, the passenger message at
        // y 18 and the warning at y 36, each 18 pixels high.
        if (common_vars.ATC_TEXT.Length > 0) {
	        GUI.DrawTexture(new Rect(Screen.width * 0.09583333f, 0f, 18, 18), headset_icon);
	        // When airborne, the ATC row starts after the plane button's width; on the ground it
	        // spans the full width from the left edge.
	        if (common_vars.ALTITUDE > 0) {
	        	GUI.Box (new Rect (Screen.width * 0.09583333f+18, 0, Screen.width, 18), common_vars.ATC_TEXT);
	        } else {
		        GUI.Box (new Rect (0, 0, Screen.width, 18), common_vars.ATC_TEXT);
	        }
        }
        
        // Passenger and warning messages show only while the simulation is running.
        if (common_vars.message_passenger.Length > 0 && common_vars.simulation_active) {
            GUI.skin = skin_pink_box;
	        this.set_font_size();
	        GUI.DrawTexture(new Rect(Screen.width * 0.09583333f, 18f, 18, 18), user_icon);
	        GUI.Box (new Rect (Screen.width * 0.09583333f+18, 18, Screen.width, 18), common_vars.message_passenger);
        }
        
        if (common_vars.message_warning.Length > 0 && common_vars.simulation_active) {
            GUI.skin = skin_red_box;
	        this.set_font_size();
	        GUI.Box (new Rect (Screen.width * 0.09583333f, 36, Screen.width, 18), common_vars.message_warning);
        }

    }
        
        
    IEnumerator warning_message_timeout() {
        // Clears common_vars.message_warning two seconds after the coroutine starts.
        var seconds_to_wait = 2; // In seconds
        yield return new WaitForSeconds(seconds_to_wait);
        
        common_vars.message_warning = string.Empty;
    }

    void flight_hud()
    {
        GUI.skin = skin_pink_box;
	    string atc_message;
	    // Until the ATC controller leaves state 0 and sub-state 0, only a centred notice is drawn
	    // and the rest of the HUD is skipped. The box allows 10 pixels per character; the
	    // 30-character text gives a 300 pixel box starting 150 pixels left of the centre.
	    if (atc_component.atc_current_state == 0 && atc_component.atc_sub_state == 0) {
		    GUI.skin = skin_pink_box_align_middle;
	        this.set_font_size();
		    atc_message = "Waiting for take off clearance";
		    GUI.Box (new Rect ((Screen.width/2)-((atc_message.Length * 10)/2), Screen.height/2, atc_message.Length * 10, 20), atc_message);
		    return;
	    }

        // Career flights show the earnings icon and the pengar_str text near the top right.
        if(common_vars.ONGOING_CAREER_FLIGHT)
        {
            // Display passenger earnings
            this.set_font_size();
            GUI.DrawTexture(new Rect((Screen.width * 0.79895836f), (Screen.height *0.12f), (Screen.width *0.033333335f), (Screen.height *0.053333335f)), pengar_icon);
            GUI.Label(new Rect((Screen.width * 0.8333333f), (Screen.height *0.12666667f), (Screen.width *0.43645832f), (Screen.height *0.093333334f)), common_vars.current_career.pengar_str);
        }

        var temp_button = false;
        string gears_button_text = "";
        
        // The old style shows the gear state through three skins. The new style uses a colour plus
        // text: white "WAIT", orange "GEARS UP" or green "GEARS DOWN".
        if (!HUD_NEW_STYLE) {
	        if (GEAR_ANIM_IN_PROGRESS) {
	            GUI.skin = skin_gears_middle;
	        } else if (common_vars.gears_state == GEAR_STATE_UP) {
	            GUI.skin = skin_gears_up;
	        } else if (common_vars.gears_state == GEAR_STATE_DOWN) {
	            GUI.skin = skin_gears_down;
	        }
        } else {
	        if (GEAR_ANIM_IN_PROGRESS) {
	            GUI.skin = skin_new_white;
	            gears_button_text = "WAIT";
	        } else if (common_vars.gears_state == GEAR_STATE_UP) {
	            GUI.skin = skin_new_orange;
	            gears_button_text = "GEARS\nUP";
	        } else if (common_vars.gears_state == GEAR_STATE_DOWN) {
	            GUI.skin = skin_new_green;
	            gears_button_text = "GEARS\nDOWN";
	        }
	        // This changes the shared skin's button font; for example, a 1120 pixel wide screen
	        // gives 40.
	        GUI.skin.button.fontSize = Screen.width / 28;
        }
        
        // In the old style the button is anchored to the bottom-right corner at 104 by 73 scaled;
        // at a scale of 1.5 it is 156 by 109.5. The new style takes the bottom-right 15 by 20
        // percent of the screen.
        Rect switch_gears_rect = new Rect(Screen.width - (104 * common_vars.USER_HUD_SCALE), Screen.height - (73 * common_vars.USER_HUD_SCALE), 104 * common_vars.USER_HUD_SCALE, 73 * common_vars.USER_HUD_SCALE);
        
        if (HUD_NEW_STYLE) {
	        switch_gears_rect = new Rect(Screen.width*(0.85f), Screen.height*(0.8f), Screen.width*(0.15f), Screen.height*(0.2f));
        }
        
        // The gear can only be moved while ALTITUDE is above 0.
        if (common_vars.ALTITUDE > 0) {
	        temp_button = GUI.Button(switch_gears_rect, gears_button_text);
	        if (temp_button == true) {
		        // The transition state is set before the coroutine starts, so the coroutine's
		        // first check sees which way to move. A missing sound clip skips only the sound.
		        if (common_vars.gears_state == GEAR_STATE_DOWN) {
				    AudioClip gear_up_sound = Resources.Load("Sounds/gear_up", typeof(AudioClip)) as AudioClip;
			        if(gear_up_sound != null) {
				        cockpit_gears_audio_source.clip = gear_up_sound;
				        cockpit_gears_audio_source.loop = false;
				        cockpit_gears_audio_source.volume = 1.0f;
				        cockpit_gears_audio_source.Play();
			        }
			        common_vars.gears_state = GEAR_STATE_TO_UP;
			        GEAR_ANIM_IN_PROGRESS = true;
			        this.StartCoroutine(this.play_landing_gear_animation());
		        } else if (common_vars.gears_state == GEAR_STATE_UP) {
		        	AudioClip gear_down_sound = Resources.Load("Sounds/gear_down", typeof(AudioClip)) as AudioClip;
				        
			        if(gear_down_sound != null) {
				        cockpit_gears_audio_source.clip = gear_down_sound;
				        cockpit_gears_audio_source.loop = false;
				        cockpit_gears_audio_source.volume = 1.0f;
				        cockpit_gears_audio_source.Play();
				    }

			        common_vars.gears_state = GEAR_STATE_TO_DOWN;
			        GEAR_ANIM_IN_PROGRESS = true;
			        this.StartCoroutine(this.play_landing_gear_animation());
		        }
	        }
        }

        // The seatbelt and cabin buttons appear only in the air, during a career flight or with
        // cabin gameplay enabled.
        if (common_vars.ALTITUDE > 0 && (common_vars.ONGOING_CAREER_FLIGHT || interior_gameplane)) {
	        if (!HUD_NEW_STYLE) {
		        // The old-style skins combine the seatbelt sign with requests_undone; in the new
		        // style, requests_undone colours the cabin button instead.
		        if (common_vars.seatbelts_active) {
		            if (common_vars.requests_undone) {
			            GUI.skin = skin_seatbelts_on_fa_alert;
		            } else {
			            GUI.skin = skin_seatbelts_on;
		            }
		        } else {
		            if (common_vars.requests_undone) {
			            GUI.skin = skin_seatbelts_off_fa_alert;
		            } else {
			            GUI.skin = skin_seatbelts_off;
		            }
		        }
	        } else {
		        if (common_vars.seatbelts_active) {
			        GUI.skin = skin_new_seatbelts_on;
		        } else {
			        GUI.skin = skin_new_seatbelts_off;
		        }
	        }

	        if (!HUD_NEW_STYLE) {
		        // The old style draws a 168 by 69 scaled backing box for both buttons. The ATC
		        // row's old-style left offset of 168 scaled starts just after it.
		        GUI.Box (new Rect (0, 0, 168 * common_vars.USER_HUD_SCALE, 69 * common_vars.USER_HUD_SCALE), string.Empty);
		        GUI.skin = skin_only_text;
	        }
	        
			// The old-style seatbelt area runs from 70 to 170 scaled units, and the cabin area
			// covers 0 to 69. In the new style they take 0.12 to 0.24 and 0 to 0.12 of the width.
			Rect seatbelt_button_rect = new Rect (70 * common_vars.USER_HUD_SCALE, 0, 100 * common_vars.USER_HUD_SCALE, 69 * common_vars.USER_HUD_SCALE);

			if (HUD_NEW_STYLE) {
				seatbelt_button_rect = new Rect (Screen.width*(0.12f), 0, Screen.width*(0.12f), Screen.height*(0.20f));
			}
			
	        var temp_seatbelt_button = GUI.Button (seatbelt_button_rect, string.Empty);
	        
	        if (temp_seatbelt_button == true) {
		        // Each tap toggles the sign and plays the chime, whether the sign is turning on or
		        // off.
		        common_vars.seatbelts_active = !common_vars.seatbelts_active;
		        AudioClip seatbelt_signal_sound = Resources.Load("Sounds/fasten_seatbelts", typeof(AudioClip)) as AudioClip;
			        
		        if(seatbelt_signal_sound != null) {
			        cockpit_signal_audio_source.clip = seatbelt_signal_sound;
			        cockpit_signal_audio_source.loop = false;
			        cockpit_signal_audio_source.volume = 1.0f;
			        cockpit_signal_audio_source.Play();
			    }
	        }

			if (HUD_NEW_STYLE) {
				if (common_vars.requests_undone) {
		            GUI.skin = skin_new_interior_red;
	            } else {
		            GUI.skin = skin_new_interior_blue;
	            }
			}

			Rect interior_seats_button_rect = new Rect (0, 0, 69 * common_vars.USER_HUD_SCALE, 69 * common_vars.USER_HUD_SCALE);
			
			if (HUD_NEW_STYLE) {
				interior_seats_button_rect = new Rect (0, 0, Screen.width*(0.12f), Screen.height*(0.20f));
			}
			
	        if (GUI.Button (interior_seats_button_rect, string.Empty)) {
				// Entering the cabin forces the autopilot on. If it was off, the target heading is
				// first set to the current yaw and the target altitude to
				// ALTITUDE_AUTOPILOT_CHECK, kept at least 1000 by Mathf.Max.
				if (common_vars.autopilot_enabled == false) {
					gameObject.GetComponent<SACMobileSharp>().autopilot_target_heading = gameObject.transform.rotation.eulerAngles.y;
			        gameObject.GetComponent<SACMobileSharp>().autopilot_target_altitude = common_vars.ALTITUDE_AUTOPILOT_CHECK;
			        gameObject.GetComponent<SACMobileSharp>().autopilot_target_altitude = Mathf.Max(1000, gameObject.GetComponent<SACMobileSharp>().autopilot_target_altitude / 1000 * 1000);
				}
				
			    common_vars.autopilot_enabled = true;

		        selection_ring_active = false;
		        
		        // Switching to the cabin page also changes the engine sound and hides the ILS
		        // objects, through change_ils_state, which reads interior_view.
		        common_vars.interior_view = true;
		        
		        gameObject.GetComponent<SACMobileSharp>().change_engine_sound();
		        menu_page = INTERIOR_MENU;
		        change_ils_state();
		        
		        GameObject gameplane_camera = GameObject.Find("plane_camera");
		        GameObject plane_3ds = GameObject.Find("plane_object");
		        GameObject cam_trans = GameObject.Find("camera_look_at_me_interior");

				// The interior camera target moves to the current interior's stored position and
				// rotation, and the follow camera retargets to it.
				cam_trans.transform.localPosition = common_vars.SELECTED_AIRCRAFT_OBJECT.get_current_interior_object().interior_camera_position;
				cam_trans.transform.localEulerAngles = common_vars.SELECTED_AIRCRAFT_OBJECT.get_current_interior_object().interior_camera_rotation;
		        
		        gameplane_camera.GetComponent<smooth_follow_camera>().follow_target = cam_trans.transform;
		        gameplane_camera.GetComponent<smooth_follow_camera>().rotationDamping = 500;
		        gameplane_camera.GetComponent<smooth_follow_camera>().heightDamping = 500;
		        
		        // Every renderer under plane_object is hidden in the cabin view; the plane button
		        // turns them all back on.
		        foreach (Renderer child_ in plane_3ds.GetComponentsInChildren<Renderer>()) {
		            child_.enabled = false;
		        }
	        }
        }
        
        string autopilot_str = string.Empty;
        if (common_vars.ALTITUDE > 0) {
			// Old-style autopilot button: 62 scaled units wide when off and 128 when on. The new
			// style uses a fixed box at the bottom-left with text.
			float autop_button_width = 62f;
			if (common_vars.autopilot_enabled) {
	            GUI.skin = skin_autopilot_on;
	            autop_button_width = 128f;
	        } else {
	            GUI.skin = skin_autopilot_off;
	        }

	        Rect autopilot_switch_rect = new Rect(0, Screen.height - (69 * common_vars.USER_HUD_SCALE), autop_button_width * common_vars.USER_HUD_SCALE, 69 * common_vars.USER_HUD_SCALE);
	        
	        if (HUD_NEW_STYLE) {
		        if (common_vars.autopilot_enabled) {
		            GUI.skin = skin_new_green;
		        } else {
		            GUI.skin = skin_new_orange;
		        }
	            
	            autopilot_switch_rect = new Rect(0, Screen.height*(0.8f), Screen.width*(0.12f), Screen.height*(0.2f));
	            autopilot_str = "AUTO\nPILOT";
	            GUI.skin.button.fontSize = Screen.width / 28;
	        }

	        temp_button = GUI.Button(autopilot_switch_rect, autopilot_str);

	        if (temp_button == true) {
	            // Every toggle, on or off, sets the target heading to the current yaw and the
	            // target altitude from ALTITUDE_AUTOPILOT_CHECK, with a floor of 1000.
	            common_vars.autopilot_enabled = !common_vars.autopilot_enabled;

				gameObject.GetComponent<SACMobileSharp>().autopilot_target_heading = gameObject.transform.rotation.eulerAngles.y;
		        gameObject.GetComponent<SACMobileSharp>().autopilot_target_altitude = common_vars.ALTITUDE_AUTOPILOT_CHECK;
		        gameObject.GetComponent<SACMobileSharp>().autopilot_target_altitude = Mathf.Max(1000, gameObject.GetComponent<SACMobileSharp>().autopilot_target_altitude / 1000 * 1000);

		        // Turning the autopilot off starts SACMobileSharp's reset_look_around_camera
		        // coroutine on this component.
		        if(!common_vars.autopilot_enabled) {
		        	this.StartCoroutine(gameObject.GetComponent<SACMobileSharp>().reset_look_around_camera());
		        }
	        }
        }
        
        // In the old style the heading bar widens from 55 to 113 scaled units when the autopilot
        // is on. The heading buttons, heading readout and distance label are placed from this
        // width.
        float bar_pink_width = 55f;
		float bar_pink_height = 72f;
		float bar_altitude_width = 35;
        if (!common_vars.autopilot_enabled) {
            
            if (!HUD_NEW_STYLE) {
	            GUI.skin = skin_heading_autopilot_off;
	            GUI.Box(new Rect(Screen.width / 2 - ((bar_pink_width / 2) * common_vars.USER_HUD_SCALE), Screen.height - 26*common_vars.USER_HUD_SCALE, bar_pink_width*common_vars.USER_HUD_SCALE, 26 * common_vars.USER_HUD_SCALE), string.Empty);

	            GUI.skin = skin_altitude_autopilot_off;
	            GUI.Box(new Rect(Screen.width - bar_pink_height * common_vars.USER_HUD_SCALE, Screen.height / 2 - ((bar_altitude_width / 2) * common_vars.USER_HUD_SCALE), bar_pink_height * common_vars.USER_HUD_SCALE, bar_altitude_width * common_vars.USER_HUD_SCALE), string.Empty);
            }
            
	    } else {
		    
		    if (!HUD_NEW_STYLE) {
		            bar_pink_width = 113f;
		            GUI.skin = skin_heading_autopilot_on;
		            GUI.Box(new Rect(Screen.width / 2 - ((bar_pink_width / 2) * common_vars.USER_HUD_SCALE), Screen.height - 26*common_vars.USER_HUD_SCALE, bar_pink_width*common_vars.USER_HUD_SCALE, 26 * common_vars.USER_HUD_SCALE), string.Empty);

	            bar_altitude_width = 70;
	            GUI.skin = skin_altitude_autopilot_on;
	            GUI.Box(new Rect(Screen.width - bar_pink_height * common_vars.USER_HUD_SCALE, Screen.height / 2 - ((bar_altitude_width / 2) * common_vars.USER_HUD_SCALE), bar_pink_height * common_vars.USER_HUD_SCALE, bar_altitude_width * common_vars.USER_HUD_SCALE), string.Empty);
	           
	            GUI.skin = skin_only_text;
            }
            
            string button_text = string.Empty;
			Rect buton_rect = new Rect(Screen.width / 2 - ((bar_pink_width / 2) * common_vars.USER_HUD_SCALE), Screen.height - (30*common_vars.USER_HUD_SCALE), 35 * common_vars.USER_HUD_SCALE, 30 * common_vars.USER_HUD_SCALE);

			if (HUD_NEW_STYLE) {
				button_text = "-";
				buton_rect = new Rect(Screen.width*(0.38f), Screen.height*(0.9f), Screen.width*(0.06f), Screen.height*(0.1f));
			}
				
	        // RepeatButton reports true on every GUI event while held, so the heading moves 1
	        // degree per event. Decrementing from 0 gives -1, which wraps to 359; incrementing
	        // from 359 gives 360, which wraps to 0.
	        if (GUI.RepeatButton(buton_rect, button_text)) {
	            gameObject.GetComponent<SACMobileSharp>().autopilot_target_heading -= 1;
	            if (gameObject.GetComponent<SACMobileSharp>().autopilot_target_heading > 359) {
	                gameObject.GetComponent<SACMobileSharp>().autopilot_target_heading = 0;
	            }
	            else if (gameObject.GetComponent<SACMobileSharp>().autopilot_target_heading < 0) {
	                gameObject.GetComponent<SACMobileSharp>().autopilot_target_heading = 359;
	            }
	        }
	        
	        button_text = string.Empty;
			buton_rect = new Rect(Screen.width / 2 + ((bar_pink_width / 2) * common_vars.USER_HUD_SCALE-(35*common_vars.USER_HUD_SCALE)), Screen.height - 30*common_vars.USER_HUD_SCALE, 35 * common_vars.USER_HUD_SCALE, 30 * common_vars.USER_HUD_SCALE);

			if (HUD_NEW_STYLE) {
				button_text = "+";
				buton_rect = new Rect(Screen.width*(0.56f), Screen.height*(0.9f), Screen.width*(0.06f), Screen.height*(0.1f));
			}

	        if (GUI.RepeatButton(buton_rect, button_text)) {
	            gameObject.GetComponent<SACMobileSharp>().autopilot_target_heading += 1;

	            if (gameObject.GetComponent<SACMobileSharp>().autopilot_target_heading > 359) {
	                gameObject.GetComponent<SACMobileSharp>().autopilot_target_heading = 0;
	            }
	            else if (gameObject.GetComponent<SACMobileSharp>().autopilot_target_heading < 0) {
	                gameObject.GetComponent<SACMobileSharp>().autopilot_target_heading = 359;
	            }
	        }

	        button_text = string.Empty;
			buton_rect = new Rect(Screen.width - (bar_pink_height * common_vars.USER_HUD_SCALE), Screen.height / 2 - (bar_altitude_width / 2 * common_vars.USER_HUD_SCALE), bar_pink_height * common_vars.USER_HUD_SCALE, 24 * common_vars.USER_HUD_SCALE);

			if (HUD_NEW_STYLE) {
				button_text = "+";
				buton_rect = new Rect(Screen.width*(0.92f), Screen.height*(0.37f), Screen.width*(0.06f), Screen.height*(0.1f));
			}
				
	        // A plain Button, so each tap changes the target altitude by exactly 1000.
	        if (GUI.Button(buton_rect, button_text)) {
	            gameObject.GetComponent<SACMobileSharp>().autopilot_target_altitude += 1000;
	        }

	        button_text = string.Empty;
			buton_rect = new Rect(Screen.width - (bar_pink_height * common_vars.USER_HUD_SCALE), Screen.height / 2 + 10 * common_vars.USER_HUD_SCALE, bar_pink_height * common_vars.USER_HUD_SCALE, 24 * common_vars.USER_HUD_SCALE);

			if (HUD_NEW_STYLE) {
				button_text = "-";
				buton_rect = new Rect(Screen.width*(0.92f), Screen.height*(0.54f), Screen.width*(0.06f), Screen.height*(0.1f));
			}

	        if (GUI.Button(buton_rect, button_text)) {
	            gameObject.GetComponent<SACMobileSharp>().autopilot_target_altitude -= 1000;
	            // Lowering the altitude has a floor of 100; for example, 1000 minus 1000 gives 0,
	            // which is raised to 100.
	            if (gameObject.GetComponent<SACMobileSharp>().autopilot_target_altitude < 100) {
	                gameObject.GetComponent<SACMobileSharp>().autopilot_target_altitude = 100;
	            }
	        }

            string autipilot_heading_box_text;
	        autipilot_heading_box_text = ((int)gameObject.GetComponent<SACMobileSharp>().autopilot_target_heading).ToString();
	        // Pads the truncated heading to three digits: "5" becomes "05" and then "005", and
	        // "45" becomes "045".
	        if (autipilot_heading_box_text.Length < 3) {
			    autipilot_heading_box_text = "0" + autipilot_heading_box_text;
				if (autipilot_heading_box_text.Length == 2) {
					autipilot_heading_box_text = "0" + autipilot_heading_box_text;
				}
			}

			buton_rect = new Rect((23*common_vars.USER_HUD_SCALE), Screen.height - (54 * common_vars.USER_HUD_SCALE), 40 * common_vars.USER_HUD_SCALE, 20 * common_vars.USER_HUD_SCALE);
			button_text = autipilot_heading_box_text;

	        if (HUD_NEW_STYLE) {
		        GUI.skin = skin_new_black;
		        // These settings are written to the shared skin_new_black asset and stay in effect
		        // until they are changed again. The heading and altitude readouts below set
		        // fontSize and alignment again before they draw.
		        GUI.skin.box.alignment = TextAnchor.MiddleLeft;
		        buton_rect = new Rect(Screen.width*(0.12f), Screen.height*(0.83f), Screen.width*(0.18f), Screen.height*(0.07f));
		        button_text = "HDG: " + autipilot_heading_box_text;
	        }
	        
	        GUI.Box(buton_rect, button_text);

            // The old-style x position moves 4 scaled units left for each digit of the altitude
            // text.
            buton_rect = new Rect(((8 - (gameObject.GetComponent<SACMobileSharp>().autopilot_target_altitude.ToString().Length) * 4)) * common_vars.USER_HUD_SCALE, Screen.height - (31 * common_vars.USER_HUD_SCALE), 100 * common_vars.USER_HUD_SCALE, 20 * common_vars.USER_HUD_SCALE);
            button_text = gameObject.GetComponent<SACMobileSharp>().autopilot_target_altitude.ToString();

            if (HUD_NEW_STYLE) {
	            buton_rect = new Rect(Screen.width*(0.12f), Screen.height*(0.9f), Screen.width*(0.18f), Screen.height*(0.07f));
	            GUI.skin.box.fontSize = Screen.width / 34;
	            button_text = "ALT: " + (gameObject.GetComponent<SACMobileSharp>().autopilot_target_altitude.ToString());
            }

            GUI.Box(buton_rect, button_text);
        }
        
        if (!HUD_NEW_STYLE) {
	        GUI.skin = skin_only_text;
	        GUI.Box(new Rect(Screen.width / 2 - ((bar_pink_width / 2) * common_vars.USER_HUD_SCALE), Screen.height - 22*common_vars.USER_HUD_SCALE, bar_pink_width*common_vars.USER_HUD_SCALE, 26 * common_vars.USER_HUD_SCALE), common_vars.HEADING);
            
        } else {
	        GUI.skin = skin_new_black;
	        GUI.skin.box.fontSize = Screen.width / 25;
		    GUI.skin.box.alignment = TextAnchor.MiddleCenter;
	        GUI.Box(new Rect(Screen.width*(0.45f), Screen.height*(0.91f), Screen.width*(0.1f), Screen.height*(0.09f)), common_vars.HEADING);
        }
        
        if (!HUD_NEW_STYLE) {
	        GUI.skin = skin_only_text;
	        // The old-style altitude box also moves 4 scaled units left for each character of
	        // ALTITUDE_STR_HUD, so longer readouts stay on screen at the right edge.
	        GUI.Box(new Rect(Screen.width - (63 + common_vars.ALTITUDE_STR_HUD.Length * 4) * common_vars.USER_HUD_SCALE, Screen.height / 2 - (9 * common_vars.USER_HUD_SCALE), 100 * common_vars.USER_HUD_SCALE, 20 * common_vars.USER_HUD_SCALE), common_vars.ALTITUDE_STR_HUD);
            
        } else {
	        GUI.skin = skin_new_black;
	        GUI.skin.box.fontSize = Screen.width / 30;
		    GUI.skin.box.alignment = TextAnchor.MiddleRight;
	        GUI.Box(new Rect(Screen.width*(0.87f), Screen.height*(0.47f), Screen.width*(0.13f), Screen.height*(0.07f)), common_vars.ALTITUDE_STR_HUD);

	        GUI.skin.box.fontSize = Screen.width / 40;
	        // The new style draws the speed text at the left edge, 0.07 of the height above 0.82,
	        // at 0.75 of the height.
	        GUI.Box(new Rect(0, Screen.height*(0.82f)-Screen.height*(0.07f), Screen.width*(0.06f), Screen.height*(0.05f)), common_vars.SPEED_STR_HUD);
        }
        
        // Distance to the destination, shown as a label with MI or KM added;
        // km_left_to_destination is displayed unchanged, whichever unit label is chosen.
        if (common_vars.HUD_SHOW_DISTANCE_LEFT) {
	        Rect distance_rect = new Rect(Screen.width / 2 - ((bar_pink_width / 2) * common_vars.USER_HUD_SCALE) + 200, Screen.height - 20, 120, 20);
	        
	        if (HUD_NEW_STYLE) {
		        GUI.skin.label.alignment = TextAnchor.MiddleRight;
		        GUI.skin.label.fontSize = Screen.width / 34;
		        distance_rect = new Rect(Screen.width*(0.65f), Screen.height*(0.93f), Screen.width*(0.18f), Screen.height*(0.07f));
	        }
	        
	        if (common_vars.use_miles) {
		        GUI.Label (distance_rect, common_vars.km_left_to_destination + " MI");
	        } else {
		        GUI.Label (distance_rect, common_vars.km_left_to_destination + " KM");
	        }
	        
        }

        speed_slider_start_y = Screen.height / 4;
		speed_slider_length = Screen.height - (Screen.height / 2);

        GUI.skin = skin_speed_needle;
        float current_speed = gameObject.GetComponent<SACMobileSharp>().current_speed;
        float current_maxspeed = gameObject.GetComponent<SACMobileSharp>().MaxSpeed;
        // The needle's y position is the slider start plus its length times (1 minus speed /
        // MaxSpeed), plus 16. On a 600 pixel tall screen at half of MaxSpeed that is 150 + 150 +
        // 16 = 316, and at MaxSpeed it is 166.
        float speed_needle_calc = 1-(current_speed/current_maxspeed);
        
        GUI.Box (new Rect (0, speed_slider_start_y + speed_slider_length*speed_needle_calc+16, 20, 4), " ");
        
        if (speed_slider == 0.0f && common_vars.ALTITUDE_RAW == 0.0f) {
	        GUI.skin = skin_throttle_brake;
        } else {
	        GUI.skin = skin_throttle;
        }
        // The top value is MaxSpeed and the bottom is 0, so dragging up means faster. The returned
        // value replaces speed_slider on every pass.
        speed_slider = GUI.VerticalSlider(new Rect(0, speed_slider_start_y, 120, speed_slider_length), speed_slider, current_maxspeed, 0f);

		GUI.skin = skin_atc_text;
        this.set_font_size();

        if (common_vars.ATC_TEXT.Length > 0) {
	        // The ATC row starts after the seatbelt and cabin buttons only when they are shown in
	        // a career flight. Its width stops 0.20 of the screen short of the right edge in the
	        // new style, or 60 pixels short in the old style, leaving room for the menu button.
	        Rect atc_text_rect = new Rect (168f * common_vars.USER_HUD_SCALE, 0, 18, 18);
	        if (HUD_NEW_STYLE) {
		        if (common_vars.ALTITUDE > 0 && common_vars.ONGOING_CAREER_FLIGHT) {
			        atc_text_rect = new Rect (Screen.width*(0.24f), 0, 18, 18);
		        } else {
			        atc_text_rect = new Rect (0, 0, 18, 18);
		        }
	        }
	        
	        GUI.DrawTexture(atc_text_rect, headset_icon);
	        if (HUD_NEW_STYLE) {
		        if (common_vars.ALTITUDE > 0 && common_vars.ONGOING_CAREER_FLIGHT) {
			        atc_text_rect = new Rect (Screen.width*(0.24f) + 18, 0, Screen.width - Screen.width*(0.20f) - (Screen.width*(0.24f) + 18), 18);
		        } else {
			        atc_text_rect = new Rect (18, 0, Screen.width - Screen.width*(0.20f) - (18), 18);
		        }
	        } else {
		        atc_text_rect = new Rect (168f * common_vars.USER_HUD_SCALE + 18, 0, Screen.width - (168f * common_vars.USER_HUD_SCALE + 18) - 60f, 18);
	        }
	        GUI.Box (atc_text_rect, common_vars.ATC_TEXT);
        }
        
        GUI.skin = skin_pink_box;
        if (common_vars.message_passenger.Length > 0 && common_vars.simulation_active) {
	        Rect passenger_message_rect = new Rect (168f * common_vars.USER_HUD_SCALE, 18f, 18, 18);
	        if (HUD_NEW_STYLE) {
		        passenger_message_rect = new Rect (Screen.width*(0.24f), 18, 18, 18);
	        }
	        GUI.DrawTexture(passenger_message_rect, user_icon);
	        
	        passenger_message_rect = new Rect (168f * common_vars.USER_HUD_SCALE + 18, 18f, Screen.width - (168f * common_vars.USER_HUD_SCALE + 18) - 60f, 18);
	        if (HUD_NEW_STYLE) {
		        passenger_message_rect = new Rect (Screen.width*(0.24f) + 18, 18, Screen.width - (168f * common_vars.USER_HUD_SCALE + 18) - 60f, 18);
	        }
	        GUI.Box (passenger_message_rect, common_vars.message_passenger);
        }

        // The menu button is 60 by 36 pixels at the top right in the old style and takes the
        // top-right 20 by 12 percent of the screen in the new style.
        Rect menu_button_rect = new Rect(Screen.width - 60, 0, 60, 36);
        
        if (HUD_NEW_STYLE) {
	        menu_button_rect = new Rect(Screen.width*(0.8f), 0, Screen.width*(0.2f), Screen.height*(0.12f));
	        GUI.skin.button.fontSize = Screen.width / 20;
	    }
	    
	    string menu_button_text = "Menu";

        if(common_vars.ONGOING_CAREER_FLIGHT){
            menu_button_text = "BACK";
        }

        // Full Pause Menu
        if (GUI.Button (menu_button_rect, menu_button_text)){
            // In a career flight the button reads BACK and leaves for the main menu, saving the
            // flight with status "flying". Otherwise it captures a screenshot, and save_screenshot
            // opens the pause page afterwards.
            if(common_vars.ONGOING_CAREER_FLIGHT)
            {
                save_career("flying");
                common_vars.simulation_active = false;
                
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), please_wait_screen);
                please_wait_screen_active = true;
                gameObject.GetComponent<weather>().StopAllCoroutines();
                gameObject.GetComponent<tiles_controller>().StopAllCoroutines();

                common_vars.current_career_aircraft_index = -1;
                Application.LoadLevel("main_menu");
            }
            else {
	            this.StartCoroutine (this.save_screenshot());
            }
        }
    }

    void add_sphere_world(string name, Vector3 pos, Quaternion rot){
        
        // Does the ball already exist?
        GameObject b = GameObject.Find("ball_" + name);
        if (b != null){
            b.transform.position = pos;
            b.transform.rotation = rot;
        }else{
        print("creating sphere " + name);

        GameObject _sphere = GameObject.Find("sphere");
    
        GameObject current_sphere = (GameObject)Instantiate (_sphere, pos, rot);
        current_sphere.name = "ball_" + name;
        current_sphere.GetComponent<Renderer>().enabled = true;
            
        }
    
    }

    void Update()
    {
        // Runs only while there is an approach runway and the ILS is on. The pins then need the
        // ATC controller's landing point, runway object and approach position.
        if (common_vars.approach_runway != null && common_vars.ils_active)
        {
            // The heading pin copies the camera's rotation and then rolls by the signed angle
            // between the landing point's yaw and the aircraft's yaw, so it leans by the heading
            // error.
            final_z_rotation = this.calculateDifferenceBetweenAngles(gameObject.GetComponent<atc_controller>().atc_landing_point.transform.localEulerAngles.y, gameObject.transform.localEulerAngles.y);
            ils_heading_pin_transform.rotation = camera_transform.rotation;
            ils_heading_pin_transform.Rotate(new Vector3(0, 0, final_z_rotation), Space.Self);

            Vector2 runway_center = new Vector2(gameObject.GetComponent<atc_controller>().runway_object_dest.transform.position.x, gameObject.GetComponent<atc_controller>().runway_object_dest.transform.position.z);
            Vector2 runway_center_approach = new Vector2(gameObject.GetComponent<atc_controller>().atc_vecpos_approach.x, gameObject.GetComponent<atc_controller>().atc_vecpos_approach.z);
            Vector2 plane_center = new Vector2(gameObject.transform.position.x, gameObject.transform.position.z);
            // Lateral deviation is measured in the x/z plane from the aircraft to the nearest
            // point on the segment between the runway centre and the approach point, divided by
            // 20. For example, 8 units gives 0.4, and 30 units gives 1.5, which is clamped to
            // 0.55.
            Vector2 point_to_measure_from = this.GetClosestPointOnLineSegment(runway_center, runway_center_approach, plane_center);
            length_to_line = (Vector2.Distance(point_to_measure_from, plane_center)) / 20;
            if (length_to_line > 0.55f) {
             	length_to_line = 0.55f;
            }
            // The sign follows isLeft for the segment from the runway centre to the approach
            // point, so the pin moves to opposite sides for the two sides of the line.
            if (isLeft(runway_center, runway_center_approach, plane_center))
            {
                length_to_line = length_to_line * -1;
            }
            ils_heading_pin_transform.localPosition = new Vector3(length_to_line, ils_heading_pin_transform.localPosition.y, ils_heading_pin_transform.localPosition.z);


            float distance_in_miles_from_runway = (Vector2.Distance(plane_center, runway_center));

            // Vertical pin: (ALTITUDE_RAW minus the horizontal distance to the runway centre in
            // world units) times 0.1, minus 1, clamped to plus or minus 1.7. For example, altitude
            // 50 at distance 40 gives 1 minus 1, which is 0.
            float vertical_line_percentage = (common_vars.ALTITUDE_RAW - distance_in_miles_from_runway) * 0.1f - 1f; // ILS pin

            if (vertical_line_percentage > 1.7f) {
			    vertical_line_percentage = 1.7f;
            }

            if (vertical_line_percentage < -1.7f) {
                vertical_line_percentage = -1.7f;
            }

            ils_altitude_pin_transform.localPosition = new Vector3(ils_altitude_pin_transform.localPosition.x, vertical_line_percentage, ils_altitude_pin_transform.localPosition.z);
        }
    }

    void set_font_size()
    {
        // Changes the current GUI.skin asset: it sets the font and sizes the label, text area,
        // text field and toggle styles, but not box or button. Callers set GUI.skin first. For
        // example, 1150 / 57.5 gives 20.
        GUI.skin.font = my_font;
        float font_scale = (Screen.width / ratio)+0;
        GUI.skin.label.fontSize = (int)font_scale;
        GUI.skin.textArea.fontSize = (int)font_scale;
        GUI.skin.textField.fontSize = (int)font_scale;
        GUI.skin.toggle.fontSize = (int)font_scale;
    }

    void OnGUI()
    {
        // The wait screen outranks everything else, so nothing can be tapped while it shows.
        if(please_wait_screen_active)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), please_wait_screen);
            return;
        }

        // Crash screen: tapping anywhere saves a career flight with status "ready" and then
        // returns to the main menu with the background coroutines stopped.
        if(common_vars.crashed)
        {
            GUI.skin = skin_hide_buttons;
            set_font_size();

            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), crashed_screen);
            var temp_button = GUI.Button(new Rect(0, 0, Screen.width, Screen.height), "");
            if (temp_button == true)
            {
                if(common_vars.ONGOING_CAREER_FLIGHT)
                {
                    save_career("ready");
                }

                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), please_wait_screen);
                please_wait_screen_active = true;
                gameObject.GetComponent<weather>().StopAllCoroutines();
                gameObject.GetComponent<tiles_controller>().StopAllCoroutines();

                Application.LoadLevel("main_menu");
            }

            return;
        }
        // Result screen after landing. The tap handler comes before the score labels, so the
        // labels are drawn over the full-screen button.
        if(common_vars.landed)
        {
            GUI.skin = skin_hide_buttons;
            set_font_size();

            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), result_screen);
            var temp_button = GUI.Button(new Rect(0, 0, Screen.width, Screen.height), "");
            if (temp_button == true)
            {
                if(common_vars.ONGOING_CAREER_FLIGHT)
                {
                    // Pay out score_passenger_earnings
                    common_vars.play_cash_sound = true;
                    // final_sales must hold an integer value for Convert.ToInt64. It is added to
                    // the career's pengar and reset to "0", so paying out a second time adds
                    // nothing.
                    common_vars.current_career.pengar += Convert.ToInt64(common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["final_sales"]);
                    common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["final_sales"] = "0";
                    // Moves the aircraft's departure fields to the destination, so the plane's
                    // next career flight starts where this one landed.
                    common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["depart_ICAO"] = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["DESTINATION_ICAO"];
                    common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["DEPARTURE_ICAO"] = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["DESTINATION_ICAO"];
                    common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["DEPARTURE_AIRPORT_NAME"] = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["DESTINATION_AIRPORT_NAME"];

                    save_career("ready");
                }

                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), please_wait_screen);
                please_wait_screen_active = true;
                gameObject.GetComponent<weather>().StopAllCoroutines();
                gameObject.GetComponent<tiles_controller>().StopAllCoroutines();

                Application.LoadLevel("main_menu");
            }

            GUI.Label(new Rect((Screen.width * 0.240625f), (Screen.height *0.37166667f), (Screen.width *0.5104167f), 24), "TOTAL PASSANGER REQUESTS: " + gameObject.GetComponent<gameplay>().score_total_passanger_requests);
            GUI.Label(new Rect((Screen.width * 0.240625f), (Screen.height *0.41333333f), (Screen.width *0.5104167f), 24), "LATE RESPONS COMPLAINTS: " +  gameObject.GetComponent<gameplay>().score_passanger_late_respons);
            GUI.Label(new Rect((Screen.width * 0.240625f), (Screen.height *0.455f), (Screen.width *0.5104167f), 24), "FOOD LATE COMPLAINTS: " +  gameObject.GetComponent<gameplay>().score_food_complaints);
            GUI.Label(new Rect((Screen.width * 0.240625f), (Screen.height *0.49666667f), (Screen.width *0.5104167f), 24), "DRINKS LATE COMPLAINTS: " +  gameObject.GetComponent<gameplay>().score_drinks_complaints);
            GUI.Label(new Rect((Screen.width * 0.240625f), (Screen.height *0.53833336f), (Screen.width *0.5104167f), 24), "TOILETS DIRTY COMPLAINTS: " +  gameObject.GetComponent<gameplay>().score_toilets_complaints);
            return;
        }

        // The HUD draws only on the FLIGHT_HUD page with the simulation running; the cabin view
        // draws regardless of simulation_active. Any other combination, including FLIGHT_HUD while
        // paused, draws menu_background plus whichever page code matches.
        if ((menu_page == FLIGHT_HUD) && common_vars.simulation_active) {
            flight_hud();
        } else if(menu_page == INTERIOR_MENU){
	        draw_interior();
        }else {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), menu_background);

            if (menu_page == MENU_PAUSE)
            {
                draw_pause_menu();
            }
            else if (menu_page == SAVE_GAME_SLOT_MENU)
            {
                draw_save_slot_game_menu();
            }

            else if (menu_page == SAVED_GAME_MENU)
            {
                draw_saved_game_menu();
            }

            else if (menu_page == SAVED_ERROR_GAME_MENU)
            {
                draw_saved_game_error_menu();
            }

            else if (menu_page == CALIBRATE_MENU)
            {
                draw_calibrate_menu();
            }
            else if (menu_page == MAP_MENU)
            {
                draw_map_menu();
            }
        }
    }
}
