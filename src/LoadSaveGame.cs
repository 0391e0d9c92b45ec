/*
 * Captures the running flight for saving. json_current_flight_data gathers heading, camera and
 * plane transforms, route and weather settings, autopilot, HUD, ATC and passenger-score values
 * into one flat JSON object of strings. save_game stores that object in PlayerPrefs under
 * save_game_<index> and moves a queued screenshot to that slot's file name. The object must carry
 * SACMobileSharp, hud, atc_controller and gameplay components, and common_vars must hold a
 * selected aircraft.
 */
using UnityEngine;

public class LoadSaveGame : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	public void save_career_flight(int index)
	{
	}

	public JSONObject json_current_flight_data()
	{
		// c_p is empty, so every key is a bare field name. Giving it a value would put one prefix
		// on every key at once.
		string c_p = string.Empty;

		JSONObject json_data = new JSONObject();

		json_data.AddField(c_p + "version_fl", "1");
		json_data.AddField(c_p + "heading", common_vars.HEADING.ToString());
		print("world_current_x set to " + common_vars.camera_world_position.x.ToString());
		// The world x and z are also stored as world_current_x and world_current_y, the names
		// CareerObject reads as map positions.
		json_data.AddField(c_p + "world_current_x", common_vars.camera_world_position.x.ToString());
		json_data.AddField(c_p + "world_current_y", common_vars.camera_world_position.z.ToString());
		json_data.AddField(c_p + "camera_world_position_x", common_vars.camera_world_position.x.ToString());
		json_data.AddField(c_p + "camera_world_position_y", common_vars.camera_world_position.y.ToString());
		json_data.AddField(c_p + "camera_world_position_z", common_vars.camera_world_position.z.ToString());
		json_data.AddField(c_p + "camera_transform_x", common_vars.camera_transform.position.x.ToString());
		// The saved height is this object's y, but never less than 120.
		json_data.AddField(c_p + "camera_transform_y", Mathf.Max(gameObject.transform.position.y, 120.0f).ToString());
		json_data.AddField(c_p + "camera_transform_z", common_vars.camera_transform.position.z.ToString());

		
		json_data.AddField(c_p + "camera_transform_ry", common_vars.camera_transform.rotation.eulerAngles.y.ToString());
		// These are the raw quaternion components, not Euler angles; all four are needed to
		// rebuild the rotation.
		json_data.AddField(c_p + "camera_transform_rotation_x", gameObject.transform.rotation.x.ToString());
		json_data.AddField(c_p + "camera_transform_rotation_y", gameObject.transform.rotation.y.ToString());
		json_data.AddField(c_p + "camera_transform_rotation_z", gameObject.transform.rotation.z.ToString());
		json_data.AddField(c_p + "camera_transform_rotation_w", gameObject.transform.rotation.w.ToString());

		// Route, aircraft and weather choices come from settings_global on the object named
		// menu_settings. If that object is missing, Find returns null and the call throws.
		json_data.AddField(c_p + "DEPARTURE_ICAO", GameObject.Find("menu_settings").GetComponent<settings_global>().DEPARTURE_ICAO);
		json_data.AddField(c_p + "DEPARTURE_AIRPORT_NAME", GameObject.Find("menu_settings").GetComponent<settings_global>().DEPARTURE_AIRPORT_NAME);
		json_data.AddField(c_p + "DEPARTURE_RUNWAY", GameObject.Find("menu_settings").GetComponent<settings_global>().DEPARTURE_RUNWAY);
		json_data.AddField(c_p + "DESTINATION_ICAO", GameObject.Find("menu_settings").GetComponent<settings_global>().DESTINATION_ICAO);
		json_data.AddField(c_p + "DESTINATION_AIRPORT_NAME", GameObject.Find("menu_settings").GetComponent<settings_global>().DESTINATION_AIRPORT_NAME);
		json_data.AddField(c_p + "USER_AIRCRAFT_KEY", GameObject.Find("menu_settings").GetComponent<settings_global>().USER_AIRCRAFT_KEY);
		json_data.AddField(c_p + "USER_AIRLINE", GameObject.Find("menu_settings").GetComponent<settings_global>().USER_AIRLINE);
		json_data.AddField(c_p + "USE_INTERNET_WEATHER", GameObject.Find("menu_settings").GetComponent<settings_global>().USE_INTERNET_WEATHER);
		json_data.AddField(c_p + "USER_SKY_CONDITION", GameObject.Find("menu_settings").GetComponent<settings_global>().USER_SKY_CONDITION);
		json_data.AddField(c_p + "USER_RAIN_CONDITION", GameObject.Find("menu_settings").GetComponent<settings_global>().USER_RAIN_CONDITION);
		json_data.AddField(c_p + "USER_TIME_OF_DAY", GameObject.Find("menu_settings").GetComponent<settings_global>().USER_TIME_OF_DAY);


		json_data.AddField(c_p + "autopilot_target_heading", GetComponent<SACMobileSharp>().autopilot_target_heading.ToString());
		json_data.AddField(c_p + "autopilot_target_altitude", GetComponent<SACMobileSharp>().autopilot_target_altitude.ToString());
		json_data.AddField(c_p + "current_speed", GetComponent<SACMobileSharp>().current_speed.ToString());
		json_data.AddField(c_p + "current_mag", GetComponent<SACMobileSharp>().current_mag.ToString());
		json_data.AddField(c_p + "TorqueZM", GetComponent<SACMobileSharp>().TorqueZM.ToString());
		// Every value is stored as its ToString text, so whatever reads it must parse it back.
		json_data.AddField(c_p + "autopilot_enabled", common_vars.autopilot_enabled.ToString());
		json_data.AddField(c_p + "seatbelts_active", common_vars.seatbelts_active.ToString());
		json_data.AddField(c_p + "gears_state", common_vars.gears_state.ToString());

		json_data.AddField(c_p + "speed_slider", GetComponent<hud>().speed_slider.ToString());
		json_data.AddField(c_p + "atc_current_state", GetComponent<atc_controller>().atc_current_state.ToString());
		json_data.AddField(c_p + "atc_sub_state", GetComponent<atc_controller>().atc_sub_state.ToString());
		json_data.AddField(c_p + "ils_active", common_vars.ils_active.ToString());

		json_data.AddField(c_p + "score_total_passanger_requests", GetComponent<gameplay>().score_total_passanger_requests.ToString());
		json_data.AddField(c_p + "score_passanger_late_respons", GetComponent<gameplay>().score_passanger_late_respons.ToString());
		json_data.AddField(c_p + "score_food_complaints", GetComponent<gameplay>().score_food_complaints.ToString());
		json_data.AddField(c_p + "score_drinks_complaints", GetComponent<gameplay>().score_drinks_complaints.ToString());

		json_data.AddField(c_p + "score_toilets_complaints", GetComponent<gameplay>().score_toilets_complaints.ToString());

		// Averages dirt over all toilets and mood over all interior rows of the selected aircraft.
		// Example: rows with mood 80 and 60 and toilets at 10, 20 and 30 give a mood of 70 and
		// dirt of 20.
		float dirty_toilet_avarage = 0.0f;
		int toilet_num = 0;
		int rows_num = 0;
		float mood_avarage = 0.0f;
		foreach (AircraftInteriorObject rows in common_vars.SELECTED_AIRCRAFT_OBJECT.INTERIORS_LIST) {
			rows_num += 1;
			mood_avarage += rows.mood_percent;

			foreach (ToiletObject toilet in rows.toilets) {
				toilet_num += 1;
				dirty_toilet_avarage += toilet.dirty_percent;
			}
		}
		dirty_toilet_avarage /= Mathf.Max(1, toilet_num);
		mood_avarage /= Mathf.Max(1, rows_num);
		json_data.AddField(c_p + "toilet_dirty_avarage", dirty_toilet_avarage.ToString());
		json_data.AddField(c_p + "mood_percent_avarage", mood_avarage.ToString());
		return json_data;
	}

	public void save_game(int index)
	{
		JSONObject json_data = json_current_flight_data();
		string data_save_1 = json_data.Print(false);
		print("saving game...");
		// The whole flight snapshot is stored as a single string for each save slot index.
		PlayerPrefs.SetString("save_game_" + index.ToString(), data_save_1);

		string slot_screenshot = Application.persistentDataPath + "/save_game_screenshot_" + index.ToString() + ".png";
		string queued_screenshot = Application.persistentDataPath + "/temp_screenshot.png";
		// The screenshot is moved only if a queued one exists. The slot's old file is deleted
		// first because File.Move throws when the destination already exists.
		if (System.IO.File.Exists(queued_screenshot)) {
			if (System.IO.File.Exists(slot_screenshot)) {
				System.IO.File.Delete(slot_screenshot);
			}
			System.IO.File.Move(queued_screenshot, slot_screenshot);
		}
	}
}
