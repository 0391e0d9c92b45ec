/*
 * Holds career-mode state: money, reputation, a world clock counted in minutes, and a fleet in
 * which each plane is a dictionary of string fields. Positions live both as strings in
 * career_planes and as Vector2 caches. set_planes_positions rebuilds the caches from the strings,
 * and update_dict_world_string writes current positions back while wrapping x into the 0 to 65536
 * range. setup_default or setup_from_json must run before add_plane or other fleet calls, since
 * they create the lists. json_string flattens everything into one JSON object with keys of the
 * form c_<career_index>_<plane position>_<field>, which setup_from_json reads back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CareerObject
{
	public int reputation;
	public int num_planes;

	/// <summary>
	/// Holds one dictionary per plane, indexed the same as planes_map_textures and
	/// planes_menumap_current_position_cache. add_plane and setup_from_json append to all three
	/// together.
	/// </summary>
	public List<Dictionary<string, string>> career_planes;
	/// <summary>
	/// Caches of the world_current and world_target coordinates, rebuilt from career_planes by
	/// set_planes_positions. add_plane does not extend them.
	/// </summary>
	List<Vector2> planes_world_current_position_cache;
	List<Vector2> planes_world_target_position_cache;

	public List<Vector2> planes_menumap_current_position_cache;
	public List<Texture2D> planes_map_textures;
	public int career_index = -1;

	public string pengar_str = "0";
	private long _pengar;
	public long pengar{
		get { return _pengar; }
		// Also refreshes pengar_str using the current culture's group separator, for example 50000
		// becomes 50,000 in English.
		set { 
			_pengar = value;
			pengar_str = _pengar.ToString("#,##0");
		}
	}

	/// <summary>
	/// An hour offset that is added only when formatting world_clock_str and in
	/// career_plane_time_of_day. The stored minutes are never shifted.
	/// </summary>
	public int world_clock_zone;

	public string world_clock_str = "12:00";
	private int _world_clock = 12 * 60;
	public int world_clock{
		get { return _world_clock; }
		// The value is in minutes since midnight, and any value of 1440 or more becomes 0 (1500
		// gives 0, not 60). Example: 754 minutes with zone 2 gives hour 12 and minutes 34, shown
		// as 14:34; the shown hour wraps round the day, so 1380 with zone 2 is shown as 1:00.
		set {
			_world_clock = value;
			if (_world_clock >= 1440) {
				_world_clock = 0;
			}
			int _hour = _world_clock / 60;
			string _minutes;
			int minutes = _world_clock - (_hour * 60);
			_minutes = minutes.ToString();
			if (_minutes.Length==1) {
				_minutes = "0" + _minutes;
			}
			world_clock_str = ((_hour + world_clock_zone + 24) % 24).ToString() + ":" + _minutes;
		}
	}
	/// <summary>
	/// Derives a time zone from the plane's stored x coordinate, one hour per 4096 units. Example:
	/// x 24576 gives 6 - 6 = 0, and x 8192 gives 2 - 6 = -4.
	/// </summary>
	public int plane_time_zone(int plane_index)
	{
		return ((int)Convert.ToDouble(career_planes[plane_index]["world_current_x"]) / 4096) - 6;
	}
	/// <summary>
	/// Buckets the zone-adjusted hour: 11 to 16 is Day, 5 to 10 is Dawn, 17 to 22 is Dusk, and 23
	/// or more or below 5 is Night.
	/// </summary>
	public string career_plane_time_of_day()
	{
		int hours_of_day = world_clock / 60;
		int hour_of_day = hours_of_day + world_clock_zone;

		if (hour_of_day > 10 && hour_of_day < 17) {
			return "Day";
		} else if (hour_of_day > 4 && hour_of_day < 11) {
			return "Dawn";
		} else if (hour_of_day > 16 && hour_of_day < 23) {
			return "Dusk";
		} else if (hour_of_day > 22 || hour_of_day < 5) {
			return "Night";
		}
		return "Day";
	}
	/// <summary>
	/// Uses the same buckets for a world x position, with the zone worked out as in
	/// plane_time_zone. Example: world_x 32768 gives 8 - 6 = 2, so a clock of 720 becomes 840,
	/// which is hour 14, Day.
	/// </summary>
	public string career_position_time_of_day(int world_x)
	{
		int plane_hour_diff = (world_x / 4096) - 6;
		int time = (_world_clock + plane_hour_diff * 60);
		if (time / 60 > 10 && time / 60 < 17) {
			return "Day";
		} else if (time / 60 > 4 && time / 60 < 11) {
			return "Dawn";
		} else if (time / 60 > 16 && time / 60 < 23) {
			return "Dusk";
		} else if (time / 60 > 22 || time / 60 < 5) {
			return "Night";
		}
		return "Day";
	}

	/// <summary>
	/// Reads from the cache, so it only works after set_planes_positions has covered this index.
	/// </summary>
	public Vector2 get_plane_current_position(int plane_index)
	{
		return planes_world_current_position_cache[plane_index];
	}
	public Vector2 get_plane_target_position(int plane_index)
	{
		return planes_world_target_position_cache[plane_index];
	}
	/// <summary>
	/// Replaces every list with a new empty one and restores the starting values: no planes, 50000
	/// money, noon, reputation 50 and the given career index.
	/// </summary>
	public void setup_default(int index)
	{
		planes_world_current_position_cache = new List<Vector2>();
		planes_world_target_position_cache = new List<Vector2>();

		//Create empty lists, clear old stuff
		career_planes = new List<Dictionary<string, string>>();
		planes_map_textures = new List<Texture2D>();
		planes_menumap_current_position_cache = new List<Vector2>();
		num_planes = 0;
		//Set default values, like money and time of day.
		pengar = 50000;
		world_clock = 12 * 60;
		reputation = 50;
		career_index = index;
	}
	/// <summary>
	/// Parses the stored strings on every call, unlike get_plane_current_position, which reads the
	/// cache.
	/// </summary>
	public Vector2 plane_current_world_position(int plane_index)
	{
		return new Vector2((float)Convert.ToDouble(career_planes[plane_index]["world_current_x"]), (float)Convert.ToDouble(career_planes[plane_index]["world_current_y"]));
	}

	public void set_planes_positions()
	{
		planes_world_current_position_cache = new List<Vector2>();
		planes_world_target_position_cache = new List<Vector2>();
		// Needs num_planes to be no larger than career_planes.Count and every plane to hold all
		// four world keys; otherwise the indexing throws.
		for (int i = 0; i < num_planes; i++) {
			planes_world_current_position_cache.Add(new Vector2((float)Convert.ToDouble(career_planes[i]["world_current_x"]), (float)Convert.ToDouble(career_planes[i]["world_current_y"])));
			planes_world_target_position_cache.Add(new Vector2((float)Convert.ToDouble(career_planes[i]["world_target_x"]), (float)Convert.ToDouble(career_planes[i]["world_target_y"])));
		}
	}

	/// <summary>
	/// Writes the cached current positions back as whole-number strings. An x outside 0 to 65536 is
	/// shifted by one 65536 span, so 65600 stores 64 and -10 stores 65526. The cache itself is left
	/// unchanged.
	/// </summary>
	public void update_dict_world_string()
	{
		int i = 0;
		foreach (var current_position in planes_world_current_position_cache) {
			Vector2 tmp_vec = current_position;
			if (current_position.x > 65536f) {
				tmp_vec = new Vector2(current_position.x - 65536.0f, current_position.y);
			} else if (current_position.x < 0.0f) {
				tmp_vec = new Vector2(current_position.x + 65536, current_position.y);
			}
			career_planes[i]["world_current_x"] = ((int)tmp_vec.x).ToString();
			career_planes[i]["world_current_y"] = ((int)tmp_vec.y).ToString();
			i++;
		}
	}

	/// <summary>
	/// Adds a plane with status ready at the airport's tile, with an empty destination, empty
	/// service fields and a zero target. TILE_X and TILE_Y are parsed and cut down to integers. The
	/// three per-plane lists stay aligned and num_planes goes up by one.
	/// </summary>
	public void add_plane(string aircraft_key, string airline, string flight_number, AirportObject ao)
	{
		var plane = new Dictionary<string, string>();
		plane["price_per_ticket"] = "0";
		plane["airline"] = airline;
		plane["flight_number"] = flight_number;
		plane["MY_KEY"] = aircraft_key;
		plane["status"] = "ready";
		plane["depart_ICAO"] = ao.ICAO;
		plane["in_flight_prefix"] = string.Empty;
		plane["world_current_x"] = ((int)Convert.ToDouble(ao.TILE_X)).ToString();
		plane["world_current_y"] = ((int)Convert.ToDouble(ao.TILE_Y)).ToString();
		plane["world_target_x"] = "0";
		plane["world_target_y"] = "0";
		plane["dest_icao"] = string.Empty;

		//Extra data for serving system.
		plane["flight_free_food"] = string.Empty;
		plane["flight_free_drinks"] = string.Empty;
		plane["flight_auto_toilet"] = string.Empty;
		plane["heading"] = "000";
		//Holders for final sales data.
		plane["final_sales"] = "0";

		career_planes.Add(plane);
		planes_map_textures.Add(null);
		planes_menumap_current_position_cache.Add(new Vector2(-100.0f, -100.0f));
		num_planes++;
	}
	/// <summary>
	/// Turns a heading in degrees into one of 16 sprite directions of 22.5 degrees each, padded to
	/// three digits. Example: 100 gives 4, shown as 004. A heading from 360 up to 382.5 gives 16,
	/// which maps back to 000.
	/// </summary>
	private string heading_to_num(int plane_index)
	{
		string _result = ((int)((float)Convert.ToDouble(career_planes[plane_index]["heading"]) / 22.5f)).ToString();
		if (_result == "16") { _result = "0"; }
		if (_result.Length == 1) {
			_result = "00" + _result;
		} else if (_result.Length == 2) {
			_result = "0" + _result;
		}
		return _result;
	}
	/// <summary>
	/// Loads map sprites only for planes within one 2048-unit cell of map cell (u, v), where the
	/// row counts down from 32 as y grows. Example: x 10000 and y 20000 fall in cell 4, 22. All
	/// other planes get null. The sprite always uses the Day variant, and the airline name has
	/// spaces turned into underscores.
	/// </summary>
	public void update_map_plane_textures(int u, int v)
	{
		for (int i = 0; i < num_planes; i++) {
			Dictionary<string, string> plane = career_planes[i];
			Vector2 c_pos = plane_current_world_position(i);
			planes_map_textures[i] = null;
			if ((int)(c_pos.x / 2048) >= (u - 1) && (int)(c_pos.x / 2048) <= (u + 1) && (int)(32 - (c_pos.y / 2048)) >= (v - 1) && (int)(32 - (c_pos.y / 2048)) <= (v + 1)) {
				string texName = $"career_map/2dplanes/{plane["MY_KEY"]}/2D_{plane["MY_KEY"]}_Day_{plane["airline"].Replace(" ", "_")}_{heading_to_num(i)}";
				planes_map_textures[i] = Resources.Load<Texture2D>(texName);
				if (planes_map_textures[i] == null) {
					texName = $"career_map/2dplanes/{plane["MY_KEY"]}/2D_{plane["MY_KEY"]}_Day_Standard_{heading_to_num(i)}";
					planes_map_textures[i] = Resources.Load<Texture2D>(texName);
				}
			}
		}
	}
	/// <summary>
	/// Rebuilds the whole career from text produced by json_string.
	/// </summary>
	public void setup_from_json(string json_str)
	{
		planes_world_current_position_cache = new List<Vector2>();
		planes_world_target_position_cache = new List<Vector2>();
		planes_map_textures = new List<Texture2D>();
		planes_menumap_current_position_cache = new List<Vector2>();

		update_dict_world_string();

		var jsonobj = new JSONObject(json_str, -2, false, false);

		// Saved values may be quoted, so quotes are stripped before parsing. Convert.ToInt16
		// limits these fields to the short range.
		career_index = System.Convert.ToInt16(jsonobj["career_index"].ToString().Replace("\"", string.Empty));
		// setup_default resets money, clock and reputation, so the saved values are applied after
		// it.
		setup_default(career_index);
		world_clock = System.Convert.ToInt16(jsonobj["world_clock"].ToString().Replace("\"", string.Empty));
		pengar = System.Convert.ToInt64(jsonobj["pengar"].ToString().Replace("\"", string.Empty));
		reputation = System.Convert.ToInt16(jsonobj["reputation"].ToString().Replace("\"", string.Empty));
		num_planes = System.Convert.ToInt16(jsonobj["num_planes"].ToString().Replace("\"", string.Empty));
		for (int i = 0; i < num_planes; i++) {
			var plane = new Dictionary<string, string>();
			string c_prefix = "c_" + career_index + "_" + i + "_";
			// A plane slot with no airline key is skipped. num_planes is then recounted from the
			// planes actually loaded, so the slot indices close up.
			if (jsonobj.keys.Contains(c_prefix + "airline")) {
				var keys_to_find = new List<string>() {
					"airline",
					"flight_number",
					"MY_KEY",
					"status",
					"depart_ICAO",
					"dest_icao",
					"flight_free_food",
					"final_sales",
					"flight_free_drinks",
					"flight_auto_toilet",
					"world_current_x",
					"world_current_y",
					"world_target_x",
					"world_target_y",
					"heading",

					"DEPARTURE_ICAO",
					"DEPARTURE_AIRPORT_NAME",
					"DEPARTURE_RUNWAY",
					"DESTINATION_ICAO",
					"DESTINATION_AIRPORT_NAME",
					"USER_AIRCRAFT_KEY",
					"USER_AIRLINE",
					"USER_RAIN_CONDITION",
					"USER_SKY_CONDITION",
					"USER_TIME_OF_DAY",

					"camera_world_position_x",
					"camera_world_position_z",
					"camera_transform_y",
					"camera_transform_rotation_x",
					"camera_transform_rotation_y",
					"camera_transform_rotation_z",
					"camera_transform_rotation_w",

					"autopilot_target_heading",
					"autopilot_target_altitude",
					"current_speed",
					"current_mag",
					"TorqueZM",
					"autopilot_enabled",
					"ils_active",
					"seatbelts_active",
					"gears_state",

					"speed_slider",
					"atc_current_state",
					"atc_sub_state",

					"score_total_passanger_requests",
					"score_passanger_late_respons",
					"score_food_complaints",
					"score_drinks_complaints",
					"score_toilets_complaints",
					"toilet_dirty_avarage",
					"mood_percent_avarage"
				};
				// Only the listed fields are copied. Other saved keys, such as price_per_ticket or
				// camera_transform_x, are dropped, and a field whose read throws is silently left
				// out.
				foreach (string key_find in keys_to_find) {
					if (jsonobj.keys.Contains(c_prefix + key_find)) {
						try {
							plane[key_find] = jsonobj[c_prefix + key_find].ToString().Replace("\"", string.Empty);
						} catch { }
					}
				}
				planes_map_textures.Add(null);
				planes_menumap_current_position_cache.Add(new Vector2(-100.0f, -100.0f));
				career_planes.Add(plane);
			}
		}
		num_planes = career_planes.Count;
		set_planes_positions();
	}

	/// <summary>
	/// Copies every key of the given JSON into the plane's dictionary as an unquoted string, adding
	/// new keys and overwriting existing ones. The keys are of the kind json_current_flight_data
	/// produces.
	/// </summary>
	public void set_flight_data(int plane_index, JSONObject json_data)
	{
		foreach (string n_key in json_data.keys) {
			career_planes[plane_index][n_key] = json_data[n_key].ToString().Replace("\"", string.Empty);
		}
	}

	public void delete_planes_inflight_saves()
	{
		//Fixes issue with leftover saves for legacy reasons.
		//Maybe need to be legacy as they mysteriously stays.
		//I've used all PlayerPrefs to save each key-value.
		//Needs to be deleted to clean the menu.
		for (int i = 0; i < 100; i++) {
			// Covers only slot indices 0 to 99 of the current career_index.
			string data_string_c = $"c_{career_index}_{i}_in_flight_prefix";
			if (PlayerPrefs.HasKey(data_string_c)) {
				PlayerPrefs.DeleteKey(data_string_c);
			}
		}
	}

	public string json_string()
	{
		JSONObject tmp_jsonobj = new JSONObject();
		tmp_jsonobj.AddField("pengar", pengar.ToString());
		tmp_jsonobj.AddField("world_clock", world_clock.ToString());
		tmp_jsonobj.AddField("career_index", career_index.ToString());
		tmp_jsonobj.AddField("reputation", reputation.ToString());
		tmp_jsonobj.AddField("num_planes", num_planes.ToString());

		int i = 0;
		foreach (var dict in career_planes) {
			// The prefix uses each plane's position in the list, so the slot numbers follow the
			// list order.
			string c_prefix = "c_" + career_index + "_" + i + "_";
			foreach (string key in dict.Keys) {
				tmp_jsonobj.AddField(c_prefix + key, dict[key].ToString());
			}
			i++;
		}
		return tmp_jsonobj.Print(false);
	}
}
