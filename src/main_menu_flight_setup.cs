/*
 * Restores or starts a flight and draws the main menu's top level. The two loaders read saved
 * values: one from the current career plane's key/value record, one from a save slot in
 * loaded_game_slots. Each loader first calls set_new_flight_settings, which resets the
 * settings_global component on menu_settings, places the start at the departure runway, stores the
 * menu choices in PlayerPrefs and sets common_vars.world_x_pix_flip. The loader then overwrites
 * the position, camera and cockpit state with the saved values. The rest draws the main menu
 * buttons, clears airport search state, switches between departure and destination search, and
 * writes the current career to PlayerPrefs as JSON.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleSQL;

public partial class main_menu : MonoBehaviour {

    /// <summary>
    /// Rebuilds the flight of the career aircraft at common_vars.current_career_aircraft_index from
    /// its string dictionary. The route, aircraft and weather keys are optional: a missing key
    /// leaves the matching menu field as it already was, so a partial record carries over the
    /// menu's current choice. Older records also get default camera and cockpit keys added in
    /// place, which changes the career record itself and not a copy.
    /// </summary>
    void load_saved_game_career() {
        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("DEPARTURE_ICAO")) {
            depart_ICAO = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["DEPARTURE_ICAO"];
        }

        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("DEPARTURE_AIRPORT_NAME")) {
            depart_AIRPORT = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["DEPARTURE_AIRPORT_NAME"];
        }

        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("DEPARTURE_RUNWAY")) {
            depart_runway = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["DEPARTURE_RUNWAY"];
        }

        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("DESTINATION_ICAO")) {
            dest_ICAO = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["DESTINATION_ICAO"];
        }

        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("DESTINATION_AIRPORT_NAME")) {
            dest_AIRPORT = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["DESTINATION_AIRPORT_NAME"];
        }

        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("USER_AIRCRAFT_KEY")) {
            user_aircraft_key = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["USER_AIRCRAFT_KEY"];
        }

        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("USER_AIRLINE")) {
            user_aircraft_airline = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["USER_AIRLINE"];
        }

        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("USER_SKY_CONDITION")) {
            user_sky_condition = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["USER_SKY_CONDITION"];
        }

        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("USER_RAIN_CONDITION")) {
            user_rain_condition = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["USER_RAIN_CONDITION"];
        }

        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("USER_TIME_OF_DAY")) {
            user_time_of_day = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["USER_TIME_OF_DAY"];
        }
        // Order matters: set_new_flight_settings calls reset() on settings_global and sets
        // START_PIXEL_WORLD from the departure runway, so every saved value below has to be
        // written after it or it would be wiped.
        set_new_flight_settings();
        set_global_options();

        // set_new_flight_settings has just set this flag to true; clearing it keeps the saved
        // position instead of placing the plane on the runway.
        common_vars.plane_need_runway_placing = false;

        // check and create camera data for older saved career backwards compatibility
        List<string> data_needed_check = new List<string>();
        data_needed_check.Add("camera_world_position_x");
        data_needed_check.Add("camera_world_position_z");
        data_needed_check.Add("world_current_x");
        data_needed_check.Add("world_current_y");
        data_needed_check.Add("camera_transform_y");
        data_needed_check.Add("camera_transform_rotation_x");
        data_needed_check.Add("camera_transform_rotation_y");
        data_needed_check.Add("camera_transform_rotation_z");
        data_needed_check.Add("camera_transform_rotation_w");

        // This loop only prints each camera key or "not found!" and changes nothing; it runs
        // before the defaults below are added, so the log shows the record as it was loaded.
        foreach (string key_check in data_needed_check) {
            if (!common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey(key_check)) {
                print("not found! " + key_check);
            } else {
                print(key_check + ": " + common_vars.current_career.career_planes[common_vars.current_career_aircraft_index][key_check]);
            }
        }

        // The horizontal camera position falls back to world_current_x and world_current_y, so
        // those two keys must exist for this line and the next to succeed.
        if (!common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("camera_world_position_x")) {
            common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].Add("camera_world_position_x", common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["world_current_x"]);
        }
        if (!common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("camera_world_position_z")) {
            common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].Add("camera_world_position_z", common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["world_current_y"]);
        }

        // Defaults for records without camera data: camera height 100.0 and rotation (0, 0, 0, 1),
        // which is the identity quaternion, meaning no rotation.
        if (!common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("camera_transform_y")) {
            common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].Add("camera_transform_y", "100.0");
        }
        if (!common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("camera_transform_rotation_x")) {
            common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].Add("camera_transform_rotation_x", "0.0");
        }
        if (!common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("camera_transform_rotation_y")) {
            common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].Add("camera_transform_rotation_y", "0.0");
        }
        if (!common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("camera_transform_rotation_z")) {
            common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].Add("camera_transform_rotation_z", "0.0");
        }
        // The five flight-state defaults below are filled in only for records lacking
        // camera_transform_rotation_w; a record that has that key keeps whatever flight-state keys
        // it has, and the ContainsKey checks further down skip any it lacks.
        if (!common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("camera_transform_rotation_w")) {

            common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].Add("camera_transform_rotation_w", "1.0");

            // add current setting values to avoid missing key errors
            common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].Add("TorqueZM", "0.002");
            common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].Add("current_mag", "11.002");
            common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].Add("current_speed", "40.002");
            common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].Add("speed_slider", "70.002");
            common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].Add("gears_state", "1");
        }
        

        // since player is not at departure airport starting coordinates are set to player current position
        menu_settings.GetComponent<settings_global>().START_PIXEL_WORLD = new int[2];
        string load_saved_pixel_x = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["camera_world_position_x"];
        string load_saved_pixel_y = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["camera_world_position_z"];

        // set start position to world position

        load_saved_pixel_x = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["world_current_x"];
        // The start position actually used is world_current_x and world_current_y.
        load_saved_pixel_y = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["world_current_y"];


        // The int cast truncates toward zero, so a saved "1234.9" becomes 1234 and "-3.7" becomes
        // -3; there is no rounding.
        menu_settings.GetComponent<settings_global>().START_PIXEL_WORLD[0] = (int)Convert.ToDouble(load_saved_pixel_x);
        menu_settings.GetComponent<settings_global>().START_PIXEL_WORLD[1] = (int)Convert.ToDouble(load_saved_pixel_y);

        string load_saved_camera_position_y = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["camera_transform_y"];
        // Only the camera height is restored; x and z of CAMERA_START_TRANSFORM.position are set
        // to 0, and the horizontal placement is carried by START_PIXEL_WORLD instead.
        Vector3 transform_position = new Vector3(0, (float)Convert.ToDouble(load_saved_camera_position_y), 0);

        string load_saved_camera_rotate_x = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["camera_transform_rotation_x"];
        string load_saved_camera_rotate_y = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["camera_transform_rotation_y"];
        string load_saved_camera_rotate_z = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["camera_transform_rotation_z"];
        string load_saved_camera_rotate_w = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["camera_transform_rotation_w"];

        // Components are passed as x, y, z, w in the same order as the stored keys.
        Quaternion transform_rotation = new Quaternion((float)Convert.ToDouble(load_saved_camera_rotate_x), (float)Convert.ToDouble(load_saved_camera_rotate_y), (float)Convert.ToDouble(load_saved_camera_rotate_z), (float)Convert.ToDouble(load_saved_camera_rotate_w));

        menu_settings.GetComponent<settings_global>().CAMERA_START_TRANSFORM.position = transform_position;
        menu_settings.GetComponent<settings_global>().CAMERA_START_TRANSFORM.rotation = transform_rotation;

        // From here on each value loads only if its key exists; a missing key leaves the field as
        // it was after set_new_flight_settings and set_global_options. A key that exists but holds
        // text that does not parse still throws, except for the altitude below.
        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("autopilot_target_heading")) {
            string load_saved_current_AUTOPILOT_TARGET_HEADING = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["autopilot_target_heading"];
            menu_settings.GetComponent<settings_global>().AUTOPILOT_TARGET_HEADING = (float)Convert.ToDouble(load_saved_current_AUTOPILOT_TARGET_HEADING);
        }
        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("autopilot_target_altitude")) {
            string load_saved_current_AUTOPILOT_TARGET_ALTITUDE = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["autopilot_target_altitude"];
            // Convert.ToInt32 on a string accepts only a whole number, so "12500" loads as 12500,
            // while "12500.5" or "abc" throws and the altitude falls back to 10000.
            try {
                menu_settings.GetComponent<settings_global>().AUTOPILOT_TARGET_ALTITUDE = Convert.ToInt32(load_saved_current_AUTOPILOT_TARGET_ALTITUDE);
            } catch {
                menu_settings.GetComponent<settings_global>().AUTOPILOT_TARGET_ALTITUDE = 10000;
            }
        }
        // For records that lacked camera_transform_rotation_w this key and the four others added
        // above are certain to exist; in other records they may be absent and are then skipped.
        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("current_speed")) {
            string load_saved_current_speed = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["current_speed"];
            menu_settings.GetComponent<settings_global>().CURRENT_SPEED = (float)Convert.ToDouble(load_saved_current_speed);
        }
        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("current_mag")) {
            string load_saved_current_mag = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["current_mag"];
            menu_settings.GetComponent<settings_global>().CURRENT_MAG = (float)Convert.ToDouble(load_saved_current_mag);
        }
            
        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("TorqueZM")) {
            string load_TORQUEZM = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["TorqueZM"];
            menu_settings.GetComponent<settings_global>().TORQUEZM = (float)Convert.ToDouble(load_TORQUEZM);
        }
        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("autopilot_enabled")) {
            string load_AUTOPILOT_ENABLED = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["autopilot_enabled"];
            menu_settings.GetComponent<settings_global>().AUTOPILOT_ENABLED = str_to_bool(load_AUTOPILOT_ENABLED);
        }
        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("ils_active")) {
            string load_ILS_ACTIVE = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["ils_active"];
            menu_settings.GetComponent<settings_global>().ILS_ACTIVE = str_to_bool(load_ILS_ACTIVE);
        }
        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("seatbelts_active")) {
            string load_SEATBELTS_ACTIVE = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["seatbelts_active"];
            menu_settings.GetComponent<settings_global>().SEATBELTS_ACTIVE = str_to_bool(load_SEATBELTS_ACTIVE);
        }
        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("gears_state")) {
            string load_saved_gear_state = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["gears_state"];
            // don't want to load gear in transit LIMBO state, wait for get_physics value to resolve
            if (load_saved_gear_state == "2") { load_saved_gear_state = "1"; }
            // Convert.ToInt16 parses whole numbers from -32768 to 32767; text outside that range
            // or with a decimal point throws. The same applies to the ATC states and score
            // counters below.
            menu_settings.GetComponent<settings_global>().GEARS_STATE = Convert.ToInt16(load_saved_gear_state);
        }
        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("speed_slider")) {
            string load_saved_speed_slider = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["speed_slider"];
            menu_settings.GetComponent<settings_global>().SPEED_SLIDER = (float)Convert.ToDouble(load_saved_speed_slider);
        }
        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("atc_current_state")) {
            string load_saved_atc_current_state = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["atc_current_state"];
            menu_settings.GetComponent<settings_global>().ATC_CURRENT_STATE = Convert.ToInt16(load_saved_atc_current_state);
        }
        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("atc_sub_state")) {
            string load_saved_atc_sub_state = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["atc_sub_state"];
            menu_settings.GetComponent<settings_global>().ATC_SUB_STATE = Convert.ToInt16(load_saved_atc_sub_state);
        }
        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("score_total_passanger_requests")) {
            string load_score_total_passanger_requests = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["score_total_passanger_requests"];
            menu_settings.GetComponent<settings_global>().score_total_passanger_requests = Convert.ToInt16(load_score_total_passanger_requests);
        }
        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("score_passanger_late_respons")) {
            string load_score_passanger_late_respons = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["score_passanger_late_respons"];
            menu_settings.GetComponent<settings_global>().score_passanger_late_respons = Convert.ToInt16(load_score_passanger_late_respons);
        }
        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("score_food_complaints")) {
            string load_score_food_complaints = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["score_food_complaints"];
            menu_settings.GetComponent<settings_global>().score_food_complaints = Convert.ToInt16(load_score_food_complaints);
        }
        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("score_drinks_complaints")) {
            string load_score_drinks_complaints = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["score_drinks_complaints"];
            menu_settings.GetComponent<settings_global>().score_drinks_complaints = Convert.ToInt16(load_score_drinks_complaints);
        }
        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("score_toilets_complaints")) {
            string load_score_toilets_complaints = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["score_toilets_complaints"];
            menu_settings.GetComponent<settings_global>().score_toilets_complaints = Convert.ToInt16(load_score_toilets_complaints);
        }
        // The averages are parsed as double and narrowed to float, as are the speed, heading and
        // torque values above.
        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("toilet_dirty_avarage")) {
            string load_toilet_dirty_avarage = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["toilet_dirty_avarage"];
            menu_settings.GetComponent<settings_global>().toilet_dirty_avarage = (float)Convert.ToDouble(load_toilet_dirty_avarage);
        }
        if (common_vars.current_career.career_planes[common_vars.current_career_aircraft_index].ContainsKey("mood_percent_avarage")) {
            string load_mood_percent_avarage = common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["mood_percent_avarage"];
            menu_settings.GetComponent<settings_global>().mood_percent_avarage = (float)Convert.ToDouble(load_mood_percent_avarage);
        }
    }


    /// <summary>
    /// Loads save slot index from loaded_game_slots. Every double quote character is removed from
    /// each value's ToString, so a stored "\"12.5\"" becomes 12.5 before parsing. Unlike the career
    /// loader, every key is read without a presence check, so the slot must contain all of them.
    /// This version also restores USE_INTERNET_WEATHER and ends by switching menu_page to
    /// MENU_CALIBRATE.
    /// </summary>
    void load_saved_game(int index) {
        depart_ICAO = loaded_game_slots[index]["DEPARTURE_ICAO"].ToString().Replace("\"", string.Empty);
        depart_AIRPORT = loaded_game_slots[index]["DEPARTURE_AIRPORT_NAME"].ToString().Replace("\"", string.Empty);
        depart_runway = loaded_game_slots[index]["DEPARTURE_RUNWAY"].ToString().Replace("\"", string.Empty);
        dest_ICAO = loaded_game_slots[index]["DESTINATION_ICAO"].ToString().Replace("\"", string.Empty);
        dest_AIRPORT = loaded_game_slots[index]["DESTINATION_AIRPORT_NAME"].ToString().Replace("\"", string.Empty);
        user_aircraft_key = loaded_game_slots[index]["USER_AIRCRAFT_KEY"].ToString().Replace("\"", string.Empty);
        user_aircraft_airline = loaded_game_slots[index]["USER_AIRLINE"].ToString().Replace("\"", string.Empty);
        user_internet_weather = str_to_bool(loaded_game_slots[index]["USE_INTERNET_WEATHER"].ToString().Replace("\"", string.Empty));
        user_sky_condition = loaded_game_slots[index]["USER_SKY_CONDITION"].ToString().Replace("\"", string.Empty);
        user_rain_condition = loaded_game_slots[index]["USER_RAIN_CONDITION"].ToString().Replace("\"", string.Empty);
        user_time_of_day = loaded_game_slots[index]["USER_TIME_OF_DAY"].ToString().Replace("\"", string.Empty);
        // Same order rule as the career loader: the reset and runway placement happen first, then
        // the slot's values overwrite them.
        set_new_flight_settings();
        set_global_options();

        common_vars.plane_need_runway_placing = false;

        // since player is not at departure airport starting coordinates are set to player current position
        menu_settings.GetComponent<settings_global>().START_PIXEL_WORLD = new int[2];
        // Here the start position comes from camera_world_position_x and camera_world_position_z,
        // whereas the career loader uses world_current_x and world_current_y.
        string load_saved_pixel_x = loaded_game_slots[index]["camera_world_position_x"].ToString().Replace("\"", string.Empty);
        string load_saved_pixel_y = loaded_game_slots[index]["camera_world_position_z"].ToString().Replace("\"", string.Empty);
        menu_settings.GetComponent<settings_global>().START_PIXEL_WORLD[0] = (int)Convert.ToDouble(load_saved_pixel_x);
        menu_settings.GetComponent<settings_global>().START_PIXEL_WORLD[1] = (int)Convert.ToDouble(load_saved_pixel_y);

        string load_saved_camera_position_y = loaded_game_slots[index]["camera_transform_y"].ToString().Replace("\"", string.Empty);
        Vector3 transform_position = new Vector3( 0, (float)Convert.ToDouble(load_saved_camera_position_y), 0);

        string load_saved_camera_rotate_x = loaded_game_slots[index]["camera_transform_rotation_x"].ToString().Replace("\"", string.Empty);
        string load_saved_camera_rotate_y = loaded_game_slots[index]["camera_transform_rotation_y"].ToString().Replace("\"", string.Empty);
        string load_saved_camera_rotate_z = loaded_game_slots[index]["camera_transform_rotation_z"].ToString().Replace("\"", string.Empty);
        string load_saved_camera_rotate_w = loaded_game_slots[index]["camera_transform_rotation_w"].ToString().Replace("\"", string.Empty);

        Quaternion transform_rotation = new Quaternion((float)Convert.ToDouble(load_saved_camera_rotate_x), (float)Convert.ToDouble(load_saved_camera_rotate_y), (float)Convert.ToDouble(load_saved_camera_rotate_z), (float)Convert.ToDouble(load_saved_camera_rotate_w));

        menu_settings.GetComponent<settings_global>().CAMERA_START_TRANSFORM.position = transform_position;
        menu_settings.GetComponent<settings_global>().CAMERA_START_TRANSFORM.rotation = transform_rotation;

        string load_saved_current_AUTOPILOT_TARGET_HEADING = loaded_game_slots[index]["autopilot_target_heading"].ToString().Replace("\"", string.Empty);
        string load_saved_current_AUTOPILOT_TARGET_ALTITUDE = loaded_game_slots[index]["autopilot_target_altitude"].ToString().Replace("\"", string.Empty);
        string load_saved_current_speed = loaded_game_slots[index]["current_speed"].ToString().Replace("\"", string.Empty);
        string load_saved_current_mag = loaded_game_slots[index]["current_mag"].ToString().Replace("\"", string.Empty);
        string load_TORQUEZM = loaded_game_slots[index]["TorqueZM"].ToString().Replace("\"", string.Empty);
        string load_AUTOPILOT_ENABLED = loaded_game_slots[index]["autopilot_enabled"].ToString().Replace("\"", string.Empty);
        string load_ILS_ACTIVE = loaded_game_slots[index]["ils_active"].ToString().Replace("\"", string.Empty);
        string load_SEATBELTS_ACTIVE = loaded_game_slots[index]["seatbelts_active"].ToString().Replace("\"", string.Empty);
        // Unlike the career loader, a saved gear state of 2 is passed through unchanged.
        string load_saved_gear_state = loaded_game_slots[index]["gears_state"].ToString().Replace("\"", string.Empty);
        string load_saved_speed_slider = loaded_game_slots[index]["speed_slider"].ToString().Replace("\"", string.Empty);

        string load_saved_atc_current_state = loaded_game_slots[index]["atc_current_state"].ToString().Replace("\"", string.Empty);
        string load_saved_atc_sub_state = loaded_game_slots[index]["atc_sub_state"].ToString().Replace("\"", string.Empty);

        // Parsing starts only after all strings are read. A value that fails to parse stops the
        // method at that line, leaving the fields above it set and those below it, and menu_page,
        // unchanged.
        menu_settings.GetComponent<settings_global>().AUTOPILOT_TARGET_HEADING = (float)Convert.ToDouble(load_saved_current_AUTOPILOT_TARGET_HEADING);
        // Here a non-integer altitude throws instead of falling back to 10000.
        menu_settings.GetComponent<settings_global>().AUTOPILOT_TARGET_ALTITUDE = Convert.ToInt32(load_saved_current_AUTOPILOT_TARGET_ALTITUDE);
        menu_settings.GetComponent<settings_global>().CURRENT_SPEED = (float)Convert.ToDouble(load_saved_current_speed);
        menu_settings.GetComponent<settings_global>().CURRENT_MAG = (float)Convert.ToDouble(load_saved_current_mag);
        menu_settings.GetComponent<settings_global>().TORQUEZM = (float)Convert.ToDouble(load_TORQUEZM);
        menu_settings.GetComponent<settings_global>().AUTOPILOT_ENABLED = str_to_bool(load_AUTOPILOT_ENABLED);
        menu_settings.GetComponent<settings_global>().ILS_ACTIVE = str_to_bool(load_ILS_ACTIVE);
        menu_settings.GetComponent<settings_global>().SEATBELTS_ACTIVE = str_to_bool(load_SEATBELTS_ACTIVE);
        menu_settings.GetComponent<settings_global>().SPEED_SLIDER = (float)Convert.ToDouble(load_saved_speed_slider);
        menu_settings.GetComponent<settings_global>().GEARS_STATE = Convert.ToInt16(load_saved_gear_state);
        menu_settings.GetComponent<settings_global>().ATC_CURRENT_STATE = Convert.ToInt16(load_saved_atc_current_state);
        menu_settings.GetComponent<settings_global>().ATC_SUB_STATE = Convert.ToInt16(load_saved_atc_sub_state);

        // load mission score in-between flight states
        string load_score_total_passanger_requests = loaded_game_slots[index]["score_total_passanger_requests"].ToString().Replace("\"", string.Empty);
        string load_score_passanger_late_respons = loaded_game_slots[index]["score_passanger_late_respons"].ToString().Replace("\"", string.Empty);
        string load_score_food_complaints = loaded_game_slots[index]["score_food_complaints"].ToString().Replace("\"", string.Empty);
        string load_score_drinks_complaints = loaded_game_slots[index]["score_drinks_complaints"].ToString().Replace("\"", string.Empty);
        string load_score_toilets_complaints = loaded_game_slots[index]["score_toilets_complaints"].ToString().Replace("\"", string.Empty);

        // Whole numbers only: "12" loads as 12, while "12.0" throws.
        menu_settings.GetComponent<settings_global>().score_total_passanger_requests = Convert.ToInt16(load_score_total_passanger_requests);
        menu_settings.GetComponent<settings_global>().score_passanger_late_respons = Convert.ToInt16(load_score_passanger_late_respons);
        menu_settings.GetComponent<settings_global>().score_food_complaints = Convert.ToInt16(load_score_food_complaints);
        menu_settings.GetComponent<settings_global>().score_drinks_complaints = Convert.ToInt16(load_score_drinks_complaints);
        menu_settings.GetComponent<settings_global>().score_toilets_complaints = Convert.ToInt16(load_score_toilets_complaints);
        string load_toilet_dirty_avarage = loaded_game_slots[index]["toilet_dirty_avarage"].ToString().Replace("\"", string.Empty);
        string load_mood_percent_avarage = loaded_game_slots[index]["mood_percent_avarage"].ToString().Replace("\"", string.Empty);
        menu_settings.GetComponent<settings_global>().toilet_dirty_avarage = (float)Convert.ToDouble(load_toilet_dirty_avarage);
        menu_settings.GetComponent<settings_global>().mood_percent_avarage = (float)Convert.ToDouble(load_mood_percent_avarage);

        // Reached only when every conversion above has succeeded.
        menu_page = MENU_CALIBRATE;
    }

    /// <summary>
    /// Starts a fresh flight from the menu fields. It wipes settings_global with reset(), places
    /// the start at the departure runway, copies the route, aircraft and weather choices, remembers
    /// them in PlayerPrefs and sets common_vars.world_x_pix_flip. Both loaders call it first and
    /// then overwrite what they restore.
    /// </summary>
    void set_new_flight_settings() {
        menu_settings.GetComponent<settings_global>().reset();

        // The result is used directly below, so depart_ICAO and depart_runway must name a runway
        // that the database returns.
        AirportRunwayObject airport_runway_details = db_manager.GetComponent<world_database>().get_runway_for_airport(depart_ICAO, depart_runway);
        // get runway lat,lon and convert to world x,y
        common_vars.plane_need_runway_placing = true;
        
        // The runway's LATITUDEA and LONGITUDEA are converted through double to float and passed
        // to ll2px with 8 as the third argument; the returned pair becomes the pixel start
        // position.
        menu_settings.GetComponent<settings_global>().START_PIXEL_WORLD = base.GetComponent<world_utils>().ll2px((float)Convert.ToDouble(airport_runway_details.LATITUDEA), (float)Convert.ToDouble(airport_runway_details.LONGITUDEA), 8);

        menu_settings.GetComponent<settings_global>().DEPARTURE_ICAO = depart_ICAO;
        menu_settings.GetComponent<settings_global>().DEPARTURE_AIRPORT_NAME = depart_AIRPORT;
        menu_settings.GetComponent<settings_global>().DEPARTURE_RUNWAY = depart_runway;
        menu_settings.GetComponent<settings_global>().DESTINATION_ICAO = dest_ICAO;
        menu_settings.GetComponent<settings_global>().DESTINATION_AIRPORT_NAME = dest_AIRPORT;
        menu_settings.GetComponent<settings_global>().USER_AIRCRAFT_KEY = user_aircraft_key;
        // user_flight_number is copied here although neither loader sets it, so a loaded flight
        // keeps the number currently in the menu.
        menu_settings.GetComponent<settings_global>().USER_FLIGHTNUMBER = user_flight_number;
        menu_settings.GetComponent<settings_global>().USER_AIRLINE = user_aircraft_airline;
        menu_settings.GetComponent<settings_global>().USE_INTERNET_WEATHER = user_internet_weather;
        menu_settings.GetComponent<settings_global>().USER_SKY_CONDITION = user_sky_condition;
        menu_settings.GetComponent<settings_global>().USER_RAIN_CONDITION = user_rain_condition;

        string flight_time_of_day = user_time_of_day;
        // Uses the device's local hour. Traces: hour 13 gives Day; hour 10 fails the first test
        // (10 > 10 is false) and gives Dawn; hour 17 gives Dusk; hours 23 and 3 give Night. So 11
        // to 16 is Day, 5 to 10 Dawn, 17 to 22 Dusk, and 23 to 4 Night.
        if (user_time_of_day == "Device Clock") {
            if (DateTime.Now.Hour > 10 && DateTime.Now.Hour < 17) {
                flight_time_of_day = "Day";
            } else if (DateTime.Now.Hour > 4 && DateTime.Now.Hour < 11) {
                flight_time_of_day = "Dawn";
            } else if (DateTime.Now.Hour > 16 && DateTime.Now.Hour < 23) {
                flight_time_of_day = "Dusk";
            } else if (DateTime.Now.Hour > 22 || DateTime.Now.Hour < 5) {
                flight_time_of_day = "Night";
            } else {
                flight_time_of_day = "Day";
            }
        }
        // Only the resolved period reaches settings_global. PlayerPrefs below stores
        // user_time_of_day as chosen, so "Device Clock" is remembered and resolved again on the
        // next flight.
        menu_settings.GetComponent<settings_global>().USER_TIME_OF_DAY = flight_time_of_day;

        // remember last settings
        PlayerPrefs.SetString("DEPARTURE_ICAO", depart_ICAO);
        PlayerPrefs.SetString("DEPARTURE_AIRPORT_NAME", depart_AIRPORT);
        PlayerPrefs.SetString("DEPARTURE_RUNWAY", depart_runway);
        PlayerPrefs.SetString("DESTINATION_ICAO", dest_ICAO);
        PlayerPrefs.SetString("DESTINATION_AIRPORT_NAME", dest_AIRPORT);
        PlayerPrefs.SetString("USER_AIRCRAFT_KEY", user_aircraft_key);
        PlayerPrefs.SetString("USER_AIRLINE", user_aircraft_airline);
        PlayerPrefs.SetString("USER_FLIGHTNUMBER", user_flight_number);
        // PlayerPrefs has no bool type, so the weather flag is stored as an int through
        // bool_to_int.
        PlayerPrefs.SetInt("USE_INTERNET_WEATHER", bool_to_int(user_internet_weather));
        PlayerPrefs.SetString("USER_SKY_CONDITION", user_sky_condition);
        PlayerPrefs.SetString("USER_RAIN_CONDITION", user_rain_condition);
        PlayerPrefs.SetString("USER_TIME_OF_DAY", user_time_of_day);

        // set common vars so they can be referenced after scene has been swapped
        List<AirportObject> depart_airports = db_manager.GetComponent<world_database>().get_airport(depart_ICAO);
        List<AirportObject> dest_airports = db_manager.GetComponent<world_database>().get_airport(dest_ICAO);
        // The default of 1 stays when either ICAO lookup returns no airport, or when the tile
        // values meet neither test below.
        common_vars.world_x_pix_flip = 1;
        if (depart_airports.Count > 0 && dest_airports.Count > 0) {
            // Only the first airport of each lookup is used, and U_TILE must parse as a number.
            double departure_u_tile = Convert.ToDouble(depart_airports[0].U_TILE);
            double dest_u_tile = Convert.ToDouble(dest_airports[0].U_TILE);
            // check if flight cuts over the antimeridian line at 180 longitude
            if (departure_u_tile > 200 && dest_u_tile < 80) {
                common_vars.world_x_pix_flip = -1;
            } else if (dest_u_tile > 200 && departure_u_tile < 80) {
                common_vars.world_x_pix_flip = 0;
            }
        }



    }
    /// <summary>
    /// Draws the main menu with GUI calls and, each time it runs, clears the career flags and stops
    /// both career coroutines, so being on this page ends any career session. The buttons have
    /// empty labels and lie over main_menu_screen, which supplies their look; their rectangles are
    /// fractions of the screen, so the layout scales with resolution.
    /// </summary>
    void draw_main_menu() {
        INSIDE_CAREER = false;
        common_vars.ONGOING_CAREER_FLIGHT = false;
        StopCoroutine("update_world_planes");
        StopCoroutine("update_career_vars_routine");
        career_world_thread_running = false;

        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), main_menu_screen);

        // play a career
        if (GUI.Button(new Rect(Screen.width * 0.000f, Screen.height * 0.33333333f, Screen.width * 0.50f, Screen.height * 0.26666668f), "")) {
            please_wait_screen_active = true;
            StartCoroutine(load_saved_careers());
            menu_page = MENU_CREATE_LOAD_CAREER;
        }

        // create single flight
        if (GUI.Button(new Rect(Screen.width * 0.500f, Screen.height * 0.33333333f, Screen.width * 0.50f, Screen.height * 0.26666668f), "")) {
            menu_page = MENU_CREATE_FLIGHT;
        }


        // settings
        if (GUI.Button(new Rect(0, Screen.height * 0.610f, Screen.width, Screen.height * (1f / 6f)), "")) {
            menu_page = MENU_SETTINGS_MENU;
        }

        // exit game
        if (GUI.Button(new Rect(0, Screen.height * 0.77666664f, Screen.width, Screen.height * (1f / 6f)), "")) {
            // Application.Quit is ignored when running inside the Unity editor, so there the wait
            // screen flag stays set.
            please_wait_screen_active = true;
            Application.Quit();
        }

    }

    /// <summary>
    /// Marks the selection invalid, replaces the per-airport range and price lists with empty ones,
    /// and empties the ICAO search dictionary with its read index back to 0, so the next airport
    /// search starts with no leftover results.
    /// </summary>
    void reset_draw_airport_menu() {
        MENU_SELECT_AIRPORT_VALID = false;
        airport_in_range = new List<bool>();
        airport_affordable_price = new List<bool>();
        search_airports_ICAO = new Dictionary<string, string> { };
        search_airports_ICAO_read_index = 0;
    }

    /// <summary>
    /// One search menu serves both ends of the route, and showing_depart_dest_menu tells it which
    /// one: 2 for destination, 1 for departure. It has to be set before draw_search_airport_menu
    /// runs, which is why it comes first.
    /// </summary>
    void draw_destination_menu() {
        showing_depart_dest_menu = 2;
        draw_search_airport_menu();
    }
    void draw_departure_menu() {
        showing_depart_dest_menu = 1;
        draw_search_airport_menu();
    }

    /// <summary>
    /// Stores the whole career as one JSON string under "save_career_" plus its career_index, so
    /// index 3 writes save_career_3, and saving the same career again replaces the earlier entry.
    /// </summary>
    void save_current_career() {
        print("saving current career");
        PlayerPrefs.SetString("save_career_" + common_vars.current_career.career_index.ToString(), common_vars.current_career.json_string());
    }

}
