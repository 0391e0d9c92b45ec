/*
 * Runs the main menu's immediate-mode GUI and the career world simulation behind it. OnGUI runs on
 * each GUI event, picks one draw method from menu_page, and then overlays the career balance and
 * clock. The career flight screen totals a flight's costs from fields the airport search fills
 * when a destination is clicked (airport_gate_cost, flight_petrol_cost, airport_distance_km,
 * selected_airport). On confirm it writes the route, the extras, map coordinates and expected
 * sales into the plane's string dictionary, charges pengar and saves. Two coroutines keep the
 * world moving: one ticks planes, the clock and storm points every second, and the other rebuilds
 * hot_destinations_list every minute for the flight screen and the search list to read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public partial class main_menu : MonoBehaviour{
	
	/// <summary>
	/// Draws the career flight setup page. It runs again on every GUI event, so the three extras
	/// toggles, the cost list and the confirm button are all rebuilt from shared fields each frame.
	/// Nothing is written to the career until the confirm button is pressed.
	/// </summary>
	void draw_career_create_flight(){
		
		draw_career_3d_map();
		
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),career_create_flight_screen);
		
		// Invisible button over the top-left panel that opens the destination search. Both the OK
		// and cancel return pages are set to this page first, so the search comes back here
		// whichever way it is left.
		if(GUI.Button(new Rect(0,0,Screen.width*0.41666666f,Screen.height*0.23333333f),"")){
			SELECT_AIRPORT_RETURN_MENU_OK = MENU_CAREER_CREATE_FLIGHT;
			SELECT_AIRPORT_RETURN_MENU_CANCEL = MENU_CAREER_CREATE_FLIGHT;
			menu_page = MENU_SELECT_DESTINATION;
		}
		
		// Each extra draws its checkbox texture first and then an invisible button on the same
		// rectangle, so clicking the box flips the bool. The bool lives in a field, which keeps
		// the choice across frames.
		if(selected_career_flight_free_drinks){
			GUI.DrawTexture(new Rect(Screen.width*0.07395833f,Screen.height*0.36666667f,Screen.width*0.033333335f,Screen.height*0.053333335f),button_check);
		}
		else{
			GUI.DrawTexture(new Rect(Screen.width*0.07395833f,Screen.height*0.36666667f,Screen.width*0.033333335f,Screen.height*0.053333335f),button_uncheck);
		}
		GUI.Label(new Rect(Screen.width*0.12291667f,Screen.height*0.37666667f,Screen.width*0.43645832f,Screen.height*0.06666667f),"FREE DRINKS");
		
		if(GUI.Button(new Rect(Screen.width*0.07395833f,Screen.height*0.36666667f,Screen.width*0.033333335f,Screen.height*0.053333335f),"")){
			selected_career_flight_free_drinks = !selected_career_flight_free_drinks;
		}
		
		
		
		
		
		
		if(selected_career_flight_free_food){
			GUI.DrawTexture(new Rect(Screen.width*0.07395833f,Screen.height*0.46666667f,Screen.width*0.033333335f,Screen.height*0.053333335f),button_check);
		}
		else{
			GUI.DrawTexture(new Rect(Screen.width*0.07395833f,Screen.height*0.46666667f,Screen.width*0.033333335f,Screen.height*0.053333335f),button_uncheck);
		}
		GUI.Label(new Rect(Screen.width*0.12291667f,Screen.height*0.47666666f,Screen.width*0.43645832f,Screen.height*0.06666667f),"FREE FOOD");
		
		if(GUI.Button(new Rect(Screen.width*0.07395833f,Screen.height*0.46666667f,Screen.width*0.033333335f,Screen.height*0.053333335f),"")){
			selected_career_flight_free_food = !selected_career_flight_free_food;
		}
		
		
		
		
		
		
		if(selected_career_flight_auto_cleaning){
			GUI.DrawTexture(new Rect(Screen.width*0.07395833f,Screen.height*0.56666666f,Screen.width*0.033333335f,Screen.height*0.053333335f),button_check);
		}
		else{
			GUI.DrawTexture(new Rect(Screen.width*0.07395833f,Screen.height*0.56666666f,Screen.width*0.033333335f,Screen.height*0.053333335f),button_uncheck);
		}
		GUI.Label(new Rect(Screen.width*0.12291667f,Screen.height*0.57666665f,Screen.width*0.43645832f,Screen.height*0.06666667f),"TOILETS SELF CLEANING");
		
		if(GUI.Button(new Rect(Screen.width*0.07395833f,Screen.height*0.56666666f,Screen.width*0.033333335f,Screen.height*0.053333335f),"")){
			selected_career_flight_auto_cleaning = !selected_career_flight_auto_cleaning;
		}
		
		
		
		
		// Costs are only shown once a destination ICAO exists and selected_airport is set. Both
		// are filled by the airport search when a row is clicked.
		if(dest_ICAO.Length >0 && selected_airport != null){
			List<string> list_of_costs = new List<string>();
			
			long price = 0;
			
			// These two values come from the search's row click, so they always match the airport
			// chosen there.
			list_of_costs.Add("Airport fee: "+airport_gate_cost.ToString("#,##0"));
			
			list_of_costs.Add("Fuel cost: "+flight_petrol_cost.ToString("#,##0"));
			
			price += airport_gate_cost;
			price += flight_petrol_cost;
			
			
			// Extras are charged per seat: 20 for drinks, 40 for food and 30 for cleaning. For
			// example, a 100-seat aircraft with all three adds 2,000 + 4,000 + 3,000 = 9,000 to
			// the price.
			if(selected_career_flight_free_drinks){
				price+=20*career_flight_selected_aircraft.seats;
				list_of_costs.Add("Drinks cost: "+(20*career_flight_selected_aircraft.seats).ToString("#,##0"));
			}
			if(selected_career_flight_free_food){
				price+=40*career_flight_selected_aircraft.seats;
				list_of_costs.Add("Food cost: "+(40*career_flight_selected_aircraft.seats).ToString("#,##0"));
			}
			if(selected_career_flight_auto_cleaning){
				price+=30*career_flight_selected_aircraft.seats;
				list_of_costs.Add("Cleaning cost: "+(30*career_flight_selected_aircraft.seats).ToString("#,##0"));
			}
			
			// Rows are spaced 40/600 of the screen height apart, starting at 66/600. IndexOf gives
			// the row number because each label starts with a different prefix, so no two strings
			// are equal.
			foreach(string str in list_of_costs){
				GUI.Label(new Rect(Screen.width*0.6875f,Screen.height*((66+list_of_costs.IndexOf(str)*40)/600.0f),Screen.width*0.43645832f,Screen.height*0.06666667f),str);
			}
			GUI.Label(new Rect(Screen.width*0.6875f,Screen.height*0.44333333f,Screen.width*0.43645832f,Screen.height*0.06666667f),"Total: -"+price.ToString("#,##0"));
			
			
			
			// The test is strict, so a balance exactly equal to the price shows the no-funds
			// texture instead of the confirm button.
			if(price < common_vars.current_career.pengar){
				
				// Ticket price is 1050 minus the route value plus a quarter of a tenth of the
				// distance. With ROUTE 50 and 2,000 km: (int)(200) * 0.25 = 50, so 1050 - 50 + 50
				// = 1,050.
				int cash_per_passenger = (int)(1050-(selected_airport.ROUTE)+(int)((airport_distance_km)*0.1f)*0.25f);
				// The preview assumes 75% of seats are sold. For 180 seats that is (int)135 seats,
				// so 1,050 * 135 = 141,750.
				int max_sales = cash_per_passenger * (int)(career_flight_selected_aircraft.seats*0.75f);
				
				GUI.Label(new Rect(Screen.width*0.6875f,Screen.height*0.56666666f,Screen.width*0.43645832f,Screen.height*0.06666667f),"Ticket Price: "+cash_per_passenger.ToString("#,##0"));
				GUI.Label(new Rect(Screen.width*0.6875f,Screen.height*0.6166667f,Screen.width*0.43645832f,Screen.height*0.06666667f),"Maximum revenue:");
				if(max_sales > price){
					GUI.Label(new Rect(Screen.width*0.6875f,Screen.height*0.6666667f,Screen.width*0.43645832f,Screen.height*0.06666667f),"+"+max_sales.ToString("#,##0"));
				}
				else{
					GUI.Label(new Rect(Screen.width*0.6875f,Screen.height*0.6666667f,Screen.width*0.43645832f,Screen.height*0.06666667f),"No profit!");
				}
				
				
				GUI.DrawTexture(new Rect(Screen.width*0.7291667f,Screen.height*0.8433333f,Screen.width*0.209375f,Screen.height*0.086666666f),career_button_confirm_flight);
				
				// The hit area is larger than the confirm texture drawn above it. All plane data
				// is stored as strings in the plane's dictionary, so numbers are written with
				// ToString.
				if(GUI.Button(new Rect(Screen.width*0.7104167f,Screen.height*0.805f,Screen.width*0.28958333f,Screen.height*0.195f),"")){
					menu_page = MENU_CAREER_FLEET_PAGE;
					common_vars.current_career.career_planes[career_selected_plane_key_index]["dest_icao"] = dest_ICAO;
					common_vars.current_career.career_planes[career_selected_plane_key_index]["status"] = "ready_for_takeoff";
					
					//freebies
					common_vars.current_career.career_planes[career_selected_plane_key_index]["flight_free_food"] = "false";
					if(selected_career_flight_free_food){
						common_vars.current_career.career_planes[career_selected_plane_key_index]["flight_free_food"] = "true";
					}
					
					common_vars.current_career.career_planes[career_selected_plane_key_index]["flight_free_drinks"] = "false";
					if(selected_career_flight_free_drinks){
						common_vars.current_career.career_planes[career_selected_plane_key_index]["flight_free_drinks"] = "true";
					}
					
					common_vars.current_career.career_planes[career_selected_plane_key_index]["flight_auto_toilet"] = "false";
					if(selected_career_flight_auto_cleaning){
						common_vars.current_career.career_planes[career_selected_plane_key_index]["flight_auto_toilet"] = "true";
					}
					
					
					common_vars.current_career.career_planes[career_selected_plane_key_index]["price_per_ticket"] = cash_per_passenger.ToString();
					
					
					// The plane's map position starts at the departure airport's tile coordinates.
					// Index [0] takes the first match for the ICAO.
					AirportObject origin_airport_location = db_manager.GetComponent<world_database>().get_airport(depart_ICAO)[0];
					common_vars.current_career.career_planes[career_selected_plane_key_index]["world_current_x"] = origin_airport_location.TILE_X;
					common_vars.current_career.career_planes[career_selected_plane_key_index]["world_current_y"] = origin_airport_location.TILE_Y;
					
					AirportObject destination_airport_location = db_manager.GetComponent<world_database>().get_airport(dest_ICAO)[0];
					print (origin_airport_location.TILE_X);
					
					// Dividing TILE_X by 256 gives a column in 0..255 for a world 65536 units
					// wide. When one end is past column 200 and the other is below 80, the
					// destination is moved one world width so the plane flies across the seam. For
					// example, origin column 250 and destination x 5000 (column 19) give a target
					// of 70536. In the opposite case the target becomes x - 65536, which is
					// negative.
					int origin_u = (int)(Convert.ToDouble(origin_airport_location.TILE_X))/256;
					int dest_u = (int)(Convert.ToDouble(destination_airport_location.TILE_X))/256;
					
					if(origin_u>200 && dest_u < 80){
						destination_airport_location.TILE_X = (65536+Convert.ToDouble(destination_airport_location.TILE_X)).ToString();
					}
					else if(dest_u > 200 && origin_u < 80){
						destination_airport_location.TILE_X = ((65536-Convert.ToDouble(destination_airport_location.TILE_X))*-1).ToString();
					}
					
					common_vars.current_career.career_planes[career_selected_plane_key_index]["world_target_x"] = destination_airport_location.TILE_X;
					common_vars.current_career.career_planes[career_selected_plane_key_index]["world_target_y"] = destination_airport_location.TILE_Y;
					
					
					common_vars.current_career.career_planes[career_selected_plane_key_index]["dest_icao"] = dest_ICAO;
					common_vars.current_career.career_planes[career_selected_plane_key_index]["depart_ICAO"] = depart_ICAO;
					
					common_vars.current_career.career_planes[career_selected_plane_key_index]["DEPARTURE_ICAO"] = depart_ICAO;
					common_vars.current_career.career_planes[career_selected_plane_key_index]["DEPARTURE_AIRPORT_NAME"] = origin_airport_location.NAME;
					common_vars.current_career.career_planes[career_selected_plane_key_index]["DEPARTURE_RUNWAY"] = depart_runway;
					
					common_vars.current_career.career_planes[career_selected_plane_key_index]["DESTINATION_ICAO"] = dest_ICAO;
					common_vars.current_career.career_planes[career_selected_plane_key_index]["DESTINATION_AIRPORT_NAME"] = destination_airport_location.NAME;
					
					// The sales multiplier starts at 1.0. Night at the origin subtracts 0.25, a
					// hot destination adds 0.75, a storm at the destination subtracts 0.5, and a
					// random term of ±0.2 is added at the end.
					float price_multiplier = 1.0f;
					
					
					string flight_time_of_day = common_vars.current_career.career_position_time_of_day((int)Convert.ToDouble(origin_airport_location.TILE_X));
					if(flight_time_of_day == "Night"){
						price_multiplier-=0.25f;
					}
					
					float desired_clouds = 1.0f;
					if(hot_destinations_list.Contains(dest_ICAO)){
						price_multiplier+=0.75f;
					}
					
					
					
					float fuel_remaining = 1.0f;
					
					//changing price depending on bad weather
					Vector2 dest_pos = new Vector2((float)Convert.ToDouble(destination_airport_location.TILE_X),(float)Convert.ToDouble(destination_airport_location.TILE_Y));
					print ("dest_pos "+dest_pos.x+" "+dest_pos.y);
					// Any storm point within 1000 world units of the destination counts. The break
					// makes sure the 0.5 penalty is applied at most once, however many storm
					// points are close.
					foreach(Vector2 point in common_vars.bad_weather_points){
						
						float distance = Vector2.Distance(dest_pos, point);
						if(distance < 1000){
							print("dest is inside storm!");
							price_multiplier-=0.5f;
							break;
						}
					}
					float randomness = UnityEngine.Random.Range(-0.2f,0.2f);
					price_multiplier+=randomness;
					// Floor at 0.15. For example, night plus storm gives 1 - 0.25 - 0.5 = 0.25,
					// and a random -0.2 brings it to 0.05, so it is raised to 0.15.
					price_multiplier = Mathf.Max(price_multiplier,0.15f);
					
					print ("price_multiplier: "+price_multiplier);
					// Stored sales use every seat times the multiplier, not the 75% used in the
					// preview above. The value is truncated to int before being saved as a string.
					float final_sales = cash_per_passenger * (career_flight_selected_aircraft.seats * price_multiplier);
					print ("final_sales: "+final_sales);
					common_vars.current_career.career_planes[career_selected_plane_key_index]["final_sales"] = ((int)final_sales).ToString();
					
					// The flight is paid up front and the career is saved at once. The selection
					// is then cleared so the fleet page does not keep this aircraft selected.
					common_vars.current_career.pengar-=price;
					save_current_career();
					
					career_selected_plane_key_index = -1;
					career_flight_selected_aircraft = null;
				}
			}
			else{
				GUI.DrawTexture(new Rect(Screen.width*0.7291667f,Screen.height*0.8433333f,Screen.width*0.209375f,Screen.height*0.086666666f),career_no_funds);
			}
			
		}
		
		// The back button drops the selected plane without charging or saving anything.
		if(GUI.Button(new Rect(0, Screen.height*0.8f, Screen.width*0.25f,Screen.height*0.2f),"")){
			career_selected_plane_key_index = -1;
			career_flight_selected_aircraft = null;
			menu_page = MENU_CAREER_FLEET_PAGE;
		}
		
	}
	
	/// <summary>
	/// Coroutine that wakes every 60 seconds. It only rebuilds hot_destinations_list while the
	/// player is on the career fleet page.
	/// </summary>
	public IEnumerator update_career_vars_routine() {
		while(true){
			if(INSIDE_CAREER && common_vars.current_career!=null && menu_page == MENU_CAREER_FLEET_PAGE){
				
				print("checking for hot destinations");
				
				Dictionary<string, int> cities_dictionary = new Dictionary<string, int>();
				hot_destinations_list = new List<string>();
				
				
				// Only planes with status ready or ready_for_takeoff contribute. cities_dictionary
				// counts picks per departure ICAO, and a count above 2 skips the plane, so each
				// airport adds at most three hot destinations.
				for(int j=0;j<common_vars.current_career.num_planes;j++){
						Dictionary<string, string> aeroplane_object = common_vars.current_career.career_planes[j];
						
						if (aeroplane_object["status"] == "ready" || aeroplane_object["status"] == "ready_for_takeoff")
						{
							if(cities_dictionary.ContainsKey(aeroplane_object["depart_ICAO"])){
								if(cities_dictionary[aeroplane_object["depart_ICAO"]] > 2){
									continue;
								}
							}
							else{
								cities_dictionary.Add(aeroplane_object["depart_ICAO"],0);
							}
							
							
							AirportObject airport_object = db_manager.GetComponent<world_database>().get_airport(aeroplane_object["depart_ICAO"])[0];
							List<AirportObject> close_airports = db_manager.GetComponent<world_database>().get_close_airports_for_airport_object(airport_object);
							// One random nearby airport is picked each time, so the same ICAO can
							// appear more than once. The counter still goes up when no close
							// airport exists.
							if(close_airports.Count > 0){
								AirportObject close_airport = close_airports[UnityEngine.Random.Range(0,close_airports.Count)];
								hot_destinations_list.Add(close_airport.ICAO);
							}
							
							cities_dictionary[aeroplane_object["depart_ICAO"]]+=1;
						}
						
					}
			}
			yield return new WaitForSeconds(60);
		}
	}
	
	/// <summary>
	/// Runs on each GUI event. The please-wait screen hides everything else, and the world-loading
	/// branch replaces the menu with the loading screen.
	/// </summary>
	void OnGUI() {
		
		if(please_wait_screen_active){
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), please_wait_screen);
			return;
		}
		
		GUI.skin = main_menu_skin_hidden;
		
		if(!loading_world){
			
			GUI.skin = main_menu_skin_hidden;
			
			set_font_size();

			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), menu_background);
			
			if(menu_page == MENU_MAIN){
				draw_main_menu();
			}

            else if (menu_page == MENU_CREATE_FLIGHT)
            {
                draw_create_flight_menu();
            }

            else if (menu_page == MENU_CALIBRATE)
            {
                // Returning here skips the career money and clock overlay on the calibrate page.
                draw_calibrate_menu();
                return;
			}

            else if (menu_page == MENU_SELECT_DEPARTURE)
            {
				draw_departure_menu();
			}
			else if(menu_page == MENU_SELECT_DESTINATION){
				draw_destination_menu();
			}
			
			else if(menu_page == MENU_SELECT_AIRCRAFT_PAGE1){
				draw_select_aircraft_menu_page1();
			}
			else if(menu_page == MENU_SELECT_AIRCRAFT_PAGE2){
				draw_select_aircraft_menu_page2();
			}
			else if(menu_page == MENU_SELECT_AIRLINE){
				draw_select_airline_menu();
			}
			else if(menu_page == MENU_TIME_WEATHER){
				draw_weather_time_menu();
			}
			else if(menu_page == MENU_SETTINGS_MENU){
				draw_graphics_menu();
			}
			
			else if(menu_page == MENU_AUDIO_MENU){
				draw_audio_menu();
			}
			else if(menu_page == MENU_TERRAIN_MENU){
				draw_terrain_settings_menu();
			}
			else if(menu_page == MENU_SCENERY_MENU){
				draw_scenery_settings_menu();
			}
			
			else if(menu_page == MENU_HUD_MENU){
				draw_hud_settings_menu();
			}
			else if(menu_page == MENU_FX_MENU){
				draw_fx_settings_menu();
			}
			else if(menu_page == MENU_GAMEPLAY_MENU){
				draw_gameplay_settings_menu();
			}
			
			else if(menu_page == MENU_LOAD_GAME){
				draw_load_game_menu();
			}
			else if(menu_page == MENU_CREATE_LOAD_CAREER){
				draw_create_load_career_menu();
			}
			else if(menu_page == MENU_CAREER_FLEET_PAGE){
				draw_career_fleet_page();
			}
			else if(menu_page == MENU_CAREER_CREATE_FLIGHT){
				draw_career_create_flight();
			}
			
			else if(menu_page == MENU_LOAD_GAME_ERROR){
				draw_load_error_menu();
			}
			
			// The career overlay is drawn after the page, so it sits on top of it. The label color
			// is set to white for these two labels only.
			if(INSIDE_CAREER){
				
				GUI.DrawTexture(new Rect(Screen.width*0.0020833334f,Screen.height*0.0033333334f,Screen.width*0.033333335f,Screen.height*0.053333335f),pengar_icon);
				GUI.DrawTexture(new Rect(Screen.width*0.010416667f,Screen.height*0.06333333f,Screen.width*0.016666668f,Screen.height*0.026666667f),clock_icon);
				GUI.skin.label.normal.textColor = Color.white;
					
				GUI.Label(new Rect(Screen.width*0.041666668f,Screen.height*0.013333334f,Screen.width*0.43645832f,Screen.height*0.093333334f),common_vars.current_career.pengar_str);
				GUI.Label(new Rect(Screen.width*0.041666668f,Screen.height*0.05666667f,Screen.width*0.43645832f,Screen.height*0.093333334f),common_vars.current_career.world_clock_str);
				
				// GUI.skin.label is shared by every page, so the color is set back to black for
				// the next draw.
				GUI.skin.label.normal.textColor = Color.black;
				
			}
			
		}
		else{
			// Draws the loading texture and then asks Unity to load the sim scene.
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), title_loading_screen);
			Application.LoadLevel("sim_scene");
		}
	}
	
	void set_font_size(){
		
		GUI.skin.font = my_font;
		
		// Font size scales with screen width. With ratio 40 and a width of 1920 it is 48; integer
		// division truncates any remainder.
		int current_font_size = (int)(Screen.width / ratio);
		GUI.skin.label.fontSize = current_font_size;
		GUI.skin.textArea.fontSize = current_font_size;
		GUI.skin.textField.fontSize = current_font_size;
		GUI.skin.toggle.fontSize = current_font_size;
	}
	
	/// <summary>
	/// Turns the direction from source to target into a clockwise heading in degrees, where +y is
	/// 0. For example, target straight +y: atan2 = 90, +90 = 180, 360 - 180 = 180, -180 = 0. Target
	/// straight +x: 0 → 90 → 270 → 90. Target straight -x: 180 → 270 → 90 → -90 → 270.
	/// </summary>
	float get_angle(Vector2 source, Vector2 target ) {
		 
	  var adjacent = target.y - source.y;
	  var opposite = target.x - source.x;
	  
	  var radians = Mathf.Atan2(adjacent, opposite);
	  var degrees = radians * Mathf.Rad2Deg;
	  
	  var angle = degrees;
	 
	  angle += 90;
	  
	  if(angle < 0) angle += 360;
	 
	  // Flipping and shifting by 180 gives a clockwise 0..360 range. The earlier and later wraps
	  // keep the result non-negative.
	  angle = 360 - angle;
	  angle -= 180;
	  if(angle < 0) angle += 360;
	  
	  return angle;
	  
	}
	
	/// <summary>
	/// Moves each flying career plane one step toward its target and caches its screen position on
	/// the career menu map. It then rebuilds the storm markers in the same screen space. It is
	/// called once per second from update_world_planes.
	/// </summary>
	void update_map_planes_vectors(){
		for(int j=0;j<common_vars.current_career.num_planes;j++){
			// The plane at current_career_aircraft_index is skipped, as is any plane whose status
			// is not flying.
			if(j == common_vars.current_career_aircraft_index){
				continue;
			}
			if(common_vars.current_career.career_planes[j]["status"]!="flying"){
				continue;
			}
			Dictionary<string, string> aeroplane_object = common_vars.current_career.career_planes[j];
			
			Vector2 current_pos = common_vars.current_career.get_plane_current_position(j);
			Vector2 target_pos = common_vars.current_career.get_plane_target_position(j);
			
			
			// Heading is worked out from the position before this step's move, toward the target.
			float desired_heading = get_angle(current_pos,target_pos);
			
			common_vars.current_career.career_planes[j]["heading"] = desired_heading+"";
			
			
			AircraftObject aircraft_data = planes_library.aircrafts_library[aeroplane_object["MY_KEY"]];
			
			// Each call moves the plane MAX_SPEED/10 world units, ending exactly on the target if
			// it is closer than that.
			current_pos = Vector2.MoveTowards(current_pos,target_pos,aircraft_data.MAX_SPEED/10);
			
			common_vars.current_career.career_planes[j]["world_current_x"] = (current_pos.x)+"";
			common_vars.current_career.career_planes[j]["world_current_y"] = (current_pos.y)+"";
			
			// update_map_plane_textures is called once per moving plane, with the current career
			// map tile indices.
			common_vars.current_career.update_map_plane_textures(career_map_u,career_map_v);
			
			//u axis
			int offset_u = (int)Convert.ToDouble(aeroplane_object["world_current_x"]) - ((career_map_u-1)*2048);
			
			//v axis
			int offset_v = (int)Convert.ToDouble(aeroplane_object["world_current_y"]) - ((32-career_map_v-1)*2048);
			
			// aeroplane_object is the same dictionary as career_planes[j], so the offsets use the
			// position just written. Each map tile covers 2048 world units. The v tile index
			// counts from the other end, as 32 - v - 1. Dividing by 8 maps a tile onto a 256-pixel
			// grid, and the vertical axis is scaled by 0.75 and flipped around 192.
			int x = offset_u / 8;
			//y has to be recalculated
			int y = 192-(int)((offset_v / 8)*0.75f);
			
			// The grid is then mapped to the screen as if it were 768×576. For example, offsets of
			// 1024 and 1024 give x = 128 and y = 192 - 96 = 96, which lands at 1/6 of the width
			// and (192 + 96)/576 = 0.5 of the height.
			common_vars.current_career.planes_menumap_current_position_cache[j] = (new Vector2((Screen.width*(x/768.0f)), (Screen.height*( (192 + y) /576.0f)  )));
			
			// Within 10 units of the target the plane counts as arrived and switches to approach.
			// Its y is nudged by one unit.
			if(Vector2.Distance(current_pos,target_pos) < 10){
				//arrived
				common_vars.current_career.career_planes[j]["status"] = "approach";
				common_vars.current_career.career_planes[j]["world_current_y"] = (current_pos.y-1)+"";
			}
		}
		
		common_vars.current_career.set_planes_positions();
		
		//update bad weather points
		bad_weather_points_menu_map = new List<Vector2>();
		
		foreach (Vector2 bad_weather_zone in common_vars.bad_weather_points){
			
			// Storm points use the same world-to-menu-map conversion as the planes above, so both
			// line up on the map.
			int offset_u = (int)bad_weather_zone.x - ((career_map_u-1)*2048);
			
			//v axis
			int offset_v = (int)bad_weather_zone.y - ((32-career_map_v-1)*2048);
			
			int x = offset_u / 8;
			//y has to be recalculated
			int y = 192-(int)((offset_v / 8)*0.75f);
			bad_weather_points_menu_map.Add(new Vector2(Screen.width*(x/768.0f), Screen.height*( (192 + y) /576.0f)));
			
		}
	}
	
	/// <summary>
	/// Coroutine that ticks once per second. Plane positions are set once before the loop.
	/// </summary>
	public IEnumerator update_world_planes() {
		
		
		common_vars.current_career.set_planes_positions();
		
		while(true){
			
			if(INSIDE_CAREER && common_vars.current_career !=null){
				update_map_planes_vectors();
			}
			
			// The world clock goes up by one on every tick.
			common_vars.current_career.world_clock+=1;
			
			// Every 121 ticks the storm points are replaced. Each career plane, whatever its
			// status, gets four random points.
			if(bad_weather_timer>120){
				//generate bad weather points
				bad_weather_timer = 0;
				print("generating new storm points");
				common_vars.bad_weather_points = new List<Vector2>();
				
				foreach (Dictionary<string, string> aeroplane_object in common_vars.current_career.career_planes){
				
					int x = (int)Convert.ToDouble(aeroplane_object["world_current_x"]);
					int y = (int)Convert.ToDouble(aeroplane_object["world_current_y"]);
					
					for(int i=0;i<4;i++){
						// These are integer Random.Range calls, so each offset runs from -4000 up
						// to 3999 world units around the plane.
						Vector2 point = new Vector2(UnityEngine.Random.Range(x-4000,x+4000),UnityEngine.Random.Range(y-4000,y+4000));
						common_vars.bad_weather_points.Add(point);
					}
					
				}
			}
			
			
			bad_weather_timer+=1;
			
			// With no planes the timer is pushed up by 100 each tick, so regeneration comes
			// sooner; the new storm list is then empty.
			if(common_vars.current_career.career_planes.Count == 0){
				bad_weather_timer+=100;
			}
			
			yield return new WaitForSeconds(1);
			
		}
		
	}
}
