/*
 * Draws the airport picker used for departures and destinations, in either text-search mode or
 * mini-map mode. Typing, a map tap or a mouse click only sets airports_search_dirty. A later part
 * of the same draw runs the database query, fills search_airports_ICAO and, in career flight mode,
 * works out range and affordability lists in the same order. Clicking a result loads its runways
 * and, for a career flight, the distance, gate cost and fuel cost that the career flight screen
 * reads. The Next button copies the choice into depart_* or dest_* and goes to
 * SELECT_AIRPORT_RETURN_MENU_OK.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class main_menu : MonoBehaviour {

    /// <summary>
    /// Runs on each GUI event while an airport picker page is active. Search results, the page
    /// offset and the selection stay in fields between frames.
    /// </summary>
    void draw_search_airport_menu () {
        if (INSIDE_CAREER) {
            draw_career_3d_map();
        }

        // Text mode shows two fields, one for the airport and one for the country.
        if (search_airport_search_mode) {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), departure_search_screen);

            temp_str_search_airport = GUI.TextField(new Rect(Screen.width * 0.1f, Screen.height * 0.33333334f, Screen.width * 0.34583333f, Screen.height * 0.0633333333f), temp_str_search_airport);
            temp_str_search_country = GUI.TextField(new Rect(Screen.width * 0.1f, Screen.height * 0.56666666f, Screen.width * 0.34583333f, Screen.height * 0.0633333333f), temp_str_search_country);

            // A new query is only started when a field has changed and at least one field is
            // longer than two characters. Shorter input keeps the old results on screen.
            if (temp_str_search_airport != old_temp_str_search_airport || temp_str_search_country != old_temp_str_search_country) {
                if (temp_str_search_airport.Length > 2 || temp_str_search_country.Length > 2) {
                    airports_search_dirty = true;
                }
            }

            // The values are saved so the next frame can tell whether either field changed.
            old_temp_str_search_airport = temp_str_search_airport;
            old_temp_str_search_country = temp_str_search_country;

        } else {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), departure_map_screen);

            GUI.DrawTexture(new Rect(Screen.width * 0.14583333f, Screen.height * 0.27333334f, Screen.width * 0.26666668f, Screen.height * 0.42666668f), mini_map);

            // touch input
            foreach (Touch touch in Input.touches) {
                // A touch inside the mini-map area moves the marker there and starts a new search.
                // Input coordinates grow upward from the bottom of the screen.
                if (touch.position.x > (Screen.width * 0.14583333f) && touch.position.x < (Screen.width * 0.4125f) &&
                    touch.position.y > (Screen.height * 0.32666665f) && touch.position.y < (Screen.height * 0.7133333f)) {

                    marker_position = touch.position;

                    airports_search_dirty = true;
                }            
            }


            // mouse input (for debugging)
            if (Input.GetButtonDown("Fire1") && !fire_button_down) {
                // fire_button_down latches the click, so a single press starts only one search.
                if (Input.mousePosition.x > (Screen.width * 0.14583333f) && Input.mousePosition.x < (Screen.width * 0.4125f) &&
                    Input.mousePosition.y > (Screen.height * 0.32666665f) && Input.mousePosition.y < (Screen.height * 0.7133333f)) {

                    marker_position = Input.mousePosition;

                    airports_search_dirty = true;
                    fire_button_down = true;

                }            
            } else if (!Input.GetButtonDown("Fire1")) {
                // Once GetButtonDown is false the latch is released for the next click.
                fire_button_down = false;
            }

            // An x of 0 means no marker. The y value is flipped because GUI coordinates grow
            // downward, unlike Input coordinates.
            if (marker_position.x != 0) {
                GUI.DrawTexture(new Rect(marker_position.x - 16, Screen.height - marker_position.y - 16, Screen.width * 0.033333335f, Screen.height * 0.0533333335f), marker_pin);
            }

            // change_u and change_v record which arrow was pressed this frame, so a missing tile
            // can be skipped in the same direction.
            int change_u = 0;
            int change_v = 0;

            // mini map buttons
            if (GUI.Button(new Rect(Screen.width * 0.23958333f, Screen.height * 0.17333333f, Screen.width * 0.083333336f, Screen.height * 0.083333336f), string.Empty)) {
                // Mini-map tiles form an 8×8 grid, indexed 0..7, and each arrow wraps around the
                // edge.
                mini_map_v = mini_map_v - 1;
                change_v = -1;

                if (mini_map_v < 0) mini_map_v = 7;

            }

            if (GUI.Button(new Rect(Screen.width * 0.23958333f, Screen.height * 0.70000000f, Screen.width * 0.083333336f, Screen.height * 0.083333336f), string.Empty)) {
                mini_map_v = mini_map_v + 1;
                change_v = 1;

                if (mini_map_v > 7) mini_map_v = 0;

            }

            if (GUI.Button(new Rect(Screen.width * 0.45833334f, Screen.height * 0.39666668f, Screen.width * 0.056250000f, Screen.height * 0.13000000f), string.Empty)) {
                mini_map_u = mini_map_u + 1;
                change_u = 1;

                if (mini_map_u > 7) mini_map_u = 0;
            }

            if (GUI.Button(new Rect(Screen.width * 0.044791665f, Screen.height * 0.39666668f, Screen.width * 0.05625f, Screen.height * 0.13000000f), string.Empty)) {
                mini_map_u = mini_map_u - 1;
                change_u = -1;

                if (mini_map_u < 0) mini_map_u = 7;

            }

            // Changing tiles clears the marker and cancels any pending search, since the old
            // marker position no longer applies.
            if (change_u != 0 || change_v != 0) {
                marker_position = new Vector2(0, 0);
                airports_search_dirty = false;

                // invalid map tile
                Texture2D temp_tex = null;
                int failcount = 0;

                // If no texture exists for a tile, the loop keeps stepping in the same direction,
                // with wrap. For example, pressing right from u = 7 tries u = 0, then u = 1, and
                // so on.
                while (temp_tex == null) {
                    temp_tex = Resources.Load("gui/main_menu/map/" + mini_map_u + "_" + mini_map_v, typeof(Texture2D)) as Texture2D;
                    if (temp_tex == null) {
                        failcount++;

                        if (change_u != 0) mini_map_u = mini_map_u + change_u;
                        if (change_v != 0) mini_map_v = mini_map_v + change_v;

                        if (mini_map_u < 0) mini_map_u = 7;
                        if (mini_map_u > 7) mini_map_u = 0;
                        if (mini_map_v < 0) mini_map_v = 7;
                        if (mini_map_v > 7) mini_map_v = 0;

                    } else {
                        mini_map = temp_tex;
                        break;
                    }

                    // After 11 failed loads the loop stops. The old texture stays on screen, but
                    // the indices keep the moved values.
                    if (failcount > 10) break;
                }
            }
        }

        // In career mode the departure page adds a hint that it picks the start airport for a new
        // aircraft.
        if (INSIDE_CAREER && menu_page == MENU_SELECT_DEPARTURE) {
            GUI.skin.label.normal.textColor = Color.white;
            GUI.Label(new Rect(Screen.width * 0.26875f, Screen.height * 0.8666667f, Screen.width * 0.6979167f, 20), "Select start airport for new aircraft");
            GUI.skin.label.normal.textColor = Color.black;
        } 

        // select airport cancel button
        if (GUI.Button(new Rect(Screen.width * 0f, Screen.height * 0.8466667f, Screen.width * 0.20833333f, Screen.height * 0.13333334f), string.Empty)) {
            // Cancel returns to whichever page the caller set as the cancel target.
            menu_page = SELECT_AIRPORT_RETURN_MENU_CANCEL;
        }

        // search type button
        if (GUI.Button(new Rect(Screen.width * 0.0010416667f, Screen.height * 0.001666666547f, Screen.width * 0.275000006f, Screen.height * 0.15333334f), string.Empty)) {
            // The two top buttons switch between text-search mode and map mode.
            search_airport_search_mode = true;

        }

        if (GUI.Button(new Rect(Screen.width * 0.283333331f, Screen.height * 0.001666666547f, Screen.width * 0.20833333f, Screen.height * 0.15333334f), string.Empty)) {
            search_airport_search_mode = false;

        }

        // airport selection and result panel
        // select airport next button
        if (MENU_SELECT_AIRPORT_VALID) {

            // The Next button needs a valid selection and, inside a career, a loaded
            // selected_airport. The valid flag is set later, while the results list is drawn, so
            // this reads the previous frame's value.
            if (!INSIDE_CAREER || (selected_airport != null)) {

                GUI.DrawTexture(new Rect(Screen.width * 0.8125f, Screen.height * 0.8466667f, Screen.width * 0.13125f, Screen.height * 0.093333334f), next);

                if (GUI.Button(new Rect(Screen.width * 0.829166651f, Screen.height * 0.8466667f, Screen.width * 0.208333328f, Screen.height * 0.13333334f), string.Empty)) {

                    // showing_depart_dest_menu picks where the choice is saved. 1 saves the
                    // departure together with its runway, and 2 saves the destination.
                    if (showing_depart_dest_menu == 1) {
                        depart_ICAO = selected_airport_icao;
                        depart_AIRPORT = selected_airport_name;
                        depart_runway = selected_runway_name;
                    } else if (showing_depart_dest_menu == 2) {
                        dest_ICAO = selected_airport_icao;
                        dest_AIRPORT = selected_airport_name;
                    }

                    // When the picker returns to the fleet page, it is buying a new aircraft. The
                    // plane is added at the chosen airport, career_aircraft_bill is charged, and
                    // the career is saved.
                    if (SELECT_AIRPORT_RETURN_MENU_OK == MENU_CAREER_FLEET_PAGE) {
                        common_vars.current_career.add_plane(user_aircraft_key, user_aircraft_airline, user_flight_number, selected_airport);

                        // we pay up front so you don't waste resources (distance, fuel, time) on bird you can't afford
                        common_vars.current_career.pengar -= career_aircraft_bill;

                        save_current_career();
                    }

                    menu_page = SELECT_AIRPORT_RETURN_MENU_OK;
                }

                // runway bar 
                if (!INSIDE_CAREER) {
                    GUI.DrawTexture(new Rect(Screen.width * 0.537500024f, Screen.height * 0.8466667f, Screen.width * 0.260416657f, Screen.height * 0.093333334f), runway_bar);

                    GUI.Label(new Rect(Screen.width * 0.60833335f, Screen.height * 0.8733333f, Screen.width * 0.260416657f, Screen.height * 0.093333334f), "Runway: " + selected_runway_name);

                    if (GUI.Button(new Rect(Screen.width * 0.537500024f, Screen.height * 0.8466667f, Screen.width * 0.260416657f, Screen.height * 0.093333334f), string.Empty)) {

                        // Outside a career, clicking the runway bar steps to the next runway end
                        // name and wraps back to the first.
                        int idx = current_airport_runway_names.IndexOf(selected_runway_name);
                        idx += 1;

                        if (idx >= current_airport_runway_names.Count) idx = 0;

                        selected_runway_name = current_airport_runway_names[idx];

                    }
                }
            }

        }

        // search result panel
        if (airports_search_dirty) {
            // Rebuilds the results. The page offset and the valid flag are reset, and the range
            // and price lists start empty so they line up with the new results.
            airport_in_range = new List<bool>();
            airport_affordable_price = new List<bool>();

            search_airports_ICAO = new Dictionary<string, string>();
            search_airports_ICAO_read_index = 0;
            airports_search_dirty = false;
            MENU_SELECT_AIRPORT_VALID = false;

            List<AirportObject> airports;

            if (search_airport_search_mode) {
                // Text mode passes the airport text saved last frame together with the current
                // country text.
                airports = db_manager.GetComponent<world_database>().find_airports(old_temp_str_search_airport, temp_str_search_country);

            } else {
                // The marker is turned into fractions of the mini-map: u_new goes from 0 at the
                // left edge to 1 at the right, and v_new from 0 at the lower bound to 1 at the
                // upper bound.
                float u_new = ((marker_position.x - Screen.width * 0.14583333f) / (Screen.width * 0.26666668f));
                float v_new = (((marker_position.y - Screen.height * 0.7133333f) / (Screen.height * 0.42666668f)) * -1);

                int pixel_u = mini_map_u * 32;
                int pixel_v = mini_map_v * 32;

                // Each mini-map tile covers 32 × 256 = 8192 world units, so eight tiles span
                // 65536. For example, u = 2 and u_new = 0.5 give 16384 + 4096 = 20480. The y value
                // is measured down from 65536.
                float px = (pixel_u * 256) + (8192.0f * u_new);
                float py = 65536.0f - ((pixel_v * 256) + (8192.0f * v_new));

                airports = db_manager.GetComponent<world_database>().get_airports_for_world_pixel((int) px, (int) py);

            }

            if (airports.Count > 0) {

                AirportObject career_aircraft_depart_airport = null;

                List<AirportObject> depart_airports = db_manager.GetComponent<world_database>().get_airport(depart_ICAO); //airport from, so we can do range compare
                if (depart_airports.Count > 0) {
                    career_aircraft_depart_airport = depart_airports[0];
                }

                // At most 200 results are kept.
                for (int i = 0; i < 200; ++i) {
                    if (i == airports.Count) break;
     
                    // check if we're in aircraft buying mode with departure airport selected
                    if (INSIDE_CAREER && (SELECT_AIRPORT_RETURN_MENU_OK == MENU_CAREER_CREATE_FLIGHT) && career_aircraft_depart_airport != null) {
                        // Range and price are only checked when picking a destination for a career
                        // flight and the departure airport was found. Otherwise the two lists stay
                        // empty.
                        int temp_distance = (int) GetComponent<world_utils>().measure((float) (System.Convert.ToDouble(airports[i].LATITUDE)), (float) (System.Convert.ToDouble( airports[i].LONGITUDE)),
                            (float) (System.Convert.ToDouble(   career_aircraft_depart_airport.LATITUDE)), (float) (System.Convert.ToDouble( career_aircraft_depart_airport.LONGITUDE)));

                        airport_in_range.Add((temp_distance < career_flight_selected_aircraft.MAX_DISTANCE));

                        // cost
                        int cost = career_flight_selected_aircraft.seats * 20 + airports[i].ROUTE * 40;

                        // The quick price check is seats × 20 plus ROUTE × 40, and it needs pengar
                        // to be strictly greater than that amount.
                        airport_affordable_price.Add(common_vars.current_career.pengar > cost);
                    }

                    search_airports_ICAO.Add(airports[i].ICAO, airports[i].NAME);
                }

            } else {
                MENU_SELECT_AIRPORT_VALID = false;
            }
        }

        // list_idx counts every result in order, while output_index counts only the rows drawn on
        // this page.
        int list_idx = 0;
        int output_index = 0;

        // list and allow selection search results in menu
        foreach (string icao in search_airports_ICAO.Keys) {

            // Only five results are shown, starting at search_airports_ICAO_read_index. Each row
            // is 71/600 of the screen height below the one before.
            if (list_idx >= search_airports_ICAO_read_index && list_idx < search_airports_ICAO_read_index + 5) {

                // box background
                if (icao == selected_airport_icao) {
                    // The Next button is enabled only when the selected ICAO appears among the
                    // rows on this page.
                    MENU_SELECT_AIRPORT_VALID = true;
                    GUI.DrawTexture(new Rect(Screen.width * 0.5385417f, Screen.height * ((84f + (output_index * 71f)) / 600.0f), Screen.width * 0.43645832f, Screen.height * 0.093333334f), airport_result_selected_box);
                } else {
                    GUI.DrawTexture(new Rect(Screen.width * 0.5385417f, Screen.height * ((84f + (output_index * 71f)) / 600.0f), Screen.width * 0.43645832f, Screen.height * 0.093333334f), airport_result_box);
                }

                // mark airports outside the range and too expensive for us
                if (INSIDE_CAREER && (SELECT_AIRPORT_RETURN_MENU_OK == MENU_CAREER_CREATE_FLIGHT) && list_idx < airport_in_range.Count) {
                    // A row is grayed only when it is both too far and too expensive. The icon
                    // follows a fixed order: too far first, then money, then hot destination.
                    if (!airport_in_range[list_idx] && !airport_affordable_price[list_idx]) {
                        GUI.DrawTexture(new Rect(Screen.width * 0.5385417f, Screen.height * ((84f + (output_index * 71f)) / 600.0f), Screen.width * 0.43645832f, Screen.height * 0.093333334f), airport_result_box_gray);
                    }

                    if (!airport_in_range[list_idx]) {
                        GUI.DrawTexture(new Rect(Screen.width * 0.925f, Screen.height * ((106f + (output_index * 71f)) / 600.0f), Screen.width * 0.016666668f, Screen.height * 0.026666667f), destination_too_far_icon);
                    } else if (!airport_affordable_price[list_idx]) {
                        GUI.DrawTexture(new Rect(Screen.width * 0.925f, Screen.height * ((106f + (output_index * 71f)) / 600.0f), Screen.width * 0.016666668f, Screen.height * 0.026666667f), pengar_icon);
                    } else if (hot_destinations_list.Contains(icao)) {
                        GUI.DrawTexture(new Rect(Screen.width * 0.925f, Screen.height * ((106f + (output_index * 71f)) / 600.0f), Screen.width * 0.016666668f, Screen.height * 0.026666667f), hot_destination_icon);
                    }
                }

                GUI.Label(new Rect(Screen.width * 0.547916651f, Screen.height * ((88f + (output_index * 71f)) / 600.0f), Screen.width * 0.431250006f, Screen.height * 0.093333334f), search_airports_ICAO[icao]);

                // Clicking a row loads the airport and its runways. Each runway adds both of its
                // end names, and the first runway's NAMEA becomes the default.
                if (GUI.Button(new Rect(Screen.width * 0.5385417f, Screen.height * ((84f + (output_index * 71f)) / 600.0f), Screen.width * 0.43645832f, Screen.height * 0.093333334f), string.Empty)) {
                    selected_airport_icao = icao;
                    selected_airport_name = search_airports_ICAO[icao];
                    selected_airport = db_manager.GetComponent<world_database>().get_airport(selected_airport_icao)[0];

                    List<AirportRunwayObject> associated_airport_runway_names = db_manager.GetComponent<world_database>().get_runways_for_airport(selected_airport_icao);
                    current_airport_runway_names = new List<string>();
                    selected_runway_name = string.Empty;

                    foreach (AirportRunwayObject runway in associated_airport_runway_names) {
                        current_airport_runway_names.Add(runway.NAMEA);
                        current_airport_runway_names.Add(runway.NAMEB);

                        if (selected_runway_name == string.Empty) {
                            selected_runway_name = runway.NAMEA;
                        }
                    }

                    // if a career flight menu is active, calculate the costs so you can preview 
                    if (INSIDE_CAREER && (SELECT_AIRPORT_RETURN_MENU_OK == MENU_CAREER_CREATE_FLIGHT) && list_idx < airport_in_range.Count) {                      

                        // For a career flight, the distance and costs that the flight setup screen
                        // shows are worked out here, measured from the saved departure.
                        AirportObject departure_airport = db_manager.GetComponent<world_database>().get_airport(depart_ICAO)[0];

                        int km_to_destination = (int) GetComponent<world_utils>().measure((float) (System.Convert.ToDouble(selected_airport.LATITUDE)), (float) (System.Convert.ToDouble(selected_airport.LONGITUDE)),
                            (float) (System.Convert.ToDouble(departure_airport.LATITUDE)), (float) (System.Convert.ToDouble(departure_airport.LONGITUDE)));

                        UnityEngine.MonoBehaviour.print("km_to_destination: " + km_to_destination);

                        airport_distance_km = km_to_destination;
                        // Gate cost is seats × 20 plus ROUTE × 40, and fuel is 34 per km with at
                        // least 1 km. For 100 seats, ROUTE 10 and 500 km, that gives 2,400 for the
                        // gate and 17,000 for fuel.
                        airport_gate_cost = career_flight_selected_aircraft.seats * 20 + selected_airport.ROUTE * 40;

                        // cost
                        flight_petrol_cost = Mathf.Max(1, km_to_destination) * 34;
                        hot_destination_selected = hot_destinations_list.Contains(icao);

                        // A destination out of range, or 0 km away, is unselected right away, so
                        // Next stays off.
                        if (!airport_in_range[list_idx] || km_to_destination == 0) {
                            selected_airport_icao = string.Empty;
                            MENU_SELECT_AIRPORT_VALID = false;
                        }
                    }
                }

                output_index++;             

            }

            list_idx++;
        }           

        // Scroll arrows only appear when there are results.
        if (list_idx > 0) {

            // scroll up down buttons
            if (list_idx > search_airports_ICAO_read_index + 5) {
                // Down shows while results remain past this page. If a step passes the end, the
                // offset becomes list_idx - 4. For example, with 8 results a step from 0 goes to
                // 5, which shows items 5 to 7.
                GUI.DrawTexture(new Rect(Screen.width * 0.722916663f, Screen.height * 0.7216667f, Screen.width * 0.082291670f, Screen.height * 0.068333335f), arrow_down);

                if (GUI.Button(new Rect(Screen.width * 0.65f, Screen.height * 0.716666639f, Screen.width * 0.216666669f, Screen.height * 0.100000001f), string.Empty)) {
                    search_airports_ICAO_read_index += 5;

                    if (search_airports_ICAO_read_index >= list_idx) {
                        search_airports_ICAO_read_index = list_idx - 4;
                    }
                }
            }

            if (search_airports_ICAO_read_index > 0) {
                GUI.DrawTexture(new Rect(Screen.width * 0.722916663f, Screen.height * 0.0549999997f, Screen.width * 0.082291670f, Screen.height * 0.068333335f), arrow_up);

                if (GUI.Button(new Rect(Screen.width * 0.65f, Screen.height * 0.0366666652f, Screen.width * 0.216666669f, Screen.height * 0.0966666639f), string.Empty)) {
                    // Up moves back five and stops at 0.
                    search_airports_ICAO_read_index -= 5;

                    if (search_airports_ICAO_read_index < 0) {
                        search_airports_ICAO_read_index = 0;
                    }
                }
            }

        }
    }
}
