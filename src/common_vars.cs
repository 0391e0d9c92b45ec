/*
 * Prepares a flight scene from the user's menu choices and holds the static state that other
 * scripts read and write during the flight. Start resets the per-flight statics, finds the
 * "menu_settings" and "DB Manager" objects, and applies terrain detail, fog and HUD options
 * through set_up_scene_globals. It then builds the aircraft through load_plane_prefab, which
 * finishes by texturing it through load_time_dep_texture. After that it positions the camera rig,
 * creates named objects for the runway ends, and fills the tile colour table. Each step reads from
 * settings_global, so the menu object must exist before Start runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using System;

/// <summary>
/// Statics keep their values when Unity loads another scene, so anything that must start fresh for
/// a flight has to be reassigned in Start.
/// </summary>
public class common_vars : MonoBehaviour {

	//Set up global vars between the scene
	//Thought this was prettier than capitals
	public static bool simulation_active=false;
	
	/// <summary>
	/// Start resets crashed and landed to false; other scripts change them during the flight.
	/// </summary>
	public static bool crashed=false;
	public static bool landed=false;
	public static bool autopilot_enabled=false;
	/// <summary>
	/// Start overwrites gears_state and seatbelts_active with the menu's values, so these
	/// initialisers only matter before the first Start.
	/// </summary>
	public static int gears_state=0;
	public static bool seatbelts_active=true;
	public static bool requests_undone=false;
		
	public static int current_career_aircraft_index = -1;
	public static bool ONGOING_FLIGHT_FREE_FOOD = false;
	public static bool ONGOING_FLIGHT_FREE_DRINKS = false;
	public static bool ONGOING_FLIGHT_AUTO_CLEAN = false;
	public static bool ONGOING_CAREER_FLIGHT = false;
	
	public static string TILE_TILETYPE_SNOW = "00";
	public static string TILE_TILETYPE_SNOW2 = "01";
	public static string TILE_TILETYPE_SNOW3 = "02";
	public static string TILE_TILETYPE_GRASS = "10";
	public static string TILE_TILETYPE_GRASS2 = "11";
	public static string TILE_TILETYPE_GRASS3 = "12";
	public static string TILE_TILETYPE_FOREST = "22";
	public static string TILE_TILETYPE_FOREST2 = "23";
	public static string TILE_TILETYPE_TUNDRA = "30";
	public static string TILE_TILETYPE_TUNDRA2 = "31";
	public static string TILE_TILETYPE_CROP = "40";
	public static string TILE_TILETYPE_CROP2 = "41";
	public static string TILE_TILETYPE_CROP3 = "42";
	public static string TILE_TILETYPE_CROP4 = "43";
	public static string TILE_TILETYPE_SAND = "50";
	public static string TILE_TILETYPE_SAND2 = "51";
	public static string TILE_TILETYPE_SWAMP = "60";
	public static string TILE_TILETYPE_WATER = "70";
	public static string TILE_TILETYPE_TOWN = "80";
	public static string TILE_TILETYPE_SKYSCRAPERS = "81";
	public static string TILE_TILETYPE_SUBURB = "82";
	
	/// <summary>
	/// Start replaces this array with the one held by settings_global, not a copy of its contents.
	/// </summary>
	public static int[] START_PIXEL_WORLD=new int[2];
	public static int[] LAST_LOAD_PIXEL_WORLD=new int[2];
	/// <summary>
	/// Default 512 is replaced by the user's terrain cache size in set_up_scene_globals, and the
	/// fog range is chosen from it.
	/// </summary>
	public static int TERRAIN_RES = 512;
	public static int TERRAIN_MATERIALS = 4;
	public static int TILE_RES = 256;
	public static float TERRAIN_RESCALE=10;
	/// <summary>
	/// With the defaults this is 512 * 10 = 5120 and the half is 2560; both are computed only once
	/// here, so set_up_scene_globals recomputes them after changing TERRAIN_RES.
	/// </summary>
	public static int TERRAIN_RES_SCENE=TERRAIN_RES*(int)TERRAIN_RESCALE;
	public static int TERRAIN_RES_SCENE_HALF = TERRAIN_RES_SCENE / 2;
	
	// empty = 0, airport_name = 1, airport_full = 2;
	public static int LABELS_SHOW_AIRPORT = 0;
	public static bool LABELS_SHOW_CITY = true;
	public static bool HUD_SHOW_DISTANCE_LEFT = false;
	public static float USER_HUD_SCALE = 1;
	
	public static string TIME_OF_DAY="Day";
	
	//Weather effect
	public static bool touching_ground=true;
	public static int landing_smoke_state=0;
	
	/// <summary>
	/// Stays null until Start builds it, so readers must not run earlier.
	/// </summary>
	public static System.Collections.Generic.Dictionary<string, UnityEngine.Color> tiletype_dict;

	private GameObject menu_settings;
	private GameObject db_manager;
	
	/// <summary>
	/// Copies terrain size, HUD and label options and time of day from settings_global into the
	/// statics, and tunes the "terrain_new2" terrain and scene fog to match.
	/// </summary>
	void set_up_scene_globals()
	{
		// A value that does not convert to a 16-bit integer throws here, before the rest of the
		// scene setup runs.
		TERRAIN_RES = Convert.ToInt16(menu_settings.GetComponent<settings_global>().USER_TERRAIN_CACHE_SIZE);
		USER_HUD_SCALE = menu_settings.GetComponent<settings_global>().USER_HUD_SCALE;
		use_miles = menu_settings.GetComponent<settings_global>().USER_DISTANCE_IN_MILES;
		
		// Without this recomputation the scene sizes would still reflect 512; for example, a cache
		// size of 1024 gives 10240 and 5120.
		TERRAIN_RES_SCENE=TERRAIN_RES*(int)TERRAIN_RESCALE;
		TERRAIN_RES_SCENE_HALF = TERRAIN_RES_SCENE / 2;
		
		// The scene must contain a GameObject named "terrain_new2" with a Terrain component, or
		// this throws.
		Terrain terrain = GameObject.Find("terrain_new2").GetComponent<Terrain>();
		// Lower pixel error builds the terrain mesh closer to the heightmap, from 3 at Maximum to
		// 150 at Lowest; an unmatched string leaves the terrain's current value.
		if(menu_settings.GetComponent<settings_global>().USER_TERRAIN_GEOMETRY_DETAIL == "Maximum")
		{
			terrain.heightmapPixelError=3;
		}
		else if(menu_settings.GetComponent<settings_global>().USER_TERRAIN_GEOMETRY_DETAIL == "Very High")
		{
			terrain.heightmapPixelError=15;
		}
		else if(menu_settings.GetComponent<settings_global>().USER_TERRAIN_GEOMETRY_DETAIL == "High")
		{
			terrain.heightmapPixelError=25;
		}
		else if(menu_settings.GetComponent<settings_global>().USER_TERRAIN_GEOMETRY_DETAIL == "Medium")
		{
			terrain.heightmapPixelError=50;
		}
		else if(menu_settings.GetComponent<settings_global>().USER_TERRAIN_GEOMETRY_DETAIL == "Low")
		{
			terrain.heightmapPixelError=100;
		}
		else if(menu_settings.GetComponent<settings_global>().USER_TERRAIN_GEOMETRY_DETAIL == "Lowest")
		{
			terrain.heightmapPixelError=150;
		}
		
		// Terrain nearer than basemapDistance is drawn with its full splat textures, from 1700 at
		// Maximum down to 50 at Lowest; an unmatched string keeps the current distance.
		if(menu_settings.GetComponent<settings_global>().USER_TERRAIN_FILTERING_QUALITY == "Maximum")
		{
			terrain.basemapDistance=1700;
		}
		else if(menu_settings.GetComponent<settings_global>().USER_TERRAIN_FILTERING_QUALITY == "Very High")
		{
			terrain.basemapDistance=1300;
		}
		else if(menu_settings.GetComponent<settings_global>().USER_TERRAIN_FILTERING_QUALITY == "High")
		{
			terrain.basemapDistance=800;
		}
		else if(menu_settings.GetComponent<settings_global>().USER_TERRAIN_FILTERING_QUALITY == "Medium")
		{
			terrain.basemapDistance=500;
		}
		else if(menu_settings.GetComponent<settings_global>().USER_TERRAIN_FILTERING_QUALITY == "Low")
		{
			terrain.basemapDistance=200;
		}
		else if(menu_settings.GetComponent<settings_global>().USER_TERRAIN_FILTERING_QUALITY == "Lowest")
		{
			terrain.basemapDistance=50;
		}
		
		LABELS_SHOW_CITY = menu_settings.GetComponent<settings_global>().USER_HUD_CITY_LABELS;
		HUD_SHOW_DISTANCE_LEFT = menu_settings.GetComponent<settings_global>().USER_HUD_DISTANCE_LEFT;
		// The ICAO flag is tested first, so if both label flags are set, LABELS_SHOW_AIRPORT
		// becomes 1.
		if (menu_settings.GetComponent<settings_global>().USER_HUD_AIRPORT_ICAO_LABELS)
			LABELS_SHOW_AIRPORT = 1;
		else if (menu_settings.GetComponent<settings_global>().USER_HUD_AIRPORT_NAMES_LABELS)
			LABELS_SHOW_AIRPORT = 2;
		else
			LABELS_SHOW_AIRPORT = 0;
		
		TIME_OF_DAY = menu_settings.GetComponent<settings_global>().USER_TIME_OF_DAY;
		
		// Fog range follows the terrain cache size: 512 gives 1000 to 1200, 1024 gives 1500 to
		// 1850, and any other size gives 2000 to 2600.
		int st = 0;
		int end = 0;
		if (TERRAIN_RES==512)
		{
			st=1000;
			end=1200;
		} 
		else if (TERRAIN_RES==1024)
		{
			st=1500;
			end=1850;
		}
		else
		{
			st=2000;
			end=2600;
		}
		
		RenderSettings.fogStartDistance=st;
		RenderSettings.fogEndDistance=end;
	}
	
	/// <summary>
	/// Clones the scene object named "sphere" at the given pose and names it "ball_" plus name,
	/// enabling its renderer so the clone shows even if the template's is off.
	/// </summary>
	private void add_sphere(string name, Vector3 pos, Quaternion rot)
	{
		GameObject sphere_orig = GameObject.Find("sphere");
		
		GameObject sphere = (GameObject)GameObject.Instantiate(sphere_orig, pos, rot);
		sphere.name = "ball_" + name;
		sphere.GetComponent<Renderer>().enabled=true;
	}
	
	public static Vector3 camera_world_position = new Vector3(0,0,0);
	public static string HEADING="000";
	public static string CAMERA_HEADING="000";
	public static int ALTITUDE=0;
	public static int ALTITUDE_AUTOPILOT_CHECK=0;
	public static int ALTITUDE_SEALEVEL=0;
	public static float ALTITUDE_RAW=0;
	public static float ALTITUDE_RAW_SEALEVEL=0;
	public static string ALTITUDE_STR_HUD="0";
	public static string SPEED_STR_HUD="0";

	// Public variables
	
	public static string message_warning=string.Empty;
	public static string message_passenger=string.Empty;
	
	/// <summary>
	/// Start resets this to "?" for each flight.
	/// </summary>
	public static string km_left_to_destination="?";
	
	//Altitude difference between sea level and the closet approach runway for the landing
	public static float ALT_SEA_DIFF=0;

	/// <summary>
	/// Start does not reset this flag, so a value set before the scene loads is still in effect
	/// when Start checks it.
	/// </summary>
	public static bool plane_need_runway_placing = false;
	/// <summary>
	/// Start takes this from settings_global, or uses an all-zero matrix when the menu object is
	/// missing.
	/// </summary>
	public static Matrix4x4 device_rested_position;
	
	public static string approach_runway_name_end=string.Empty;
	public static AirportRunwayObject approach_runway=null;

	/// <summary>
	/// Start replaces this with a new dictionary; a script that held the old one keeps the old
	/// contents.
	/// </summary>
	public static System.Collections.Generic.Dictionary<string, FlightAttendant> flight_attendants = new Dictionary<string, FlightAttendant>();

	public static string ATC_TEXT=string.Empty;
	
	public static bool ils_active = false;
	
	public static AircraftObject SELECTED_AIRCRAFT_OBJECT;

	public static System.Collections.Generic.Dictionary<string, string> airline_radio_callsign = new Dictionary<string, string>();
	public static System.Collections.Generic.Dictionary<string, string> airline_short_callsign = new Dictionary<string, string>();
	public static System.Collections.Generic.List<string> airlines = new List<string>();
	public static System.Collections.Generic.List<Vector2> bad_weather_points = new List<Vector2>();
	public static string current_weather_sky = string.Empty;
	public static int current_weather_sky_index=0;
	public static bool interior_view=false;

	public static CareerObject current_career;

	public static Transform camera_transform;

	public static bool use_miles = false;
	public static bool play_cash_sound = false;
	public static int world_x_pix_flip = 1;

	/// <summary>
	/// Order matters here: menu_settings and db_manager are looked up before anything reads them,
	/// and the plane is loaded before the start position and camera pose are applied.
	/// </summary>
	void Start () {
		// Reset the per-flight statics, because values from a previous flight survive the scene
		// load.
		simulation_active=false;
		requests_undone=false;
		approach_runway=null;
		crashed=false;
		landed=false;
		interior_view=false;
		HEADING="000";
		CAMERA_HEADING="000";
		touching_ground=true;
		km_left_to_destination="?";
		play_cash_sound = false;
		// New instances rather than Clear, so any reference still held to the previous flight's
		// collections is left unchanged.
		bad_weather_points = new List<Vector2>();
		flight_attendants = new System.Collections.Generic.Dictionary<string, FlightAttendant>();
		message_passenger=string.Empty;
		message_warning=string.Empty;
		
		// GameObject.Find returns null when no object has this name; every later settings read
		// depends on this lookup.
		menu_settings = GameObject.Find("menu_settings");
		db_manager = GameObject.Find("DB Manager");
		
		set_up_scene_globals();
		
		ils_active=menu_settings.GetComponent<settings_global>().ILS_ACTIVE;
		
		autopilot_enabled = menu_settings.GetComponent<settings_global>().AUTOPILOT_ENABLED;
		gears_state=menu_settings.GetComponent<settings_global>().GEARS_STATE;
		seatbelts_active=menu_settings.GetComponent<settings_global>().SEATBELTS_ACTIVE;
		
		//Keep the device awake
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Cached so other scripts can read the camera without searching for it by name.
		camera_transform = GameObject.Find("plane_camera").transform;
		
		if (menu_settings!=null)
		{
			device_rested_position=menu_settings.GetComponent<settings_global>().device_rest_position;
		}
		else
		{
			device_rested_position=new Matrix4x4();
		}
		
		//Load plane first to get the global settings value, plane speed needs it!
		load_plane_prefab();

		START_PIXEL_WORLD = menu_settings.GetComponent<settings_global>().START_PIXEL_WORLD;
		// Both statics now point at the same array, so writing an element through either changes
		// both until one is reassigned.
		LAST_LOAD_PIXEL_WORLD = START_PIXEL_WORLD;

		// This script's own GameObject takes the start pose stored in the menu settings.
		gameObject.transform.position=menu_settings.GetComponent<settings_global>().CAMERA_START_TRANSFORM.position;
		gameObject.transform.rotation=menu_settings.GetComponent<settings_global>().CAMERA_START_TRANSFORM.rotation;

		// The departure runway record is read here but used only when plane_need_runway_placing is
		// set.
		AirportRunwayObject ap = db_manager.GetComponent<world_database>().get_runway_for_airport(menu_settings.GetComponent<settings_global>().DEPARTURE_ICAO, menu_settings.GetComponent<settings_global>().DEPARTURE_RUNWAY);

		if (plane_need_runway_placing)
		{
			transform.position = new Vector3(0, (float)Convert.ToDouble(ap.ALTITUDE) + 2.07f, 0);
		}
				
		// spawn the landmarks on the runways for both departure and destination
		List<AirportRunwayObject> runways = db_manager.GetComponent<world_database>().get_runways_for_airport(menu_settings.GetComponent<settings_global>().DEPARTURE_ICAO);
		// Each runway yields two empty objects at the world origin with no components, whose names
		// alone carry the airport and end, such as "runway_go_" + ICAO + "_09" for an end named
		// 09.
		foreach (AirportRunwayObject r in runways)
		{
			string runway_end_a_name = "runway_go_" + menu_settings.GetComponent<settings_global>().DEPARTURE_ICAO + "_" + r.NAMEA;
			string runway_end_b_name = "runway_go_" + menu_settings.GetComponent<settings_global>().DEPARTURE_ICAO + "_" + r.NAMEB;

			GameObject runway_end_a = new GameObject();
			runway_end_a.name = runway_end_a_name;
			
			GameObject runway_end_b = new GameObject();
			runway_end_b.name = runway_end_b_name;
		}

		// Same naming for the destination airport, so both airports' runway ends can be located by
		// name.
		List<AirportRunwayObject> dest_runways = db_manager.GetComponent<world_database>().get_runways_for_airport(menu_settings.GetComponent<settings_global>().DESTINATION_ICAO);
		foreach (AirportRunwayObject r in dest_runways)
		{
			string runway_end_a_name = "runway_go_" + menu_settings.GetComponent<settings_global>().DESTINATION_ICAO + "_" + r.NAMEA;
			string runway_end_b_name = "runway_go_" + menu_settings.GetComponent<settings_global>().DESTINATION_ICAO + "_" + r.NAMEB;
			
			GameObject runway_end_a = new GameObject();
			runway_end_a.name = runway_end_a_name;
			
			GameObject runway_end_b = new GameObject();
			runway_end_b.name = runway_end_b_name;
		}
		
		if (menu_settings.GetComponent<settings_global>().USE_LANDING_MARKERS)
		{
			// Loads the prefab from Resources at "runway/landing_markers" and renames the
			// instance, so it can be found under a fixed name.
			GameObject mark = (GameObject)GameObject.Instantiate((GameObject)Resources.Load("runway/landing_markers", typeof(GameObject)));
			mark.name = "landing_markers";
			mark.GetComponent<Renderer>().castShadows=false;
			mark.GetComponent<Renderer>().receiveShadows=false;
			// The markers start hidden with shadows off; they appear only if another script
			// enables the renderer.
			mark.GetComponent<Renderer>().enabled=false;
		}
		
		// Built afresh each Start because Dictionary.Add throws on a key that is already present.
		tiletype_dict = new System.Collections.Generic.Dictionary<string, Color>();
		// Channels are 0-255 values scaled to Unity's 0-1 range, for example 230/255f is about
		// 0.902.
		Color snow = new Color(230/255f, 230/255f, 1f, 1);
		tiletype_dict.Add("Snow", snow);		
		Color snow2 = new Color(240/255f, 240/255f, 1f, 1);
		tiletype_dict.Add("Snow2", snow2);		
		Color snow3 = new Color(1f, 240/255f, 1f, 1);
		tiletype_dict.Add("Snow3", snow3);	
		
		Color grass = new Color(0f, 153/255f, 0f, 1f);
		tiletype_dict.Add("Grass", grass);	
		Color grass2 = new Color(0f, 145/255f, 0f, 1f);
		tiletype_dict.Add("Grass2", grass2);
		Color grass3 = new Color(0f, 198/255f, 0f, 1f);
		tiletype_dict.Add("Grass3", grass3);
		
		Color forest = new Color(0f, 95/255f, 0f, 1f);
		tiletype_dict.Add("Forest", forest);
		Color forest2 = new Color(0f, 80/255f, 0f, 1f);
		tiletype_dict.Add("Forest2", forest2);
		
		Color tundra = new Color(128/255f, 128/255f, 0f, 1f);
		tiletype_dict.Add("Tundra", tundra);
		Color tundra2 = new Color(128/255f, 153/255f, 0f, 1f);
		tiletype_dict.Add("Tundra2", tundra2);
		
		Color crop = new Color(218/255f, 165/255f, 32/255f, 1f);
		tiletype_dict.Add("Crop", crop);
		Color crop2 = new Color(200/255f, 165/255f, 32/255f, 1f);
		tiletype_dict.Add("Crop2", crop2);
		Color crop3 = new Color(185/255f, 165/255f, 32/255f, 1f);
		tiletype_dict.Add("Crop3", crop3);
		Color crop4 = new Color(150/255f, 165/255f, 32/255f, 1f);
		tiletype_dict.Add("Crop4", crop4);
		
		Color sand = new Color(240/255f, 220/255f, 0f, 1f);
		tiletype_dict.Add("Sand", sand);
		Color sand2 = new Color(220/255f, 220/255f, 0f, 1f);
		tiletype_dict.Add("Sand2", sand2);
		
		Color swamp = new Color(153/255f, 102/255f, 0f, 1f);
		tiletype_dict.Add("Swamp", swamp);
		Color water = new Color(15/255f, 40/255f, 81/255f, 1f);
		tiletype_dict.Add("Water", water);
		
		// Town tiles are stored under the key "City" as pure red.
		Color town = new Color(1f, 0f, 0f, 1f);
		tiletype_dict.Add("City", town);
	}
	
	/// <summary>
	/// Picks the day or night livery and gear textures for the loaded aircraft and sets part
	/// shininess; it needs the plane's parts in the scene, so it runs at the end of
	/// load_plane_prefab.
	/// </summary>
	private void load_time_dep_texture()
	{
		string time_option = menu_settings.GetComponent<settings_global>().USER_TIME_OF_DAY.ToLower();
		
		//Sanity check...
		if (time_option!="day" && time_option!="night")
		{
			// Any other time-of-day value falls back to the day textures, so the resource path
			// always ends in a known option.
			time_option="day";
		}
		
		List<string> tex_components = new List<string>();
		tex_components.Add("body");
		tex_components.Add("aileron_left");
		tex_components.Add("aileron_right");
		tex_components.Add("elevator_left");
		tex_components.Add("elevator_right");
		tex_components.Add("propeller_right");
		tex_components.Add("propeller_left");
		
		string aircraft_key = menu_settings.GetComponent<settings_global>().USER_AIRCRAFT_KEY;
		// The path is built from the aircraft key, time option and airline without spaces; key K,
		// night and airline "A B" give "planes/K/K_night_AB".
		Texture2D text_airplane = (Texture2D)Resources.Load("planes/" + aircraft_key +"/" + aircraft_key + "_" + time_option + "_" + menu_settings.GetComponent<settings_global>().USER_AIRLINE.Replace(" ", string.Empty), typeof(Texture2D));
		
		foreach (string s in tex_components)
		{
			GameObject tex_object = GameObject.Find(s);
			// Parts that an aircraft lacks, such as propellers on a jet, are not found and are
			// skipped.
			if (tex_object!=null) 
			{
				tex_object.GetComponent<Renderer>().material.mainTexture=text_airplane;
			}
		}
		
		// One gear texture per time option is shared by every aircraft.
		Texture2D text_airplane_gear = (Texture2D)Resources.Load("planes/baked_gear_" + time_option, typeof(Texture2D));
		List<string> gear_components = new List<string>();
		gear_components.Add("gear_front");
		gear_components.Add("gear_left");
		gear_components.Add("gear_right");
		gear_components.Add("gear_double_left_b");
		gear_components.Add("gear_double_right_b");
		
		foreach (string s in gear_components)
		{
			GameObject tex_object = GameObject.Find(s);
			// Unity's implicit bool is false for null and for destroyed objects, so missing gear
			// parts are skipped.
			if (tex_object)
			{
				tex_object.GetComponent<Renderer>().material.mainTexture=text_airplane_gear;
			}
		}
		
		// Exact comparison with the untransformed setting: a value like "day" gets the day texture
		// above but no shininess change here.
		if (menu_settings.GetComponent<settings_global>().USER_TIME_OF_DAY=="Day")
		{
			//Set Shininess for Day
			foreach (string s in tex_components)
			{
				GameObject tex_object = GameObject.Find(s);
				if (tex_object!=null) 
				{
					tex_object.GetComponent<Renderer>().material.SetFloat("_Shininess", 0.35f);
				}
			}
		} 
		else if (menu_settings.GetComponent<settings_global>().USER_TIME_OF_DAY=="Night")
		{
			foreach (string s in tex_components)
			{
				GameObject tex_object = GameObject.Find(s);
				if (tex_object!=null) 
				{
					tex_object.GetComponent<Renderer>().material.SetFloat("_Shininess", 0.75f);
				}
			}
		}
		
	}
	
	/// <summary>
	/// Instantiates the selected aircraft prefab, moves its plane under "plane_master_null", and
	/// configures the follow camera, flight model, engine sounds, cabin state and optional visuals
	/// from settings and planes_library.
	/// </summary>
	private void load_plane_prefab()
	{
		string aircraft_key = menu_settings.GetComponent<settings_global>().USER_AIRCRAFT_KEY;
		
		// The prefab must be at "planes/<key>/<key>" under Resources, with the key used for both
		// folder and file.
		GameObject plane_prefab = (GameObject)GameObject.Instantiate((GameObject)Resources.Load("planes/" + aircraft_key +"/" + aircraft_key, typeof(GameObject)));
		Transform key_body =  plane_prefab.GetComponent<Transform>();
		
		// The prefab must have direct children named "plane" and "shadow"; a missing child makes
		// Find return null and the next call throws.
		Transform plane_master=key_body.Find("plane").GetComponent<Transform>();
		Transform plane_shadow=key_body.Find("shadow").GetComponent<Transform>();		
		
		// Only the plane itself is moved under the scene's "plane_master_null"; the shadow stays
		// under the prefab root.
		plane_master.transform.parent=GameObject.Find("plane_master_null").GetComponent<Transform>();
		plane_master.name="plane_object";
		plane_shadow.name="plane_shadow";
		
		GameObject plane_camera = GameObject.Find("plane_camera");
		// Camera distance and height come from the aircraft's entry in planes_library, looked up
		// by the same key.
		plane_camera.GetComponent<smooth_follow_camera>().distance=planes_library.aircrafts_library[menu_settings.GetComponent<settings_global>().USER_AIRCRAFT_KEY].CAMERA_DISTANCE;
		plane_camera.GetComponent<smooth_follow_camera>().height=planes_library.aircrafts_library[menu_settings.GetComponent<settings_global>().USER_AIRCRAFT_KEY].CAMERA_HEIGHT;

		// The flight model component on this GameObject gets the aircraft's gravity, acceleration,
		// top speed and torque values.
		GetComponent<SACMobileSharp>().GravityAtSpeed = planes_library.aircrafts_library[menu_settings.GetComponent<settings_global>().USER_AIRCRAFT_KEY].GRAVITY_AT_SPEED;
		GetComponent<SACMobileSharp>().Acceleration = planes_library.aircrafts_library[menu_settings.GetComponent<settings_global>().USER_AIRCRAFT_KEY].ACCELERATION;
		GetComponent<SACMobileSharp>().MaxSpeed = planes_library.aircrafts_library[menu_settings.GetComponent<settings_global>().USER_AIRCRAFT_KEY].MAX_SPEED;
		GetComponent<SACMobileSharp>().Torque_Speed = planes_library.aircrafts_library[menu_settings.GetComponent<settings_global>().USER_AIRCRAFT_KEY].TORQUE_SPEED;
		
		// Propeller aircraft get the prop clips, and all others get the engine clips.
		if (planes_library.aircrafts_library[menu_settings.GetComponent<settings_global>().USER_AIRCRAFT_KEY].propeller_plane)
		{
			GetComponent<SACMobileSharp>().engine_sound_low = Resources.Load("Sounds/prop_slow", typeof(AudioClip)) as AudioClip;
			GetComponent<SACMobileSharp>().engine_sound_high = Resources.Load("Sounds/prop_fast", typeof(AudioClip)) as AudioClip;
		}
		else
		{
			GetComponent<SACMobileSharp>().engine_sound_low = Resources.Load("Sounds/engine", typeof(AudioClip)) as AudioClip;
			GetComponent<SACMobileSharp>().engine_sound_high = Resources.Load("Sounds/engine2", typeof(AudioClip)) as AudioClip;
		}
		
		//Setup play aircraft object
		SELECTED_AIRCRAFT_OBJECT=planes_library.aircrafts_library[aircraft_key];
		SELECTED_AIRCRAFT_OBJECT.SELECTED_AIRLINE=menu_settings.GetComponent<settings_global>().USER_AIRLINE.Replace(" ", string.Empty);
		
		//Set up toilets
		foreach (AircraftInteriorObject interior in SELECTED_AIRCRAFT_OBJECT.INTERIORS_LIST)
		{
			foreach (ToiletObject toilet in interior.toilets)
			{
				// Every toilet starts at the menu's average dirtiness value.
				toilet.dirty_percent=menu_settings.GetComponent<settings_global>().toilet_dirty_avarage;
			}
			
			// Requests are reset before each interior's coroutine starts; the coroutine runs on
			// this component and stops if its GameObject is destroyed or deactivated.
			interior.passanger_requests=new Dictionary<string, PassangerRequest>();
			StartCoroutine(interior.request_thread());
		}
		
		
		// The shadow renderer stays enabled unless the user turned shadows off.
		if (menu_settings.GetComponent<settings_global>().USER_AIRCRAFT_SHADOW==false)
			plane_shadow.GetComponent<Renderer>().enabled=false;

		if (menu_settings.GetComponent<settings_global>().USER_WIND_EFFECTS==false)
		{
			// The plane must have children named "right_wing_wind" and "left_wing_wind" when wind
			// effects are off, or this throws.
			plane_master.Find("right_wing_wind").GetComponent<Renderer>().enabled=false;
			plane_master.Find("left_wing_wind").GetComponent<Renderer>().enabled=false;
		}
	
		// Runs last, once the plane's parts exist, so GameObject.Find can reach them by name.
		load_time_dep_texture();
	}

}
