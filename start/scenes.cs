// The engine's part of loading a scene: the objects of each of the game's four scenes that the
// scripts look up, with their components, parents and the fields the editor would set, and the
// prefabs whose children the scripts look up. Art the game doesn't ship is a blank placeholder
// named after its field.
using System;
using System.Reflection;
using UnityEngine;

static class scenes
{
	// Settings of the start: DEBUG_CONTROLS=1 ticks load_game_objects.debug, so that the plane
	// flies by the Pitch and Roll axes instead of the tilt
	static bool debug_controls = Environment.GetEnvironmentVariable("DEBUG_CONTROLS") == "1";

	public static void register()
	{
		engine_stand_in.player.scenes["startup"] = startup;
		engine_stand_in.player.scenes["2nd_load_assets"] = load_assets;
		engine_stand_in.player.scenes["main_menu"] = main_menu_scene;
		engine_stand_in.player.scenes["sim_scene"] = sim_scene;
		Resources.prefab_builder = prefab;
	}

	// The prefabs whose children the scripts look up; the others are blank
	static GameObject prefab(string path)
	{
		string[] parts = path.Split('/');
		if (parts[0] == "planes" && parts.Length == 3 && parts[1] == parts[2]) return plane_prefab(parts[1]);
		if (path == "runway/runway_text") return runway_text();
		if (path == "terrain_textures/city_lights") return with_child("city_lights", "flare", typeof(LensFlare));
		if (path.StartsWith("terrain_objects/city/buildings_")) return buildings();
		if (path.StartsWith("weather/prefabs/rain_")) return rain_prefab();
		if (path.EndsWith("_lens_null")) return lens();
		return null;
	}

	// An object with its components; the scripts' unset art fields get placeholders
	static GameObject make(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject();
		go.name = name;
		if (parent != null) go.transform.parent = parent;
		foreach (Type t in components)
		{
			Component c = go.AddComponent(t);
			if (c is MonoBehaviour) placeholders(c);
		}
		return go;
	}

	static void placeholders(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && !typeof(Component).IsAssignableFrom(f.FieldType)
				&& f.FieldType != typeof(GameObject) && f.GetValue(c) == null)
				f.SetValue(c, Resources.Load(f.Name, f.FieldType));
	}

	static GameObject with_child(string name, string child, params Type[] components)
	{
		GameObject go = make(name, null);
		make(child, go.transform, components);
		return go;
	}

	static void startup()
	{
		make("menu_settings", null, typeof(settings_global), typeof(planes_library));
		make("startup_first_screen", null, typeof(startup_first_screen));
	}

	static void load_assets()
	{
		make("load_game_objects", null, typeof(load_game_objects)).GetComponent<load_game_objects>().debug = debug_controls;
	}

	static void db_manager()
	{
		GameObject db = make("DB Manager", null, typeof(SimpleSQL.SimpleSQLManager), typeof(world_database));
		db.GetComponent<SimpleSQL.SimpleSQLManager>().databaseFile = (TextAsset)Resources.Load("world_database", typeof(TextAsset));
	}

	static void main_menu_scene()
	{
		make("main_menu", null, typeof(main_menu), typeof(world_utils));
		db_manager();
	}

	// The scripts start in the order their objects are made here, as the editor's script execution
	// order sets: the scenery controllers before tiles_controller, common_vars before the plane's others
	static void sim_scene()
	{
		db_manager();
		GameObject terrain = make("terrain_new2", null, typeof(Terrain), typeof(Collider));
		terrain.GetComponent<Collider>().radius = 0f;
		make("gameobject_scenery_objects", null, typeof(scenery_objects_controller));
		make("gameobject_scenery_objects_city", null, typeof(MeshFilter), typeof(MeshRenderer));
		GameObject runway_objects = make("gameobject_scenery_runway", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(Collider), typeof(runway_objects_controller));
		runway_objects.GetComponent<Collider>().mesh_surface = true;
		Mesh runway_mesh = make("runway", null, typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshFilter>().mesh;
		// the far end ([0], [3]) is moved out to the runway's length
		runway_mesh.vertices = new[] { new Vector3(-17.5f, 0, 100), new Vector3(-17.5f, 0, 0), new Vector3(17.5f, 0, 0), new Vector3(17.5f, 0, 100) };
		runway_mesh.uv = new[] { new Vector2(0, 1), new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1) };
		runway_mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
		make("gameobject_scenery_runway_text", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(runway_objects_text_controller));
		make("gameobject_scenery_towers", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(tower_objects_controller));
		make("tower", null, typeof(MeshFilter), typeof(MeshRenderer));
		make("city_label", null, typeof(CityLabel));
		make("preloader", null, typeof(preloader_script));
		GameObject plane = make("plane_master_null", null, typeof(common_vars), typeof(Rigidbody), typeof(SACMobileSharp), typeof(hud), typeof(gameplay),
			typeof(atc_controller), typeof(LoadSaveGame), typeof(weather), typeof(tiles_controller), typeof(labels_controller), typeof(world_utils));
		Rigidbody body = plane.GetComponent<Rigidbody>();
		// the game's flight model adds its speed to the velocity each frame: this drag holds the
		// velocity at 1 / (0.02 * 182) = 0.275 of that speed, as the career's defaults for a flying
		// plane have it (main_menu_flight_setup.cs: current_mag 11.002 at current_speed 40.002); mass and
		// inertia give turn rates of some degrees a second
		body.mass = 10f;
		body.drag = 182f;
		body.angular_drag = 5f;
		body.inertia = 2.5f;
		plane.GetComponent<SACMobileSharp>().enabled = false;
		// the cabin pictures are no art of the scene: the hud loads them when a cabin is first shown
		plane.GetComponent<hud>().interior_background_screen = plane.GetComponent<hud>().interior_seats_screen = null;
		Transform p = plane.transform;
		SACMobileSharp sac = plane.GetComponent<SACMobileSharp>();
		sac.camera_look_around_transform = make("camera_look_around", p).transform;
		sac.start_rotation = make("camera_start_rotation", p).transform;
		sac.auto_pilot_target = make("auto_pilot_target", null).transform;
		make("camera_look_at_me", p);
		make("camera_look_at_me_interior", p);
		make("altitude_checker_raycast", p, typeof(altitude_check));
		make("rain_point", p);

		GameObject camera = make("plane_camera", null, typeof(Camera), typeof(smooth_follow_camera));
		camera.GetComponent<smooth_follow_camera>().follow_target = GameObject.Find("camera_look_at_me").transform;
		make("look_at_sun", camera.transform, typeof(look_at)).GetComponent<look_at>().target = make("directional_light_a", null, typeof(Light)).transform;
		make("directional_light_b", null, typeof(Light));
		make("sphere", null, typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<Renderer>().enabled = false;

		hud h = plane.GetComponent<hud>();
		h.ils_heading_pin_go = make("ils_heading_pin", camera.transform, typeof(MeshRenderer));
		h.ils_altitude_go = make("ils_altitude_pin", camera.transform, typeof(MeshRenderer));
		h.ils_hud_marker_object = make("ils_hud_marker", null, typeof(MeshRenderer), typeof(ils_follow_transform));
		h.ils_hud_marker_object.GetComponent<ils_follow_transform>().target = p;

		foreach (string point in new[] { "atc_point", "atc_start_point", "atc_move_point", "atc_departure_point", "atc_approach_point", "atc_landing_point" })
			make(point, null);
		// ATC's bearings to its targets are taken from the plane
		make("atc_nav_plane_point", p);
		// the AI planes' template; gameplay tags each copy "ai_plane_object", not the template itself
		make("ai_plane_orig", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(AIPlane));
		make("turbulence_particle_label", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(dont_render_if_far));
	}

	// The plane model: "plane" (with its wings, control surfaces, engines, gear and colliders) and "shadow"
	static GameObject plane_prefab(string key)
	{
		AircraftObject aircraft = planes_library.aircrafts_library[key];
		GameObject root = make(key, null);
		GameObject plane = make("plane", root.transform, typeof(Collider));
		// the plane stands on its wheels: the ground holds it 0.8 below its centre
		plane.GetComponent<Collider>().center = new Vector3(0f, -0.4f, 0f);
		plane.GetComponent<Collider>().radius = 0.4f;
		make("shadow", root.transform, typeof(MeshRenderer));
		Transform t = plane.transform;
		foreach (string part in new[] { "right_wing_wind", "left_wing_wind", "motor_particle_right", "motor_particle_left" })
			make(part, t, typeof(MeshRenderer));
		if (key == "Boeing747" || key == "Airbus340" || key == "Airbus380")
			foreach (string part in new[] { "motor_particle_right2", "motor_particle_left2" }) make(part, t, typeof(MeshRenderer));
		GameObject body = make("body", t, typeof(MeshRenderer), typeof(Collider), typeof(collision_checker));
		body.GetComponent<Collider>().is_trigger = true;
		body.GetComponent<Collider>().radius = 0.6f;
		foreach (string part in new[] { "aileron_left", "aileron_right", "elevator_left", "elevator_right" })
			make(part, body.transform, typeof(MeshRenderer));
		if (aircraft.propeller_plane)
			foreach (string part in new[] { "propeller_right", "propeller_left", "propeller_fast_right", "propeller_fast_left" })
				make(part, body.transform, typeof(MeshRenderer));
		foreach (string part in new[] { "landing_smoke_right", "landing_smoke_left" })
			make(part, t, typeof(ParticleSystem));
		foreach (string gear in new[] { "front", "left", "right" })
		{
			GameObject wheel = make("gear_" + gear, t, typeof(MeshRenderer), typeof(Collider), typeof(collision_checker));
			wheel.GetComponent<Collider>().is_trigger = true;
			wheel.GetComponent<Collider>().center = new Vector3(0f, -0.75f, 0f);
			wheel.GetComponent<Collider>().radius = 0.1f;
			wheel.GetComponent<collision_checker>().is_wheel = true;
			make("gear_" + gear + "_main", t, typeof(Animation));
		}
		return root;
	}

	static GameObject runway_text()
	{
		GameObject root = make("runway_text", null);
		Mesh markers = make("runway_markers", root.transform, typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshFilter>().mesh;
		markers.vertices = new[] { new Vector3(-15, 0, 0), new Vector3(15, 0, 0), new Vector3(15, 0, 100), new Vector3(-15, 0, 100) };
		markers.uv = new Vector2[4];
		// the runway end names: 01 to 36, alone or with L, C or R
		for (int n = 1; n <= 36; n++)
			foreach (string side in new[] { "", "L", "C", "R" })
				make(n.ToString("00") + side, root.transform, typeof(MeshFilter), typeof(MeshRenderer));
		return root;
	}

	static GameObject buildings()
	{
		GameObject root = make("buildings", null);
		foreach (string kind in new[] { "skyscrapers_", "town_", "suburb_" })
			foreach (string c in new[] { "a", "b", "c" })
				make(kind + c, root.transform, typeof(MeshFilter), typeof(MeshRenderer));
		return root;
	}

	static GameObject rain_prefab()
	{
		GameObject root = make("rain", null, typeof(rain_follow));
		make("rain_right", root.transform, typeof(ParticleSystem), typeof(MeshRenderer));
		make("rain_left", root.transform, typeof(ParticleSystem), typeof(MeshRenderer));
		return root;
	}

	static GameObject lens()
	{
		GameObject root = make("lens_null", null);
		make("look_at_sun", root.transform, typeof(look_at)).GetComponent<look_at>().target = make("directional_light_a", root.transform, typeof(Light)).transform;
		make("directional_light_b", root.transform, typeof(Light));
		return root;
	}
}
