/*
 * Drives the sky, lights, fog, rain and thunder of the flight scene from one current weather
 * entry. Start builds a table that maps each weather id to a cloud percentage and a rain
 * percentage, sets a clear "800" entry, and starts two endless loops. weather_update is public and
 * runs as a coroutine: it either fetches an id through call_weather or writes the user's sky and
 * rain choices into the "000" entry. create_weather then spawns rain, and update_skybox_graphics
 * loads the matching skybox, lights, lens and fog colours. The loops read the shared rain level
 * and current_weather every frame or every 15 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class weather : MonoBehaviour {

/// <summary>
/// Holds one parsed reply; within this class only id is read afterwards, while the other fields are
/// filled from the reply and kept.
/// </summary>
private class Weather_Object
{
	public float temperature;
	public float wind_speed;
	public float wind_direction;
	public string sky_type;
	public string sky_description;
	public float rain_percent;
	public float snow_percent;
	public float thunderstorm_percent;
	public string id;
};

private GameObject db_manager;
private Transform player_camera_transform;

/// <summary>
/// weather_update sets this to null first, so both loops skip their work until a path assigns a new
/// entry.
/// </summary>
private Weather_Object current_weather;
/// <summary>
/// Maps a weather id to a two-item list: index 0 is a cloud percentage that picks the sky set, and
/// index 1 is a rain percentage that picks the rain prefab. Only 25, 50, 75 and 100 choose
/// anything; any other value gives the first sky set or no rain.
/// </summary>
private Dictionary<string,List<int>> sky_code_dict;

/// <summary>
/// Cleared by each weather_update and set once a reply parses; weather_update uses it to skip the
/// position request after the city request has succeeded.
/// </summary>
private bool have_weather_data;

/// <summary>
/// These keep the instances and assets from the last weather build, so the next build can destroy
/// them before creating replacements.
/// </summary>
private GameObject loaded_rain_prefab;
private Material loaded_skybox;
private GameObject loaded_lights;
private GameObject loaded_camera_lens;

public Material clouds_light_clouds;
public Material clouds_heavy_clouds;
public Material clouds_overcast_light;
public Material clouds_overcast_dark;

public Font my_font;

private AudioSource rain_audio_source;
private AudioSource thunder_audio_source;

/// <summary>
/// Rain level shared by the sound and thunder code: 0 none, 1 light (rain 25 or 50), 2 heavy (75 or
/// 100); thunder needs level 2.
/// </summary>
private int rain = 0;
/// <summary>
/// Sky set names for indices 0 to 3; each name forms part of the resource paths for the skybox,
/// lights, lens and fog colours.
/// </summary>
private string[] weather_status_names;

private GameObject menu_settings;

/// <summary>
/// Status message; OnGUI draws a box whenever it is non-empty.
/// </summary>
private string text = string.Empty;

/// <summary>
/// Fog colour for each of eight compass headings, given as 0-255 channels divided by 255 to reach
/// Unity's 0-1 range; update_skybox_graphics replaces them with colours loaded for the chosen sky.
/// </summary>
private Color current_fog_000 = new Color(221, 218, 205, 255) / 255.0F;
private Color current_fog_045 = new Color(254, 243, 223, 255) / 255.0F;
private Color current_fog_090 = new Color(241, 232, 215, 255) / 255.0F;
private Color current_fog_135 = new Color(206, 206, 198, 255) / 255.0F;
private Color current_fog_180 = new Color(220, 217, 206, 255) / 255.0F;
private Color current_fog_225 = new Color(249, 239, 221, 255) / 255.0F;
private Color current_fog_270 = new Color(239, 232, 216, 255) / 255.0F;
private Color current_fog_315 = new Color(209, 208, 199, 255) / 255.0F;
/// <summary>
/// Three-digit heading strings that have a fog colour, filled in Start; they serve as lookup keys
/// and as the test for an exact camera heading.
/// </summary>
private List<string> valid_headings = new List<string>();

/// <summary>
/// Lower-cased in Start from the user setting and used as a folder name in every sky resource path.
/// </summary>
private string time_of_day = "day";

/// <summary>
/// Any string other than the seven tested here falls through to the 315 colour.
/// </summary>
private Color get_fog_color(string heading)
{
	if (heading == "000")
	{
		return current_fog_000;
	}
	if (heading == "045")
	{
		return current_fog_045;
	}
	if (heading == "090")
	{
		return current_fog_090;
	}
	if (heading == "135")
	{
		return current_fog_135;
	}
	if (heading == "180")
	{
		return current_fog_180;
	}
	if (heading == "225")
	{
		return current_fog_225;
	}
	if (heading == "270")
	{
		return current_fog_270;
	}
	return current_fog_315;
}

/// <summary>
/// This stops the two endless loops from Start, along with any weather coroutine still running on
/// this component.
/// </summary>
void OnDestroy()
{
	StopAllCoroutines();
}

/// <summary>
/// The rain playing is stopped first. Level 1 loads the light rain clip and level 2 the heavy one,
/// looping; level 0, or a clip that fails to load, leaves the stopped source silent.
/// </summary>
void set_weather_sounds()
{
	if (rain_audio_source.isPlaying == true)
	{
		rain_audio_source.Stop();
	}

	if (rain > 0)
	{
		string file_path = "Sounds/rain_light";

		if (rain > 1)
		{
			file_path = "Sounds/rain_high";
		}

		AudioClip loaded_audio = Resources.Load(file_path, typeof(AudioClip)) as AudioClip;
		if (loaded_audio != null)
		{
			rain_audio_source.clip = loaded_audio;
			rain_audio_source.loop = true;
			rain_audio_source.volume = 1.2F;
			rain_audio_source.Play();
		}
	}

}

/// <summary>
/// Two separate sources let a thunder clip play without cutting off the looping rain.
/// </summary>
void Start()
{
	rain_audio_source = gameObject.AddComponent<AudioSource>();
	thunder_audio_source = gameObject.AddComponent<AudioSource>();

	menu_settings = GameObject.Find("menu_settings");

	valid_headings.Add("000");
	valid_headings.Add("045");
	valid_headings.Add("090");
	valid_headings.Add("135");
	valid_headings.Add("180");
	valid_headings.Add("225");
	valid_headings.Add("270");
	valid_headings.Add("315");

	// Needs a menu_settings object in the scene; the lower-cased value must match a resources
	// folder name.
	time_of_day = menu_settings.GetComponent<settings_global>().USER_TIME_OF_DAY.ToLower();
	
	db_manager = GameObject.Find("DB Manager");

	player_camera_transform = GameObject.Find("plane_camera").transform;

	weather_status_names = new string[4];
	weather_status_names[0] = "clear_sky";
	weather_status_names[1] = "light_clouds";
	weather_status_names[2] = "moderate_clouds";
	weather_status_names[3] = "overcast";

	// Each id maps to {cloud %, rain %}. For example, "501" gives {100, 50}: the overcast sky set,
	// the rain_50 prefab and rain level 1.
	sky_code_dict = new Dictionary<string,List<int>>();

	sky_code_dict["800"] = new List<int>{0,0};
	sky_code_dict["801"] = new List<int>{25,0};
	sky_code_dict["802"] = new List<int>{50,0};
	sky_code_dict["803"] = new List<int>{75,0};
	sky_code_dict["804"] = new List<int>{100,0};

	sky_code_dict["200"] = new List<int>{100,25};
	sky_code_dict["201"] = new List<int>{100,50};
	sky_code_dict["202"] = new List<int>{100,100};
	sky_code_dict["210"] = new List<int>{75,25};
	sky_code_dict["211"] = new List<int>{100,100};
	sky_code_dict["212"] = new List<int>{100,100};
	sky_code_dict["221"] = new List<int>{100,100};
	sky_code_dict["230"] = new List<int>{100,50};
	sky_code_dict["231"] = new List<int>{100,50};
	sky_code_dict["232"] = new List<int>{100,100};
	sky_code_dict["300"] = new List<int>{75,20};
	sky_code_dict["301"] = new List<int>{75,30};
	sky_code_dict["302"] = new List<int>{100,50};
	sky_code_dict["310"] = new List<int>{75,50};
	sky_code_dict["311"] = new List<int>{75,70};
	sky_code_dict["312"] = new List<int>{100,80};
	sky_code_dict["321"] = new List<int>{100,80};
	sky_code_dict["500"] = new List<int>{100,10};
	sky_code_dict["501"] = new List<int>{100,50};
	sky_code_dict["502"] = new List<int>{100,80};
	sky_code_dict["503"] = new List<int>{100,95};
	sky_code_dict["504"] = new List<int>{100,100};
	sky_code_dict["511"] = new List<int>{100,85};
	sky_code_dict["520"] = new List<int>{100,85};
	sky_code_dict["521"] = new List<int>{100,90};
	sky_code_dict["522"] = new List<int>{100,100};
	sky_code_dict["600"] = new List<int>{25,0};
	sky_code_dict["601"] = new List<int>{25,0};
	sky_code_dict["602"] = new List<int>{75,0};
	sky_code_dict["611"] = new List<int>{50,0};
	sky_code_dict["621"] = new List<int>{75,0};
	sky_code_dict["701"] = new List<int>{75,0};
	sky_code_dict["711"] = new List<int>{75,0};
	sky_code_dict["721"] = new List<int>{75,0};
	sky_code_dict["731"] = new List<int>{75,0};
	sky_code_dict["741"] = new List<int>{75,0};
	// "000" is the slot that weather_update rewrites in place from the user's menu choices.
	sky_code_dict["000"] = new List<int>{0,0};

	// Starting with the "800" entry, {0, 0}, gives the loops a non-null entry before any weather
	// is built.
	current_weather = new Weather_Object();
	current_weather.id = "800";

	StartCoroutine(check_for_new_weather());
	StartCoroutine(generate_random_thunder());
}

/// <summary>
/// Picks the weather source, fills current_weather, then waits on create_weather to build the
/// effects. For internet weather it asks first by the nearest city name, then by the camera's
/// latitude and longitude if no reply to this update has parsed.
/// </summary>
public IEnumerator weather_update()
{
	current_weather = null;
	have_weather_data = false;

	if (menu_settings.GetComponent<settings_global>().USE_INTERNET_WEATHER == true)
	{
		string city_str = db_manager.GetComponent<world_database>().get_city_closest();
		if (city_str != null)
		{
			// Spaces become %20 so a multi-word city stays one query value; no other characters
			// are escaped.
			string url_to_call = "http://api.openweathermap.org/data/2.5/weather?q=" + city_str.Replace(" ","%20") + "&APPID=YOUR_OPENWEATHERMAP_APPID";
			text = "Getting weather for " + city_str;
			yield return StartCoroutine(call_weather(url_to_call));
		}

		if (have_weather_data == false)
		{
			// The URL and message read index 0 of the px2ll result as latitude and index 1 as
			// longitude.
			float[] current_ll = GetComponent<world_utils>().px2ll(common_vars.camera_world_position.x,common_vars.camera_world_position.z,8);
			text = "Getting weather for " + current_ll[0].ToString() + ", " + current_ll[1].ToString();
			string url_to_call = "http://api.openweathermap.org/data/2.5/weather?lat=" + current_ll[0].ToString() + "&lon=" + current_ll[1].ToString() + "&cnt=10&APPID=YOUR_OPENWEATHERMAP_APPID";
			print("Calling getting weather for ll " + url_to_call);
			yield return StartCoroutine(call_weather(url_to_call));
		}
	}
	else
	{
		if (common_vars.ONGOING_CAREER_FLIGHT == true)
		{
			foreach(Vector2 item in common_vars.bad_weather_points)
			{
				
			}
		}

		// Manual weather always uses id "000"; a menu string that matches no branch leaves that
		// entry's previous value in place.
		current_weather = new Weather_Object();
		current_weather.id = "000";

		// For example, "Overcast" with "Heavy Rain" writes {100, 75}, which gives the overcast
		// sky, rain_75 and rain level 2 with thunder.
		if (menu_settings.GetComponent<settings_global>().USER_SKY_CONDITION == "Clear Sky")
		{
			sky_code_dict["000"][0] = 0;
		}
		else if (menu_settings.GetComponent<settings_global>().USER_SKY_CONDITION == "Light Clouds")
		{
			sky_code_dict["000"][0] = 25;
		}
		else if (menu_settings.GetComponent<settings_global>().USER_SKY_CONDITION == "Moderate Clouds")
		{
			sky_code_dict["000"][0] = 50;
		}
		else if (menu_settings.GetComponent<settings_global>().USER_SKY_CONDITION == "Heavy Clouds")
		{
			sky_code_dict["000"][0] = 75;
		}
		else if (menu_settings.GetComponent<settings_global>().USER_SKY_CONDITION == "Overcast")
		{
			sky_code_dict["000"][0] = 100;
		}

		if (menu_settings.GetComponent<settings_global>().USER_RAIN_CONDITION == "No Rain")
		{
			sky_code_dict["000"][1] = 0;
		}
		else if (menu_settings.GetComponent<settings_global>().USER_RAIN_CONDITION == "Light Rain")
		{
			sky_code_dict["000"][1] = 25;
		}
		else if (menu_settings.GetComponent<settings_global>().USER_RAIN_CONDITION == "Moderate Rain")
		{
			sky_code_dict["000"][1] = 50;
		}
		else if (menu_settings.GetComponent<settings_global>().USER_RAIN_CONDITION == "Heavy Rain")
		{
			sky_code_dict["000"][1] = 75;
		}
		else if (menu_settings.GetComponent<settings_global>().USER_RAIN_CONDITION == "Showers")
		{
			sky_code_dict["000"][1] = 100;
		}
	}

	// Null here means the internet path made no request; every other path has assigned an entry.
	if (current_weather != null)
	{
		yield return StartCoroutine(create_weather());
	}
}

/// <summary>
/// The box is ten pixels wide per character and centred: a 30-character message is 300 wide, starts
/// 150 left of the screen centre, and sits a tenth of the way down.
/// </summary>
void OnGUI()
{
	if(text.Length > 0) {
		GUI.Box(new Rect(Screen.width / 2 - (text.Length * 10) / 2, Screen.height / 10,text.Length * 10,20),text);
	}
}

/// <summary>
/// Turns the entry's cloud percentage into one of four sky sets, where 50 and 75 share index 2 and
/// any unlisted value gives index 0. It expects an id present in sky_code_dict, which
/// create_weather checks first.
/// </summary>
void update_skybox_graphics()
{
	int sky_texture_index = 0;

	if (sky_code_dict[current_weather.id][0] == 25)
	{
		sky_texture_index = 1;
	}
	else if (sky_code_dict[current_weather.id][0] == 50)
	{
		sky_texture_index = 2;
	}
	else if (sky_code_dict[current_weather.id][0] == 75)
	{
		sky_texture_index = 2;
	}
	else if (sky_code_dict[current_weather.id][0] == 100)
	{
		sky_texture_index = 3;
	}

	// Published through common_vars so other code can read the active sky name and index.
	common_vars.current_weather_sky = weather_status_names[sky_texture_index];
	common_vars.current_weather_sky_index = sky_texture_index;

	string sky_res = "high";
	if (menu_settings.GetComponent<settings_global>().USER_HIGH_RES_SKY != true)
	{
		sky_res = "low";
	}

	loaded_skybox = Resources.Load("weather/skyboxes/" + time_of_day + "/skybox_" + weather_status_names[sky_texture_index] + "_" + sky_res, typeof(Material)) as Material;
	RenderSettings.skybox = loaded_skybox;

	// Fog distances only change at terrain resolution 512, where overcast pulls the range in from
	// 400-1600 to 100-400.
	if (common_vars.TERRAIN_RES == 512)
	{
		RenderSettings.fogStartDistance = 400;
		RenderSettings.fogEndDistance = 1600;

		if (weather_status_names[sky_texture_index] == "overcast")
		{
			RenderSettings.fogStartDistance = 100;
			RenderSettings.fogEndDistance = 400;
		}
	}

	if (loaded_lights != null)
	{
		GameObject.Destroy(loaded_lights);
	}
	loaded_lights = GameObject.Instantiate(Resources.Load("weather/prefabs/" + time_of_day + "/" + weather_status_names[sky_texture_index] + "_lights", typeof(GameObject)) as GameObject);

	if (menu_settings.GetComponent<settings_global>().USER_LENS_EFFECTS == true)
	{
		// Destroy only takes effect at the end of the frame, so the old lights are renamed first;
		// otherwise the Find for directional_light_a below could return the dying object instead
		// of the new one.
		if (loaded_camera_lens != null)
		{
			GameObject la = GameObject.Find("directional_light_a");
			la.name = "directional_light_a_to_delete";

			GameObject lb = GameObject.Find("directional_light_b");
			lb.name = "directional_light_b_to_delete";

			GameObject ls = GameObject.Find("look_at_sun");
			ls.name = "look_at_sun_to_delete";

			GameObject.Destroy(la);
			GameObject.Destroy(lb);
			GameObject.Destroy(ls);

			GameObject.Destroy(loaded_camera_lens);
		}

		loaded_camera_lens = GameObject.Instantiate(Resources.Load("weather/prefabs/" + time_of_day + "/" + weather_status_names[sky_texture_index] + "_lens_null", typeof(GameObject)) as GameObject);

		// The lens is parented to the plane camera with zero local offset and rotation so it moves
		// with the view, and look_at_sun is aimed at the new light.
		if (loaded_camera_lens)
		{
			GameObject ls = GameObject.Find("look_at_sun");
			loaded_camera_lens.transform.parent = player_camera_transform;
			loaded_camera_lens.transform.localPosition = new Vector3(0,0,0);
			loaded_camera_lens.transform.localRotation = Quaternion.AngleAxis(0,Vector3.up);
			ls.GetComponent<look_at>().target = GameObject.Find("directional_light_a").transform;
		}
	}

	// Each fog colour is read from the colour of a Light asset in the sky set's folder; the asset
	// names end in the same three-digit strings as valid_headings.
	Light loaded_fog = Resources.Load("weather/prefabs/" + time_of_day + "/" + weather_status_names[sky_texture_index] + "_fog_color_000", typeof(Light)) as Light;
	current_fog_000 = loaded_fog.color;

	loaded_fog = Resources.Load("weather/prefabs/" + time_of_day + "/" + weather_status_names[sky_texture_index] + "_fog_color_045", typeof(Light)) as Light;
	current_fog_045 = loaded_fog.color;

	loaded_fog = Resources.Load("weather/prefabs/" + time_of_day + "/" + weather_status_names[sky_texture_index] + "_fog_color_090", typeof(Light)) as Light;
	current_fog_090 = loaded_fog.color;

	loaded_fog = Resources.Load("weather/prefabs/" + time_of_day + "/" + weather_status_names[sky_texture_index] + "_fog_color_135", typeof(Light)) as Light;
	current_fog_135 = loaded_fog.color;

	loaded_fog = Resources.Load("weather/prefabs/" + time_of_day + "/" + weather_status_names[sky_texture_index] + "_fog_color_180", typeof(Light)) as Light;
	current_fog_180 = loaded_fog.color;

	loaded_fog = Resources.Load("weather/prefabs/" + time_of_day + "/" + weather_status_names[sky_texture_index] + "_fog_color_225", typeof(Light)) as Light;
	current_fog_225 = loaded_fog.color;

	loaded_fog = Resources.Load("weather/prefabs/" + time_of_day + "/" + weather_status_names[sky_texture_index] + "_fog_color_270", typeof(Light)) as Light;
	current_fog_270 = loaded_fog.color;

	loaded_fog = Resources.Load("weather/prefabs/" + time_of_day + "/" + weather_status_names[sky_texture_index] + "_fog_color_315", typeof(Light)) as Light;
	current_fog_315 = loaded_fog.color;

	// Applied now so the fog matches the new sky without waiting for the camera heading to land
	// exactly on a listed value.
	get_closest_fog_color();
}

/// <summary>
/// Searches outward from the camera heading, one degree at a time in both directions, and uses the
/// first side that forms a listed heading, checking the upward side (past 359 to 000) first. Example:
/// for heading 100, steps 0 to 9 miss, and at step 10 "110" misses while "090" matches, so the 090
/// colour is used.
/// </summary>
public void get_closest_fog_color()
{
	// CAMERA_HEADING is a string; Convert.ToInt16 parses it and throws on text that is not a whole
	// number within short range.
	int heading_value = Convert.ToInt16(common_vars.CAMERA_HEADING);

	for (int i = 0; i < 359; i++) {
		string heading_up = ((heading_value + i) % 360).ToString();
		string heading_down = (heading_value - i).ToString();

		// Pads to three digits so that, for example, 45 becomes "045" and can match the list.
		if (heading_up.Length == 1)
		{
			heading_up = "00" + heading_up;
		}
		else if (heading_up.Length == 2)
		{
			heading_up = "0" + heading_up;
		}

		if (heading_down.Length == 1)
		{
			heading_down = "00" + heading_down;
		}
		else if (heading_down.Length == 2)
		{
			heading_down = "0" + heading_down;
		}

		if(valid_headings.Contains(heading_up)) {
			RenderSettings.fogColor = get_fog_color(heading_up);
			break;
		}
		if(valid_headings.Contains(heading_down)) {
			RenderSettings.fogColor = get_fog_color(heading_down);
			print("got it! " + heading_down);
			break;
		}
	}
}

/// <summary>
/// Clears the rain level and the old rain prefab, then, for a known id, spawns the rain prefab for
/// the entry's rain percentage and rebuilds the sky. Rain is only spawned when the clouds-and-rain
/// setting is on, but the sky is rebuilt either way; set_weather_sounds always runs and reads the
/// rain level set here.
/// </summary>
IEnumerator create_weather()
{
	rain = 0;

	if (loaded_rain_prefab)
	{
		GameObject.Destroy(loaded_rain_prefab);
	}

	if (sky_code_dict.ContainsKey(current_weather.id) == false)
	{
		print("ID " + current_weather.id + " not set");
	}
	else
	{
		if (menu_settings.GetComponent<settings_global>().USER_CLOUDS_AND_RAIN == true)
		{
			yield return new WaitForFixedUpdate();

			if(sky_code_dict[current_weather.id][1] == 25)
			{
				loaded_rain_prefab = GameObject.Instantiate(Resources.Load("weather/prefabs/rain_25", typeof(GameObject)) as GameObject);
				// A rain_point object must exist in the scene; otherwise Find returns null and the
				// Transform lookup throws.
				loaded_rain_prefab.GetComponent<rain_follow>().target_position = GameObject.Find("rain_point").GetComponent<Transform>();
				rain = 1;
			}
			else if(sky_code_dict[current_weather.id][1] == 50)
			{
				loaded_rain_prefab = GameObject.Instantiate(Resources.Load("weather/prefabs/rain_50", typeof(GameObject)) as GameObject);
				loaded_rain_prefab.GetComponent<rain_follow>().target_position = GameObject.Find("rain_point").GetComponent<Transform>();
				rain = 1;
			}
			else if(sky_code_dict[current_weather.id][1] == 75)
			{
				loaded_rain_prefab = GameObject.Instantiate(Resources.Load("weather/prefabs/rain_75", typeof(GameObject)) as GameObject);
				loaded_rain_prefab.GetComponent<rain_follow>().target_position = GameObject.Find("rain_point").GetComponent<Transform>();
				rain = 2;
			}
			else if (sky_code_dict[current_weather.id][1] == 100)
			{
				loaded_rain_prefab = GameObject.Instantiate(Resources.Load("weather/prefabs/rain_100", typeof(GameObject)) as GameObject);
				loaded_rain_prefab.GetComponent<rain_follow>().target_position = GameObject.Find("rain_point").GetComponent<Transform>();
				rain = 2;
			}

			// rain is above 0 only when one of the four branches created a prefab, so an entry
			// such as "300", with rain 20, skips this step.
			if(sky_code_dict[current_weather.id][1] != 0 && rain > 0)
			{
				loaded_rain_prefab.GetComponent<rain_follow>().target_rotation = gameObject.transform;
			}
		}
		update_skybox_graphics();
	}

	set_weather_sounds();

	yield return new WaitForFixedUpdate();
}

/// <summary>
/// Requests the URL, waits for the reply and parses it into a fresh entry. A transport error or a
/// missing JSON field leaves a plain "800" entry and shows a failure message; only a full parse
/// sets have_weather_data.
/// </summary>
IEnumerator call_weather(String url_to_call)
{
	print(url_to_call);

	WWW www = new WWW(url_to_call);
	yield return www;

	if (!string.IsNullOrEmpty(www.error))
	{
		Debug.LogError(string.Format("Fail Whale!\n{0}", www.error));
		Debug.LogError(url_to_call);
		text = "Failed getting weather data!";
		current_weather = new Weather_Object();
		current_weather.id = "800";
		yield break;
	}

	JSONObject j = new JSONObject(www.text,-2,false,false);

	try
	{
		// The reply temperature is read as Kelvin and shifted by 273.15 to Celsius; a missing
		// field throws during indexing or conversion and lands in the catch.
		float temperature = (float)Convert.ToDouble(j["main"]["temp"].ToString()) - 273.15F;
		float wind_speed = (float)Convert.ToDouble(j["wind"]["speed"].ToString());
		float wind_direction = (float)Convert.ToDouble(j["wind"]["deg"].ToString());
		string sky_type = j["weather"][0]["main"].ToString();
		string sky_description = j["weather"][0]["description"].ToString();
		// create_weather looks this id up in sky_code_dict; an id not listed there is logged and
		// builds no rain or sky.
		string id = j["weather"][0]["id"].ToString();

		current_weather = new Weather_Object();

		current_weather.temperature = temperature;
		current_weather.wind_speed = wind_speed;
		current_weather.wind_direction = wind_direction;
		current_weather.sky_type = sky_type;
		current_weather.sky_description = sky_description;
		current_weather.rain_percent = 0;
		current_weather.snow_percent = 0;
		current_weather.thunderstorm_percent = 0;
		current_weather.id = id;

		have_weather_data = true;
	}
	catch(Exception e)
	{
		Debug.LogError(e.ToString());

		text = "Failed getting weather...";
		current_weather = new Weather_Object();
		current_weather.id = "800";

	}

	// After a parsed or failed reply, the status message stays up for one second and then clears.
	yield return new WaitForSeconds(1);
	text = string.Empty;
}

/// <summary>
/// Runs every frame while the component lives. When the simulation is active and an entry exists,
/// it sets the fog colour only if the heading string exactly matches one of the eight listed, and
/// sets the rain volume to 0.4 in the interior view and 1.2 outside.
/// </summary>
IEnumerator check_for_new_weather()
{
  while(true)
	{
		if (common_vars.simulation_active == true)
		{
			if (current_weather != null)
			{
				if (valid_headings.Contains(common_vars.CAMERA_HEADING))
				{
					RenderSettings.fogColor = get_fog_color(common_vars.CAMERA_HEADING);
				}

				if (rain > 0)
				{
					if (common_vars.interior_view == true)
					{
						rain_audio_source.volume = 0.4F;
					}
					else
					{
						rain_audio_source.volume = 1.2F;
					}
				}
			}
		}
		yield return new WaitForEndOfFrame();
	}
}

/// <summary>
/// Every 15 seconds it draws d_value from 1 to 4 (the integer Range excludes its upper bound), so
/// at rain level 2 thunder plays on about one check in four. The clip is one of thunder_1 to
/// thunder_7 and plays at 0.7 instead of 1.2 in the interior view.
/// </summary>
IEnumerator generate_random_thunder()
{
while(true)
	{
		if (common_vars.simulation_active == true)
		{
			if (current_weather != null)
			{
				int d_value = UnityEngine.Random.Range(1,5);

				if (rain == 2 && d_value == 2)
				{
					string file_path = "Sounds/thunder_";
					file_path += (UnityEngine.Random.Range(1,8)).ToString();
					AudioClip loaded_audio = Resources.Load(file_path, typeof(AudioClip)) as AudioClip;
					if (loaded_audio != null)
					{
						thunder_audio_source.clip = loaded_audio;
						thunder_audio_source.loop = false;
						thunder_audio_source.volume = 1.2F;
						if (common_vars.interior_view == true)
						{
							thunder_audio_source.volume = 0.7F;
						}
						thunder_audio_source.Play();
					}
				}
			}
		}
		yield return new WaitForSeconds(15);
	}
}
}
