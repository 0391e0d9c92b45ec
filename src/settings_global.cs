/*
 * Holds the game settings and per-flight state on one object that survives scene loads, with a
 * static Instance pointing at the first copy. Awake keeps that first copy and destroys any later
 * one, so only the survivor runs Start. Start fills the shared radio and short callsign tables in
 * common_vars and builds the airline list from the radio table. It then calls reset, which returns
 * the per-flight fields to their start values and leaves the user's chosen settings as they are.
 */
using System.Collections.Generic;
using UnityEngine;

public class settings_global : MonoBehaviour {

    /// <summary>
    /// Set only in Awake, by the first copy; a later copy finds it already set and is destroyed
    /// rather than replacing it.
    /// </summary>
    public static settings_global Instance;
	
	//
	// Display restore
	public Matrix4x4 device_rest_position;
	
	//
	// Screen Options
	public bool Accelerometer;
	
	// Database KEYS
	public string DEPARTURE_ICAO = string.Empty;
	public string DEPARTURE_AIRPORT_NAME = string.Empty;
	public string DEPARTURE_RUNWAY = string.Empty;
	public string DESTINATION_ICAO = string.Empty;
	public string DESTINATION_AIRPORT_NAME = string.Empty;
	
	//
	// USER SETTINGS
	public string USER_AIRCRAFT_KEY = "Boeing737";
	public string USER_AIRLINE = "Scandinavian Airlines";
	public string USER_FLIGHTNUMBER = "23";
	
	//// SIMPLE ON / OFF
	public bool
		USE_INTERNET_WEATHER 		= true,
		AUTOPILOT_SEALEVEL			= false,
		USE_LANDING_MARKERS 			= true,
		USE_AI_TRAFFIC				= true,
		USER_HUD_AIRPORT_NAMES_LABELS 	= false,
		USER_HUD_AIRPORT_ICAO_LABELS 	= false,
		USER_HUD_DISTANCE_LEFT 		= false,
		USER_DISTANCE_IN_MILES 		= false;
	
	//// SETTINGS MENU
	public int USER_SATELLITE_TEXTURE_RESOLUTION = 256;
	public string USER_SATELLITE_TEMP_SIZE = "32MB";
	public string USER_ATC_LANGUAGE = "English";
	public string USER_TERRAIN_SHADER = "Satellite";
	public string USER_SKY_CONDITION = "Light Clouds";
	public string USER_RAIN_CONDITION = "No Rain";
	public string USER_TIME_OF_DAY = "Day";
	// CITY AUTO GEN BUILDINGS
	public string USER_SCENERY_AUTOGEN_CITY_OBJECTS = "None";
	public string USER_SCENERY_AUTOGEN_CITY_AREAS = "All";
	public string USER_SCENERY_AUTOGEN_CITY_MESHES = "All";
	// TERRAIN
	public string USER_TERRAIN_CACHE_SIZE = "512";
	public string USER_TERRAIN_GEOMETRY_DETAIL = "Very High";
	public string USER_TERRAIN_TEXTURE_QUALITY = "Medium";
	public string USER_TERRAIN_FILTERING_QUALITY = "Very High";
	public float USER_HUD_SCALE = 1;
	public bool USER_HUD_CITY_LABELS = true,
		USER_HUD_ILS = true,
		USER_NEW_HUD_STYLE = true,
		USER_WIND_EFFECTS = true,
		USER_CLOUDS_AND_RAIN = true,
		USER_AIRCRAFT_SHADOW = true,
		USER_HIGH_RES_SKY = true,
		USER_LENS_EFFECTS = true;
	
	// Show Runway lights on some places on nearby runways?
	public bool SHOW_RUNWAY_LIGHTS = true;
	
	// FLIGHT GAMEPLAY
	public bool INTERIOR_GAMEPLAY = true;
	
	//
	// SETTINGS GLOBAL
	//  - gets overwritten on reset
	//
	
	// ATC USER START POS
	public Transform CAMERA_START_TRANSFORM;
	/// <summary>
	/// A two-element array; reset swaps in a fresh zeroed array rather than clearing this one, so a
	/// reference taken earlier keeps its old values.
	/// </summary>
	public int[] START_PIXEL_WORLD = new int[2];
	public string HEADING = "000";
	public int ALTITUDE = 0;
	
	// ATC STATES =>
	public int ATC_CURRENT_STATE =0;
	public int ATC_SUB_STATE = 0;
	
	//Autopilot
	public float AUTOPILOT_TARGET_HEADING = 0;
	public int AUTOPILOT_TARGET_ALTITUDE = 0;
	
	//
	//// AIRPLANE RAW SYSTEM STATES
	public float CURRENT_SPEED;
	public float CURRENT_MAG;
	public float TORQUEZM;
	public bool AUTOPILOT_ENABLED;
	public bool ILS_ACTIVE;
	
	public bool SEATBELTS_ACTIVE = true;
	
	//
	// GEARS
	public int GEARS_STATE = 0;
	
	//
	// SPEED
	public float SPEED_SLIDER = 0;
	
	//
	// PLAYER SCORE
	public int score_total_passanger_requests = 0;
	public int score_passanger_late_respons = 0;
	public int score_food_complaints = 0;
	public int score_drinks_complaints = 0;
	public int score_toilets_complaints = 0;
	public float toilet_dirty_avarage = 0;
	/// <summary>
	/// Starts at 100, not 0, and reset restores it to 100, so a fresh flight begins with full mood
	/// while every other score starts at zero.
	/// </summary>
	public float mood_percent_avarage = 100;
	
	void Start()
	{
		// RADIO CALLSIGNS
		common_vars.airline_radio_callsign = new Dictionary<string, string>();
		// Maps each selectable airline name to the word spoken as its radio callsign, and several
		// names share one callsign, as "Asiana" and "Asiana Old" do. Dictionary.Add throws on a
		// repeated key, so each name may appear only once here.
		common_vars.airline_radio_callsign.Add("American Airlines", "American");
		common_vars.airline_radio_callsign.Add("Scandinavian Airlines", "Scandinavian");
		common_vars.airline_radio_callsign.Add("Turkish Airlines", "Turkish");
		common_vars.airline_radio_callsign.Add("Air Asia", "Air Asia");
		common_vars.airline_radio_callsign.Add("Asiana", "Asiana");
		common_vars.airline_radio_callsign.Add("Asiana Old", "Asiana");
		common_vars.airline_radio_callsign.Add("Scandinavian Airlines Old", "Scandinavian");
		common_vars.airline_radio_callsign.Add("Air France", "Air France");
		common_vars.airline_radio_callsign.Add("British Airways", "British Airways");
		common_vars.airline_radio_callsign.Add("Virgin Atlantic", "Virgin Atlantic");
		common_vars.airline_radio_callsign.Add("KLM", "KLM");
		common_vars.airline_radio_callsign.Add("Air Berlin", "Air Berlin");
		common_vars.airline_radio_callsign.Add("Air China", "Air China");
		common_vars.airline_radio_callsign.Add("Easy Jet", "Easy Jet");
		common_vars.airline_radio_callsign.Add("Garuda Indonesia", "Indonesia");
		common_vars.airline_radio_callsign.Add("Ryan Air", "Ryan Air");
		common_vars.airline_radio_callsign.Add("Thompson", "Thompson");
		common_vars.airline_radio_callsign.Add("Singapore Airlines", "Singapore");
		common_vars.airline_radio_callsign.Add("Emirates", "Emirates");
		common_vars.airline_radio_callsign.Add("Qatar", "Qatar");
		common_vars.airline_radio_callsign.Add("Air Canada", "Air Canada");
		common_vars.airline_radio_callsign.Add("Finnair", "Finnair");
		common_vars.airline_radio_callsign.Add("Qantas", "Qantas");
		common_vars.airline_radio_callsign.Add("Alitalia", "Alitalia");
		common_vars.airline_radio_callsign.Add("North West", "North West");
		common_vars.airline_radio_callsign.Add("Norwegian", "Norwegian");
		common_vars.airline_radio_callsign.Add("United", "United");
		common_vars.airline_radio_callsign.Add("Lufthansa", "Lufthansa");
		common_vars.airline_radio_callsign.Add("Aeroflot", "Aeroflot");
		common_vars.airline_radio_callsign.Add("Lion Air", "Lion Air");
		
		// LOGO NAMES
		common_vars.airline_short_callsign = new Dictionary<string, string>();
		// Maps the same set of airline names to a short code. Codes are shared (both Scandinavian
		// entries give "SAS"), so a code cannot be mapped back to a single airline.
		common_vars.airline_short_callsign.Add("American Airlines", "AA");
		common_vars.airline_short_callsign.Add("Scandinavian Airlines", "SAS");
		common_vars.airline_short_callsign.Add("Turkish Airlines", "TA");
		common_vars.airline_short_callsign.Add("Scandinavian Airlines Old", "SAS");
		common_vars.airline_short_callsign.Add("Air France", "AF");
		common_vars.airline_short_callsign.Add("British Airways", "BA");
		common_vars.airline_short_callsign.Add("Virgin Atlantic", "VA");
		common_vars.airline_short_callsign.Add("KLM", "KLM");
		common_vars.airline_short_callsign.Add("Air Berlin", "AB");
		common_vars.airline_short_callsign.Add("Air China", "AC");
		common_vars.airline_short_callsign.Add("Easy Jet", "EJ");
		common_vars.airline_short_callsign.Add("Garuda Indonesia", "IND");
		common_vars.airline_short_callsign.Add("Ryan Air", "RA");
		common_vars.airline_short_callsign.Add("Thompson", "THO");
		common_vars.airline_short_callsign.Add("Singapore Airlines", "SA");
		common_vars.airline_short_callsign.Add("Emirates", "EM");
		common_vars.airline_short_callsign.Add("Qatar", "AT");
		common_vars.airline_short_callsign.Add("Air Canada", "AC");
		common_vars.airline_short_callsign.Add("Finnair", "FIN");
		common_vars.airline_short_callsign.Add("Qantas", "QA");
		common_vars.airline_short_callsign.Add("Alitalia", "AI");
		common_vars.airline_short_callsign.Add("North West", "NW");
		common_vars.airline_short_callsign.Add("Norwegian", "NR");
		common_vars.airline_short_callsign.Add("Air Asia", "AS");
		common_vars.airline_short_callsign.Add("Asiana", "ASI");
		common_vars.airline_short_callsign.Add("Asiana Old", "ASI");
		common_vars.airline_short_callsign.Add("United", "UN");
		common_vars.airline_short_callsign.Add("Lufthansa", "LH");
		common_vars.airline_short_callsign.Add("Aeroflot", "AF");
		common_vars.airline_short_callsign.Add("Lion Air", "LA");
		
		// LIST
		common_vars.airlines = new List<string>();
		// The list comes from the radio table's keys, so only airlines with a radio callsign are
		// listed; add a new airline to both tables to keep them matching.
		foreach(string airline in common_vars.airline_radio_callsign.Keys)
		{
			common_vars.airlines.Add(airline);
		}
		
		// Applies the per-flight defaults at startup. Apart from the field initializers, the only
		// thing this adds is assigning CAMERA_START_TRANSFORM.
		reset();
	}
	
	//
	// Resets the per-flight state
	public void reset()
	{
		// Only per-flight fields are reset from here on; airline, aircraft and display settings
		// keep the user's choice. The start transform is this object's own Transform, a live
		// reference, so moving this object moves the start point too.
		CAMERA_START_TRANSFORM = this.gameObject.transform;
		
		START_PIXEL_WORLD = new int[2];
		HEADING = "000";
		ALTITUDE = 0;
		
		// ATC STATES =>
		ATC_CURRENT_STATE =0;
		ATC_SUB_STATE = 0;
		
		//Autopilot
		AUTOPILOT_TARGET_HEADING = 0;
		AUTOPILOT_TARGET_ALTITUDE = 0;
		
		//
		//// AIRPLANE RAW SYSTEM STATES
		CURRENT_SPEED = 0;
		CURRENT_MAG = 0;
		TORQUEZM = 0;
		AUTOPILOT_ENABLED = false;
		ILS_ACTIVE = false;
		
		SEATBELTS_ACTIVE = true;
		GEARS_STATE = 0;
		//
		// SPEED
		SPEED_SLIDER = 0;
		//
		// PLAYER SCORE
		score_total_passanger_requests = 0;
		score_passanger_late_respons = 0;
		score_food_complaints = 0;
		score_drinks_complaints = 0;
		score_toilets_complaints = 0;
		toilet_dirty_avarage = 0f;
		mood_percent_avarage = 100f;
	}
	
	void Awake() {
		// A second settings object, such as one in a scene that is loaded again, finds Instance
		// set and removes itself at once, before its Start can rebuild the tables or reset the
		// live state.
		if (Instance) {
			DestroyImmediate(gameObject);
		} else {
			// The first copy is kept across scene loads so settings, scores and flight state carry
			// over between scenes.
			DontDestroyOnLoad(gameObject);
			Instance = this;
		}
	}
}
