/*
 * Runs a scripted air traffic control radio loop for the player's aircraft and for AI traffic.
 * Start reads flight and language settings from the menu_settings object, looks up runways and the
 * first tower radio in the world database, picks the approach runway end, then starts check_radio.
 * check_radio is a coroutine that every few seconds advances a phase machine (ready for takeoff,
 * departure, center, approach, tower) held in atc_current_state and atc_sub_state. Each exchange
 * is built as a word-to-flag dictionary, turned into clip names by play_atc_sound or
 * play_pilot_sound, and played word by word through two AudioSources while common_vars.ATC_TEXT
 * mirrors the controller's text. Route points placed from runway objects steer the heading
 * instructions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class atc_controller : MonoBehaviour
{
	/// <summary>
	/// Phase codes compared against atc_current_state. check_radio moves through them in order: 0
	/// (ready), 1, 2, 3, 4. Departure is skipped when the departure airport has no DEP/APP radio.
	/// </summary>
	private int IN_DEPARTURE = 1;
	private int IN_CENTER = 2;
	private int IN_APPROACH = 3;
	private int IN_TOWER = 4;
	/// <summary>
	/// Has no initializer, so it holds 0. A state of 0 read from ATC_CURRENT_STATE selects the
	/// ready-for-takeoff branch in check_radio and the start point in set_current_atc_target.
	/// </summary>
	private int IN_READY_FOR_TAKE_OFF;
	/// <summary>
	/// Filled in Start with the departure, center and approach codes (1, 2, 3); the tower and
	/// ready-for-takeoff codes are not in it.
	/// </summary>
	public List<int> IN_AIR_STATUSES;
	//
	private string current_atc_name = string.Empty;	
	/// <summary>
	/// ICAO and type of the controller the player is tuned to. The type starts as lowercase "tower"
	/// and after each handoff is replaced by a full name from radio_type_dict, such as "Approach".
	/// The AI handoff logic compares against these to decide which exchanges the player hears.
	/// </summary>
	private string current_atc_icao = string.Empty;
	private string current_atc_type = string.Empty;
	//
	private string departure_icao = string.Empty;
	private string departure_runway = string.Empty;
	private string destination_icao = string.Empty;
	private string destination_runway = string.Empty;
	//
	public int atc_current_state;  // clear for takeoff, departure as well
	/// <summary>
	/// 0 means the current phase has just been entered and its opening radio call is still due. 1
	/// means that call is done and check_radio is waiting on distance or altitude to leave the
	/// phase.
	/// </summary>
	public int atc_sub_state;
	/// <summary>
	/// When true, the next check_radio pass recomputes every route point via
	/// calculate_all_atc_route_targets and then resets this to false. Nothing in Start sets it.
	/// </summary>
	public bool atc_points_dirty;
	//
	private string language_spoken = "English";
	/// <summary>
	/// Voice folder names under Resources/Sounds. The controller voice rotates on each handoff
	/// through new_atc_voice; the player's pilot voice stays fixed.
	/// </summary>
	private string current_atc_voice;
	private string pilot_voice;
	private GameObject atc_approach_point;
	private GameObject atc_departure_point;
	public GameObject atc_landing_point;
	private GameObject atc_start_point;
	private GameObject landing_markers;
	////
	private GameObject runway_object_dep;
	public GameObject runway_object_dest;
	private GameObject db_manager;
	//
	private Transform atc_nav_plane_point;
	private Transform atc_point_c;
	/// <summary>
	/// Scratch transform that is moved and rotated to derive the route points. After
	/// calculate_all_atc_route_targets its pose equals the approach point's.
	/// </summary>
	private Transform atc_mover_point;
	/// <summary>
	/// For the approach point only x and z are replaced, so y keeps its prior value. The landing
	/// point ends as the full position of the destination runway object.
	/// </summary>
	public Vector3 atc_vecpos_approach = new Vector3();
	public Vector3 atc_vecpos_landing = new Vector3();
	/// <summary>
	/// Maps the database's three-letter radio codes to spoken type words. A RADIO_TYPE missing here
	/// makes every indexer lookup below throw KeyNotFoundException.
	/// </summary>
	private Dictionary<string, string> radio_type_dict;
	//
	private AudioSource radio_noise_source;
	private AudioClip radio_noise_clip;
	private AudioSource radio_atc_source;
	private AudioClip radio_atc_clip;
	//
	private float destination_lat = 0.0f;
	private float destination_long = 0.0f;
	//
	private GameObject menu_settings;
	private string[] flight_numbers;
	/// <summary>
	/// Distance between the first runway's start (XA, YA) at the departure and destination
	/// airports, in the database's planar units, truncated to int and floored at 1.
	/// </summary>
	public int travel_distance ;
	/// <summary>
	/// Assigned controller altitude in feet. 0 means none has been assigned yet;
	/// update_atc_altitude picks one only in that case.
	/// </summary>
	private int atc_altitude = 0;
	//
	private float[] ll;
	private float dist;
	//
	private Dictionary<string, int> atc_message = null;
	/// <summary>
	/// Result list of the latest radio lookup (tower, DEP/APP, APP or CON). Each query overwrites
	/// it, so an index taken from it refers to the most recent query.
	/// </summary>
	private List<AirportRadioObject> AIRPORT_RADIO_OBJECT;
	//
	private string random_atc_voice()
	{
		// Returns a voice folder name picked uniformly from the set for language_spoken; AI pilots
		// use it so their transmissions vary. Random.Range with int arguments excludes its
		// maximum, so Range(0, 4) yields 0 to 3 and every branch is reachable.
		string new_voice_selection = string.Empty;
		if (language_spoken == "Swedish")
		{
			int rand_v_l = UnityEngine.Random.Range(0, 4);
			if (rand_v_l == 0) { new_voice_selection = "se_elin"; }
			if (rand_v_l == 1) { new_voice_selection = "se_emil"; }
			if (rand_v_l == 2) { new_voice_selection = "se_erik"; }
			if (rand_v_l == 3) { new_voice_selection = "se_kal"; }
		}
		else if (language_spoken.Contains("French"))
		{
			int rand_v_l = UnityEngine.Random.Range(0, 3);
			if (rand_v_l == 0) { new_voice_selection = "fr_bruno"; }
			if (rand_v_l == 1) { new_voice_selection = "fr_margaux"; }
			if (rand_v_l == 2) { new_voice_selection = "fr_antoine"; }
		}
		else if (language_spoken.Contains("German"))
		{
			int rand_v_l = UnityEngine.Random.Range(0, 3);
			if (rand_v_l == 0) { new_voice_selection = "ge_julia"; }
			if (rand_v_l == 1) { new_voice_selection = "ge_klaus"; }
			if (rand_v_l == 2) { new_voice_selection = "ge_andreas"; }
		}
		else if (language_spoken.Contains("Spanish"))
		{
			int rand_v_l = UnityEngine.Random.Range(0, 3);
			if (rand_v_l == 0) { new_voice_selection = "sp_ines"; }
			if (rand_v_l == 1) { new_voice_selection = "sp_maria"; }
			if (rand_v_l == 2) { new_voice_selection = "sp_antonio"; }
		}
		else
		{
			int rand_v_l = UnityEngine.Random.Range(0, 4);
			if (rand_v_l == 0) { new_voice_selection = "uk_lucy"; }
			if (rand_v_l == 1) { new_voice_selection = "us_heather"; }
			if (rand_v_l == 2) { new_voice_selection = "uk_peter"; }
			if (rand_v_l == 3) { new_voice_selection = "us_ryan"; }
		}
		//
		return new_voice_selection;
	}
	//
	private void new_atc_voice()
	{
		// Moves current_atc_voice to the next voice in a fixed cycle for the language, so a new
		// controller sounds different after a handoff. Swedish cycles through three voices,
		// French, German and Spanish swap between two, and the default set cycles through three. A
		// voice outside the cycle is left unchanged.
		if (language_spoken == "Swedish")
		{
			if(current_atc_voice == "se_elin")
			{
				current_atc_voice = "se_emil";
			}
			else if (current_atc_voice == "se_emil")
			{
				current_atc_voice = "se_kal";
			}
			else if (current_atc_voice == "se_kal")
			{
				current_atc_voice = "se_elin";
			}
		}
		else if (language_spoken.Contains("French"))
		{
			if (current_atc_voice == "fr_bruno")
			{
				current_atc_voice = "fr_margaux";
			}
			else if (current_atc_voice == "fr_margaux")
			{
				current_atc_voice = "fr_bruno";
			}
		}
		else if (language_spoken.Contains("German"))
		{
			if (current_atc_voice == "ge_julia")
			{
				current_atc_voice = "ge_klaus";
			}
			else if (current_atc_voice == "ge_klaus")
			{
				current_atc_voice = "ge_julia";
			}
		}
		else if (language_spoken.Contains("Spanish"))
		{
			if (current_atc_voice == "sp_ines")
			{
				current_atc_voice = "sp_maria";
			}
			else if (current_atc_voice == "sp_maria")
			{
				current_atc_voice = "sp_ines";
			}
		}
		else
		{
			if (current_atc_voice == "uk_lucy")
			{
				current_atc_voice = "us_heather";
			}
			else if (current_atc_voice == "us_heather")
			{
				current_atc_voice = "uk_peter";
			}
			else if (current_atc_voice == "uk_peter")
			{
				current_atc_voice = "uk_lucy";
			}
		}
	}
	//
	void Start()
	{
		// start point
		atc_start_point = GameObject.Find("atc_start_point");
		// departure point
		atc_departure_point = GameObject.Find("atc_departure_point");
		// approach point
		atc_approach_point = GameObject.Find("atc_approach_point");
		// landing point
		atc_landing_point = GameObject.Find("atc_landing_point");
		// settings
		menu_settings = GameObject.Find("menu_settings");
		// flight numbers / callsigns
		flight_numbers = new string[menu_settings.GetComponent<settings_global>().USER_FLIGHTNUMBER.Length];
		// Copies each element of USER_FLIGHTNUMBER into its own string; callers rejoin them with
		// string.Join to speak the flight number as one flag-2 key. The lookups above need
		// menu_settings and the named scene objects to exist, or Start throws at the first missing
		// one.
		for (int f = 0; f < menu_settings.GetComponent<settings_global>().USER_FLIGHTNUMBER.Length; f++) {flight_numbers [f] = menu_settings.GetComponent<settings_global> ().USER_FLIGHTNUMBER [f].ToString ();}
		// language spoken
		language_spoken = menu_settings.GetComponent<settings_global>().USER_ATC_LANGUAGE;
		// Sets the starting controller voice and the player's pilot voice for the language. Each
		// starting controller voice lies inside new_atc_voice's cycle, so rotation works from the
		// first handoff. Only the Swedish check is exact; the others match any language string
		// containing the word.
		if (language_spoken == "Swedish") {current_atc_voice = "se_emil"; pilot_voice = "se_erik";}
		else if (language_spoken.Contains("French")) { current_atc_voice = "fr_bruno"; pilot_voice = "fr_antoine"; }
		else if (language_spoken.Contains("German")) { current_atc_voice = "ge_klaus"; pilot_voice = "ge_andreas"; }
		else if (language_spoken.Contains("Spanish")) { current_atc_voice = "sp_ines"; pilot_voice = "sp_antonio"; }
		else {current_atc_voice = "uk_peter"; pilot_voice = "us_ryan";}
		// in air modes
		IN_AIR_STATUSES = new List<int>();
		IN_AIR_STATUSES.Add(IN_DEPARTURE);
		IN_AIR_STATUSES.Add(IN_CENTER);
		IN_AIR_STATUSES.Add(IN_APPROACH);
		//
		radio_atc_source = this.gameObject.AddComponent<AudioSource>();
		// The first source added carries the voice clips and the second carries the noise loop.
		radio_noise_source = this.gameObject.AddComponent<AudioSource>();
		db_manager = GameObject.Find("DB Manager");
		//
		atc_point_c = GameObject.Find("atc_point").transform;
		atc_mover_point = GameObject.Find("atc_move_point").transform;
		atc_nav_plane_point = GameObject.Find("atc_nav_plane_point").transform;
		// departure
		departure_icao = menu_settings.GetComponent<settings_global>().DEPARTURE_ICAO;
		departure_runway = menu_settings.GetComponent<settings_global>().DEPARTURE_RUNWAY;
		// destination
		destination_icao = menu_settings.GetComponent<settings_global>().DESTINATION_ICAO;
		// atc target
		atc_current_state = menu_settings.GetComponent<settings_global>().ATC_CURRENT_STATE;
		// The phase and sub-phase can resume from saved settings instead of starting at ready for
		// takeoff.
		atc_sub_state = menu_settings.GetComponent<settings_global>().ATC_SUB_STATE;
		//
		AirportRunwayObject dep_runway = db_manager.GetComponent<world_database>().get_runways_for_airport(departure_icao)[0];
		// Uses the first runway of each airport. The departure list must not be empty or indexing
		// throws. A destination with no runways falls back to the departure runway, which gives a
		// travel_distance of 1.
		List<AirportRunwayObject> dest_runways = db_manager.GetComponent<world_database>().get_runways_for_airport(destination_icao);
		AirportRunwayObject dest_runway = dest_runways.Count > 0 ? dest_runways[0] : dep_runway;
		//
		Vector2 pos1 = new Vector2((float)Convert.ToDouble(dep_runway.XA), (float)Convert.ToDouble(dep_runway.YA));
		Vector2 pos2 = new Vector2((float)Convert.ToDouble(dest_runway.XA), (float)Convert.ToDouble(dest_runway.YA));
		// Example: starts at (100, 200) and (400, 600) are 500 apart, so travel_distance is 500.
		// Identical points give 0, which is raised to 1.
		travel_distance = (int)Mathf.Max (1, Vector2.Distance(pos1, pos2));
		//
		radio_type_dict = new Dictionary<string, string> ();
		// Keys must match the RADIO_TYPE values from world_database. The values are spoken as
		// words and also stored in current_atc_type.
		radio_type_dict ["TWR"] = "Tower";
		radio_type_dict ["APP"] = "Approach";
		radio_type_dict ["DEP"] = "Departure";
		radio_type_dict ["CON"] = "Center";
		//
		current_atc_icao = departure_icao;
		// The player starts tuned to the departure airport's tower. The name stays empty when the
		// lookup returns null or no entries; otherwise it comes from the first entry only.
		current_atc_type = "tower";
		current_atc_name = string.Empty;
		AIRPORT_RADIO_OBJECT = db_manager.GetComponent<world_database> ().get_TWR_from_icao (departure_icao);
		if(AIRPORT_RADIO_OBJECT != null && AIRPORT_RADIO_OBJECT.Count > 0)
		{
			current_atc_name = AIRPORT_RADIO_OBJECT[0].RADIO_NAME;
		}
		//
		get_approach_runway();
		//
		StartCoroutine (check_radio ());
	}
	//
	private float get_angle(int[] source, int[] target )
	{
		// Returns a compass-style bearing in [0, 360) from source to target, where each array
		// holds [y, x] in that order. The steps are: atan2 angle in degrees, add 90, wrap, mirror
		// as 360 minus it, subtract 180, wrap. Example: source [0,0], target [0,1]: Atan2(1,0) is
		// 90, plus 90 is 180, mirrored 180, minus 180 gives 0. For target [1,0]: Atan2(0,1) is 0,
		// plus 90 is 90, mirrored 270, minus 180 gives 90.
		float source_y = (float)(source[0]);
		float source_x = (float)(source[1]);
		float result = Mathf.Atan2(target[1] - source_x, target[0] - source_y) * Mathf.Rad2Deg;
		result += 90;
		if (result < 0) result += 360.0F;
		result = 360 - result;
		result -= 180;
		if (result < 0) result += 360.0F;
		return result;
	}
	//
	public void set_current_atc_target()
	{
		// Places atc_point_c on the route point for the current phase. Before takeoff that is the
		// start point, while departing the departure point, in center the approach point, and for
		// approach and tower the landing point. Any other state returns before moving the point or
		// the markers. update_atc_target_heading reads atc_point_c right after calling this.
		Vector3 use_vector = new Vector3();
		//
		if (atc_current_state == IN_READY_FOR_TAKE_OFF) 
		{
			use_vector = atc_start_point.transform.position;
		}
		else if (atc_current_state == IN_DEPARTURE) 
		{
			use_vector = atc_departure_point.transform.position;
		} 
		else if (atc_current_state == IN_CENTER) 
		{
			use_vector = atc_approach_point.transform.position;
		} 
		else if (atc_current_state == IN_APPROACH ||atc_current_state == IN_TOWER) 
		{
			use_vector = atc_landing_point.transform.position;
		}
		else
		{
			return;
		}
		// reset
		atc_point_c.position = new Vector3(use_vector.x, use_vector.y, use_vector.z);
		//
		if (menu_settings.GetComponent<settings_global>().USE_LANDING_MARKERS) 
		{
			// The markers object is looked up once and cached. Comparing a UnityEngine.Object with
			// false uses its bool conversion, which is false for a null or destroyed object.
			if (landing_markers == null) { landing_markers = GameObject.Find ("landing_markers"); }
			if (landing_markers == null || landing_markers == false) { print("unable to get landing_markers!"); }
			if ( landing_markers!=false)
			{
				landing_markers.transform.position = atc_landing_point.transform.position;
				landing_markers.transform.rotation = atc_landing_point.transform.rotation;
				// The markers follow the landing point on every call but are drawn only in the
				// approach and tower phases.
				landing_markers.GetComponent<Renderer>().enabled = (atc_current_state == IN_APPROACH || atc_current_state == IN_TOWER);
			}
		}
	}
	//
	public float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
	{
		// Returns the sign of the turn from fwd to targetDir about up: +1 for right, -1 for left,
		// 0 when parallel or opposite. In Unity's left-handed axes Cross(forward, right) is up, so
		// a target to the right gives a positive dot product.
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		float dir = Vector3.Dot(perp, up);
		//
		if (dir > 0f) {return 1f;}
		else if (dir < 0f) { return -1f;}
		else {return 0f;}
	}
	//
	private IEnumerator update_atc_altitude() 
	{
		// Announces an assigned altitude on the first call, and afterwards whenever the autopilot
		// altitude is more than 2000 feet off it. Each announcement is a controller instruction
		// followed by the player's readback.
		bool first_time_check = false;
		int rand_max_alt = 15;
		// Near the destination (under 80 in the displayed unit) the random pick is limited to 5 or
		// 6 thousand; otherwise it is 5 to 14 thousand. Convert.ToInt64 parses the string that
		// check_radio writes on each pass.
		if(Convert.ToInt64(common_vars.km_left_to_destination) < 80 ) { rand_max_alt = 7;  }
		if (atc_altitude == 0) 
		{
			// Example: Range gives 9, so 9000. With ALT_SEA_DIFF at 6300 the floor is 11300, which
			// wins, and integer division truncates it to 11000. The floor applies before
			// truncation, so the result can fall up to 999 below ALT_SEA_DIFF plus 5000.
			atc_altitude = UnityEngine.Random.Range (5, rand_max_alt);
			atc_altitude = atc_altitude * 1000;
			atc_altitude = (int)(Math.Max ((common_vars.ALT_SEA_DIFF + 5000), atc_altitude));
			atc_altitude = atc_altitude / 1000 * 1000;
			first_time_check = true;
		}
		// A positive value means the autopilot target is above the assignment and selects descend;
		// a negative value selects climb. Example: autopilot 12000 and assignment 9000 give 3000,
		// which is over the 2000 band, so the call is descend to 9000.
		int diff_alt = common_vars.ALTITUDE_AUTOPILOT_CHECK - atc_altitude;
		//
		if (Math.Abs(diff_alt) > 2000 || first_time_check) 
		{
			atc_message = new Dictionary<string, int>();
			//
			atc_message [common_vars.airline_radio_callsign [menu_settings.GetComponent<settings_global> ().USER_AIRLINE]] = 0;
			atc_message [string.Join (string.Empty, flight_numbers)] = 2;
			//
			if (atc_altitude > 14000) 
			{
				// Above 14000 feet the value is spoken as a flight level, with its first three
				// digits spelled by flag 1, so 15000 becomes 1, 5, 0. Below that the whole number
				// is one flag-0 key, so a clip named like the number, such as 9000, must exist for
				// the voice.
				if (diff_alt > 0) { atc_message ["Descend and maintain flight level"] = 0; } 
				else { atc_message ["Climb and maintain flight level"] = 0; }
				//
				string use_flevel_s = atc_altitude.ToString ();
				atc_message [use_flevel_s [0].ToString () + use_flevel_s [1].ToString () + use_flevel_s [2].ToString ()] = 1;
			} 
			else 
			{
				if (diff_alt > 0) { atc_message ["Descend and maintain"] = 0; } 
				else { atc_message ["Climb and maintain"] = 0; }
				//
				atc_message [atc_altitude.ToString ()] = 0;
			}
			//
			yield return StartCoroutine (set_atc_message (atc_message, false));
			// The controller call plays to the end before the readback starts, because each
			// sequence is awaited with yield return StartCoroutine.
			clear_atc_message (0);
			//
			atc_message = new Dictionary<string, int>();
			//
			if (atc_altitude > 14000) 
			{
				if (diff_alt > 0) { atc_message ["Descend and maintain flight level"] = 0; } 
				else { atc_message ["Climb and maintain flight level"] = 0; }
				//
				string use_flevel_s = atc_altitude.ToString ();
				atc_message [use_flevel_s [0].ToString () + use_flevel_s [1].ToString () + use_flevel_s [2].ToString ()] = 1;
			} 
			else 
			{
				atc_message [atc_altitude.ToString ()] = 0;
			}
			//
			atc_message [common_vars.airline_radio_callsign [menu_settings.GetComponent<settings_global> ().USER_AIRLINE]] = 0;
			atc_message [string.Join (string.Empty, flight_numbers)] = 2;
			//
			yield return StartCoroutine (set_pilot_message (atc_message, false));
			clear_atc_message (0);
		}
		//
		yield return new WaitForFixedUpdate ();
	}
	//
	private IEnumerator update_atc_target_heading() 
	{
		// Finds the heading from atc_nav_plane_point to the current route point. The target is
		// first flattened to that point's height, so LookAt yields a level yaw.
		set_current_atc_target ();
		atc_point_c.position = new Vector3 (atc_point_c.position.x, atc_nav_plane_point.position.y, atc_point_c.position.z);
		atc_nav_plane_point.LookAt (atc_point_c);
		//
		int turn_heading = (int)(atc_nav_plane_point.rotation.eulerAngles.y);
		Quaternion turn_rot = Quaternion.AngleAxis (turn_heading, Vector3.up);
		//
		float angle = Quaternion.Angle (this.gameObject.transform.rotation, turn_rot);
		if (angle > 16) 
		{
			atc_message = new Dictionary<string, int>();
			//
			atc_message [common_vars.airline_radio_callsign [menu_settings.GetComponent<settings_global> ().USER_AIRLINE]] = 0;
			atc_message [string.Join (string.Empty, flight_numbers)] = 2;
			//
			if (AngleDir (this.gameObject.transform.forward, atc_nav_plane_point.forward, this.gameObject.transform.up) == 1) 
			{
				// The spoken heading is nudged 2 degrees past the target in the turn direction and
				// clamped to 0..359. So a target of 358 turning right becomes 360, which is
				// clamped to 359.
				turn_heading = turn_heading + 2;
				if (turn_heading > 359) {turn_heading = 359;}
				atc_message ["Turn Right Heading"] = 0;
				atc_message [turn_heading.ToString ()] = 1;
				//
				yield return StartCoroutine (set_atc_message (atc_message, false));
				clear_atc_message (0);
				atc_message = new Dictionary<string, int>();
				//
				atc_message ["Turn Right Heading"] = 0;
				atc_message [turn_heading.ToString ()] = 1;
				//
				atc_message [common_vars.airline_radio_callsign [menu_settings.GetComponent<settings_global> ().USER_AIRLINE]] = 0;
				atc_message [string.Join (string.Empty, flight_numbers)] = 2;
				//
				yield return StartCoroutine (set_pilot_message (atc_message, false));
			}
			else
			{
				// A left turn subtracts 2, so a target of 1 gives -1, which is clamped to 0.
				turn_heading = turn_heading - 2;
				if (turn_heading < 0) { turn_heading = 0; }
				atc_message ["Turn Left Heading"] = 0;
				atc_message [turn_heading.ToString ()] = 1;
				//
				yield return StartCoroutine (set_atc_message (atc_message, false));
				clear_atc_message (0);
				atc_message = new Dictionary<string, int>();
				//
				atc_message ["Turn Left Heading"] = 0;
				atc_message [turn_heading.ToString ()] = 1;
				//
				atc_message [common_vars.airline_radio_callsign [menu_settings.GetComponent<settings_global> ().USER_AIRLINE]] = 0;
				atc_message [string.Join (string.Empty, flight_numbers)] = 2;
				yield return StartCoroutine (set_pilot_message (atc_message, false));
			}
		}
		yield return new WaitForFixedUpdate ();
	}
	//
	private IEnumerator update_atc_ai_plane_heading(GameObject ai_plane) 
	{
		// Issues a turn to the AI plane's already-set target_heading, using its callsign and
		// flight number. The true flag keeps ATC_TEXT empty and selects an AI pilot voice and
		// chatter noise.
		int turn_heading = ai_plane.GetComponent<AIPlane> ().target_heading;
		//
		atc_message = new Dictionary<string, int>();
		//
		atc_message [ai_plane.GetComponent<AIPlane> ().ai_callsign] = 0;
		atc_message [ai_plane.GetComponent<AIPlane> ().ai_flight_number] = 2;
		//
		if (AngleDir (ai_plane.transform.forward, Quaternion.AngleAxis (turn_heading, Vector3.up) * Vector3.forward, ai_plane.transform.up) == 1) 
		{
			// The target direction is forward rotated by target_heading about the up axis;
			// AngleDir decides right or left from the plane's current facing.
			turn_heading = turn_heading + 2;
			if (turn_heading > 359) {turn_heading = 359;}
			atc_message ["Turn Right Heading"] = 0;
			atc_message [turn_heading.ToString ()] = 1;
			//
			yield return StartCoroutine (set_atc_message (atc_message, true));
			clear_atc_message (0);
			atc_message = new Dictionary<string, int>();
			//
			atc_message ["Turn Right Heading"] = 0;
			atc_message [turn_heading.ToString ()] = 1;
			//
			atc_message [ai_plane.GetComponent<AIPlane> ().ai_callsign] = 0;
			atc_message [ai_plane.GetComponent<AIPlane> ().ai_flight_number] = 2;
			//
			yield return StartCoroutine (set_pilot_message (atc_message, true));
		}
		else
		{
			turn_heading = turn_heading - 2;
			if (turn_heading < 0) { turn_heading = 0; }
			atc_message ["Turn Left Heading"] = 0;
			atc_message [turn_heading.ToString ()] = 1;
			//
			yield return StartCoroutine (set_atc_message (atc_message, true));
			clear_atc_message (0);
			atc_message = new Dictionary<string, int>();
			//
			atc_message ["Turn Left Heading"] = 0;
			atc_message [turn_heading.ToString ()] = 1;
			//
			atc_message [ai_plane.GetComponent<AIPlane> ().ai_callsign] = 0;
			atc_message [ai_plane.GetComponent<AIPlane> ().ai_flight_number] = 2;
			yield return StartCoroutine (set_pilot_message (atc_message, true));
		}
		//
		yield return new WaitForFixedUpdate ();
	}
	//
	private IEnumerator update_atc_ai_plane_altitude(GameObject ai_plane) 
	{
		// Invents a random altitude instruction for an AI plane without changing any AIPlane
		// field, so it is radio chatter only.
		atc_message = new Dictionary<string, int>();
		//
		atc_message [ai_plane.GetComponent<AIPlane> ().ai_callsign] = 0;
		atc_message [ai_plane.GetComponent<AIPlane> ().ai_flight_number] = 2;
		//
		int rand_ai_alt = UnityEngine.Random.Range (7, 18);
		int rand_ai_up_down = UnityEngine.Random.Range (0, 2);
		rand_ai_alt = rand_ai_alt * 1000;
		//
		if (rand_ai_alt > 14000) {
			if (rand_ai_up_down == 0) {atc_message ["Descend and maintain flight level"] = 0; } 
			else {atc_message ["Climb and maintain flight level"] = 0;}
			//
			string use_flevel_s = rand_ai_alt.ToString ();
			atc_message [use_flevel_s [0].ToString () + use_flevel_s [1].ToString () + use_flevel_s [2].ToString ()] = 1;
		}
		else 
		{
			if (rand_ai_up_down > 0) {atc_message ["Descend and maintain"] = 0;}
			else {atc_message ["Climb and maintain"] = 0;}
			//
			atc_message [rand_ai_alt.ToString ()] = 0;
		}
		yield return StartCoroutine (set_atc_message (atc_message, true));
		clear_atc_message (0);
		//
		atc_message = new Dictionary<string, int>();
		if (rand_ai_alt > 14000) {
			if (rand_ai_up_down == 0) {
				atc_message ["Descend and maintain flight level"] = 0;
			} else {
				atc_message ["Climb and maintain flight level"] = 0;
			}
			//
			string use_flevel_s = rand_ai_alt.ToString ();
			atc_message [use_flevel_s [0].ToString () + use_flevel_s [1].ToString () + use_flevel_s [2].ToString ()] = 1;
		} 
		else 
		{
			atc_message [rand_ai_alt.ToString ()] = 0;
		}
		//
		atc_message [ai_plane.GetComponent<AIPlane> ().ai_callsign] = 0;
		atc_message [ai_plane.GetComponent<AIPlane> ().ai_flight_number] = 2;
		//
		yield return StartCoroutine (set_pilot_message (atc_message, true));
	}
	//
	private IEnumerator play_atc_sound(Dictionary<string, int> atc_message, bool ai_plane) 
	{
		// turns ATC message into soundbytes
		List<string> atc_words = new List<string>();
		// The word list is built inside a try. If anything throws while parsing or starting the
		// noise, the words gathered so far are kept and playback still proceeds.
		try {
			foreach (string key_word in atc_message.Keys) 
			{
				// Flag 1: each character becomes its own clip name and a dot is spoken as Point,
				// so frequency 118.5 yields 1, 1, 8, Point, 5.
				if (atc_message [key_word] == 1) 
				{
					// load individual numbers / letters
					for (int i = 0; i < key_word.Length; i++) {
						string key_word_character = key_word.ToCharArray () [i].ToString ();
						if (key_word_character == ".") {key_word_character = "Point";}
						atc_words.Add (key_word_character);
					}
				} 
				else if(atc_message[key_word] == 2)
				{
					// callsign numbers, callsign speed, callsign heading
					for (int i = 0; i < key_word.Length; i++) {
						// Flag 2 splits the key the same way. Afterwards only the last word of the
						// whole list is checked, so runway 09L ends as 0, 9, Left.
						string key_word_character = key_word.ToCharArray () [i].ToString ();
						if (key_word_character == ".") {key_word_character = "Point";}
						atc_words.Add (key_word_character);
					}
					// correct for R / L as runway name and heading difference
					if (atc_words [atc_words.Count - 1] == "R") {atc_words [atc_words.Count - 1] = "Right";}
					else if (atc_words [atc_words.Count - 1] == "L") {atc_words [atc_words.Count - 1] = "Left";}

				}
				else 
				{
					// load word by word
					atc_words.Add(key_word);
				}
			}
			// The on-screen text joins every key with a leading space and turns underscores into
			// spaces. AI transmissions blank it, so only the player's exchanges show.
			string atc_text_message = string.Empty;
			foreach (string key_word in atc_message.Keys) {atc_text_message = atc_text_message + " " + key_word;}
			if (atc_text_message.Length > 0 && ai_plane == false) {common_vars.ATC_TEXT = atc_text_message.Replace("_"," ");} 
			else {common_vars.ATC_TEXT = string.Empty;}
			//
			radio_noise_clip = Resources.Load("Sounds/radio_noise_2", typeof(AudioClip)) as AudioClip;
			// The noise loop starts before the voice and is stopped only after the last clip, so
			// it frames the whole transmission.
			if(radio_noise_clip != null)
			{
				radio_noise_source.clip = radio_noise_clip;
				radio_noise_source.loop = true;
				radio_noise_source.Play();
			}
		}
		catch{}
		//
		yield return new WaitForSeconds (1);
		//
		List<AudioClip> radio_atc_clips = new List<AudioClip>();
		// Clips load from Resources/Sounds/<voice>/<word>. A word with no clip is logged and
		// skipped, so the message plays with a gap instead of failing. The controller voice is
		// used for AI transmissions too.
		foreach (string key_word in atc_words) 
		{
			// While the simulation is paused, each word waits one frame, which slows loading and
			// playback without stopping them.
			if (common_vars.simulation_active == false) { yield return new WaitForEndOfFrame();}
			//
			AudioClip radio_atc_clip = Resources.Load (string.Concat("Sounds/", current_atc_voice, "/", key_word), typeof(AudioClip)) as AudioClip;
			if(radio_atc_clip != null) {radio_atc_clips.Add(radio_atc_clip);}
			else {print("** FAILED TO LOAD SOUND: " + current_atc_voice + "/" + key_word);}
		}
		foreach(AudioClip radio_atc_clip in radio_atc_clips) 
		{
			if (common_vars.simulation_active == false) { yield return new WaitForEndOfFrame();}
			//
			if(radio_atc_clip != null)
			{
				// Volume and pitch are reset for every clip because play_pilot_sound changes them
				// on the same source for AI voices.
				radio_atc_source.clip = radio_atc_clip;
				radio_atc_source.loop = false;
				radio_atc_source.volume = 0.6f;
				radio_atc_source.pitch = 1f;
				radio_atc_source.Play();
				// Each clip is awaited for its own length, so clips play back to back on the
				// single voice source.
				yield return new WaitForSeconds(radio_atc_source.clip.length);
			}
		}
		try { radio_noise_source.Stop();}
		catch{}
	}
	//
	private IEnumerator play_pilot_sound(Dictionary<string,int> atc_message, bool ai_plane)
	{
		// turns ATC message into soundbytes
		List<string> pilot_words = new List<string>();
		// Parsing matches play_atc_sound except for flag 1, where a trailing 0 character is
		// dropped. So 118.50 is read back as 1, 1, 8, Point, 5, and a heading of 270 as 2, 7.
		try {
			foreach (string key_word in atc_message.Keys) 
			{
				if (atc_message [key_word] == 1) 
				{
					// load individual numbers / letters
					for (int i = 0; i < key_word.Length; i++) {
						string key_word_character = key_word.ToCharArray () [i].ToString ();
						if (key_word_character == ".") {key_word_character = "Point";}
						pilot_words.Add (key_word_character);
					}
					if (pilot_words [pilot_words.Count - 1] == "0") {pilot_words.RemoveAt(pilot_words.Count - 1);}
				} 
				else if(atc_message[key_word] == 2)
				{
					// callsign numbers, callsign speed, callsign heading
					for (int i = 0; i < key_word.Length; i++) {
						string key_word_character = key_word.ToCharArray () [i].ToString ();
						if (key_word_character == ".") {key_word_character = "Point";}
						pilot_words.Add (key_word_character);
					}
					// correct for R / L as runway name and heading difference
					if (pilot_words [pilot_words.Count - 1] == "R") {pilot_words [pilot_words.Count - 1] = "Right";}
					else if (pilot_words [pilot_words.Count - 1] == "L") {pilot_words [pilot_words.Count - 1] = "Left";}
				}
				else 
				{
					// load word by word
					pilot_words.Add(key_word);
				}
			}
			// The player's readback uses one noise clip. AI readbacks pick chatter 1 or 2, since
			// Range(1, 3) excludes 3.
			string use_radio_noise_clip = "Sounds/radio_noise";
			// AI Plane radio
			if (ai_plane == true) {
				int radio_number = UnityEngine.Random.Range (1, 3);
				use_radio_noise_clip = "Sounds/radio_chatter" + radio_number.ToString ();
			}
			radio_noise_clip = Resources.Load (use_radio_noise_clip, typeof(AudioClip)) as AudioClip;
			if(radio_noise_clip != null)
			{
				radio_noise_source.clip = radio_noise_clip;
				radio_noise_source.loop = true;
				radio_noise_source.Play();
			}
			else if (ai_plane == true)
			{
				print("not found " + use_radio_noise_clip);
			}
		}
		catch{}
		//
		yield return new WaitForSeconds (1);
		//
		List<AudioClip> pilot_sound_clips = new List<AudioClip>();
		//
		string use_pilot_voice = pilot_voice;
		// AI pilots get a random voice per transmission from the same language set. The pitch
		// drawn below (0.85 to 0.9 or 1.08 to 1.09, chosen by a coin) is applied only to AI
		// pilots.
		if (ai_plane == true) 
		{
			use_pilot_voice = random_atc_voice ();
		}
		//
		float ai_voice_pitch = UnityEngine.Random.Range (0.85f, 0.9f);
		if (UnityEngine.Random.Range (0, 2) == 0) 
		{
			ai_voice_pitch = UnityEngine.Random.Range (1.08f, 1.09f);
		} 
		//
		foreach (string key_word in pilot_words) 
		{
			if (common_vars.simulation_active == false) { yield return new WaitForEndOfFrame();}
			//
			AudioClip radio_atc_clip = Resources.Load (string.Concat("Sounds/", use_pilot_voice, "/", key_word), typeof(AudioClip)) as AudioClip;
			if(radio_atc_clip != null) {pilot_sound_clips.Add(radio_atc_clip);}
			else {print("** FAILED TO LOAD SOUND: " + use_pilot_voice + "/" + key_word);}
		}
		foreach (AudioClip pilot_sound_clip in pilot_sound_clips) 
		{
			if (common_vars.simulation_active == false) { yield return new WaitForEndOfFrame();}
			if (pilot_sound_clip != null)
			{
				radio_atc_source.clip = pilot_sound_clip;
				radio_atc_source.loop = false;
				// AI readbacks play at volume 0.5 with the drawn pitch. The player's readback uses
				// 0.6 and normal pitch, matching the controller playback.
				if (ai_plane == true) 
				{
					radio_atc_source.pitch = ai_voice_pitch;
					radio_atc_source.volume = 0.5f;
				} 
				else 
				{
					radio_atc_source.pitch = 1f;
					radio_atc_source.volume = 0.6f;
				}
				radio_atc_source.Play();
				yield return new WaitForSeconds(radio_atc_source.clip.length);
			}
		}
		// This clears ATC_TEXT at the end, so the controller's text stays on screen through the
		// readback and disappears after it.
		radio_noise_source.Stop();
		common_vars.ATC_TEXT = string.Empty;
	}
	//
	private IEnumerator set_atc_message(Dictionary<string, int> atc_message, bool ai_plane) 
	{
		// Wrapper that lets callers await a full controller transmission; set_pilot_message below
		// does the same for readbacks.
		yield return StartCoroutine(play_atc_sound(atc_message, ai_plane));
	}
	private IEnumerator set_pilot_message(Dictionary<string, int> atc_message, bool ai_plane = false) 
	{
		yield return StartCoroutine(play_pilot_sound(atc_message, ai_plane));
	}
	//
	private int clear_atc_message(int timeout) 
	{
		// Blanks the on-screen ATC text and returns the argument unchanged.
		common_vars.ATC_TEXT = string.Empty;
		return timeout;
	}
    //
    private void add_sphere_world(string name, Vector3 pos, Quaternion rot)
    {
        // Moves an existing marker named "ball_" plus name to the pose. If none exists, it clones
        // the scene object named sphere there, names it and makes it visible. A later call with
        // the same name reuses that clone.
        GameObject sphere = GameObject.Find("ball_" + name);
        if (sphere != null)
        {
            sphere.transform.position = pos;
            sphere.transform.rotation = rot;
        }
        else
        {
            print("creating sphere " + name);
            GameObject myPrefab = GameObject.Find("sphere"); // sphere prefab
            GameObject myObject = (GameObject)Instantiate(myPrefab, pos, rot);
            myObject.name = "ball_" + name;
            myObject.GetComponent<Renderer>().enabled = true;
        }
    }
    //
    private void get_approach_runway()
    {
		// Chooses the destination runway end nearest the aircraft's last loaded map position. The
		// choice is stored in common_vars.approach_runway, destination_runway and
		// approach_runway_name_end. Any exception, such as from an empty runway list, is swallowed
		// and leaves earlier values in place.
		try {
			if (destination_icao.Length > 0)
			{
				//
				List<AirportRunwayObject> airport_runways = db_manager.GetComponent<world_database> ().get_runways_for_airport(destination_icao);
				// load arrival lat / long
				destination_lat = (float)Convert.ToDouble(airport_runways[0].LATITUDEA);
				// The distance readout in check_radio measures to the first runway's A end,
				// whichever end is chosen below.
				destination_long = (float)Convert.ToDouble (airport_runways [0].LONGITUDEA);

				//
				Vector2 plane_pos = new Vector2((float)common_vars.LAST_LOAD_PIXEL_WORLD[0], (float)common_vars.LAST_LOAD_PIXEL_WORLD[1]);
				// Runway ends 100000 units or more away are never chosen; if every end is that
				// far, the earlier selection stays.
				float lowest_distance = 100000f;
				//
				foreach (AirportRunwayObject airport_runway in airport_runways)
				{
					// Example: plane at (0,0), A end at (30,40), B end at (60,80). A is 50 away
					// and B is 100, so if 50 beats the best so far, this runway's NAMEA becomes
					// the approach name. An end at exactly the same distance as the other fails
					// both tests.
					float distance_to_start = Vector2.Distance(plane_pos, new Vector2((float)Convert.ToDouble(airport_runway.XA), (float)Convert.ToDouble(airport_runway.YA)));
					float distance_to_end = Vector2.Distance(plane_pos, new Vector2((float)Convert.ToDouble(airport_runway.XB), (float)Convert.ToDouble(airport_runway.YB)));
					//
					if (distance_to_start < distance_to_end && distance_to_start < lowest_distance)
					{
						lowest_distance = distance_to_start;
						common_vars.approach_runway = airport_runway;
						destination_runway = airport_runway.NAMEA;
					}
					// approach_runway_name_end is set on each pass to the best name so far, so
					// after the loop it holds the winner.
					if (distance_to_end < distance_to_start && distance_to_end < lowest_distance)
					{
						lowest_distance = distance_to_end;
						common_vars.approach_runway = airport_runway;
						destination_runway = airport_runway.NAMEB;
					}
					//
					common_vars.approach_runway_name_end = destination_runway;
				}
			}
		}
		catch{}
	}
	//
	private void calculate_all_atc_route_targets()
	{
		// Places the start, departure, landing and approach points from runway GameObjects found
		// by the name pattern runway_go_<ICAO>_<runway>, then reapplies the current target. The
		// whole body is in one try. A missing runway object or database row therefore stops
		// placement at that step and skips set_current_atc_target.
		try {
			// startpoint start/end
			if(runway_object_dep == null)
			{
				// Each runway object is found once and cached. For the landing lookup to match a
				// scene object, destination_runway must already hold the approach end, as set by
				// get_approach_runway in Start.
				string runway_object_name_start = "runway_go_" + departure_icao + "_" + departure_runway;
				runway_object_dep = GameObject.Find(runway_object_name_start);
			}
			// runway
			if (runway_object_dest == null) {
				string runway_object_name_landing = "runway_go_" + destination_icao + "_" + destination_runway;
				runway_object_dest = GameObject.Find (runway_object_name_landing);
			}
			//
			atc_mover_point.position = runway_object_dep.transform.position;
			atc_mover_point.rotation = runway_object_dep.transform.rotation;
			//
			atc_start_point.transform.position = atc_mover_point.position;
			atc_start_point.transform.rotation = atc_mover_point.rotation;
			//
			atc_mover_point.Translate(400 * Vector3.forward);
			// Translate moves in the mover's local space, so the departure point lies 400 units
			// straight ahead along the departure runway's facing.
			atc_departure_point.transform.position = atc_mover_point.position;
			atc_departure_point.transform.rotation = atc_mover_point.rotation;
			//
			if (destination_icao.Length > 0) 
			{
				//
				List<AirportRunwayObject> airport_runways = db_manager.GetComponent<world_database>().get_runways_for_airport(destination_icao);
				//
				atc_vecpos_landing = new Vector3((float)Convert.ToDouble(airport_runways[0].XA),atc_vecpos_landing.y,(float)Convert.ToDouble(airport_runways[0].YA));
				// load arrival lat / long
				destination_lat = (float)Convert.ToDouble(airport_runways[0].LATITUDEA);
				destination_long = (float)Convert.ToDouble(airport_runways[0].LONGITUDEA);
				//
				Vector2 plane_pos = new Vector2((float)common_vars.LAST_LOAD_PIXEL_WORLD[0], (float)common_vars.LAST_LOAD_PIXEL_WORLD[1]);
				float lowest_distance = 100000f;
				//
				float landing_angle = (float)Convert.ToDouble(airport_runways[0].ANGLE);
				Vector3 dir = Vector3.back;
				foreach (AirportRunwayObject airport_runway in airport_runways)
				{
					float distance_to_start = Vector2.Distance(plane_pos, new Vector2((float)Convert.ToDouble(airport_runway.XA), (float)Convert.ToDouble(airport_runway.YA)));
					float distance_to_end = Vector2.Distance(plane_pos, new Vector2((float)Convert.ToDouble(airport_runway.XB), (float)Convert.ToDouble(airport_runway.YB)));
					//
					if (distance_to_start < distance_to_end && distance_to_start < lowest_distance)
					{
						lowest_distance = distance_to_start;
						atc_vecpos_landing = new Vector3((float)Convert.ToDouble(airport_runway.XA), atc_vecpos_landing.y, (float)Convert.ToDouble (airport_runway.YA));
						landing_angle = (float)Convert.ToDouble(airport_runway.ANGLE);
						dir = Vector3.back;
						common_vars.approach_runway = airport_runway;
						destination_runway = airport_runway.NAMEA;
					}
					if (distance_to_end < distance_to_start && distance_to_end < lowest_distance)
					{
						lowest_distance = distance_to_end;
						atc_vecpos_landing = new Vector3((float)Convert.ToDouble(airport_runway.XB), atc_vecpos_landing.y, (float)Convert.ToDouble (airport_runway.YB));
						landing_angle = (float)Convert.ToDouble(airport_runway.ANGLE);
						dir = Vector3.back;
						common_vars.approach_runway = airport_runway;
						destination_runway = airport_runway.NAMEB;
					}
				}
				//
				Quaternion landing_rot = Quaternion.AngleAxis(landing_angle, Vector3.up);
				//
    			atc_mover_point.position = runway_object_dest.transform.position;
				// The database end position is replaced by the destination runway object's
				// position. The landing rotation built from the database angle lasts only until
				// the mover's rotation overwrites it below.
				atc_vecpos_landing = atc_mover_point.position;
				atc_landing_point.transform.position = atc_mover_point.position;
				atc_landing_point.transform.rotation = landing_rot;
				//
				GameObject approach_runway_object_end = db_manager.GetComponent<world_database>().get_runway_otherend_go(menu_settings.GetComponent<settings_global>().DESTINATION_ICAO, common_vars.approach_runway_name_end);
				//
				atc_mover_point.LookAt(approach_runway_object_end.transform.position);
				atc_mover_point.TransformDirection(atc_mover_point.forward);
				// The mover faces the far end looked up by approach_runway_name_end, then moves
				// 740 units along its local back. This places the approach point 740 units before
				// the landing point on the extended centreline.
				atc_mover_point.Translate(740 * dir);
				atc_vecpos_approach = new Vector3(atc_mover_point.position.x, atc_vecpos_approach.y, atc_mover_point.position.z);
				//
				atc_approach_point.transform.position = atc_mover_point.position;
				atc_approach_point.transform.rotation = atc_mover_point.rotation;
				// The approach and landing points both end with the mover's facing toward the
				// runway's far end, which set_current_atc_target copies to the landing markers.
				atc_landing_point.transform.rotation = atc_mover_point.rotation;
			}
			set_current_atc_target();
		}
		catch {}
	}
	//
	private Dictionary<string, int> get_atc_handoff_message(AirportRadioObject AIRPORT_RADIO_OBJECT, int dep_app_change, string radio_callsign = "", string flight_number = "")
	{
		// Builds a controller handoff: callsign, flight number (flag 2), Contact, station name,
		// "<type> on", and the frequency spelled by flag 1. An empty callsign or flight number
		// defaults to the player's. Center and Tower stations use their own type word. Otherwise 0
		// uses the station type, 1 forces Departure and 2 forces Approach, so an APP station
		// passed 1 is announced as Departure on.
		atc_message = new Dictionary<string, int> ();
		//
		if (radio_callsign == string.Empty) {radio_callsign = common_vars.airline_radio_callsign [menu_settings.GetComponent<settings_global> ().USER_AIRLINE];}
		atc_message [radio_callsign] = 0;
		if (flight_number == string.Empty) {flight_number = string.Join (string.Empty, flight_numbers);}
		atc_message [flight_number] = 2;
		//
		atc_message ["Contact"] = 0;
		atc_message [AIRPORT_RADIO_OBJECT.RADIO_NAME] = 0;
		//
		if (dep_app_change == 0 || radio_type_dict [AIRPORT_RADIO_OBJECT.RADIO_TYPE] == "Center" || radio_type_dict [AIRPORT_RADIO_OBJECT.RADIO_TYPE] == "Tower") 
		{
			atc_message [radio_type_dict [AIRPORT_RADIO_OBJECT.RADIO_TYPE] + " on"] = 0;
		} 
		else if (dep_app_change == 1) 
		{
			atc_message ["Departure on"] = 0;
		} 
		else if (dep_app_change == 2) 
		{
			atc_message ["Approach on"] = 0;
		}
		//
		atc_message [AIRPORT_RADIO_OBJECT.FREQ] = 1;
		//
		return atc_message;
	}
	//
	private Dictionary<string, int> get_pilot_handoff_message(AirportRadioObject AIRPORT_RADIO_OBJECT, string radio_callsign = "", string flight_number = "")
	{
		// Pilot acknowledgement of a handoff: Going to, frequency, callsign, flight number.
		if (radio_callsign == string.Empty) {radio_callsign = common_vars.airline_radio_callsign [menu_settings.GetComponent<settings_global> ().USER_AIRLINE];}
		if (flight_number == string.Empty) {flight_number = string.Join (string.Empty, flight_numbers);}
		atc_message = new Dictionary<string, int> ();
		//
		atc_message ["Going to"] = 0;
		atc_message [AIRPORT_RADIO_OBJECT.FREQ] = 1;
		atc_message [radio_callsign] = 0;
		atc_message [flight_number] = 2;
		//
		return atc_message;
	}
	//
	private Dictionary<string, int> get_pilot_contact_message(AirportRadioObject AIRPORT_RADIO_OBJECT, string radio_callsign = "", string flight_number = "")
	{
		// First call on the new frequency: station name, type word, callsign, flight number, With
		// you.
		if (radio_callsign == string.Empty) {radio_callsign = common_vars.airline_radio_callsign [menu_settings.GetComponent<settings_global> ().USER_AIRLINE];}
		if (flight_number == string.Empty) {flight_number = string.Join (string.Empty, flight_numbers);}
		atc_message = new Dictionary<string, int> ();
		//
		atc_message [AIRPORT_RADIO_OBJECT.RADIO_NAME] = 0;
		atc_message [radio_type_dict [AIRPORT_RADIO_OBJECT.RADIO_TYPE]] = 0;
		atc_message [radio_callsign] = 0;
		atc_message [flight_number] = 2;
		atc_message ["With you"] = 0;
		//
		return atc_message;
	}
	//
	private Dictionary<string, int> get_atc_contact_message(AirportRadioObject AIRPORT_RADIO_OBJECT, string radio_callsign = "", string flight_number = "")
	{
		// Controller reply to the check-in: callsign, flight number, station name, type word,
		// Roger.
		if (radio_callsign == string.Empty) {radio_callsign = common_vars.airline_radio_callsign [menu_settings.GetComponent<settings_global> ().USER_AIRLINE];}
		if (flight_number == string.Empty) {flight_number = string.Join (string.Empty, flight_numbers);}
		atc_message = new Dictionary<string, int> ();
		//
		atc_message [radio_callsign] = 0;
		atc_message [flight_number] = 2;
		//
		atc_message [AIRPORT_RADIO_OBJECT.RADIO_NAME] = 0;
		atc_message [radio_type_dict [AIRPORT_RADIO_OBJECT.RADIO_TYPE]] = 0;
		atc_message ["Roger"] = 0;
		//
		return atc_message;
	}
	//
	private IEnumerator check_ai_planes_radio()
	{
		// Handles one AI plane per call. Half the time it checks whether the plane has moved into
		// another approach or center sector and plays the handoff exchanges; otherwise it may give
		// a random heading or altitude instruction. Check-in and reply are played only when the
		// new station is the player's current controller.
		print ("checking radio ai planes");
		bool ai_plane_changed = false;
		GameObject[] ai_planes_objects = GameObject.FindGameObjectsWithTag ("ai_plane_object");
		if(ai_planes_objects != null)
		{
			// select one plane
			GameObject ai_plane = null;
			// Picks the plane with the lowest prio_num below 10000, then increments that plane's
			// prio_num, so repeated calls cycle through the planes in turn. Among planes tied on
			// the lowest value, the first found is kept.
			int max_prio = 10000;
			foreach(GameObject ai_planes_object in ai_planes_objects)
			{
				if(common_vars.simulation_active==false) {break;}
				if (ai_planes_object.GetComponent<AIPlane> ().prio_num < max_prio) 
				{
					max_prio = ai_planes_object.GetComponent<AIPlane> ().prio_num;
					ai_plane = ai_planes_object;
				}
			}
			// check
			if (ai_plane != null) 
			{
				print ("checking " + ai_plane.GetComponent<AIPlane> ().ai_airline + " " + ai_plane.GetComponent<AIPlane> ().ai_flight_number);
				//
				ai_plane.GetComponent<AIPlane> ().prio_num++;
				// get ai plane details
				string ai_atc_icao = ai_plane.GetComponent<AIPlane> ().ai_atc_icao;
				string ai_atc_name = ai_plane.GetComponent<AIPlane> ().ai_atc_name;
				// check if APP / CON, or change heading - altitude
				if (UnityEngine.Random.Range(0,2) == 0) 
				{
					// Converts the AI plane's scene position to map pixel coordinates by scaling
					// by TERRAIN_RESCALE and offsetting by the last loaded origin. It then
					// converts to latitude and longitude at zoom 8.
					Vector3 ai_plane_position = new Vector3 (common_vars.LAST_LOAD_PIXEL_WORLD [0] + ai_plane.transform.position.x / common_vars.TERRAIN_RESCALE, ai_plane.transform.position.y, common_vars.LAST_LOAD_PIXEL_WORLD [1] + ai_plane.transform.position.z / common_vars.TERRAIN_RESCALE);
					ll = GetComponent< world_utils > ().px2ll (ai_plane_position.x, ai_plane_position.z, 8);
					//
					AIRPORT_RADIO_OBJECT = db_manager.GetComponent<world_database>().get_APP_for_ll(ll[0].ToString(), ll[1].ToString());
					if (AIRPORT_RADIO_OBJECT.Count > 0) 
					{
						foreach (AirportRadioObject AR_APP in AIRPORT_RADIO_OBJECT) 
						{
							if(common_vars.simulation_active==false) {break;}
							// Every approach station at the plane's position that differs from its
							// current controller ICAO, and whose raw RADIO_TYPE differs from
							// current_atc_type, is processed. Several matches are handled one
							// after another.
							if (AR_APP.ICAO != ai_atc_icao && AR_APP.RADIO_TYPE != current_atc_type) 
							{
								// The handoff plays only when the new station is not the player's
								// controller. When it is, the plane instead checks in on the
								// player's frequency below.
								if (current_atc_icao != AR_APP.ICAO ) 
								{
									// handoff
									try{
										// Each message build is guarded. An exception there, for
										// example from a RADIO_TYPE missing in radio_type_dict,
										// clears ai_plane, and the loop breaks before the plane's
										// fields are touched.
										atc_message = get_atc_handoff_message (AR_APP, 2, ai_plane.GetComponent<AIPlane> ().ai_callsign, ai_plane.GetComponent<AIPlane> ().ai_flight_number);
                                    } catch{ai_plane = null;}
									//
									if(ai_plane != null) 
									{yield return StartCoroutine (set_atc_message (atc_message, true));}
									//
									try{atc_message = get_pilot_handoff_message (AR_APP, ai_plane.GetComponent<AIPlane> ().ai_callsign, ai_plane.GetComponent<AIPlane> ().ai_flight_number);} 
									catch{ai_plane = null;}
									//
									if(ai_plane != null) 
									{yield return StartCoroutine (set_pilot_message (atc_message, true));}
								}
								// set ai plane details
								if(ai_plane != null)
								{
									// The plane's controller fields move to the new station, so a
									// later check finds it current.
									ai_plane.GetComponent<AIPlane> ().ai_atc_icao = AR_APP.ICAO;
									ai_plane.GetComponent<AIPlane> ().ai_atc_name = AR_APP.RADIO_NAME;
									ai_plane.GetComponent<AIPlane> ().ai_atc_type = radio_type_dict [AR_APP.RADIO_TYPE];
								}
								else{break;}
								//
								if (current_atc_icao == AR_APP.ICAO) 
								{
									try{atc_message = get_pilot_contact_message (AR_APP, ai_plane.GetComponent<AIPlane> ().ai_callsign, ai_plane.GetComponent<AIPlane> ().ai_flight_number);} 
									catch{ai_plane = null;}
									//
									if(ai_plane != null) 
									{yield return StartCoroutine (set_pilot_message (atc_message, true));}
									//
									try{atc_message = get_atc_contact_message (AR_APP, ai_plane.GetComponent<AIPlane> ().ai_callsign, ai_plane.GetComponent<AIPlane> ().ai_flight_number);}
									catch{ai_plane = null;}
									//
									if(ai_plane != null) 
									{yield return StartCoroutine (set_atc_message (atc_message, true));}
								}
								clear_atc_message(0);
								ai_plane_changed = true;
							}
							else{print ("still " + ai_atc_name);}
						}
					} 
					else 
					{
						// With no approach station here, center stations are tried. Each entry
						// waits one fixed update, and the loop stops at the first entry that is
						// either already the plane's controller or gets a handoff.
						AIRPORT_RADIO_OBJECT = db_manager.GetComponent<world_database> ().get_CON_for_ll (ll [0].ToString (), ll [1].ToString ());
						if (AIRPORT_RADIO_OBJECT.Count > 0) 
						{
							foreach(AirportRadioObject AR_CON in AIRPORT_RADIO_OBJECT)
							{
								if(common_vars.simulation_active==false) {break;}
								yield return new WaitForFixedUpdate();
								if (AR_CON.ICAO == ai_atc_icao && radio_type_dict [AR_CON.RADIO_TYPE] == current_atc_type) 
								{
									print ("still " + ai_atc_icao);
									break;
								}
								else
								{
									bool inside_atcc_poly = true;
									if (inside_atcc_poly == true) 
									{
										if (current_atc_icao != AR_CON.ICAO ) 
										{
											// handoff
											try{atc_message = get_atc_handoff_message (AR_CON, 2, ai_plane.GetComponent<AIPlane> ().ai_callsign, ai_plane.GetComponent<AIPlane> ().ai_flight_number);} 
											catch{ai_plane = null;}
											//
											if(ai_plane != null) 
											{yield return StartCoroutine (set_atc_message (atc_message, true));}
											//
											try{atc_message = get_pilot_handoff_message (AR_CON, ai_plane.GetComponent<AIPlane> ().ai_callsign, ai_plane.GetComponent<AIPlane> ().ai_flight_number);} 
											catch{ai_plane = null;}
											//
											if(ai_plane != null) 
											{yield return StartCoroutine (set_pilot_message (atc_message, true));}
										}
										// set ai plane details
										if(ai_plane != null)
										{
											ai_plane.GetComponent<AIPlane> ().ai_atc_icao = AR_CON.ICAO;
											ai_plane.GetComponent<AIPlane> ().ai_atc_name = AR_CON.RADIO_NAME;
											ai_plane.GetComponent<AIPlane> ().ai_atc_type = radio_type_dict [AR_CON.RADIO_TYPE];
										}
										else{break;}
										//
										if (current_atc_icao == AR_CON.ICAO) 
										{
											try{atc_message = get_pilot_contact_message (AR_CON, ai_plane.GetComponent<AIPlane> ().ai_callsign, ai_plane.GetComponent<AIPlane> ().ai_flight_number);} 
											catch{ai_plane = null;}
											//
											if(ai_plane != null) 
											{yield return StartCoroutine (set_pilot_message (atc_message, true));}
											//
											try{atc_message = get_atc_contact_message (AR_CON, ai_plane.GetComponent<AIPlane> ().ai_callsign, ai_plane.GetComponent<AIPlane> ().ai_flight_number);}
											catch{ai_plane = null;}
											//
											if(ai_plane != null) 
											{yield return StartCoroutine (set_atc_message (atc_message, true));}
										}
										//
										clear_atc_message(0);
										ai_plane_changed = true;
										break;
									}
								}
							}
						}
					}
				} 
				else 
				{
					// change target and altitude of plane
					int rand_check = UnityEngine.Random.Range (0, 3);
					// rand_check splits the other half into thirds: a new heading, an altitude
					// call, or nothing this round.
					if (rand_check == 0) 
					{
						if(ai_plane != null)
						{
							// Range(0, 359) gives 0 to 358. The new target is always set, but the
							// instruction is voiced only when the plane's controller differs from
							// the player's in both ICAO and type.
							ai_plane.GetComponent<AIPlane> ().target_heading = UnityEngine.Random.Range (0, 359);
                            if (current_atc_icao != ai_plane.GetComponent<AIPlane>().ai_atc_icao && current_atc_type != ai_plane.GetComponent<AIPlane>().ai_atc_type)
                            {
								yield return StartCoroutine (update_atc_ai_plane_heading (ai_plane));
							}
						}
					} 
					else if (rand_check == 1) 
					{
						if(ai_plane != null) 
						{yield return StartCoroutine (update_atc_ai_plane_altitude (ai_plane));}
					}
				}
			}
		}
		//
		yield return new WaitForFixedUpdate ();
	}
	//
	private void save_career()
	{
		try
		{
			// Marks the aircraft in use as flying and writes the whole career as JSON to
			// PlayerPrefs under save_career_ plus the career index. Any failure is ignored.
			common_vars.current_career.career_planes[common_vars.current_career_aircraft_index]["status"] = "flying";
			PlayerPrefs.SetString("save_career_" + common_vars.current_career.career_index.ToString(), common_vars.current_career.json_string());
		}
		catch{}
	}

	//
	private IEnumerator check_radio()
	{
		// Main ATC loop, started once from Start with no exit. Each pass advances the phase
		// machine by at most one step and then waits wait_seconds. Every radio exchange inside is
		// awaited, so a pass can take much longer than the wait.
		bool ai_traffic = menu_settings.GetComponent<settings_global>().USE_AI_TRAFFIC;
        while (true)
        {
			// While paused it only waits 5 seconds per pass; the phase and sub-phase are kept for
			// when the simulation resumes.
			if (common_vars.simulation_active == false) {StopCoroutine("check_ai_planes_radio"); StopCoroutine("update_atc_target_heading");yield return new WaitForSeconds(5f);} 
			else 
			{
				// calculate time we have to wait before checking again
				int wait_seconds = 4;
				//
				if(atc_points_dirty==true) 
				{
					calculate_all_atc_route_targets();
					atc_points_dirty = false;
				}
				// get distance left to destination
				float[] ll = GetComponent<world_utils>().px2ll(common_vars.camera_world_position.x, common_vars.camera_world_position.z, 8);
				// Distance from the camera's map position to the destination runway's A end. The
				// result of world_utils.measure is scaled by 0.6213 for miles and truncated to an
				// int string, which update_atc_altitude parses again.
				if (common_vars.use_miles == true)
				{
					common_vars.km_left_to_destination = ((int)(GetComponent<world_utils>().measure(destination_lat, destination_long, ll[0], ll[1])*0.6213f)).ToString();
				}
				else{common_vars.km_left_to_destination = ((int)GetComponent<world_utils>().measure(destination_lat, destination_long, ll[0], ll[1])).ToString();}
				// set target for ai if in air, send pilot frequency messages
				if (atc_current_state == IN_READY_FOR_TAKE_OFF) 
				{
					// Ready for takeoff, first pass: the player calls ready, the tower clears, and
					// the player reads back. Sub-state is set to 1 before the readback, so the
					// clearance is not repeated on the next pass.
					if (atc_sub_state == 0) 
					{
						set_current_atc_target();
						//
						atc_message = new Dictionary<string, int>();
						atc_message [current_atc_name] = 0;
						atc_message ["Tower"] = 0;
						atc_message [common_vars.airline_radio_callsign [menu_settings.GetComponent<settings_global> ().USER_AIRLINE]] = 0;
						atc_message [string.Join (string.Empty, flight_numbers)] = 2;
						atc_message ["at runway"] = 0;
						atc_message [departure_runway] = 2;
						atc_message ["ready for takeoff"] = 0;
						yield return StartCoroutine (set_pilot_message (atc_message, false));
						//
						atc_message = new Dictionary<string, int>();
						atc_message [common_vars.airline_radio_callsign [menu_settings.GetComponent<settings_global> ().USER_AIRLINE]] = 0;
						atc_message [string.Join (string.Empty, flight_numbers)] = 2;
						atc_message ["Cleared for takeoff runway"] = 0;
						atc_message [departure_runway] = 2;
						yield return StartCoroutine (set_atc_message (atc_message, false));
						//
						atc_sub_state = 1;
						atc_message = new Dictionary<string, int>();
						atc_message ["Cleared for takeoff runway"] = 0;
						atc_message [departure_runway] = 2;
						atc_message [common_vars.airline_radio_callsign [menu_settings.GetComponent<settings_global> ().USER_AIRLINE]] = 0;
						atc_message [string.Join (string.Empty, flight_numbers)] = 2;
						yield return StartCoroutine (set_pilot_message (atc_message, false));
						clear_atc_message (0);
					} 
					else 
					{
						// Departure is handed off once the aircraft is within 190 units of the
						// departure point horizontally, or the altitude exceeds 1000.
						dist = Vector2.Distance (new Vector2 (atc_departure_point.transform.position.x, atc_departure_point.transform.position.z), new Vector2 (this.gameObject.transform.position.x, this.gameObject.transform.position.z));
						//
						if (dist < 190f || Convert.ToInt16(common_vars.ALTITUDE) > 1000) 
						{
							// If the departure airport has a departure or approach radio, the
							// player is handed to it (Departure on) and the phase becomes
							// departure. Without one, the phase goes straight to center with no
							// radio exchange.
							AIRPORT_RADIO_OBJECT = db_manager.GetComponent<world_database> ().get_DEP_APP_from_icao (departure_icao);
							//
							if (AIRPORT_RADIO_OBJECT.Count > 0) 
							{
								print ("calling " + AIRPORT_RADIO_OBJECT [0].RADIO_NAME + " " + AIRPORT_RADIO_OBJECT [0].ICAO);
								//
								atc_message = get_atc_handoff_message (AIRPORT_RADIO_OBJECT [0], 1, string.Empty, string.Empty);
								yield return StartCoroutine (set_atc_message (atc_message, false));
								//
								atc_message = get_pilot_handoff_message (AIRPORT_RADIO_OBJECT [0], string.Empty, string.Empty);
								yield return StartCoroutine (set_pilot_message (atc_message, false));
								clear_atc_message (0);
								//
								current_atc_icao = AIRPORT_RADIO_OBJECT [0].ICAO;
								current_atc_name = AIRPORT_RADIO_OBJECT [0].RADIO_NAME;
								current_atc_type = radio_type_dict [AIRPORT_RADIO_OBJECT [0].RADIO_TYPE];
								//
								atc_sub_state = 0;
								atc_current_state = IN_DEPARTURE;
								set_current_atc_target();
								//
								new_atc_voice ();
							} 
							else 
							{
								atc_sub_state = 0;
								atc_current_state = IN_CENTER;
								set_current_atc_target();
							}
							//
							if(common_vars.ONGOING_CAREER_FLIGHT==true){save_career();}
						}
					}
				} 
				else if (atc_current_state == IN_DEPARTURE) 
				{
					// Departure lasts one pass: the next pass with sub-state 0 moves to center, so
					// the center logic starts about wait_seconds later.
					if (atc_sub_state == 0) 
					{
						clear_atc_message (0);
						atc_sub_state = 0;
						atc_current_state = IN_CENTER;
					}
				} 
				else if (atc_current_state == IN_CENTER) 
				{
					if (atc_sub_state == 0) 
					{
						// Center ends when the aircraft is within 360 units of the approach point.
						// The phase switches before the handoff, so approach handling starts on
						// the next pass.
						dist = Vector2.Distance(new Vector2(atc_approach_point.transform.position.x, atc_approach_point.transform.position.z), new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.z));
						if (dist < 360f)
						{
							set_current_atc_target ();
							atc_sub_state = 0;
							atc_current_state = IN_APPROACH;
							//
							AIRPORT_RADIO_OBJECT = db_manager.GetComponent<world_database> ().get_DEP_APP_from_icao (destination_icao);
							if (AIRPORT_RADIO_OBJECT.Count > 0) 
							{
								// The handoff is spoken only when the listed station's ICAO
								// differs from the destination ICAO. A Departure-type station is
								// relabelled Approach in current_atc_type.
								if (destination_icao != AIRPORT_RADIO_OBJECT [0].ICAO) 
								{
									atc_message = get_atc_handoff_message (AIRPORT_RADIO_OBJECT [0], 2, string.Empty, string.Empty);
									yield return StartCoroutine (set_atc_message (atc_message, false));
									//
									atc_message = get_pilot_handoff_message (AIRPORT_RADIO_OBJECT [0], string.Empty, string.Empty);
									yield return StartCoroutine (set_pilot_message (atc_message, false));
									clear_atc_message (0);
									//
									current_atc_icao = AIRPORT_RADIO_OBJECT [0].ICAO;
									current_atc_name = AIRPORT_RADIO_OBJECT [0].RADIO_NAME;
									current_atc_type = radio_type_dict [AIRPORT_RADIO_OBJECT [0].RADIO_TYPE];
									if (current_atc_type == "Departure") {
										current_atc_type = "Approach";
									}
									new_atc_voice ();
								}
							}
						} 
						else 
						{
							// While en route, each pass issues any needed heading correction and
							// altitude assignment. It then checks approach sectors, then center
							// sectors, then AI traffic.
							yield return StartCoroutine (update_atc_target_heading ());
							yield return StartCoroutine (update_atc_altitude());
							//
							ll = GetComponent< world_utils >().px2ll (common_vars.camera_world_position.x, common_vars.camera_world_position.z, 8);
							AIRPORT_RADIO_OBJECT = db_manager.GetComponent<world_database>().get_APP_for_ll(ll[0].ToString(), ll[1].ToString());
							if (AIRPORT_RADIO_OBJECT.Count > 0) {
								foreach (AirportRadioObject AR_APP in AIRPORT_RADIO_OBJECT) {
									// Every approach station at the camera's position with both a
									// different ICAO and a different name triggers a full handoff
									// and check-in. There is no break, so several matches play in
									// sequence.
									if (AR_APP.ICAO != current_atc_icao && AR_APP.RADIO_NAME != current_atc_name) 
									{
										atc_message = get_atc_handoff_message (AR_APP, 2, string.Empty, string.Empty);
										yield return StartCoroutine (set_atc_message (atc_message, false));
										//
										atc_message = get_pilot_handoff_message (AR_APP, string.Empty, string.Empty);
										yield return StartCoroutine (set_pilot_message (atc_message, false));
										//
										current_atc_icao = AR_APP.ICAO;
										current_atc_name = AR_APP.RADIO_NAME;
										current_atc_type = radio_type_dict [AR_APP.RADIO_TYPE];
										new_atc_voice ();
										//
										atc_message = get_pilot_contact_message (AR_APP, string.Empty, string.Empty);
										yield return StartCoroutine (set_pilot_message (atc_message, false));
										//
										atc_message = get_atc_contact_message (AR_APP, string.Empty, string.Empty);
										yield return StartCoroutine (set_atc_message (atc_message, false));
										//
										clear_atc_message (0);
									}
								}
							} 
							else 
							{
								// With no approach station here, center stations are checked after
								// a 2 second pause. The loop stops at the first one that matches
								// the current controller by ICAO or name.
								yield return new WaitForSeconds(2f);
								AIRPORT_RADIO_OBJECT = db_manager.GetComponent<world_database>().get_CON_for_ll(ll[0].ToString(), ll[1].ToString());
								if (AIRPORT_RADIO_OBJECT.Count > 0) {
									foreach (AirportRadioObject AR_CON in AIRPORT_RADIO_OBJECT) {
										yield return new WaitForFixedUpdate();
										if (AR_CON.ICAO == current_atc_icao || AR_CON.RADIO_NAME == current_atc_name) 
										{
											break;
										}
										bool inside_atcc_poly = false;
										//
										Vector2 point = new Vector2(ll [0], ll [1]);
										//
										float[] x_coords = Array.ConvertAll (AR_CON.LAT_COORDS.Split (new char[]{ ',' }), float.Parse);
										// LAT_COORDS and LONG_COORDS are comma-separated vertex
										// lists of equal length. Latitude is treated as x and
										// longitude as y, matching the point built from ll[0] and
										// ll[1]. float.Parse throws on a malformed entry.
										float[] y_coords = Array.ConvertAll (AR_CON.LONG_COORDS.Split (new char[]{ ',' }), float.Parse);
										int polySides = x_coords.Length;
										// Even-odd ray test: j trails i, so each pass checks edge
										// (j, i). The flag flips each time that edge straddles the
										// point's y and crosses it left of the point's x. Example:
										// square x 0,10,10,0 and y 0,0,10,10 with point (5,5).
										// Only edges (3,0) and (1,2) straddle y 5. The first
										// crosses at x 0 and flips the flag to true; the second is
										// skipped because both its x values are 10. So the point
										// is inside.
										int j = polySides - 1;
										//
										for (int i = 0; i < polySides; i++) {
											// Each vertex waits one fixed update, so a large
											// polygon spreads the test over many physics steps.
											yield return new WaitForFixedUpdate ();
											//
											if (((y_coords [i] < point.y && y_coords [j] >= point.y)
											    || (y_coords [j] < point.y && y_coords [i] >= point.y))) {
												if ((x_coords [i] <= point.x || x_coords [j] <= point.x)) {
													inside_atcc_poly ^= ((x_coords [i] + (point.y - y_coords [i]) / (y_coords [j] - y_coords [i]) * (x_coords [j] - x_coords [i])) < point.x);
												}
											}
											j = i;
										}
										//
										if (inside_atcc_poly == true) 
										{
											// Inside: hand off, switch controller and voice, check
											// in, then stop scanning.
											atc_message = get_atc_handoff_message(AR_CON, 2, string.Empty, string.Empty);
											yield return StartCoroutine (set_atc_message (atc_message, false));
											//
											atc_message = get_pilot_handoff_message(AR_CON, string.Empty, string.Empty);
											yield return StartCoroutine (set_pilot_message (atc_message, false));
											//
											current_atc_icao = AR_CON.ICAO;
											current_atc_name = AR_CON.RADIO_NAME;
											current_atc_type = radio_type_dict [AR_CON.RADIO_TYPE];
											new_atc_voice ();
											//
											atc_message = get_pilot_contact_message(AR_CON, string.Empty, string.Empty);
											yield return StartCoroutine (set_pilot_message (atc_message, false));
											atc_message = get_atc_contact_message(AR_CON, string.Empty, string.Empty);
											yield return StartCoroutine (set_atc_message (atc_message, false));
											clear_atc_message (0);
											break;
										}
									}
								}
								// A further 4 second pause follows the center check, on top of
								// wait_seconds.
								yield return new WaitForSeconds(4f);
							}
							//
							if (ai_traffic == true) {yield return StartCoroutine(check_ai_planes_radio());}
						}
					}
				} 
				else if (atc_current_state == IN_APPROACH) 
				{
					// The first approach pass re-aims at the landing point and may issue a turn.
					// After that, heading is corrected each pass until the aircraft is within 600
					// units of the landing point, which moves the phase to tower.
					if (atc_sub_state == 0) 
					{
						set_current_atc_target();
						//
						yield return StartCoroutine (update_atc_target_heading());
						atc_sub_state = 1;
					} 
					else 
					{
						dist = Vector2.Distance (new Vector2 (atc_landing_point.transform.position.x, atc_landing_point.transform.position.z), new Vector2 (this.gameObject.transform.position.x, this.gameObject.transform.position.z));
						if (dist < 600f) {
							//
							yield return StartCoroutine (update_atc_target_heading());
							atc_sub_state = 0;
							atc_current_state = IN_TOWER;
						}
						else {
							yield return StartCoroutine (update_atc_target_heading());
						}
					}
				} 
				else if (atc_current_state == IN_TOWER) 
				{
					if (atc_sub_state == 0) 
					{
						// ILS guidance is enabled only if the HUD ILS setting is on, but the hud's
						// change_ils_state is called either way.
						if (menu_settings.GetComponent<settings_global> ().USER_HUD_ILS) {common_vars.ils_active = true;}
						this.gameObject.GetComponent<hud>().change_ils_state();
						//
						AIRPORT_RADIO_OBJECT = db_manager.GetComponent<world_database>().get_TWR_from_icao(destination_icao);
						// Hands off to the destination tower when one is listed; the landing
						// clearance follows whether or not one is.
						if (AIRPORT_RADIO_OBJECT.Count > 0) 
						{
							atc_message = get_atc_handoff_message(AIRPORT_RADIO_OBJECT[0], 2, string.Empty, string.Empty);
							yield return StartCoroutine (set_atc_message (atc_message, false));
							//
							atc_message = get_pilot_handoff_message(AIRPORT_RADIO_OBJECT[0], string.Empty, string.Empty);
							yield return StartCoroutine (set_pilot_message (atc_message, false));
							clear_atc_message(0);
							//
							current_atc_icao = AIRPORT_RADIO_OBJECT[0].ICAO;
							current_atc_name = AIRPORT_RADIO_OBJECT[0].RADIO_NAME;
							current_atc_type = radio_type_dict[AIRPORT_RADIO_OBJECT[0].RADIO_TYPE];
							new_atc_voice();
						}
						set_current_atc_target();
						//
						yield return StartCoroutine (update_atc_target_heading());
						//
						atc_message = new Dictionary<string, int>();
						atc_message [common_vars.airline_radio_callsign [menu_settings.GetComponent<settings_global> ().USER_AIRLINE]] = 0;
						atc_message [string.Join (string.Empty, flight_numbers)] = 2;
						atc_message ["Cleared to land runway"] = 0;
						atc_message [destination_runway] = 2;
						yield return StartCoroutine (set_atc_message (atc_message, false));
						//
						atc_message = new Dictionary<string, int>();
						atc_message ["Cleared to land runway"] = 0;
						atc_message[destination_runway] = 2;
						atc_message [common_vars.airline_radio_callsign [menu_settings.GetComponent<settings_global> ().USER_AIRLINE]] = 0;
						atc_message [string.Join (string.Empty, flight_numbers)] = 2;
						yield return StartCoroutine (set_pilot_message (atc_message, false));
						clear_atc_message (0);
						//
						atc_sub_state = 1;
					} 
					else 
					{
						// After the clearance, ILS is switched off once the aircraft is within 120
						// units of the landing point or below 200 altitude. From then on the loop
						// polls every second.
						if (common_vars.ils_active == true) 
						{
							dist = Vector2.Distance(new Vector2(atc_landing_point.transform.position.x, atc_landing_point.transform.position.z), new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.z));
							if (dist < 120f || common_vars.ALTITUDE < 200) 
							{
								common_vars.ils_active = false;
								this.gameObject.GetComponent<hud>().change_ils_state();
							}
						} 
						else 
						{
							wait_seconds = 1;
							dist = Vector2.Distance(new Vector2(atc_landing_point.transform.position.x, atc_landing_point.transform.position.z), new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.z));
							// Landed means within 800 units of the landing point, raw altitude
							// truncating to 0, and speed under 10. The flag is set here and
							// check_radio keeps running in the tower phase.
							if (dist < 800f && (int)common_vars.ALTITUDE_RAW == 0 && (int)GetComponent<SACMobileSharp>().current_speed < 10) {
								common_vars.landed = true;
							}
						}
					}
				}
				// The pause is 4 seconds by default and 1 second during the final landing check.
				yield return new WaitForSeconds(wait_seconds);
			}
        }
    }
}
