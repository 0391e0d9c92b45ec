/*
 * Configures and moves one computer-controlled traffic plane. setup must run before start_plane,
 * because it reads the time of day and ATC language from settings_global on the menu_settings
 * object. setup also picks a random voice for that language. start_plane then copies the mesh from
 * a loaded prefab and applies an airline livery for the time of day, falling back to the Standard
 * livery. Each frame the plane moves forward at a fixed 10 units per second and yaws slowly toward
 * target_heading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIPlane : MonoBehaviour
{
	public string voice;
	public string ai_callsign;
	public string ai_airline;
	public string ai_flight_number;
	public string plane_key;
	public string ai_atc_icao;
	public string ai_atc_name;
	public string ai_atc_type;
	public int prio_num;
	/// <summary>
	/// The heading in degrees about the up axis that Update steers toward. It is compared directly
	/// with eulerAngles.y.
	/// </summary>
	public int target_heading;

	private	GameObject menu_settings;
	private	string plane_time_of_day;
	private int _target_heading;
	public int target_h{
		get { return _target_heading; }
		set { _target_heading = value; update_heading(); }
	}
	// Use this for initialization
	void Start()
	{

	}
	public void setup()
	{
		menu_settings = GameObject.Find("menu_settings");
		// Lowercasing lets Day or DAY match. Any other value, such as Dawn or Dusk, becomes day,
		// so the texture path always uses day or night.
		plane_time_of_day = menu_settings.GetComponent<settings_global>().USER_TIME_OF_DAY.ToLower();
		if (plane_time_of_day != "day" && plane_time_of_day != "night") {
			plane_time_of_day = "day";
		}
		string lang = menu_settings.GetComponent<settings_global>().USER_ATC_LANGUAGE;
		List<string> voices = new List<string> { };

		// Swedish needs an exact match, while the other languages match by substring. Any language
		// name that contains none of these gets the English voices.
		if (lang == "Swedish") {
			voices.Add("se_elin");
			voices.Add("se_emil");
			voices.Add("se_kal");
		} else if (lang.Contains("French")) {
			voices.Add("fr_bruno");
			voices.Add("fr_margaux");
		} else if (lang.Contains("German")) {
			voices.Add("ge_julia");
			voices.Add("ge_klaus");
		} else if (lang.Contains("Spanish")) {
			voices.Add("sp_ines");
			voices.Add("sp_maria");
		} else {
			voices.Add("uk_lucy");
			voices.Add("us_heather");
			voices.Add("uk_peter");
		}
		// Random.Range with int arguments excludes the upper bound, so every index in the list can
		// be picked.
		voice = voices[ UnityEngine.Random.Range(0, voices.Count ) ];
	}
	IEnumerator update_heading()
	{
		while (true) {
			Quaternion turn_rot = Quaternion.AngleAxis(target_heading, Vector3.up);
			float angle = Quaternion.Angle(gameObject.transform.rotation, turn_rot);
			if (Mathf.Abs(angle) > 16.0f) {
			}
			yield return new WaitForSeconds(30.0f);
		}
	}
	public void start_plane()
	{
		GameObject plane_object = Instantiate(Resources.Load<GameObject>($"planes/{plane_key}/ai_{plane_key}"));
		// Only the mesh is taken from the temporary instance, which is destroyed at the end.
		GetComponent<MeshFilter>().mesh = plane_object.GetComponent<MeshFilter>().mesh;
		// Spaces are removed from the airline name to build the resource name. If neither the
		// airline texture nor the Standard texture exists, the material keeps its current texture.
		Texture2D texture = Resources.Load<Texture2D>($"planes/{plane_key}/ai_resize/{plane_key}_{plane_time_of_day}_{ai_airline.Replace(" ", string.Empty)}");
		if (texture == null) {
			texture = Resources.Load<Texture2D>($"planes/{plane_key}/ai_resize/{plane_key}_{plane_time_of_day}_Standard");
		}
		if (texture != null) {
			GetComponent<Renderer>().material.mainTexture = texture;
		} else {
			// The logged path is the airline one, even though the Standard fallback was also
			// tried.
			print($"texture not found planes/{plane_key}/ai_resize/{plane_key}_{plane_time_of_day}_{ai_airline.Replace(" ", string.Empty)}");
		}
		Destroy(plane_object);
	}

	IEnumerator play_voice_sound(Dictionary<string, int> atc_message)
	{
		yield return new WaitForSeconds(1.0f);
	}

	// Update is called once per frame
	void Update()
	{
		transform.Translate(10.0f * Time.deltaTime * Vector3.forward);

		// The difference in degrees between the current yaw and the target, taken the short way
		// round (-180 to 180). Within 2 degrees either side, the heading is left alone. Example: yaw
		// 90 with a target of 45 gives 45, and yaw 10 with a target of 350 gives 20, so the plane
		// turns the negative way.
		float dif_angle = transform.eulerAngles.y - target_heading;
		if (dif_angle > 180) { dif_angle -= 360; } else if (dif_angle < -180) { dif_angle += 360; }
		if (dif_angle > 2) {
			transform.RotateAround(Vector3.up, -0.2f * Time.deltaTime);
		} else if (dif_angle < -2) {
			transform.RotateAround(Vector3.up, 0.2f * Time.deltaTime);
		}
	}
}
