/*
 * Draws the career fleet screen on each GUI pass and turns clicks on it into menu state. The first
 * pass after entering the career starts the background coroutines. It then paints a 3x3 tile map
 * with plane markers and rain icons under a full-screen frame texture. Over that it draws a
 * five-row scrolling list of the career's planes; clicking a row copies that plane's airports,
 * flight number and map tile into the menu's shared user_* and depart/dest fields. The bottom
 * action button depends on the selected plane's status string and leads to flight creation,
 * calibration or a resumed saved game. Per-row arrays in common_vars.current_career are indexed by
 * the same row counter as career_planes, so they must keep the same order and length.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class main_menu : MonoBehaviour
{
	/// <summary>
	/// Sizes and positions come from a 960x600 reference layout scaled by the screen size, e.g. x =
	/// Screen.width*(708/960) gives 1416 on a 1920-wide screen.
	/// </summary>
	void draw_career_fleet_page() {
		INSIDE_CAREER = true;
		// The flag makes this block run only on the first pass after entering the career; stopping
		// each coroutine by name before starting it avoids a second running copy.
		if (!career_world_thread_running) {
			StopCoroutine("update_world_planes");
			StartCoroutine("update_world_planes");
			StopCoroutine("update_career_vars_routine");
			StartCoroutine("update_career_vars_routine");
			career_world_thread_running = true;
			// Saved careers are loaded in the background only when the slot for the current career
			// index is still empty.
			if (loaded_career_slots[common_vars.current_career.career_index] == null) {
				StartCoroutine(load_saved_careers());
			}
			
		}
		// The map goes first so that markers, icons and the frame texture drawn later land on top
		// of it.
		draw_career_3d_map();
		int row = 0;
		foreach (Dictionary<string,string> plane in common_vars.current_career.career_planes) {
			// Rows without a map texture draw nothing, but row still advances so it keeps matching
			// the index into career_planes.
			if (common_vars.current_career.planes_map_textures[row] != null) {
				// An x of zero or less in the position cache means the plane has no on-screen map
				// position, so no map marker is drawn for it.
				if (common_vars.current_career.planes_menumap_current_position_cache[row].x > 0) {
					// The selection marker is drawn before the plane icon, offset 38 px left, so
					// the icon sits on top of it.
					if (row == career_selected_plane_key_index) {
						GUI.DrawTexture(new Rect(common_vars.current_career.planes_menumap_current_position_cache[row].x-(38),common_vars.current_career.planes_menumap_current_position_cache[row].y,Screen.width*(115f/960),Screen.height*(78f/600)), career_map_marker);
					}
					GUI.DrawTexture(new Rect(common_vars.current_career.planes_menumap_current_position_cache[row].x-(17),common_vars.current_career.planes_menumap_current_position_cache[row].y-(22),Screen.width*(64f/960),Screen.height*0.124f), common_vars.current_career.planes_map_textures[row]);
				}
				// The list thumbnail's y is (102 + (row - career_plane_list_index)*71)/600 of the
				// screen height; for example, row 6 with list index 5 gives 173/600.
				GUI.DrawTexture(new Rect(Screen.width*(708f/960),Screen.height*((102+((row-career_plane_list_index)*71f))/600f),Screen.width*(39f/960),Screen.height*(41f/600)), common_vars.current_career.planes_map_textures[row]);

			}
			
			
			row++;
		}
		// Rain icons use the same rule as plane markers: a point is drawn only when its x is
		// positive.
		foreach (Vector2 bad_weather_point in bad_weather_points_menu_map) {
			if (bad_weather_point.x > 0) {
				GUI.DrawTexture(new Rect(bad_weather_point.x-(18),bad_weather_point.y-(20),Screen.width*(38f/960),Screen.height*(40f/600)), weather_rain_icon);
				
			}
		}
		// The full-screen frame is drawn after the map, markers and icons, and before the list
		// boxes, labels and buttons that sit above it.
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), career_fleet_map_screen);
		
		row = 0;
		foreach (Dictionary<string,string> plane in common_vars.current_career.career_planes)
		{
			// Only the five rows from career_plane_list_index to career_plane_list_index+4 get
			// boxes, labels and buttons, spaced 71 reference pixels apart.
			if (row >= career_plane_list_index && row <= career_plane_list_index+4) {
				if (career_selected_plane_key_index == row) {
					GUI.DrawTexture(new Rect(Screen.width*(690f/960),Screen.height*((81+((row-career_plane_list_index)*71f))/600f),Screen.width*(270f/960),Screen.height*(80f/600)),aircraft_result_selection_box);
				}
				// The box colour follows the status: plain for "ready", yellow for
				// "ready_for_takeoff" or "approach", and green for "flying"; any other status gets
				// no box.
				if (plane["status"]=="ready") {
					GUI.DrawTexture(new Rect(Screen.width*(700f/960),Screen.height*((94+((row-career_plane_list_index)*71f))/600f),Screen.width*(250f/960),Screen.height*(56f/600)),aircraft_result_box);
				} else if (plane["status"]=="ready_for_takeoff" || plane["status"]=="approach") {
					GUI.DrawTexture(new Rect(Screen.width*(700f/960),Screen.height*((94+((row-career_plane_list_index)*71f))/600f),Screen.width*(250f/960),Screen.height*(56f/600)),aircraft_result_yellow_box);
				} else if (plane["status"]=="flying") {
					GUI.DrawTexture(new Rect(Screen.width*(700f/960),Screen.height*((94+((row-career_plane_list_index)*71f))/600f),Screen.width*(250f/960),Screen.height*(56f/600)),aircraft_result_green_box);
				}
					
				
				
				// The first line of the row is the airline's short callsign followed directly by
				// the flight number, with no space.
				GUI.Label(new Rect(Screen.width*(748f/960),Screen.height*((96+((row-career_plane_list_index)*71f))/600f),Screen.width*(419f/960),Screen.height*(56f/600)), common_vars.airline_short_callsign[plane["airline"]]+plane["flight_number"]);
				
				if (plane["status"]=="ready") {
					GUI.Label(new Rect(Screen.width*(748f/960),Screen.height*((116+((row-career_plane_list_index)*71f))/600f),Screen.width*(419f/960),Screen.height*(56f/600)), "Ready for flight");
				} else if (plane["status"]=="ready_for_takeoff") {
					GUI.Label(new Rect(Screen.width*(748f/960),Screen.height*((116+((row-career_plane_list_index)*71f))/600f),Screen.width*(419f/960),Screen.height*(56f/600)), "Ready for Takeoff");
				} else if (plane["status"]=="flying") {
					GUI.Label(new Rect(Screen.width*(748f/960),Screen.height*((116+((row-career_plane_list_index)*71f))/600f),Screen.width*(419f/960),Screen.height*(56f/600)), "Ongoing Flight");
				} else if (plane["status"]=="approach") {
					GUI.Label(new Rect(Screen.width*(748f/960),Screen.height*((116+((row-career_plane_list_index)*71f))/600f),Screen.width*(419f/960),Screen.height*(56f/600)), "Approach");
				}
				
				// The invisible button covers the whole row, starting at reference x 517, to the
				// left of the drawn box.
				if (GUI.Button(new Rect(Screen.width*(517f/960),Screen.height*((94+((row-career_plane_list_index)*71f))/600f),Screen.width*(419f/960),Screen.height*(56f/600)),string.Empty)) {
					// The career is saved before the selection and the shared flight fields are
					// overwritten.
					save_current_career();
					career_flight_selected_aircraft = planes_library.aircrafts_library[plane["MY_KEY"]];
					user_aircraft_manufacturer = career_flight_selected_aircraft.MANUFACTURER;
					user_aircraft_model = career_flight_selected_aircraft.MODEL;

					// The world clock zone is switched to the clicked plane's zone before
					// career_plane_time_of_day is read, so the day or night choice belongs to this
					// plane.
					common_vars.current_career.world_clock_zone = common_vars.current_career.plane_time_zone(row);
					print("zone "+common_vars.current_career.world_clock_zone);
					if (common_vars.current_career.career_plane_time_of_day() == "Night") {
						career_map_time_of_day = "night";
					} else {
						career_map_time_of_day = "day";
					}
					career_selected_plane_key_index = row;
					// The map column is floor(world_current_x / 2048), brought back into range by
					// 32: x = 70000 gives 34, then 2; x = -3000 gives -2, then 30.
					career_map_u = Mathf.FloorToInt((float)(Convert.ToDouble(plane["world_current_x"])/2048));
					if (career_map_u > 32) {
						career_map_u -= 32;

					} else if (career_map_u < 0) {
						career_map_u += 32; 
					
					}
					// The row index is flipped, so y = 4096 gives 31 - 2 = 29; no wrapping is
					// applied to v.
					career_map_v = 31-Mathf.FloorToInt((float)(Convert.ToDouble(plane["world_current_y"])/2048));
					// This is called only after career_map_u and career_map_v are both set.
					update_career_map();
					
					
					
					// A plane that is ready has only a departure, and the first airport and first
					// runway returned for its departure ICAO are used.
					if (plane["status"]=="ready") {
						
						AirportObject depart_airport = db_manager.GetComponent<world_database>().get_airport(plane["depart_ICAO"])[0];
						AirportRunwayObject runway = db_manager.GetComponent<world_database>().get_runways_for_airport(plane["depart_ICAO"])[0];
						
						depart_runway = runway.NAMEA;
						depart_AIRPORT = depart_airport.NAME;
						depart_ICAO = plane["depart_ICAO"];
						user_flight_number = plane["flight_number"];
						user_aircraft_airline = plane["airline"];
						user_aircraft_key = plane["MY_KEY"];
					
					}
					
					// Active flights also load the destination, and the service flags are true
					// only when the stored string is exactly "true".
					if (plane["status"]=="ready_for_takeoff" || plane["status"]=="flying" || plane["status"]=="approach") {
						
						AirportObject depart_airport = db_manager.GetComponent<world_database>().get_airport(plane["depart_ICAO"])[0];
						AirportObject dest_airport = db_manager.GetComponent<world_database>().get_airport(plane["dest_icao"])[0];
						AirportRunwayObject runway = db_manager.GetComponent<world_database>().get_runways_for_airport(plane["depart_ICAO"])[0];
						
						depart_runway = runway.NAMEA;
						depart_AIRPORT = depart_airport.NAME;
						dest_AIRPORT = dest_airport.NAME;
						depart_ICAO = plane["depart_ICAO"];
						dest_ICAO = plane["dest_icao"];
						user_flight_number = plane["flight_number"];
						user_aircraft_airline = plane["airline"];
						user_aircraft_key = plane["MY_KEY"];
						
						common_vars.ONGOING_FLIGHT_FREE_FOOD = (plane["flight_free_food"]=="true");
						common_vars.ONGOING_FLIGHT_FREE_DRINKS = (plane["flight_free_drinks"]=="true");
						common_vars.ONGOING_FLIGHT_AUTO_CLEAN = (plane["flight_auto_toilet"]=="true");
					}
					
					// Marker textures and position vectors are rebuilt for the new map tile, so
					// markers match the map that was just selected.
					common_vars.current_career.update_map_plane_textures(career_map_u,career_map_v);
					update_map_planes_vectors();
				}
			}
			row++;
		}
		// Here row holds the total plane count; the down arrow shows when rows exist past the
		// visible five. Each click moves forward five rows and resets to 0 if that reaches the
		// count, e.g. 12 planes at index 5 gives 12 > 10, so index becomes 10.
		if (row > (career_plane_list_index+5)) {
			GUI.DrawTexture(new Rect(Screen.width*(814f/960),Screen.height*(438f/600),Screen.width*(79f/960),Screen.height*(41f/600)), arrow_down);
			if (GUI.Button(new Rect(Screen.width*(744f/960),Screen.height*(435f/600),Screen.width*(208f/960),Screen.height*(60f/600)),string.Empty)) {
				career_plane_list_index += 5;
				if (career_plane_list_index >= row) {
					career_plane_list_index = 0;	
				}
			}
		}
		
		// The up arrow steps back five rows, clamped at 0.
		if (career_plane_list_index > 0) {
			GUI.DrawTexture(new Rect(Screen.width*(814f/960),Screen.height*(33f/600),Screen.width*(79f/960),Screen.height*(41f/600)), arrow_up);		
			if (GUI.Button(new Rect(Screen.width*(744f/960),Screen.height*(22f/600),Screen.width*(208f/960),Screen.height*(58f/600)),string.Empty)) {
				career_plane_list_index -= 5;
				if (career_plane_list_index < 0) {
					career_plane_list_index = 0;	
				}
			}		
		}
		// A negative index means no plane is selected, and then no action button or status text is
		// drawn.
		if (career_selected_plane_key_index >= 0) {
			if (common_vars.current_career.career_planes[career_selected_plane_key_index]["status"] == "ready") {
				if (GUI.Button(new Rect(Screen.width*(644f/960),Screen.height*(506f/600),Screen.width*(257f/960),Screen.height*(52f/600)),string.Empty)) {
					save_current_career();
					// The destination is cleared before opening flight creation, so that page
					// starts without a destination.
					dest_ICAO = string.Empty;
					reset_draw_airport_menu();
					menu_page = MENU_CAREER_CREATE_FLIGHT;
					

				}
				 
			} else if (common_vars.current_career.career_planes[career_selected_plane_key_index]["status"] == "ready_for_takeoff") {
				if (GUI.Button(new Rect(Screen.width*(644f/960),Screen.height*(506f/600),Screen.width*(257f/960),Screen.height*(52f/600)),string.Empty)) {
					// The plane's time of day is written to the menu field, the settings_global
					// component and common_vars, so all three agree before calibration.
					user_time_of_day = common_vars.current_career.career_plane_time_of_day();
					menu_settings.GetComponent<settings_global>().USER_TIME_OF_DAY = common_vars.current_career.career_plane_time_of_day();
					common_vars.TIME_OF_DAY = common_vars.current_career.career_plane_time_of_day();
					set_new_flight_settings();
					save_current_career();
					set_global_options();
					save_current_career();
					common_vars.ONGOING_CAREER_FLIGHT = true;
					// The career flight is tied to the selected plane's index before the
					// calibration page opens.
					common_vars.current_career_aircraft_index = career_selected_plane_key_index;
					menu_page = MENU_CALIBRATE;
				} 
			} else if (common_vars.current_career.career_planes[career_selected_plane_key_index]["status"] == "flying") {
				// The "flying" and "approach" branches do the same steps: save, record the plane
				// index, resume with load_saved_game_career, then go to calibration.
				if (GUI.Button(new Rect(Screen.width*(644f/960),Screen.height*(506f/600),Screen.width*(257f/960),Screen.height*(52f/600)),string.Empty)) {
					user_time_of_day = common_vars.current_career.career_plane_time_of_day();
					menu_settings.GetComponent<settings_global>().USER_TIME_OF_DAY = common_vars.current_career.career_plane_time_of_day();
					common_vars.TIME_OF_DAY = common_vars.current_career.career_plane_time_of_day();
					save_current_career();
					common_vars.current_career_aircraft_index = career_selected_plane_key_index;
					load_saved_game_career();
					common_vars.ONGOING_CAREER_FLIGHT = true;
					menu_page = MENU_CALIBRATE;
				 
				}
			} else if (common_vars.current_career.career_planes[career_selected_plane_key_index]["status"] == "approach") {
				if (GUI.Button(new Rect(Screen.width*(644f/960),Screen.height*(506f/600),Screen.width*(257f/960),Screen.height*(52f/600)),string.Empty)) {
					user_time_of_day = common_vars.current_career.career_plane_time_of_day();
					menu_settings.GetComponent<settings_global>().USER_TIME_OF_DAY = common_vars.current_career.career_plane_time_of_day();
					common_vars.TIME_OF_DAY = common_vars.current_career.career_plane_time_of_day();
					save_current_career();
					common_vars.current_career_aircraft_index = career_selected_plane_key_index;
					load_saved_game_career();
					common_vars.ONGOING_CAREER_FLIGHT = true;
					menu_page = MENU_CALIBRATE;
				 
				}
			}
			
			
			
			
			
			// Label text is set to white for the status line and set back to black at the end of
			// this block, because GUI.skin is shared with other pages.
			GUI.skin.label.normal.textColor = Color.white;
			// The status text uses the user_* and airport fields that the row click handler fills
			// in.
			Rect career_button_textrect = new Rect(Screen.width*(54f/960),Screen.height*(440f/600),Screen.width*(600f/960),Screen.height*(52f/600));
			if (common_vars.current_career.career_planes[career_selected_plane_key_index]["status"] == "ready") {
				// The create-flight texture is 257 reference pixels wide; the other action
				// textures are 201 wide, but their buttons stay 257 wide.
				GUI.DrawTexture(new Rect(Screen.width*(644f/960),Screen.height*(506f/600),Screen.width*(257f/960),Screen.height*(52f/600)), career_button_create_flight);
				string career_button_text = common_vars.airline_radio_callsign[user_aircraft_airline]+" "+user_flight_number+", "+user_aircraft_manufacturer+" "+user_aircraft_model+" \n"+"waiting at "+depart_AIRPORT;
				GUI.Label(career_button_textrect, career_button_text);
			} else if (common_vars.current_career.career_planes[career_selected_plane_key_index]["status"] == "ready_for_takeoff") {
				GUI.DrawTexture(new Rect(Screen.width*(644f/960),Screen.height*(506f/600),Screen.width*(201f/960),Screen.height*(52f/600)), career_button_take_off);
				string career_button_text = common_vars.airline_radio_callsign[user_aircraft_airline]+" "+user_flight_number+", "+user_aircraft_manufacturer+" "+user_aircraft_model+" \n"+"ready for take off at "+depart_AIRPORT;
				GUI.Label(career_button_textrect, career_button_text);
			} else if (common_vars.current_career.career_planes[career_selected_plane_key_index]["status"] == "flying") {
				GUI.DrawTexture(new Rect(Screen.width*(644f/960),Screen.height*(506f/600),Screen.width*(201f/960),Screen.height*(52f/600)), career_button_go_into);
				string career_button_text = common_vars.airline_radio_callsign[user_aircraft_airline]+" "+user_flight_number+", "+user_aircraft_manufacturer+" "+user_aircraft_model+" \n"+"towards "+dest_AIRPORT;
				GUI.Label(career_button_textrect, career_button_text);
			} else if (common_vars.current_career.career_planes[career_selected_plane_key_index]["status"] == "approach") {
				GUI.DrawTexture(new Rect(Screen.width*(644f/960),Screen.height*(506f/600),Screen.width*(201f/960),Screen.height*(52f/600)), career_button_go_into);
				string career_button_text = common_vars.airline_radio_callsign[user_aircraft_airline]+" "+user_flight_number+", "+user_aircraft_manufacturer+" "+user_aircraft_model+" \n"+"final approach";
				GUI.Label(career_button_textrect, career_button_text);
			}
			
			GUI.skin.label.normal.textColor = Color.black;
		}
		// The icon shows the current internet weather setting, and an invisible button over the
		// same rectangle switches it.
		if (user_internet_weather) {
			GUI.DrawTexture(new Rect(Screen.width*0,Screen.height*(70f/600),Screen.width*(88f/960),Screen.height*(88f/600)), internet_icon_on);
		} else {
			GUI.DrawTexture(new Rect(Screen.width*0,Screen.height*(70f/600),Screen.width*(88f/960),Screen.height*(88f/600)), internet_icon_off);
		}
		if (GUI.Button(new Rect(Screen.width*0,Screen.height*(70f/600),Screen.width*(88f/960),Screen.height*(88f/600)),string.Empty)) {
			user_internet_weather = !user_internet_weather;
		}
		
		// The bottom-centre button opens aircraft selection. OK continues to departure selection,
		// while cancel and the airport page both return here; these return targets are set before
		// the page changes.
		if (GUI.Button(new Rect(Screen.width*(288f/960),Screen.height*(480f/600),Screen.width*(288f/960),Screen.height*(120f/600)),string.Empty)) {
			save_current_career();
			reset_draw_airport_menu();
			SELECT_AIRCRAFT_RETURN_MENU_OK = MENU_SELECT_DEPARTURE;
			SELECT_AIRCRAFT_RETURN_MENU_CANCEL = MENU_CAREER_FLEET_PAGE;
			SELECT_AIRPORT_RETURN_MENU_OK = MENU_CAREER_FLEET_PAGE;
			SELECT_AIRPORT_RETURN_MENU_CANCEL = MENU_CAREER_FLEET_PAGE;
			menu_page = MENU_SELECT_AIRCRAFT_PAGE1;
			
			
		}
		
		
		
		
		// The bottom-left button saves the career and goes back to the main menu.
		if (GUI.Button(new Rect(0,Screen.height*(480f/600),Screen.width*(240f/960),Screen.height*(120f/600)),string.Empty)) {
			save_current_career();
			menu_page = MENU_MAIN;

		}
		
	}
	
	/// <summary>
	/// Tiles fill the screen as 3x3 thirds of a 768x576 layout of 256x192 tiles. The index runs
	/// column by column, so tiles 0 to 2 form the left column from top to bottom; a null tile is
	/// skipped, but the index still advances.
	/// </summary>
	void draw_career_3d_map() {
		int map_index = 0;
		for (int i=0;i<3;i++) {
			for (int j=0;j<3;j++) {
				if (career_maps[map_index] != null)
					GUI.DrawTexture(new Rect(Screen.width*(i*256f/768f),Screen.height*(j*192f/576f),Screen.width*(1f/3f),Screen.height*(1f/3f)), career_maps[map_index]);
				map_index++;
			}
		}
		
	}
	
	
	
	
}
