/*
 * Shows a city's name as on-screen text only while the city is near the camera and roughly ahead
 * of it. Each LateUpdate it checks distance, then reuses its own transform to measure direction,
 * and then places the text at the city's viewport point or blanks it.
 */
using UnityEngine;

/// <summary>
/// Attached to city 'names' that show as labels on map...
/// </summary>
[RequireComponent(typeof(GUIText))]
public class CityLabel : MonoBehaviour {
	
	public string city_label = string.Empty;
	public Vector3 offset = Vector3.up;
	public bool draw_me = false;
	public Vector3 city_position;
	private GUIText text_comp;
	private float distance;
	/// <summary>
	/// Cities 800 units or more away never get a label, and the angle test is skipped for them.
	/// </summary>
	private float distance_check=800f;
	private GameObject camera_game_object;
	private float angle;
	private Transform angle_checker;
	
	// Use this for initialization
	void Start () {
		camera_game_object = GameObject.Find("plane_camera");
		text_comp = this.gameObject.GetComponent<GUIText>();
		angle_checker = this.gameObject.transform;
	}
	
	void LateUpdate () {
		if(city_label == string.Empty) { return; }
		
		//visibility check
		distance = Vector3.Distance(city_position,common_vars.camera_transform.position);
		draw_me = (distance < distance_check) ? true:false;
		
		if(draw_me) //limits the angle check to only draw when close enough
		{
			// Moving the label's transform to the camera and pointing it at the city gives the
			// rotation to compare with the camera's own.
			angle_checker.position = camera_game_object.transform.position;
			angle_checker.LookAt(city_position);
			angle = Quaternion.Angle(camera_game_object.transform.rotation, angle_checker.rotation);
			
			// draw me if camera is looking at the center of me...
			draw_me = (angle < 45) ? true:false;
			if(!draw_me) { draw_me = (angle > 295) ? true:false; }
		}
		
		
		if(draw_me)
		{
			text_comp.text = city_label;
			// Viewport coordinates run 0 to 1 across the view, which is the form GUIText uses as
			// its screen position.
			this.gameObject.transform.position =
												camera_game_object.GetComponent<Camera>().
												WorldToViewportPoint(city_position + offset);
			return;
		}
		else
		{
			text_comp.text = string.Empty;
			return;
		}
	}
}
