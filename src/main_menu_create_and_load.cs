/*
 * Draws the audio settings page, the free-flight creation hub, the saved-game and career slot
 * pages, and loads the career map tiles. The creation hub shows the airports, aircraft, weather
 * and options held in shared fields. Starting a flight runs set_global_options, which copies every
 * user_ setting into the settings_global component and PlayerPrefs. Career slots come from
 * loaded_career_slots and the PlayerPrefs keys "save_career_" plus the slot index. Creating or
 * loading a career sets common_vars.current_career before reset_before_fleet_page rebuilds the 3x3
 * map tiles around career_map_u and career_map_v.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using System.Security.Cryptography;

public partial class main_menu : MonoBehaviour
{
	void draw_audio_menu()
	{
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), audio_settings_screen);

		// English and Swedish must match exactly, while German, French and Spanish match any
		// string that contains the word. Each checkmark uses the same rectangle as its button.
		if(user_atc_language == "English")
		{
			GUI.DrawTexture(new Rect(Screen.width*0.23229167F, Screen.height*0.30666667F, Screen.width*0.104166664F,Screen.height*0.16666667F), selected_icon);
		}
		else if(user_atc_language.Contains("German"))
		{
			GUI.DrawTexture(new Rect(Screen.width*0.334375F, Screen.height*0.30666667F, Screen.width*0.104166664F,Screen.height*0.16666667F), selected_icon);
		}
		else if(user_atc_language.Contains("French"))
		{
			GUI.DrawTexture(new Rect(Screen.width*0.43333334F, Screen.height*0.30666667F, Screen.width*0.104166664F,Screen.height*0.16666667F), selected_icon);
		}
		else if(user_atc_language.Contains("Spanish"))
		{
			GUI.DrawTexture(new Rect(Screen.width*0.53229165F, Screen.height*0.30666667F, Screen.width*0.104166664F,Screen.height*0.16666667F), selected_icon);
		}
		else if(user_atc_language == "Swedish")
		{
			GUI.DrawTexture(new Rect(Screen.width*0.6302083F, Screen.height*0.30666667F, Screen.width*0.104166664F, Screen.height*0.16666667F), selected_icon);
		}

		if (GUI.Button (new Rect (Screen.width*0.23229167F, Screen.height*0.30666667F, Screen.width*0.104166664F, Screen.height*0.16666667F), string.Empty)) 
		{
			user_atc_language = "English";
		}
		if (GUI.Button (new Rect (Screen.width*0.334375F, Screen.height*0.30666667F, Screen.width*0.104166664F, Screen.height*0.16666667F), string.Empty)) 
		{
			user_atc_language = "German";
		}
		if (GUI.Button (new Rect (Screen.width*0.43333334F, Screen.height*0.30666667F, Screen.width*0.104166664F, Screen.height*0.16666667F), string.Empty)) 
		{
			user_atc_language = "French";
		}
		if (GUI.Button (new Rect (Screen.width*0.53229165F, Screen.height*0.30666667F, Screen.width*0.104166664F, Screen.height*0.16666667F), string.Empty)) 
		{
			user_atc_language = "Spanish";
		}
		if (GUI.Button (new Rect (Screen.width*0.6302083F, Screen.height*0.30666667F, Screen.width*0.104166664F, Screen.height*0.16666667F), string.Empty)) 
		{
			user_atc_language = "Swedish";
		}

		if (GUI.Button (new Rect (0,Screen.height*0.73333335F,Screen.width*0.33333334F,Screen.height*0.26666668F), string.Empty)) 
		{
			// The flag chooses where back leads. When it is true, the page returns to settings.
			// When it is false, it is set true and the page returns to the main menu, so every
			// later visit goes back to settings.
			if(audio_settings_read_from_settings == true)
			{
				menu_page = MENU_SETTINGS_MENU;
			}
			else
			{
				audio_settings_read_from_settings = true;
				menu_page = MENU_MAIN;
			}
		}
	}

	void draw_create_flight_menu()
	{
		// Career mode is cleared on every draw of this hub, which turns off the price checks on
		// the aircraft pages.
		INSIDE_CAREER = false;
		// A flight is valid when the departure ICAO, departure runway and destination ICAO are
		// non-empty; no aircraft check is made. All three strings must be non-null, or Length
		// throws.
		if(depart_ICAO.Length > 0 && depart_runway.Length > 0 && dest_ICAO.Length > 0)
		{
			MENU_CREATE_FLIGHT_VALID = true;
		}
		else
		{
			MENU_CREATE_FLIGHT_VALID = false;
		}

		if(MENU_CREATE_FLIGHT_VALID == true)
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), create_flight_valid_screen);
		}
		else
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), create_flight_invalid_screen);
		}

		GUI.Label(new Rect(Screen.width*0.20833333F, Screen.height*0.18333334F, Screen.width*0.28958333F, 20),depart_AIRPORT);
		GUI.Label(new Rect(Screen.width*0.20833333F, Screen.height*0.22166666F, Screen.width*0.28958333F, 20),depart_ICAO);
		
		GUI.Label(new Rect(Screen.width*0.62083334F, Screen.height*0.18333334F, Screen.width*0.28958333F, 20),dest_AIRPORT);
		GUI.Label(new Rect(Screen.width*0.62083334F, Screen.height*0.22166666F, Screen.width*0.28958333F, 20),dest_ICAO);

		// The aircraft and airline labels appear only once an aircraft key has been set.
		if(user_aircraft_key.Length > 0)
		{
			GUI.Label(new Rect(Screen.width*0.20833333F, Screen.height*0.49166667F, Screen.width*0.28958333F, 20),user_aircraft_key);
			GUI.Label(new Rect(Screen.width*0.20833333F, Screen.height*0.53333336F, Screen.width*0.28958333F, 20),user_aircraft_airline);
		}
		
		string weather_word = string.Empty;
		if(user_internet_weather)
		{
			weather_word = "Internet weather\n";
		}
		else
		{
			// Without internet weather, the label joins the sky and rain condition strings with a
			// comma.
			weather_word = user_sky_condition + ", " + user_rain_condition;
		}
		GUI.Label(new Rect(Screen.width*0.62083334F, Screen.height*0.49166667F, Screen.width*0.28958333F, 20), weather_word);
		GUI.Label(new Rect(Screen.width*0.62083334F, Screen.height*0.53333336F, Screen.width*0.28958333F, 20), user_time_of_day);
		// GUI.Toggle returns the new state on each pass, so assigning it back keeps
		// user_interior_gameplay in step with the checkbox.
		user_interior_gameplay = GUI.Toggle(new Rect(Screen.width*0.09375F,Screen.height*0.69F,Screen.width,20), user_interior_gameplay, "Flight Attendant Gameplay");			

		if(GUI.Button(new Rect(Screen.width*0.10520833F, Screen.height*0.15166667F, Screen.width*0.40520832F, Screen.height*0.15F), string.Empty))
		{
			menu_page = MENU_SELECT_DEPARTURE;
			SELECT_AIRPORT_RETURN_MENU_OK = MENU_CREATE_FLIGHT;
			SELECT_AIRPORT_RETURN_MENU_CANCEL = MENU_CREATE_FLIGHT;
		}

		if(GUI.Button(new Rect(Screen.width*0.51458335F,Screen.height*0.15166667F,Screen.width*0.40520832F,Screen.height*0.15F), string.Empty))
		{
			menu_page = MENU_SELECT_DESTINATION;
		}

		// The airport return targets are rewritten on every draw, so OK and Cancel on either
		// airport page come back to this hub.
		SELECT_AIRPORT_RETURN_MENU_OK = MENU_CREATE_FLIGHT;
		SELECT_AIRPORT_RETURN_MENU_CANCEL = MENU_CREATE_FLIGHT;

		// Opening the picker seeds the selection from the current aircraft so the checkmark lines
		// up. user_aircraft_key must exist in aircrafts_library, because the dictionary indexer
		// throws KeyNotFoundException for a missing key.
		if(GUI.Button(new Rect(Screen.width*0.10520833F,Screen.height*0.465F,Screen.width*0.40520832F,Screen.height*0.15F), string.Empty)) 
		{
			user_aircraft_key_selection = user_aircraft_key;
			AircraftObject current_plane = planes_library.aircrafts_library[user_aircraft_key];
			aircrafts_airlines_dirty = true;

			user_aircraft_manufacturer = current_plane.MANUFACTURER;
			user_aircraft_model = current_plane.MODEL;

			SELECT_AIRCRAFT_RETURN_MENU_OK = MENU_CREATE_FLIGHT;
			SELECT_AIRCRAFT_RETURN_MENU_CANCEL = MENU_CREATE_FLIGHT;
			menu_page = MENU_SELECT_AIRCRAFT_PAGE1;
		}

		if(GUI.Button(new Rect(Screen.width*0.51458335F,Screen.height*0.465F,Screen.width*0.40520832F,Screen.height*0.15F), string.Empty)) 
		{
			menu_page = MENU_TIME_WEATHER;
		}

		if(MENU_CREATE_FLIGHT_VALID)
		{
			if(GUI.Button(new Rect(Screen.width*0.6979167F,Screen.height*0.79F,Screen.width*0.27083334F,Screen.height*0.2F), string.Empty)) 
			{

				// The flight settings are applied first, then the global options, and only then
				// does the calibration page open.
				set_new_flight_settings();
				set_global_options();
				menu_page = MENU_CALIBRATE;
				
			}
		}

		if(GUI.Button(new Rect(Screen.width*0.25F,Screen.height*0.76666665F,Screen.width*0.29166666F,Screen.height*0.2F), string.Empty)) 
		{
			// The wait flag is raised as the load_saved_games coroutine starts, and the page
			// switches to the load list in the same click.
			please_wait_screen_active = true;
			StartCoroutine(load_saved_games());
			menu_page = MENU_LOAD_GAME;
		}
		if(GUI.Button(new Rect(Screen.width*0F,Screen.height*0.76666665F,Screen.width*0.22916667F,Screen.height*0.2F), string.Empty)) 
		{
			menu_page = MENU_MAIN;
		}
	}

	/// <summary>
	/// Copies the menu choices into the settings_global component on menu_settings and also
	/// persists them through PlayerPrefs, storing booleans as ints via bool_to_int.
	/// </summary>
	void set_global_options()
	{
		// The resolution string is converted to Int16, so "2048" becomes 2048. A non-numeric
		// string makes Convert throw FormatException.
		menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION = Convert.ToInt16(user_satellite_texture_resolution);
		// The component receives fixed values for temp size and cache size, and below for city
		// areas and meshes, while PlayerPrefs stores the corresponding user_ fields under those
		// keys.
		menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEMP_SIZE = "32MB";
		menu_settings.GetComponent<settings_global>().USER_ATC_LANGUAGE = user_atc_language;
		menu_settings.GetComponent<settings_global>().USER_TERRAIN_SHADER = user_terrain_shader;
		menu_settings.GetComponent<settings_global>().USER_TERRAIN_CACHE_SIZE = "512";
		menu_settings.GetComponent<settings_global>().USER_TERRAIN_GEOMETRY_DETAIL = user_terrain_geometry_detail;
		menu_settings.GetComponent<settings_global>().USER_TERRAIN_TEXTURE_QUALITY = user_terrain_texture_quality;
		menu_settings.GetComponent<settings_global>().USER_TERRAIN_FILTERING_QUALITY = user_terrain_filtering_quality;

		menu_settings.GetComponent<settings_global>().USER_SCENERY_AUTOGEN_CITY_OBJECTS = user_scenery_autogen_city_objects;
		menu_settings.GetComponent<settings_global>().USER_SCENERY_AUTOGEN_CITY_AREAS = "All";
		menu_settings.GetComponent<settings_global>().USER_SCENERY_AUTOGEN_CITY_MESHES = "All";

		menu_settings.GetComponent<settings_global>().USER_HUD_ILS = user_hud_ils;
		menu_settings.GetComponent<settings_global>().USER_HUD_DISTANCE_LEFT = user_hud_distance_left;

		// The HUD scale defaults to 1.0, becomes 1.25 for "Large" and 1.5 for "XL"; any other
		// string keeps 1.0.
		menu_settings.GetComponent<settings_global>().USER_HUD_SCALE = 1.0F;
		if(user_hud_scale == "Large")
		{
			menu_settings.GetComponent<settings_global>().USER_HUD_SCALE = 1.25F;
		}
		if(user_hud_scale == "XL")
		{
			menu_settings.GetComponent<settings_global>().USER_HUD_SCALE = 1.5F;
		}
		
		menu_settings.GetComponent<settings_global>().USER_NEW_HUD_STYLE = user_new_hud_style;		
		menu_settings.GetComponent<settings_global>().USER_HUD_CITY_LABELS = user_hud_city_labels;

		menu_settings.GetComponent<settings_global>().USER_HUD_AIRPORT_ICAO_LABELS = user_hud_airport_icao_labels;
		menu_settings.GetComponent<settings_global>().USER_HUD_AIRPORT_NAMES_LABELS = user_hud_airport_names_labels;
		
		menu_settings.GetComponent<settings_global>().USER_WIND_EFFECTS = user_wind_effects;	
		menu_settings.GetComponent<settings_global>().USER_CLOUDS_AND_RAIN = user_clouds_and_rain;	
		menu_settings.GetComponent<settings_global>().USER_AIRCRAFT_SHADOW = user_aircraft_shadow;	
		menu_settings.GetComponent<settings_global>().USER_HIGH_RES_SKY = user_high_res_sky;	
		menu_settings.GetComponent<settings_global>().USER_LENS_EFFECTS = user_lens_effects;
		menu_settings.GetComponent<settings_global>().SHOW_RUNWAY_LIGHTS = user_show_runway_lights;
		menu_settings.GetComponent<settings_global>().USE_AI_TRAFFIC = user_ai_traffic;	
		menu_settings.GetComponent<settings_global>().AUTOPILOT_SEALEVEL = user_autopilot_sealevel;	
		menu_settings.GetComponent<settings_global>().USER_DISTANCE_IN_MILES = user_distance_miles;	
		menu_settings.GetComponent<settings_global>().USE_LANDING_MARKERS = user_show_landing_markers;	
		menu_settings.GetComponent<settings_global>().INTERIOR_GAMEPLAY = user_interior_gameplay;	


		PlayerPrefs.SetString("USER_SATELLITE_TEXTURE_RESOLUTION", user_satellite_texture_resolution);
		PlayerPrefs.SetString("USER_SATELLITE_TEMP_SIZE", user_satellite_temp_size);
		PlayerPrefs.SetString("USER_ATC_LANGUAGE", user_atc_language);
		PlayerPrefs.SetString("USER_TERRAIN_SHADER", user_terrain_shader);
		PlayerPrefs.SetString("USER_TERRAIN_CACHE_SIZE", user_terrain_cache_size);
		PlayerPrefs.SetString("USER_TERRAIN_GEOMETRY_DETAIL", user_terrain_geometry_detail);
		PlayerPrefs.SetString("USER_TERRAIN_TEXTURE_QUALITY", user_terrain_texture_quality);
		PlayerPrefs.SetString("USER_TERRAIN_FILTERING_QUALITY", user_terrain_filtering_quality);
		PlayerPrefs.SetString("USER_SCENERY_AUTOGEN_CITY_OBJECTS", user_scenery_autogen_city_objects);
		
		PlayerPrefs.SetString("USER_SCENERY_AUTOGEN_CITY_AREAS", user_scenery_city_autogen_areas);
		PlayerPrefs.SetString("USER_SCENERY_AUTOGEN_CITY_MESHES", user_scenery_city_autogen_meshes);
		PlayerPrefs.SetInt("USER_HUD_ILS", bool_to_int(user_hud_ils));
		PlayerPrefs.SetInt("USER_HUD_DISTANCE_LEFT", bool_to_int(user_hud_distance_left));
		PlayerPrefs.SetString("USER_HUD_SCALE", user_hud_scale);
		PlayerPrefs.SetInt("USER_HUD_CITY_LABELS", bool_to_int(user_hud_city_labels));
		PlayerPrefs.SetInt("USER_HUD_AIRPORT_ICAO_LABELS", bool_to_int(user_hud_airport_icao_labels));
		PlayerPrefs.SetInt("USER_HUD_AIRPORT_NAMES_LABELS", bool_to_int(user_hud_airport_names_labels));


		PlayerPrefs.SetInt("USER_WIND_EFFECTS", bool_to_int(user_wind_effects));
		PlayerPrefs.SetInt("USER_CLOUDS_AND_RAIN", bool_to_int(user_clouds_and_rain));
		PlayerPrefs.SetInt("USER_AIRCRAFT_SHADOW", bool_to_int(user_aircraft_shadow));
		PlayerPrefs.SetInt("USER_HIGH_RES_SKY", bool_to_int(user_high_res_sky));
		PlayerPrefs.SetInt("USER_LENS_EFFECTS", bool_to_int(user_lens_effects));
		// Several keys from here on are lowercase field names, so anything reading them must use
		// exactly these strings.
		PlayerPrefs.SetInt("user_show_runway_lights", bool_to_int(user_show_runway_lights));
		PlayerPrefs.SetInt("user_ai_traffic", bool_to_int(user_ai_traffic));
		PlayerPrefs.SetInt("user_autopilot_sealevel", bool_to_int(user_autopilot_sealevel));
		PlayerPrefs.SetInt("user_distance_miles", bool_to_int(user_distance_miles));
		PlayerPrefs.SetInt("user_interior_gameplay", bool_to_int(user_interior_gameplay));
		PlayerPrefs.SetInt("user_show_landing_markers", bool_to_int(user_show_landing_markers));
		PlayerPrefs.SetInt("USER_NEW_HUD_STYLE", bool_to_int(user_new_hud_style));

		// The night override is applied last and only to the component. PlayerPrefs already holds
		// the user's shader, so the saved preference is kept while this flight uses Painted.
		if(user_time_of_day == "Night")
		{
			menu_settings.GetComponent<settings_global>().USER_TERRAIN_SHADER = "Painted";
		}
	}
	
	void draw_load_error_menu()
	{
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), load_game_error_screen);

		// The whole screen is one button, so any click dismisses the error and returns to the main
		// menu.
		if (GUI.Button (new Rect (0,0,Screen.width,Screen.height), string.Empty)) 
		{
			menu_page = MENU_MAIN;
		}
	}

	void draw_load_game_menu()
	{
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), load_game_screen);
		// The eight slots sit in two columns of four. Slots 0 to 3 go on the left with y_position
		// = i; slots 4 to 7 go on the right with x_offset 0.5 and y_position = i - 4. For example,
		// slot 5 draws its thumbnail at x 0.586 and y 0.16 + 0.175 = 0.335 of the screen.
		for(int i = 0; i < 8 ; i++)
		{
			float x_offset = 0.0F;
			int y_position = 1;
			if(i >= 0 && i < 4)
			{
				y_position = i;
			}
			if(i > 3)
			{
				x_offset = 0.5F;
				if(i >= 4 && i < 9)
				{
					y_position = i - 4;
				}
			}
			if(loaded_game_slots[i] != null)
			{
				if(saved_game_textures[i] != null)
				{
					GUI.DrawTexture(new Rect(Screen.width * (0.086F + x_offset),Screen.height * (0.16F + 0.175F * y_position),Screen.width * 0.1125F, Screen.height * 0.123F), saved_game_textures[i]);
				}

				// Double-quote characters are stripped from the stored airport names before
				// display.
				GUI.Box(new Rect(Screen.width * (0.2F + x_offset),Screen.height * (0.15F + 0.175F * y_position),Screen.width * 0.22F, Screen.height * 0.05F),loaded_game_slots[i]["DEPARTURE_AIRPORT_NAME"].ToString().Replace("\"",string.Empty));
				GUI.Box(new Rect(Screen.width * (0.2F + x_offset),Screen.height * (0.2F + 0.175F * y_position),Screen.width * 0.22F, Screen.height * 0.05F), "To");
				GUI.Box(new Rect(Screen.width * (0.2F + x_offset),Screen.height * (0.25F + 0.175F * y_position),Screen.width * 0.22F, Screen.height * 0.05F),loaded_game_slots[i]["DESTINATION_AIRPORT_NAME"].ToString().Replace("\"",string.Empty));
			}
			else
			{
				GUI.Box(new Rect(Screen.width * (0.083F + x_offset),Screen.height * (0.2F + 0.175F * y_position),Screen.width * 0.35F, Screen.height * 0.05F), "Empty");
			}
		}

		// The click areas use their own layout: x 0.08 or 0.58, rows 0.178 apart, and each area
		// 0.35 wide by 0.15 tall. Slot 0 stays on row 0 because y_position starts at 0. Empty
		// slots get a button too.
		for(int i = 0; i < 8 ; i++)
		{
			float x_offset = 0.08F;
			int y_position = 0;
			if(i >= 1 && i < 4)
			{
				y_position = i;
			}
			if(i > 3)
			{
				x_offset = 0.58F;
				if(i >= 4 && i < 9)
				{
					y_position = i - 4;
				}
			}
			if(GUI.Button(new Rect(Screen.width * x_offset,Screen.height * (0.143F + 0.178F * y_position), Screen.width * 0.35F, Screen.height * 0.15F), string.Empty)) 
			{
				print("load game " + i);
				// Any exception thrown while loading switches to the load-error page instead of
				// escaping the GUI pass.
				try { load_saved_game(i); } catch { menu_page = MENU_LOAD_GAME_ERROR; }
			}
		}

		if(GUI.Button(new Rect(Screen.width*0.02F,Screen.height*0.9F,Screen.width*0.09F,Screen.height*0.07F), string.Empty)) 
		{
			menu_page = MENU_CREATE_FLIGHT;
				
		}
	}

	void draw_create_load_career_menu()
	{
		// Reset on every draw so that no career aircraft stays selected while the slot list is
		// shown.
		common_vars.current_career_aircraft_index = -1;
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), load_career_screen);
		// The career slots form a two-column grid. Slots 0 and 1 go in the left column on rows 0
		// and 1; from slot 2 on they go in the right column with x_offset 0.47 and y_position i -
		// 2.
		for(int i = 0; i < loaded_career_slots.Length ; i++)
		{
			float x_offset = 0.0F;
			int y_position = 1;
			if(i >= 0 && i < 2)
			{
				y_position = i;
			}
			if(i > 1)
			{
				x_offset = 0.47F;
				if(i >= 2 && i < 9)
				{
					y_position = i - 2;
				}
			}
			
			if(loaded_career_slots[i] != null)
			{
				// pengar is stripped of quotes, parsed as Int64 and shown with digit grouping, so
				// "1234567" becomes "1,234,567" under a culture that uses a comma separator. A
				// non-numeric value throws FormatException.
				GUI.Box(new Rect(Screen.width * (0.083F + x_offset),Screen.height * (0.28F + 0.3F * y_position),Screen.width * 0.35F, Screen.height * 0.05F), Convert.ToInt64(loaded_career_slots[i]["pengar"].ToString().Replace("\"",string.Empty)).ToString("#,##0"));
				GUI.Box(new Rect(Screen.width * (0.083F + x_offset),Screen.height * (0.35F + 0.3F * y_position),Screen.width * 0.35F, Screen.height * 0.05F), "Number of planes: " + loaded_career_slots[i]["num_planes"].ToString().Replace("\"",string.Empty));
			}
			else
			{
				GUI.Box(new Rect(Screen.width * (0.083F + x_offset),Screen.height * (0.3F + 0.3F * y_position),Screen.width * 0.35F, Screen.height * 0.05F), "Create New Career");
			}
		}

		for(int i = 0; i < loaded_career_slots.Length ; i++)
		{
			float x_offset = 0.08F;
			int y_position = 0;
			if(i >= 1 && i < 4)
			{
				y_position = i;
			}
			if(i > 1)
			{
				x_offset = 0.54F;
				if(i >= 2 && i < 9)
				{
					y_position = i - 2;
				}
			}
			if(GUI.Button(new Rect(Screen.width * x_offset,Screen.height * (0.243F + 0.3F * y_position), Screen.width * 0.35F, Screen.height * 0.15F), string.Empty)) 
			{
				// The fleet list paging and the plane selection are reset before either the create
				// or the load path runs.
				career_plane_list_index = 0;
				career_selected_plane_key_index = -1;

				if(loaded_career_slots[i] == null)
				{
					// A leftover save under this slot's key is removed before the new career
					// writes its own.
					if(PlayerPrefs.HasKey("save_career_" + i))
					{
						PlayerPrefs.DeleteKey("save_career_" + i);
					}
									
					print("Create new in slot " + i);
					common_vars.current_career = new CareerObject();
					common_vars.current_career.setup_default(i);
					common_vars.current_career.delete_planes_inflight_saves();//new career, delete potential inflight saves
					// setup_default(i) has tied the career to this slot, so saving here writes the
					// fresh career before the fleet page opens.
					save_current_career();
					menu_page = MENU_CAREER_FLEET_PAGE;
					// reset_before_fleet_page must run after current_career is set, because
					// update_career_map calls into it.
					reset_before_fleet_page();
				}
				else
				{
					print("load career " + i);

					common_vars.current_career = new CareerObject();

					string career_json = PlayerPrefs.GetString("save_career_" + i);
					// The stored JSON for this slot is parsed into a fresh CareerObject. The same
					// "save_career_" + i key scheme is used by the reset button and send_mail.
					common_vars.current_career.setup_from_json(career_json);

					menu_page = MENU_CAREER_FLEET_PAGE;
					reset_before_fleet_page();
				}
			}
		}

		// The bottom-right button deletes the saves for slots 0 to 3 and then reloads the slot
		// list with load_saved_careers. There is no confirmation step.
		if(GUI.Button(new Rect(Screen.width*0.8F,Screen.height*0.8F,Screen.width*0.2F,Screen.height*0.2F), string.Empty))
		{
			for(int i = 0; i < 4; i++)
			{
				if(PlayerPrefs.HasKey("save_career_" + i))
				{
					PlayerPrefs.DeleteKey("save_career_" + i);
				}
			}
			StartCoroutine(load_saved_careers());
		}

		// Because && short-circuits, GUI.Button is never called outside debug_mode, so the button
		// is not drawn at all.
		if(debug_mode && GUI.Button(new Rect(Screen.width*0.4F,Screen.height*0.85F,Screen.width*0.2F,Screen.height*0.2F), "Send Debug Data"))
		{
			send_mail(string.Empty);
			menu_page = MENU_MAIN;
		}

		if(GUI.Button(new Rect(0,Screen.height*0.8F,Screen.width*0.2F,Screen.height*0.2F), string.Empty))
		{
			menu_page = MENU_MAIN;
		}
	}

	void send_mail(string additional_string)
	{
		// The check repeats here so that any caller outside debug mode gets a no-op.
		if(!debug_mode)
		{
			return;
		}
		
		string career_data_body = string.Empty;
		
		// Each existing career save is appended with a trailing newline, and missing slots are
		// skipped.
		for(int i = 0; i < 4; ++i)
		{
			if(PlayerPrefs.HasKey("save_career_" + i))
			{
				string career_string = PlayerPrefs.GetString("save_career_" + i);
				career_data_body += career_string + "\n";
			}
		}
		
		// The body is wrapped in double quotes and percent-encoded with Uri.EscapeDataString so
		// newlines and reserved characters survive inside the mailto URL handed to
		// Application.OpenURL.
		Application.OpenURL ("mailto:debug_reports@mail.example?subject=Flight World Debug Data&body=" + Uri.EscapeDataString("\"" + additional_string + "\n" + career_data_body + "\""));	
	}

	/// <summary>
	/// Fills career_maps with the 3x3 tiles around (career_map_u, career_map_v) for
	/// career_map_time_of_day, then updates the career's plane map textures for that centre.
	/// </summary>
	void update_career_map()
	{
		int map_count = -1;
		for(int u = career_map_u - 1; u < career_map_u + 2; u++)
		{
			for(int v = career_map_v - 1; v < career_map_v + 2; v++)
			{
				// map_count runs from 0 to 8 with u as the outer loop: index = (u - career_map_u +
				// 1) * 3 + (v - career_map_v + 1). For example, u at the centre with v one above
				// it gives 5. career_maps must hold at least nine entries.
				map_count++;
				// With u 12 and v 7 the name is "career_map_" + career_map_time_of_day + "_12_7",
				// and Resources.Load looks for it under "career_map/".
				string desired_map = "career_map_" + career_map_time_of_day + "_" + u + "_" + v;

				bool texture_exists = false;
				// A texture already loaded under the wanted name is reused from any slot. Slots
				// before map_count were rewritten earlier in this pass, so only their new textures
				// can still be found.
				foreach(Texture2D map in career_maps)
				{
					if(map != null && desired_map == map.name)
					{
						career_maps[map_count] = map;
						texture_exists = true;
						break;
					}
				}

				if(texture_exists)
				{
					continue;
				}

				career_maps[map_count] = Resources.Load ("career_map/" + desired_map, typeof(Texture2D)) as Texture2D;
				if(career_maps[map_count] == null)
				{
					// A missing tile falls back to the black texture, so a map position with no
					// resource still gets a texture.
					career_maps[map_count] = Resources.Load ("career_map/career_map_black", typeof(Texture2D)) as Texture2D;
				}
			}
		}
		common_vars.current_career.update_map_plane_textures(career_map_u, career_map_v);
	}

	void reset_before_fleet_page()
	{
		// The hot destinations list is replaced with a new empty one each time the fleet page is
		// entered.
		hot_destinations_list = new List<string>();

		//CAREER
		career_map_plane_position = new Vector2(-1,0);
		// The map plane position has been reset just before, and the tiles and plane textures are
		// then rebuilt for the current career_map_u and career_map_v.
		update_career_map();
	}
}
