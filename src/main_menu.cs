/*
 * Restores a flight-simulator menu's last flight choices and user settings from PlayerPrefs, and
 * loads saved game and career slots for display. Start copies each stored PlayerPrefs value into
 * its field and leaves the declared default wherever a key is absent. It then picks the opening
 * page in menu_page and sets up the list style and career map state. The coroutines
 * load_saved_careers and load_saved_games each rebuild their slot array from PlayerPrefs keys one
 * slot per frame, then clear please_wait_screen_active. Most fields are shared state that Start
 * fills before any coroutine or page reads them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; // For List<T>
using System; // for DateTime
using SimpleSQL;


public partial class main_menu : MonoBehaviour 
{
	public Texture2D menu_background ;
	public Texture2D title_loading_screen ;
	public Texture2D main_menu_screen ;
	public Texture2D create_flight_valid_screen ;
	public Texture2D create_flight_invalid_screen ;
	public Texture2D calibrate_screen ;
	public Texture2D departure_search_screen ;
	public Texture2D departure_map_screen ;
	public Texture2D arrow_up ;
	public Texture2D next ;
	public Texture2D runway_bar ;
	public Texture2D arrow_down ;
	public Texture2D career_lock_icon;
	public Texture2D select_aircraft_screen_page1 ;
	public Texture2D select_aircraft_screen_page2 ;
	public Texture2D select_airline_screen ;
	public Texture2D select_weather_time_screen ;
	public Texture2D select_weather_time_screen_time_disabled ;
	public Texture2D select_weather_time_screen_weather_disabled ;
	public Texture2D select_weather_time_screen_weather_time_disabled ;
	public Texture2D mini_map ;
	public Texture2D marker_pin ;
	/// <summary>
	/// Start resets this to (0,0).
	/// </summary>
	Vector2 marker_position;
	public Texture2D airport_result_box ;
	public Texture2D airport_result_selected_box ;
	public Texture2D airport_result_box_gray ;
	public Texture2D aircraft_result_box ;
	public Texture2D aircraft_result_selected_box ;
	public Texture2D aircraft_result_green_box ;
	public Texture2D aircraft_result_yellow_box ;
	public Texture2D aircraft_result_selection_box ;
	public Texture2D weather_rain_icon ;
	public Texture2D graphics_settings_screen ;
	public Texture2D audio_settings_screen ;
	public Texture2D terrain_settings_screen ;
	public Texture2D terrain_settings_sat_screen ;
	public Texture2D scenery_settings_screen ;
	public Texture2D hud_settings_screen ;
	public Texture2D load_game_screen;
	public Texture2D load_career_screen;
	public Texture2D load_game_error_screen;
	public Texture2D please_wait_screen;
	public Texture2D internet_icon_on;
	public Texture2D internet_icon_off;
	public Texture2D selected_icon;
	public Texture2D career_fleet_map_screen;
	public Texture2D career_create_flight_screen;
	public Texture2D career_button_fast_forward_off;
	public Texture2D career_button_fast_forward_on;
	public Texture2D career_button_create_flight;
	public Texture2D career_button_confirm_flight;
	public Texture2D career_button_go_into;
	public Texture2D career_button_take_off;
	public Texture2D career_no_funds;
	public Texture2D button_check;
	public Texture2D button_uncheck;
	public Texture2D coin_icon;
	public Texture2D clock_icon;
	public Texture2D coin_red_icon;
	public Texture2D pengar_icon;
	public Texture2D hot_destination_icon;
	public Texture2D destination_too_far_icon;

	/// <summary>
	/// Start sets this to true only when a stored ATC language is found; otherwise it stays false
	/// and the audio page is forced.
	/// </summary>
	private bool audio_settings_read_from_settings = false;
	/// <summary>
	/// Start fills this with nine null entries, so indexes 0 to 8 exist before any map texture is
	/// assigned.
	/// </summary>
	private List<Texture2D> career_maps;
	private Texture2D career_map_plane;
	/// <summary>
	/// Start sets this to (-1,0).
	/// </summary>
	private Vector2 career_map_plane_position;
	private Texture2D career_map_marker;
	private List<Vector2> bad_weather_points_menu_map;
	public float ratio = 57.5f;
	int mini_map_u = 4;
	int mini_map_v = 2;
	string career_map_time_of_day = "day";
	int career_map_u = 15;
	int career_map_v = 10;
	int bad_weather_timer = 200;

	public GUISkin main_menu_skin_hidden;
	public GUISkin main_menu_skin_visible;
	public GUISkin main_menu_skin_text_edit;

	bool loading_world;
	bool fire_button_down = false;

	public bool accelerometer_control;
	public Font my_font;
	/// <summary>
	/// Start changes this from its default in two cases: MENU_AUDIO_MENU when no ATC language is
	/// stored, and MENU_CAREER_FLEET_PAGE when a career flight is ongoing. The career check runs
	/// later in Start, so it wins when both apply.
	/// </summary>
	public int menu_page;

	/// <summary>
	/// With no initializer this is 0, the same as menu_page's default, so the opening page is the
	/// main page unless Start changes it.
	/// </summary>
	int MENU_MAIN;
	/// <summary>
	/// The page ids are plain ints rather than an enum, so each value must stay distinct from the
	/// others for menu_page to tell the pages apart.
	/// </summary>
	int MENU_CREATE_FLIGHT = 1;
	int MENU_CALIBRATE = 2;
	int MENU_SELECT_DEPARTURE = 3;
	int MENU_SELECT_DESTINATION = 4;
	int MENU_SELECT_AIRCRAFT_PAGE1 = 5;
	int MENU_TIME_WEATHER = 6;
	int MENU_SETTINGS_MENU = 7;
	int MENU_TERRAIN_MENU = 8;
	int MENU_SCENERY_MENU = 9;
	int MENU_HUD_MENU = 10;
	int MENU_FX_MENU = 11;
	int MENU_LOAD_GAME = 12;
	int MENU_LOAD_GAME_ERROR = 13;
	int MENU_AUDIO_MENU = 17;
	int MENU_SELECT_AIRLINE = 18;
	int MENU_SELECT_AIRCRAFT_PAGE2 = 19;
	int MENU_GAMEPLAY_MENU = 20;
	int MENU_CREATE_LOAD_CAREER = 21;
	int MENU_CAREER_FLEET_PAGE = 22;
	int MENU_CAREER_CREATE_FLIGHT = 25;

	int SELECT_AIRCRAFT_RETURN_MENU_OK = 1;
	int SELECT_AIRCRAFT_RETURN_MENU_CANCEL = 1;

	int SELECT_AIRPORT_RETURN_MENU_OK = 1;
	int SELECT_AIRPORT_RETURN_MENU_CANCEL = 1;

	bool MENU_CREATE_FLIGHT_VALID;

	bool INSIDE_CAREER;
	bool career_world_thread_running;
	bool debug_mode;
	bool MENU_SELECT_AIRPORT_VALID;

	bool search_airport_search_mode = true; // True = by name, False = by country
	string depart_ICAO = string.Empty;
	string depart_AIRPORT = string.Empty;
	string depart_runway = string.Empty;
	string dest_ICAO = string.Empty;
	string dest_AIRPORT = string.Empty;

	/// <summary>
	/// These flight defaults apply only when the matching PlayerPrefs key is missing in Start.
	/// </summary>
	string user_aircraft_key = "Boeing737";
	string user_aircraft_key_selection = "Boeing737";
    string user_aircraft_manufacturer = "Boeing";
    string user_aircraft_model = "737";
	string user_aircraft_airline = "Scandinavian Airlines";
	/// <summary>
	/// Start copies this value into flight_number after restoring it, so flight_number starts with
	/// the stored number.
	/// </summary>
	string user_flight_number = "23";

	string user_sky_condition = "Light Clouds";
	string user_rain_condition = "No Rain";
	string user_time_of_day = "Day";
	/// <summary>
	/// Scenery, terrain and HUD choices are kept as display strings, and Start restores them
	/// verbatim from PlayerPrefs.
	/// </summary>
	string user_scenery_city_autogen_areas = "All";
	string user_scenery_autogen_city_objects = "Sparse";
	string user_scenery_city_autogen_meshes = "All";
	string user_terrain_shader = "Painted";
	string user_atc_language = "English";
	/// <summary>
	/// Numeric choices such as this resolution are also kept as strings and restored with
	/// GetString, not GetInt.
	/// </summary>
	string user_satellite_texture_resolution = "256";
	string user_satellite_temp_size = "32MB";	
	string user_terrain_cache_size = "512";
	string user_terrain_filtering_quality = "Very High";
	string user_terrain_geometry_detail = "Very High";
	string user_terrain_texture_quality = "Medium";
	string user_hud_scale = "Normal";

	/// <summary>
	/// Boolean settings are stored in PlayerPrefs as ints and read back through int_to_bool, so
	/// only a stored 1 gives true.
	/// </summary>
	bool user_internet_weather = false;
    /// <summary>
    /// Start derives this from user_time_of_day, but only when USER_TIME_OF_DAY is stored;
    /// otherwise it keeps false.
    /// </summary>
    bool user_device_clock = false;
	bool user_hud_city_labels = true;
	bool user_hud_airport_names_labels = true;
	bool user_hud_airport_icao_labels = true;
	bool user_hud_ils = true;
	bool user_hud_distance_left = true;
	bool user_wind_effects = true;
	bool user_clouds_and_rain = true;
	bool user_aircraft_shadow = true;
	bool user_high_res_sky = true;
	bool user_lens_effects = true;
	bool user_show_runway_lights = true;
	bool user_show_landing_markers = true;
	bool user_ai_traffic = true;
	bool user_autopilot_sealevel = true;
	bool user_distance_miles = true;
	bool user_interior_gameplay = true;

    /// <summary>
    /// Both loading coroutines clear this after their last slot, so a page that sets it true before
    /// starting one sees it drop when loading ends.
    /// </summary>
    private bool please_wait_screen_active = false;

	string temp_str_search_airport = string.Empty;
	string old_temp_str_search_airport = string.Empty;
    string temp_str_search_country = string.Empty;
	string old_temp_str_search_country = string.Empty;

	int showing_depart_dest_menu = 1;
	bool aircrafts_airlines_dirty = true;

	string flight_number = string.Empty;
	bool user_new_hud_style = true;
	string selected_airport_icao = string.Empty;
	string selected_airport_name = string.Empty;
	string selected_runway_name = string.Empty;
	/// <summary>
	/// Starts with 4 entries, but load_saved_games replaces it with an 8-element array so that it
	/// matches saved_game_textures.
	/// </summary>
	JSONObject[] loaded_game_slots = new JSONObject[4];
	/// <summary>
	/// Indexed by the same slot number as loaded_game_slots, so entry i holds the screenshot for
	/// saved game i, or null.
	/// </summary>
	public Texture2D[] saved_game_textures = new Texture2D[8];

	/// <summary>
	/// load_saved_careers replaces this array on every run, so a slot whose key has been deleted
	/// becomes null.
	/// </summary>
	JSONObject[] loaded_career_slots = new JSONObject[4];

	Dictionary<string, Texture2D> airline_logos;
	List<string> hot_destinations_list;

	/////////////////////////////// Combo boxes areas -------------------
	GUIContent[] comboBoxList_sky_condition;
	private ComboBox comboBox_sky_condition;

	GUIContent[] comboBoxList_rain;
	private ComboBox comboBox_rain;

	GUIContent[] comboBoxList_time;
	private ComboBox comboBox_time;

	GUIContent[] comboBoxList_terrain_texture_resolution;
	private ComboBox comboBox_terrain_texture_resolution;

	GUIContent[] comboBoxList_geo_detail;
	private ComboBox comboBox_geo_detail;

	GUIContent[] comboBoxList_texture_detail;
	private ComboBox comboBox_texture_detail;

	GUIContent[] comboBoxList_filtering_quality;
	private ComboBox comboBox_filtering_quality;

	GUIContent[] comboBoxList_user_hud_scale;
	private ComboBox comboBox_user_hud_scale;

	GUIContent[] comboBoxList_city_autogen_areas;
	private ComboBox comboBox_city_autogen_areas;

	GUIContent[] comboBoxList_autogen_city_objects;
	private ComboBox comboBox_autogen_city_objects;

	GUIContent[] comboBoxList_city_autogen_meshes;
	private ComboBox comboBox_city_autogen_meshes;
	/////////////////////////////// -------------------
	
	Dictionary<string, string> search_airports_ICAO;
	int search_airports_ICAO_read_index = 0;

	List<string> current_airport_runway_names;
	AirportObject selected_airport;

	GUIContent[] comboBoxList_runways;
	private ComboBox comboBox_runways;

	bool airports_search_dirty = false;
	/// <summary>
	/// Start gives this white text, blank 2x2 hover backgrounds and 4-pixel padding on every side.
	/// </summary>
	GUIStyle listStyle = new GUIStyle();
	GameObject db_manager;

	GameObject menu_settings;

	// Variables for Career Create Flight
	int airport_distance_km = 0;
	int airport_gate_cost = 0;
	int flight_petrol_cost = 0;
	long career_aircraft_bill = 0;
	bool hot_destination_selected = false;
	List<bool> airport_in_range;
	List<bool> airport_affordable_price;
	/// <summary>
	/// Starts at -1, outside any valid list index.
	/// </summary>
	int career_selected_plane_key_index = -1;
	bool selected_career_flight_free_drinks = true;
	bool selected_career_flight_free_food = true;
	bool selected_career_flight_auto_cleaning = true;
	AircraftObject selected_ao;
	int career_plane_list_index = 0;
	AircraftObject career_flight_selected_aircraft;

	#region Constructor

	/// <summary>
	/// Field initializers run on construction; the rest of the setup is done in Start.
	/// </summary>
	public main_menu()
	{
	}

	#endregion

	#region Private Static Methods

	/// <summary>
	/// Converts a int to boolean.
	/// </summary>
	/// <returns>Boolean value.</returns>
	/// <param name="int_value">Integer.</param>
	bool int_to_bool(int int_value)
	{
		// Only exactly 1 maps to true; 0, 2 and -1 all give false.
		if (int_value == 1)
			return true;
		
		return false;
	} // int_to_bool

	/// <summary>
	/// Converts a String to boolean.
	/// </summary>
	/// <returns>Boolean value.</returns>
	/// <param name="str_value">String.</param>
	bool str_to_bool(string str_value)
	{
		// The "true" test ignores case, so "TRUE" and "True" give true, but " true" with a space
		// or "yes" gives false. A null argument throws at ToLower.
		if (str_value.ToLower() == "true" || str_value == "1")
			return true;
		
		return false;
	} // str_to_bool

	/// <summary>
	/// Converts a bool to int.
	/// </summary>
	/// <returns>The to int.</returns>
	/// <param name="bool_value">If set to <c>true</c> bool value.</param>
	int bool_to_int(bool bool_value)
	{
		// Gives 1 or 0, the pair that int_to_bool reads back as true and false.
		if (bool_value == true)
			return 1;
		else
			return 0;
	} // bool_to_int

	/// <summary>
	/// Determines wether the specified point falls within the specified polygon
	/// </summary>
	/// <returns>
	/// True if the point lies within, false otherwise
	/// </returns>
	/// <param name='x_coords'>
	/// Float array containing the polygon x-coordinates
	/// To close the polygon, make the first and last entries the same
	/// </param>
	/// <param name='y_coords'>
	/// Float array containing the polygon y-coordinates
	/// To close the polygon, make the first and last entries the same
	/// </param>
	/// <param name='point'>
	/// The point to be tested
	/// </param>
	bool pointInPolygon (float [] x_coords, float[] y_coords, Vector2 point)
	{
		// Ray casting: a horizontal ray runs from the point toward negative x, and each polygon
		// edge it crosses flips the result. An odd count of crossings means the point is inside.
		bool returnValue = false;
		// y_coords must be at least as long as x_coords. Empty arrays skip the loop and return
		// false.
		int numPoints = x_coords.Length;
		// j trails i by one vertex, so each pass tests edge (j,i), and the first pass tests the
		// wrap-around edge from the last vertex back to the first. A repeated closing vertex is
		// therefore not needed, and it is harmless, because a zero-length edge fails the y test.
		int j = numPoints - 1;
		for (int i = 0; i < numPoints; i++)
		{
			// The edge must straddle the point's y, with one end strictly below and the other at
			// or above. A vertex lying on the ray is then counted for only one of its two edges.
			// Because the ends differ in y, the division below never divides by zero.
			if (y_coords[i] < point.y && y_coords[j] >= point.y || y_coords[j] < point.y && y_coords[i] >= point.y)
			{
				// If both ends lie right of the point, the crossing cannot be left of it, so the
				// interpolation is skipped.
				if (x_coords[i] <= point.x || x_coords[j] <= point.x)
				{
					// This interpolates the edge's x at the point's y. Example: triangle
					// (-2,0),(10,0),(-2,10) and point (0,1). Edge (-2,10)-(-2,0) crosses at x=-2 <
					// 0, so the result flips. Edge (-2,0)-(10,0) fails the y test. For edge
					// (10,0)-(-2,10), -2 + (1-10)/(0-10)*(10+2) = 8.8 is not < 0. One crossing, so
					// the point is inside.
					if (x_coords[i] + (point.y - y_coords[i]) / (y_coords[j] - y_coords[i]) * (x_coords[j] - x_coords[i]) < point.x)
					{
						returnValue = !returnValue;
					}
				}
			}

			// Advancing j to the old i makes the next pass test the following edge.
			j = i;
		}

		return returnValue;
	} // pointInPolygon

	#endregion

	// Use this for initialization
	void Start() 
	{
		// Start resets the menu state here, before any saved values are read.
		marker_position = new Vector2(0.0f, 0.0f);
		please_wait_screen_active = false;

		// These collections must exist before any search or runway list adds to them.
		search_airports_ICAO = new Dictionary<string, string>();
		current_airport_runway_names = new List<string>();
		hot_destinations_list = new List<string>();

        menu_settings = GameObject.Find("menu_settings");

		float[] x_coords = new float[3]{-2.0f, 10.0f, -2.0f};
		float[] y_coords = new float[3]{0.0f, 0.0f, 10.0f};
		
		// Make sure the database is instantiated in the Scene
		db_manager = GameObject.Find("DB Manager");
		
		for (int i = 0; i < 8; ++i) 
		{
		}

		// Placeholders keep later indexed assignments in range.
		career_maps = new List<Texture2D>();
		for (int i = 0; i < 9; ++i) {
			career_maps.Add(null);
		}

		// Each value is restored only when its key exists, so a first run keeps the defaults
		// declared above.
		if (PlayerPrefs.HasKey("DEPARTURE_ICAO"))
		{
			depart_ICAO = PlayerPrefs.GetString("DEPARTURE_ICAO");
		}
		
		if (PlayerPrefs.HasKey("DEPARTURE_AIRPORT_NAME"))
		{
			depart_AIRPORT = PlayerPrefs.GetString("DEPARTURE_AIRPORT_NAME");
		}

		if (PlayerPrefs.HasKey("DEPARTURE_RUNWAY"))
		{
			depart_runway = PlayerPrefs.GetString("DEPARTURE_RUNWAY");
		}
		
		if (PlayerPrefs.HasKey("DESTINATION_ICAO"))
		{
			dest_ICAO = PlayerPrefs.GetString("DESTINATION_ICAO");
		}
		
		if (PlayerPrefs.HasKey("DESTINATION_AIRPORT_NAME"))
		{
			dest_AIRPORT = PlayerPrefs.GetString("DESTINATION_AIRPORT_NAME");
		}

		if (PlayerPrefs.HasKey("USER_AIRCRAFT_KEY"))
		{
			user_aircraft_key = PlayerPrefs.GetString("USER_AIRCRAFT_KEY");
		}

		if (PlayerPrefs.HasKey("USER_AIRLINE"))
		{
			user_aircraft_airline = PlayerPrefs.GetString("USER_AIRLINE");
		}

		if (PlayerPrefs.HasKey("USER_FLIGHTNUMBER"))
		{
			user_flight_number = PlayerPrefs.GetString("USER_FLIGHTNUMBER");
		}

		// This copy must follow the restore above, or flight_number would keep the declared
		// default.
		flight_number = user_flight_number;
		
		if (PlayerPrefs.HasKey("USE_INTERNET_WEATHER"))
		{
			user_internet_weather = int_to_bool(PlayerPrefs.GetInt("USE_INTERNET_WEATHER"));
		}
		
		if (PlayerPrefs.HasKey("USER_SKY_CONDITION"))
		{
			user_sky_condition = PlayerPrefs.GetString("USER_SKY_CONDITION");
		}
		
		if (PlayerPrefs.HasKey("USER_RAIN_CONDITION"))
		{
			user_rain_condition = PlayerPrefs.GetString("USER_RAIN_CONDITION");
		}
		
		if (PlayerPrefs.HasKey("USER_TIME_OF_DAY"))
		{
			user_time_of_day = PlayerPrefs.GetString("USER_TIME_OF_DAY");
			// A time of day equal to "Device Clock" also turns on the device-clock flag.
			user_device_clock = (user_time_of_day == "Device Clock");
		}
		
		if (PlayerPrefs.HasKey("USER_SCENERY_AUTOGEN_CITY_AREAS"))
		{
			user_scenery_city_autogen_areas = PlayerPrefs.GetString("USER_SCENERY_AUTOGEN_CITY_AREAS");
		}

		if (PlayerPrefs.HasKey("USER_SCENERY_AUTOGEN_CITY_OBJECTS"))
		{
			user_scenery_autogen_city_objects = PlayerPrefs.GetString("USER_SCENERY_AUTOGEN_CITY_OBJECTS");
		}
		
		if (PlayerPrefs.HasKey("USER_SCENERY_AUTOGEN_CITY_MESHES"))
		{
			user_scenery_city_autogen_meshes = PlayerPrefs.GetString("USER_SCENERY_AUTOGEN_CITY_MESHES");
		}

		if (PlayerPrefs.HasKey("USER_ATC_LANGUAGE"))
		{
			user_atc_language = PlayerPrefs.GetString("USER_ATC_LANGUAGE");
			// Records that the ATC language, and with it the audio setup, came from stored prefs.
			audio_settings_read_from_settings = true;
		} else { // Tells the main menu script the user has not yet made any choice on the ATC language from launcher screen
			menu_page = MENU_AUDIO_MENU; // forces to go to the audio settings menu page by default
		}

		if (PlayerPrefs.HasKey("USER_TERRAIN_SHADER"))
		{
			user_terrain_shader = PlayerPrefs.GetString("USER_TERRAIN_SHADER");
		}	

		if (PlayerPrefs.HasKey("USER_SATELLITE_TEXTURE_RESOLUTION"))
		{
			user_satellite_texture_resolution = PlayerPrefs.GetString("USER_SATELLITE_TEXTURE_RESOLUTION");
		}	

		if (PlayerPrefs.HasKey("USER_SATELLITE_TEMP_SIZE"))
		{
			user_satellite_temp_size = PlayerPrefs.GetString("USER_SATELLITE_TEMP_SIZE");
		}	

		if (PlayerPrefs.HasKey("USER_TERRAIN_CACHE_SIZE"))
		{
			user_terrain_cache_size = PlayerPrefs.GetString("USER_TERRAIN_CACHE_SIZE");
		}	

		if (PlayerPrefs.HasKey("USER_TERRAIN_GEOMETRY_DETAIL"))
		{
			user_terrain_geometry_detail = PlayerPrefs.GetString("USER_TERRAIN_GEOMETRY_DETAIL");
		}	

		if (PlayerPrefs.HasKey("USER_TERRAIN_TEXTURE_QUALITY"))
		{
			user_terrain_texture_quality = PlayerPrefs.GetString("USER_TERRAIN_TEXTURE_QUALITY");
		}	

		if (PlayerPrefs.HasKey("USER_TERRAIN_FILTERING_QUALITY"))
		{
			user_terrain_filtering_quality = PlayerPrefs.GetString("USER_TERRAIN_FILTERING_QUALITY");
		}	

		if (PlayerPrefs.HasKey("USER_HUD_AIRPORT_NAMES_LABELS"))
		{
			user_hud_airport_names_labels = int_to_bool(PlayerPrefs.GetInt("USER_HUD_AIRPORT_NAMES_LABELS"));
		}	

		if (PlayerPrefs.HasKey("USER_HUD_AIRPORT_ICAO_LABELS"))
		{
			user_hud_airport_icao_labels = int_to_bool(PlayerPrefs.GetInt("USER_HUD_AIRPORT_ICAO_LABELS"));
		}	

		if (PlayerPrefs.HasKey("USER_HUD_CITY_LABELS"))
		{
			user_hud_city_labels = int_to_bool(PlayerPrefs.GetInt("USER_HUD_CITY_LABELS"));
		}
		
		if (PlayerPrefs.HasKey("USER_HUD_SCALE"))
		{
			user_hud_scale = PlayerPrefs.GetString("USER_HUD_SCALE");
		}		

		if (PlayerPrefs.HasKey("USER_NEW_HUD_STYLE"))
		{
			user_new_hud_style = int_to_bool(PlayerPrefs.GetInt("USER_NEW_HUD_STYLE"));
		}		
		
		if (PlayerPrefs.HasKey("USER_HUD_ILS"))
		{
			user_hud_ils = int_to_bool(PlayerPrefs.GetInt("USER_HUD_ILS"));
		}
		
		if (PlayerPrefs.HasKey("USER_HUD_DISTANCE_LEFT"))
		{
			user_hud_distance_left = int_to_bool(PlayerPrefs.GetInt("USER_HUD_DISTANCE_LEFT"));
		}
		
		if (PlayerPrefs.HasKey("USER_WIND_EFFECTS"))
		{
			user_wind_effects = int_to_bool(PlayerPrefs.GetInt("USER_WIND_EFFECTS"));
		}
		
		if (PlayerPrefs.HasKey("USER_CLOUDS_AND_RAIN"))
		{
			user_clouds_and_rain = int_to_bool(PlayerPrefs.GetInt("USER_CLOUDS_AND_RAIN"));
		}
		
		if (PlayerPrefs.HasKey("USER_AIRCRAFT_SHADOW"))
		{
			user_aircraft_shadow = int_to_bool(PlayerPrefs.GetInt("USER_AIRCRAFT_SHADOW"));
		}
		
		if (PlayerPrefs.HasKey("USER_HIGH_RES_SKY"))
		{
			user_high_res_sky = int_to_bool(PlayerPrefs.GetInt("USER_HIGH_RES_SKY"));
		}
		
		if (PlayerPrefs.HasKey("USER_LENS_EFFECTS"))
		{
			user_lens_effects = int_to_bool(PlayerPrefs.GetInt("USER_LENS_EFFECTS"));
		}
		
		// These keys are spelled in lowercase, unlike the ones above, so any code that writes them
		// must use the same spelling.
		if (PlayerPrefs.HasKey("user_show_runway_lights"))
		{
			user_show_runway_lights = int_to_bool(PlayerPrefs.GetInt("user_show_runway_lights"));
		}
		
		if (PlayerPrefs.HasKey("user_show_landing_markers"))
		{	
			user_show_landing_markers = int_to_bool(PlayerPrefs.GetInt("user_show_landing_markers"));
		}
		
		if (PlayerPrefs.HasKey("user_ai_traffic"))
		{
			user_ai_traffic = int_to_bool(PlayerPrefs.GetInt("user_ai_traffic"));
		}

		if (PlayerPrefs.HasKey("user_autopilot_sealevel"))
		{
			user_autopilot_sealevel = int_to_bool(PlayerPrefs.GetInt("user_autopilot_sealevel"));
		}

		if (PlayerPrefs.HasKey("user_distance_miles"))
		{
			user_distance_miles = int_to_bool(PlayerPrefs.GetInt("user_distance_miles"));
		}

		if (PlayerPrefs.HasKey("user_interior_gameplay"))
		{
			user_interior_gameplay = int_to_bool(PlayerPrefs.GetInt("user_interior_gameplay"));
		}

		listStyle.normal.textColor = Color.white;
		// A blank 2x2 texture is used as the hover background for list entries.
		listStyle.onHover.background = new Texture2D(2, 2);
		listStyle.hover.background = new Texture2D(2, 2);
		listStyle.padding.left =
			listStyle.padding.right =
				listStyle.padding.top =
				listStyle.padding.bottom = 4;

		// Keep screen awake
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// This check comes after the ATC-language check, so an ongoing career flight overrides the
		// forced audio page.
		if (common_vars.ONGOING_CAREER_FLIGHT)
		{
			menu_page = MENU_CAREER_FLEET_PAGE;
			reset_before_fleet_page();
		} else {
			for (int i = 0; i < 4; ++i) {
			}
		}

		// Resources.Load with "as" leaves the marker null if no Texture2D exists at that path.
		career_map_marker = Resources.Load("gui/main_menu/career_plane_marker", typeof(Texture2D)) as Texture2D;
		// Set to (-1,0) here; the career map marker state is prepared in Start.
		career_map_plane_position = new Vector2(-1.0f, 0.0f);
		// A new empty list replaces any bad-weather points left in common_vars from an earlier
		// visit.
		common_vars.bad_weather_points = new List<Vector2>();
	} // Start

	// Update is called once per frame
	void Update() 
	{
	}

	#region Methods

	/// <summary>
	/// Loads the saved careers from PlayerPrefs.
	/// </summary>
	/// <returns>Yield.</returns>
	IEnumerator load_saved_careers()
	{
		// The array is rebuilt on each run, so stale entries from an earlier load do not survive.
		loaded_career_slots = new JSONObject[4];
		for (int index = 0; index < 4; ++index) {
			// Slots 0 to 3 are read from keys save_career_0 to save_career_3; a missing key leaves
			// its slot null.
			if (PlayerPrefs.HasKey("save_career_" + index)) {
				loaded_career_slots[index] = new JSONObject(PlayerPrefs.GetString("save_career_" + index), -2, false, false);
			}
			// Waiting one frame per slot spreads the JSON parsing over frames instead of stalling
			// a single frame.
			yield return new WaitForEndOfFrame();
		}
		// Cleared only after all four slots are read, so the wait screen covers the whole load.
		please_wait_screen_active = false;
		// One more frame passes after the flag is cleared before the coroutine ends.
		yield return new WaitForEndOfFrame();
	} // load_saved_careers

	/// <summary>
	/// Loads the saved games from PlayerPrefs.
	/// </summary>
	/// <returns>Yield.</returns>
	IEnumerator load_saved_games()
	{
		// Eight game slots, against four career slots, matching the eight entries of
		// saved_game_textures.
		loaded_game_slots = new JSONObject[8];
		for (int index = 0; index < 8; ++index) {
			// Both entries are nulled first, so a slot without a save or screenshot shows nothing
			// from an earlier load.
			loaded_game_slots[index] = null;
			saved_game_textures[index] = null;
			if (PlayerPrefs.HasKey("save_game_" + index)) {
				loaded_game_slots[index] = new JSONObject(PlayerPrefs.GetString("save_game_" + index), -2, false, false);
				// Each slot's screenshot is a PNG in persistentDataPath, named by its slot number.
				string png_path = Application.persistentDataPath + "/save_game_screenshot_" + index + ".png";
				// The texture is loaded only if the file exists; otherwise the slot keeps its data
				// with a null texture.
				if (System.IO.File.Exists(png_path)) {
					// Loading through a file URL with WWW lets the coroutine yield until the PNG
					// is read, without blocking the frame.
					WWW www = new WWW("file:///" + png_path);
					yield return www;
					// The texture is taken before Dispose releases the request.
					saved_game_textures[index] = www.texture;
					www.Dispose();
				}
			}
			// One frame passes per slot, as in load_saved_careers.
			yield return new WaitForEndOfFrame();
		}
		// Cleared only after all eight slots and their screenshots are loaded.
		please_wait_screen_active = false;
		yield return new WaitForEndOfFrame();
	} // load_saved_games

	#endregion
}
