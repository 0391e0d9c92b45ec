/*
 * Draws the main menu's full-screen immediate-mode GUI pages: the weather and time picker,
 * accelerometer calibration, the HUD, effects and gameplay settings, and the airline and
 * flight-number picker. Every rectangle is given in a 960x600 reference layout and scaled by
 * Screen.width/960 and Screen.height/600, so layouts stretch with the screen. Most buttons have
 * empty labels and sit over artwork already drawn in the background texture. A click writes the
 * shared user_ setting fields or menu_page, and the page chosen by menu_page is drawn on a later
 * call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class main_menu : MonoBehaviour 
{
	/// <summary>
	/// The marker is 100x100 reference units and each button under it is 89x89, offset by a few
	/// units. For example, the internet-weather marker is at x 183 and its button at x 188, so the
	/// marker frames the button.
	/// </summary>
	void draw_weather_time_menu()
	{
		// The four branches cover every combination of the two flags, so exactly one background is
		// drawn.
		if (user_internet_weather == false && user_device_clock == false) 
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), select_weather_time_screen);
		} 
		else if (user_internet_weather == true && user_device_clock == false)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), select_weather_time_screen_weather_disabled);
		}
		else if (user_internet_weather == false && user_device_clock == true)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), select_weather_time_screen_time_disabled);
		}
		else if (user_internet_weather == true && user_device_clock == true)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), select_weather_time_screen_weather_time_disabled);
		}
		
		// While internet weather is on, only its marker is shown. The stored sky and rain choices
		// are hidden but kept, and reappear once a manual choice turns the flag off.
		if (user_internet_weather == true)
		{
			GUI.DrawTexture(new Rect(Screen.width*(183/960f), Screen.height*(114/600f), Screen.width*(100/960f), Screen.height*(100/600f)), selected_icon);
		}
		else
		{
			// Sky, rain and time rows share the columns x = 300, 422, 544 and 662. A string
			// matching none of the listed values draws no marker for that row.
			if (user_sky_condition == "Clear Sky")
			{
				GUI.DrawTexture(new Rect(Screen.width*(300/960f), Screen.height*(63/600f), Screen.width*(100/960f), Screen.height*(100/600f)), selected_icon);
			}
			else if (user_sky_condition == "Light Clouds")
			{
				GUI.DrawTexture(new Rect(Screen.width*(422/960f), Screen.height*(63/600f), Screen.width*(100/960f), Screen.height*(100/600f)), selected_icon);
			}
			else if (user_sky_condition == "Moderate Clouds")
			{
				GUI.DrawTexture(new Rect(Screen.width*(544/960f), Screen.height*(63/600f), Screen.width*(100/960f), Screen.height*(100/600f)), selected_icon);
			}
			else if (user_sky_condition == "Overcast")
			{
				GUI.DrawTexture(new Rect(Screen.width*(662/960f), Screen.height*(63/600f), Screen.width*(100/960f), Screen.height*(100/600f)), selected_icon);
			}

			if (user_rain_condition == "No Rain")
			{
				GUI.DrawTexture(new Rect(Screen.width*(300/960f), Screen.height*(157/600f), Screen.width*(100/960f), Screen.height*(100/600f)), selected_icon);
			}
			else if (user_rain_condition == "Light Rain")
			{
				GUI.DrawTexture(new Rect(Screen.width*(422/960f), Screen.height*(157/600f), Screen.width*(100/960f), Screen.height*(100/600f)), selected_icon);
			}
			else if (user_rain_condition == "Moderate Rain")
			{
				GUI.DrawTexture(new Rect(Screen.width*(544/960f), Screen.height*(157/600f), Screen.width*(100/960f), Screen.height*(100/600f)), selected_icon);
			}
			else if (user_rain_condition == "Showers")
			{
				GUI.DrawTexture(new Rect(Screen.width*(662/960f), Screen.height*(157/600f), Screen.width*(100/960f), Screen.height*(100/600f)), selected_icon);
			}
		}

		if (user_device_clock == true)
		{
			GUI.DrawTexture(new Rect(Screen.width*(183/960f), Screen.height*(336/600f), Screen.width*(100/960f), Screen.height*(100/600f)), selected_icon);
		}
		else 
		{
			if (user_time_of_day == "Dawn")
			{
				GUI.DrawTexture(new Rect(Screen.width*(300/960f), Screen.height*(336/600f), Screen.width*(100/960f), Screen.height*(100/600f)), selected_icon);
			}
			else if (user_time_of_day == "Day")
			{
				GUI.DrawTexture(new Rect(Screen.width*(422/960f), Screen.height*(336/600f), Screen.width*(100/960f), Screen.height*(100/600f)), selected_icon);
			}
			else if (user_time_of_day == "Dusk")
			{
				GUI.DrawTexture(new Rect(Screen.width*(544/960f), Screen.height*(336/600f), Screen.width*(100/960f), Screen.height*(100/600f)), selected_icon);
			}
			else if (user_time_of_day == "Night")
			{
				GUI.DrawTexture(new Rect(Screen.width*(662/960f), Screen.height*(336/600f), Screen.width*(100/960f), Screen.height*(100/600f)), selected_icon);
			}
		}

		// Setting menu_page does not end this call, so the rest of this page is still drawn in the
		// current pass.
		if (GUI.Button(new Rect(Screen.width*(82/960f), Screen.height*(495/600f), Screen.width*(100/960f), Screen.height*(55/600f)), ""))
		{
			menu_page = MENU_CREATE_FLIGHT;
		}
		
		if (GUI.Button(new Rect(Screen.width*(188/960f), Screen.height*(117/600f), Screen.width*(89/960f), Screen.height*(89/600f)), ""))
		{
			user_internet_weather = true;
		}
		
		// Any sky or rain button turns internet weather off. It changes only its own row, so the
		// other row keeps its last value.
		if (GUI.Button(new Rect(Screen.width*(306/960f), Screen.height*(69/600f), Screen.width*(89/960f), Screen.height*(89/600f)), ""))
		{
			user_internet_weather = false;
			user_sky_condition = "Clear Sky";
		}
		
		if (GUI.Button(new Rect(Screen.width*(429/960f), Screen.height*(69/600f), Screen.width*(89/960f), Screen.height*(89/600f)), ""))
		{
			user_internet_weather = false;
			user_sky_condition = "Light Clouds";
		}
		
		if (GUI.Button(new Rect(Screen.width*(547/960f), Screen.height*(69/600f), Screen.width*(89/960f), Screen.height*(89/600f)), ""))
		{
			user_internet_weather = false;
			user_sky_condition = "Moderate Clouds";
		}
		
		if (GUI.Button(new Rect(Screen.width*(668/960f), Screen.height*(69/600f), Screen.width*(89/960f), Screen.height*(89/600f)), ""))
		{
			user_internet_weather = false;
			user_sky_condition = "Overcast";
		}

		if (GUI.Button(new Rect(Screen.width*(306/960f), Screen.height*(166/600f), Screen.width*(89/960f), Screen.height*(89/600f)), ""))
		{
			user_internet_weather = false;
			user_rain_condition = "No Rain";
		}
		
		if (GUI.Button(new Rect(Screen.width*(429/960f), Screen.height*(166/600f), Screen.width*(89/960f), Screen.height*(89/600f)), ""))
		{
			user_internet_weather = false;
			user_rain_condition = "Light Rain";
		}
		
		if (GUI.Button(new Rect(Screen.width*(547/960f), Screen.height*(166/600f), Screen.width*(89/960f), Screen.height*(89/600f)), ""))
		{
			user_internet_weather = false;
			user_rain_condition = "Moderate Rain";
		}
		
		if (GUI.Button(new Rect(Screen.width*(668/960f), Screen.height*(166/600f), Screen.width*(89/960f), Screen.height*(89/600f)), ""))
		{
			user_internet_weather = false;
			user_rain_condition = "Showers";
		}

		// "Device Clock" matches none of the time strings checked above, but those checks run only
		// when user_device_clock is false, so only the device-clock marker shows.
		if (GUI.Button(new Rect(Screen.width*(188/960f), Screen.height*(340/600f), Screen.width*(89/960f), Screen.height*(89/600f)), ""))
		{
			user_device_clock = true;
			user_time_of_day = "Device Clock";
		}
		
		if (GUI.Button(new Rect(Screen.width*(304/960f), Screen.height*(340/600f), Screen.width*(89/960f), Screen.height*(89/600f)), ""))
		{
			user_device_clock = false;
			user_time_of_day = "Dawn";
		}
		
		if (GUI.Button(new Rect(Screen.width*(426/960f), Screen.height*(340/600f), Screen.width*(89/960f), Screen.height*(89/600f)), ""))
		{
			user_device_clock = false;
			user_time_of_day = "Day";
		}
		
		if (GUI.Button(new Rect(Screen.width*(548/960f), Screen.height*(340/600f), Screen.width*(89/960f), Screen.height*(89/600f)), ""))
		{
			user_device_clock = false;
			user_time_of_day = "Dusk";
		}
		
		if (GUI.Button(new Rect(Screen.width*(668/960f), Screen.height*(340/600f), Screen.width*(89/960f), Screen.height*(89/600f)), ""))
		{
			user_device_clock = false;
			user_time_of_day = "Night";
		}
	}

	/// <summary>
	/// Runs on every call of this page. It stops the world-plane and career coroutines by name, and
	/// then the whole screen is one invisible button. A tap records the current device tilt as the
	/// rest position and sets loading_world.
	/// </summary>
	void draw_calibrate_menu()
	{
		StopCoroutine("update_world_planes");
		StopCoroutine("update_career_vars_routine");
		career_world_thread_running = false;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), calibrate_screen);
		if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), ""))
		{

			// Builds the rotation that turns -Z onto the current gravity reading. A device lying
			// flat and face up reads about (0,0,-1), which gives the identity rotation.
			Quaternion rotation = Quaternion.FromToRotation(new Vector3(0, 0, -1), Input.acceleration);
			Matrix4x4 rotation_matrix = Matrix4x4.TRS(Vector3.zero, rotation, new Vector3(1, 1, 1));
			// Stores the inverse, which rotates the tilt at tap time back onto -Z.
			menu_settings.GetComponent<settings_global>().device_rest_position = rotation_matrix.inverse;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), (Texture2D)Resources.Load("title_screen", typeof(Texture2D)));
			loading_world = true;
		}
	}
	
	/// <summary>
	/// Each toggle writes its field straight away. The scale chosen in the combo box is copied into
	/// user_hud_scale only when the back button is pressed.
	/// </summary>
	void draw_hud_settings_menu()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), hud_settings_screen);
		user_hud_ils = GUI.Toggle(new Rect(Screen.width*(90/960f), Screen.height*(100/600f), Screen.width, 20), user_hud_ils , "show ILS on landing");
		user_hud_airport_names_labels = GUI.Toggle(new Rect(Screen.width*(90/960f), Screen.height*(150/600f), Screen.width, 20), user_hud_airport_names_labels , "show Airport Name Labels");
		user_hud_airport_icao_labels = GUI.Toggle(new Rect(Screen.width*(90/960f), Screen.height*(200/600f), Screen.width, 20), user_hud_airport_icao_labels , "show Airport ICAO labels");
		user_hud_city_labels = GUI.Toggle(new Rect(Screen.width*(90/960f), Screen.height*(250/600f), Screen.width, 20), user_hud_city_labels , "show City Labels");
		user_hud_distance_left = GUI.Toggle(new Rect(Screen.width*(90/960f), Screen.height*(300/600f), Screen.width, 20), user_hud_distance_left , "show distance to destination");

		
		GUI.Label(new Rect(Screen.width*(90/960f), Screen.height*(350/600f), Screen.width*(280/960f), 20), "HUD Button Scale:");
		// The combo box is created on the first call, with user_hud_scale as its shown text. Show
		// is not called on that call, so the list appears from the next call. The else-if is
		// always true when it is reached.
		if(comboBox_user_hud_scale == null)
		{
			comboBoxList_user_hud_scale = new GUIContent[3];
			comboBoxList_user_hud_scale[0] = new GUIContent("Normal");
			comboBoxList_user_hud_scale[1] = new GUIContent("Large");
			comboBoxList_user_hud_scale[2] = new GUIContent("XL");
			// The combo box rectangle is computed once, at creation, so later screen size changes
			// do not move it.
			comboBox_user_hud_scale = new ComboBox(new Rect(Screen.width*(340/960f), Screen.height*(350/600f), Screen.width*(110/960f), Screen.height*(30/600f)), new GUIContent(user_hud_scale), comboBoxList_user_hud_scale, main_menu_skin_visible.button, "box", listStyle);
		}
		else if(comboBox_user_hud_scale != null)
		{
			comboBox_user_hud_scale.Show();
		}

		user_new_hud_style = GUI.Toggle(new Rect(Screen.width*(90/960f), Screen.height*(400/600f), Screen.width, 20), user_new_hud_style , "use new hud style");


		if (GUI.Button(new Rect(0, Screen.height*(440/600f), Screen.width*(320/960f), Screen.height*(160/600f)), ""))
		{
			// SelectedItemIndex indexes the three entries Normal, Large and XL, and their text is
			// stored. The combo box always exists here, because it is created earlier in the same
			// call.
			user_hud_scale = comboBoxList_user_hud_scale[comboBox_user_hud_scale.SelectedItemIndex].text;
			menu_page = MENU_SETTINGS_MENU;
		}
		
	}
	
	/// <summary>
	/// Reuses the HUD page background. Every toggle is bound directly to its setting, and the back
	/// button only changes the page.
	/// </summary>
	void draw_fx_settings_menu()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), hud_settings_screen);
		user_wind_effects = GUI.Toggle(new Rect(Screen.width*(90/960f), Screen.height*(130/600f), Screen.width, 20), user_wind_effects , "Wind effects");
		user_clouds_and_rain = GUI.Toggle(new Rect(Screen.width*(90/960f), Screen.height*(180/600f), Screen.width, 20), user_clouds_and_rain , "Rain effects");
		user_aircraft_shadow = GUI.Toggle(new Rect(Screen.width*(90/960f), Screen.height*(230/600f), Screen.width, 20), user_aircraft_shadow , "Aircraft Shadow");
		user_high_res_sky = GUI.Toggle(new Rect(Screen.width*(90/960f), Screen.height*(280/600f), Screen.width, 20), user_high_res_sky , "High Resolution Sky");
		user_lens_effects = GUI.Toggle(new Rect(Screen.width*(90/960f), Screen.height*(330/600f), Screen.width, 20), user_lens_effects , "Lens Effects");
		user_show_runway_lights = GUI.Toggle(new Rect(Screen.width*(90/960f), Screen.height*(380/600f), Screen.width, 20), user_show_runway_lights , "Show runway lights");
		
		
		
		if (GUI.Button(new Rect(0, Screen.height*(440/600f), Screen.width*(320/960f), Screen.height*(160/600f)), ""))
		{
			menu_page = MENU_SETTINGS_MENU;
		}
		
	}
	
	/// <summary>
	/// Same pattern as the effects page, but its back button is wider: 380 reference units instead
	/// of 320.
	/// </summary>
	void draw_gameplay_settings_menu()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), hud_settings_screen);
		user_show_landing_markers = GUI.Toggle(new Rect(Screen.width*(90/960f), Screen.height*(80/600f), Screen.width, 20), user_show_landing_markers , "Show landing markers");
		user_ai_traffic = GUI.Toggle(new Rect(Screen.width*(90/960f), Screen.height*(140/600f), Screen.width, 20), user_ai_traffic , "AI Traffic");
		user_autopilot_sealevel = GUI.Toggle(new Rect(Screen.width*(90/960f), Screen.height*(200/600f), Screen.width, 20), user_autopilot_sealevel , "Autopilot: Use Sea level");
		user_distance_miles = GUI.Toggle(new Rect(Screen.width*(90/960f), Screen.height*(260/600f), Screen.width, 20), user_distance_miles , "Show distance in miles");
		debug_mode = GUI.Toggle(new Rect(Screen.width*(90/960f), Screen.height*(320/600f), Screen.width, 20), debug_mode , "Debug Mode");
		

		
		if (GUI.Button(new Rect(0, Screen.height*(440/600f), Screen.width*(380/960f), Screen.height*(160/600f)), ""))
		{
			menu_page = MENU_SETTINGS_MENU;
		}
	}
	
	void draw_select_airline_menu()
	{
		// Runs before the text field is drawn. An empty string, or one double.TryParse rejects
		// such as "12a", is replaced with "23". Strings such as "1.5" pass unchanged.
		bool flight_number_validated = false;
		if(flight_number.Length > 0)
		{
			double flight_number_valid = 0;
			flight_number_validated = double.TryParse(flight_number, out flight_number_valid);
		}
		if(flight_number_validated == false)
		{
			flight_number = "23";
		}

		

		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), select_airline_screen);

		// The logo table is rebuilt only when the dirty flag is set and is reused on later calls.
		// It gathers the airlines of every aircraft type whose manufacturer and model match the
		// current selection.
		if(aircrafts_airlines_dirty == true)
		{
			airline_logos = new Dictionary<string, Texture2D>();
			aircrafts_airlines_dirty = false;
			
			List<string> airline_keys_sorted = new List<string>();
			
			foreach(string sim_aircraft_type in planes_library.aircrafts_library.Keys)
			{
				if(planes_library.aircrafts_library[sim_aircraft_type].MANUFACTURER == user_aircraft_manufacturer
				   &&
				   planes_library.aircrafts_library[sim_aircraft_type].MODEL == user_aircraft_model)
				{
					foreach(string airline in planes_library.aircrafts_library[sim_aircraft_type].AIRLINES)
					{
						airline_keys_sorted.Add(airline);
					}
				}
			}
			
			// Sorted before insertion so the logos are added alphabetically.
			airline_keys_sorted.Sort();
			
			foreach(string airline in airline_keys_sorted)
			{
				// Spaces become underscores in the resource path, so "Air Example" loads
				// "gui/main_menu/logo/Air_Example". A missing resource gives null through the as
				// cast.
				Texture2D airline_logo = Resources.Load("gui/main_menu/logo/" + airline.Replace(" ", "_"), typeof( Texture2D )) as Texture2D;
				airline_logos.Add(airline, airline_logo);
			}

			{
				List<string> airline_keys_sorted_2 = new List<string>(airline_logos.Keys);
				// If the stored airline is not offered for this aircraft, the first logo key
				// becomes the selection.
				if(airline_keys_sorted_2.Contains(user_aircraft_airline) == false)
				{
					user_aircraft_airline = airline_keys_sorted_2[0];
				}
			}
		}
		
		// Logos sit in 88-unit cells. x runs from 1 to 9, then wraps back to 1 on the next row,
		// and the rows start at y = 2. After nine logos x reaches 10 and wraps, so the tenth logo
		// sits at reference (88, 264). The float positions keep the divisions by 960 and 600 from
		// being integer divisions.
		float airline_logos_position_y = 2;
		float airline_logos_position_x = 1;

		Vector2 selected_icon_position = new Vector2(0, 0);
		
		foreach(string airline in airline_logos.Keys)
		{
			GUI.DrawTexture(new Rect(Screen.width*(88*airline_logos_position_x/960), Screen.height*(88*airline_logos_position_y/600), Screen.width*(88/960f), Screen.height*(88/600f)), airline_logos[airline]);
			if (GUI.Button(new Rect(Screen.width*(88*airline_logos_position_x/960), Screen.height*( 88*airline_logos_position_y/600), Screen.width*(88/960f), Screen.height*(88/600f)), ""))
			{
				user_aircraft_airline = airline;
			}
			if(user_aircraft_airline == airline)
			{
				// Moved 6 units up and left, so the 100-unit marker overhangs the 88-unit logo by
				// 6 on each side.
				selected_icon_position = new Vector2(Screen.width*( (88*airline_logos_position_x-6)/960), Screen.height*((88*airline_logos_position_y-6)/600));
			}
			airline_logos_position_x += 1;
			if(airline_logos_position_x > 9)
			{
				airline_logos_position_x = 1;
				airline_logos_position_y += 1;
			}
		}
		
		// If no logo matches the selection, the marker stays at the screen's top-left corner.
		GUI.DrawTexture(new Rect(selected_icon_position.x, selected_icon_position.y, Screen.width*(100/960f), Screen.height*(100/600f)), selected_icon);

		//FLIGHT NUMBER
		flight_number = GUI.TextField(new Rect(Screen.width*(104/960f), Screen.height*(74/600f), Screen.width*(333/960f), Screen.height*(40/600f)), flight_number);


		// Back returns to the aircraft page without copying the edited flight number.
		if (GUI.Button(new Rect(Screen.width*(90/960f), Screen.height*(474/600f), Screen.width*(133/960f), Screen.height*(87/600f)), ""))
		{
			menu_page = MENU_SELECT_AIRCRAFT_PAGE1;
		}
		if (GUI.Button(new Rect(Screen.width*(740/960f), Screen.height*(454/600f), Screen.width*(153/960f), Screen.height*(127/600f)), ""))
		{
			// Only this button commits the flight number. Because of the check at the top of the
			// method, it holds a number or "23".
			user_flight_number = flight_number;
			menu_page = SELECT_AIRCRAFT_RETURN_MENU_OK;
		}
	}
}
