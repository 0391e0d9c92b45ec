// The world's database on "DB Manager": airports, runways, radios, cities and tile settings, read
// through the SimpleSQL manager beside it. It also lays the runways, the runway end objects and the
// airport and city labels of the loaded area into the flight scene.
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleSQL;

public class world_database : MonoBehaviour {

	// how far around a tap on the mini map airports are listed, in world pixels at zoom 8
	private const float MAP_TAP_RADIUS = 512f;
	// how far around an airport its "hot destinations" may be, in world pixels at zoom 8
	private const float CLOSE_AIRPORTS_RADIUS = 1024f;
	// how high labels float above the ground, in scene units
	private const float LABEL_HEIGHT = 15f;

	private SimpleSQLManager sql_manager;

	private SimpleSQLManager db()
	{
		if (sql_manager == null)
		{
			sql_manager = GetComponent<SimpleSQLManager>();
		}
		return sql_manager;
	}

	// airports

	public List<AirportObject> get_airport(string icao)
	{
		return db().Query<AirportObject>("SELECT * FROM AirportObject WHERE ICAO = ?", icao);
	}

	// by a part of the name or the ICAO code, and a part of the country; empty matches all
	public List<AirportObject> find_airports(string name, string country)
	{
		return db().Query<AirportObject>(
			"SELECT * FROM AirportObject WHERE (NAME LIKE ? OR ICAO = ?) AND COUNTRY LIKE ? ORDER BY NAME",
			"%" + name.Trim() + "%", name.Trim().ToUpper(), "%" + country.Trim() + "%");
	}

	public List<AirportObject> get_airports_for_world_pixel(int px, int py)
	{
		return airports_around(px, py, MAP_TAP_RADIUS);
	}

	// airports near another, without itself
	public List<AirportObject> get_close_airports_for_airport_object(AirportObject airport)
	{
		List<AirportObject> airports = airports_around((float)Convert.ToDouble(airport.TILE_X), (float)Convert.ToDouble(airport.TILE_Y), CLOSE_AIRPORTS_RADIUS);
		airports.RemoveAll(a => a.ICAO == airport.ICAO);
		return airports;
	}

	// airports in the square of the radius around a world pixel, the nearest first
	private List<AirportObject> airports_around(float px, float py, float radius)
	{
		List<AirportObject> airports = db().Query<AirportObject>(
			"SELECT * FROM AirportObject WHERE CAST(TILE_X AS REAL) BETWEEN ? AND ? AND CAST(TILE_Y AS REAL) BETWEEN ? AND ?",
			px - radius, px + radius, py - radius, py + radius);
		airports.Sort((a, b) => distance_squared(a.TILE_X, a.TILE_Y, px, py).CompareTo(distance_squared(b.TILE_X, b.TILE_Y, px, py)));
		return airports;
	}

	private static double distance_squared(string x, string y, float px, float py)
	{
		double dx = Convert.ToDouble(x) - px;
		double dy = Convert.ToDouble(y) - py;
		return dx * dx + dy * dy;
	}

	// runways

	public List<AirportRunwayObject> get_runways_for_airport(string icao)
	{
		return db().Query<AirportRunwayObject>("SELECT * FROM AirportRunwayObject WHERE ICAO = ?", icao);
	}

	// the runway one of whose ends has that name, or null
	public AirportRunwayObject get_runway_for_airport(string icao, string runway)
	{
		List<AirportRunwayObject> runways = db().Query<AirportRunwayObject>(
			"SELECT * FROM AirportRunwayObject WHERE ICAO = ? AND (NAMEA = ? OR NAMEB = ?)", icao, runway, runway);
		return runways.Count > 0 ? runways[0] : null;
	}

	// the end object at the other end of the runway, or null
	public GameObject get_runway_otherend_go(string icao, string runway)
	{
		AirportRunwayObject r = get_runway_for_airport(icao, runway);
		if (r == null)
		{
			return null;
		}
		string other_end = (r.NAMEA == runway) ? r.NAMEB : r.NAMEA;
		return GameObject.Find("runway_go_" + icao + "_" + other_end);
	}

	// radios

	public List<AirportRadioObject> get_TWR_from_icao(string icao)
	{
		return db().Query<AirportRadioObject>("SELECT * FROM AirportRadioObject WHERE ICAO = ? AND RADIO_TYPE = ?", icao, "TWR");
	}

	// departure first, then approach
	public List<AirportRadioObject> get_DEP_APP_from_icao(string icao)
	{
		return db().Query<AirportRadioObject>(
			"SELECT * FROM AirportRadioObject WHERE ICAO = ? AND (RADIO_TYPE = ? OR RADIO_TYPE = ?) ORDER BY RADIO_TYPE DESC",
			icao, "DEP", "APP");
	}

	public List<AirportRadioObject> get_APP_for_ll(string lat, string lon)
	{
		return radios_for_ll("APP", lat, lon);
	}

	public List<AirportRadioObject> get_CON_for_ll(string lat, string lon)
	{
		return radios_for_ll("CON", lat, lon);
	}

	// radios of a type whose bounding box holds the point, the smallest box first
	private List<AirportRadioObject> radios_for_ll(string radio_type, string lat, string lon)
	{
		float f_lat = float.Parse(lat);
		float f_lon = float.Parse(lon);
		return db().Query<AirportRadioObject>(
			"SELECT * FROM AirportRadioObject WHERE RADIO_TYPE = ? AND BB_MIN_LAT <= ? AND BB_MAX_LAT >= ? AND BB_MIN_LONG <= ? AND BB_MAX_LONG >= ? ORDER BY BB_AREA",
			radio_type, f_lat, f_lat, f_lon, f_lon);
	}

	// tiles

	// the two land type codes that get their own textures on that tile, empty if it has none
	public string[] get_tile_prio_settings(string u, string v)
	{
		List<TileSettingsObject> settings = db().Query<TileSettingsObject>("SELECT * FROM TileSettingsObject WHERE U_TILE = ? AND V_TILE = ?", u, v);
		if (settings.Count == 0 || string.IsNullOrEmpty(settings[0].TYPEPRIO))
		{
			return new string[0];
		}
		return settings[0].TYPEPRIO.Split(',');
	}

	// the loaded area

	// {min x, max x, min y, max y} in world pixels of the terrain around the last load
	private float[] loaded_area()
	{
		float half = common_vars.TERRAIN_RES / 2f;
		return new float[] {
			common_vars.LAST_LOAD_PIXEL_WORLD[0] - half, common_vars.LAST_LOAD_PIXEL_WORLD[0] + half,
			common_vars.LAST_LOAD_PIXEL_WORLD[1] - half, common_vars.LAST_LOAD_PIXEL_WORLD[1] + half };
	}

	// same as runway_objects_controller.transform_position_to_game
	private Vector3 world_pixel_to_scene(string x, string y, float height)
	{
		return new Vector3(((float)Convert.ToDouble(x) - common_vars.LAST_LOAD_PIXEL_WORLD[0]) * common_vars.TERRAIN_RESCALE,
			height,
			((float)Convert.ToDouble(y) - common_vars.LAST_LOAD_PIXEL_WORLD[1]) * common_vars.TERRAIN_RESCALE);
	}

	// the terrain's height under a scene point, 0 off the terrain
	private float terrain_height(Vector3 scene_position)
	{
		TerrainData data = GameObject.Find("terrain_new2").GetComponent<Terrain>().terrainData;
		int x = (int)(scene_position.x / common_vars.TERRAIN_RESCALE) + common_vars.TERRAIN_RES / 2;
		int z = (int)(scene_position.z / common_vars.TERRAIN_RESCALE) + common_vars.TERRAIN_RES / 2;
		if (x < 0 || z < 0 || x >= data.heightmapWidth || z >= data.heightmapHeight)
		{
			return 0f;
		}
		return data.GetHeights(x, z, 1, 1)[0, 0] * data.size.y;
	}

	public IEnumerator refresh_db_runways()
	{
		float[] area = loaded_area();
		List<AirportRunwayObject> runways = db().Query<AirportRunwayObject>(
			"SELECT * FROM AirportRunwayObject WHERE (CAST(XA AS REAL) BETWEEN ? AND ? AND CAST(YA AS REAL) BETWEEN ? AND ?)"
			+ " OR (CAST(XB AS REAL) BETWEEN ? AND ? AND CAST(YB AS REAL) BETWEEN ? AND ?)",
			area[0], area[1], area[2], area[3], area[0], area[1], area[2], area[3]);

		int count = runways.Count;
		Vector3[] starts = new Vector3[count];
		Vector3[] ends = new Vector3[count];
		Quaternion[] rotations = new Quaternion[count];
		string[] name_as = new string[count];
		string[] name_bs = new string[count];
		float[] lengths = new float[count];
		float[] widths = new float[count];

		for (int i = 0; i < count; i++)
		{
			AirportRunwayObject r = runways[i];
			float altitude = (float)Convert.ToDouble(r.ALTITUDE);
			starts[i] = world_pixel_to_scene(r.XA, r.YA, altitude);
			ends[i] = world_pixel_to_scene(r.XB, r.YB, altitude);
			rotations[i] = Quaternion.AngleAxis((float)Convert.ToDouble(r.ANGLE), Vector3.up);
			name_as[i] = r.NAMEA;
			name_bs[i] = r.NAMEB;
			lengths[i] = Vector3.Distance(starts[i], ends[i]);
			widths[i] = r.WIDTH;
		}

		runway_objects_controller runway_controller = GameObject.Find("gameobject_scenery_runway").GetComponent<runway_objects_controller>();
		runway_controller.reset_meshes();
		yield return StartCoroutine(runway_controller.add_runways(starts, ends, rotations, lengths, widths));
		runway_controller.merge_meshes();

		runway_objects_text_controller text_controller = GameObject.Find("gameobject_scenery_runway_text").GetComponent<runway_objects_text_controller>();
		text_controller.reset_meshes();
		// its merge needs at least one runway added
		if (count > 0)
		{
			yield return StartCoroutine(text_controller.add_runways_text(starts, ends, rotations, name_as, name_bs, lengths, widths));
			text_controller.merge_meshes();
		}

		// the end objects of the departure and destination runways are placed even when far, the ATC aims at them
		settings_global settings = GameObject.Find("menu_settings").GetComponent<settings_global>();
		runways.AddRange(get_runways_for_airport(settings.DEPARTURE_ICAO));
		runways.AddRange(get_runways_for_airport(settings.DESTINATION_ICAO));
		foreach (AirportRunwayObject r in runways)
		{
			float altitude = (float)Convert.ToDouble(r.ALTITUDE);
			Vector3 end_a = world_pixel_to_scene(r.XA, r.YA, altitude);
			Vector3 end_b = world_pixel_to_scene(r.XB, r.YB, altitude);
			place_runway_end(GameObject.Find("runway_go_" + r.ICAO + "_" + r.NAMEA), end_a, end_b);
			place_runway_end(GameObject.Find("runway_go_" + r.ICAO + "_" + r.NAMEB), end_b, end_a);
		}
	}

	// puts a runway end object at its end, looking down the runway
	private void place_runway_end(GameObject end_go, Vector3 position, Vector3 other_end)
	{
		if (end_go == null)
		{
			return;
		}
		end_go.transform.position = position;
		end_go.transform.LookAt(other_end);
	}

	// labels

	public void refresh_db_airport_labels()
	{
		foreach (AirportObject a in airports_around(common_vars.LAST_LOAD_PIXEL_WORLD[0], common_vars.LAST_LOAD_PIXEL_WORLD[1], common_vars.TERRAIN_RES / 2f))
		{
			add_label((common_vars.LABELS_SHOW_AIRPORT == 2) ? a.NAME : a.ICAO, a.TILE_X, a.TILE_Y);
		}
	}

	public void refresh_db_city_labels()
	{
		float[] area = loaded_area();
		List<CityObject> cities = db().Query<CityObject>(
			"SELECT * FROM CityObject WHERE CAST(TILE_X AS REAL) BETWEEN ? AND ? AND CAST(TILE_Y AS REAL) BETWEEN ? AND ?",
			area[0], area[1], area[2], area[3]);
		foreach (CityObject c in cities)
		{
			add_label(c.CITY, c.TILE_X, c.TILE_Y);
		}
	}

	// a label over the ground at a world pixel
	private void add_label(string label, string x, string y)
	{
		Vector3 position = world_pixel_to_scene(x, y, 0f);
		position.y = terrain_height(position) + LABEL_HEIGHT;
		labels_controller.add_text_label(label, position);
	}

	// the city nearest the camera, or null when there is none
	public string get_city_closest()
	{
		float x = common_vars.camera_world_position.x;
		float y = common_vars.camera_world_position.z;
		List<CityObject> cities = db().Query<CityObject>(
			"SELECT * FROM CityObject ORDER BY (CAST(TILE_X AS REAL) - ?) * (CAST(TILE_X AS REAL) - ?) + (CAST(TILE_Y AS REAL) - ?) * (CAST(TILE_Y AS REAL) - ?) LIMIT 1",
			x, x, y, y);
		return cities.Count > 0 ? cities[0].CITY : null;
	}
}
