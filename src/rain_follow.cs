/*
 * Keeps this object on the target transforms every frame and adjusts two rain emitters, found by
 * name in Start, to the speed reported by SACMobileSharp on plane_master_null. Update tilts the
 * particles in opposite directions and pushes each emitter outward as speed grows.
 */
using UnityEngine;

public class rain_follow : MonoBehaviour {

	public Transform target_position;
	public Transform target_rotation;


	ParticleSystem rain_particle_right;
	ParticleSystem rain_particle_left;

	Transform rain_transform_right;
	Transform rain_transform_left;

	Vector3 rain_pos_right;
	Vector3 rain_pos_left;


	GameObject plane_master_null;

	float max_speed;
	// Use this for initialization
	void Start () {
		plane_master_null=GameObject.Find ("plane_master_null");

		rain_particle_right=GameObject.Find ("rain_right").transform.GetComponent<ParticleSystem>();
		rain_particle_left=GameObject.Find ("rain_left").transform.GetComponent<ParticleSystem>();


		rain_transform_right=GameObject.Find ("rain_right").transform;
		rain_transform_left=GameObject.Find ("rain_left").transform;

		// Starting positions are cached so each frame offsets from them rather than adding up
		// shifts.
		rain_pos_right=rain_transform_right.localPosition;
		rain_pos_left=rain_transform_left.localPosition;


		max_speed=plane_master_null.GetComponent<SACMobileSharp>().MaxSpeed;

	}
	
	// Update is called once per frame
	void Update () {
		this.transform.position = target_position.position;
		this.transform.rotation = target_rotation.rotation;

		// At max speed this is -45 degrees, so the -110 clamp only takes effect above about 2.44
		// times max speed.
		float rain_angle_right=(plane_master_null.GetComponent<SACMobileSharp>().current_speed / (max_speed*2))*-90;

		if (rain_angle_right < -110.0f) {
			rain_angle_right=-110.0f;
		}

		float rain_angle_left=(plane_master_null.GetComponent<SACMobileSharp>().current_speed / (max_speed*2))*90;
		
		if (rain_angle_left > 110.0f) {
			rain_angle_left=110.0f;
		}


		
		// startRotation takes radians, hence the Deg2Rad conversion.
		rain_particle_right.startRotation = rain_angle_right * Mathf.Deg2Rad;
		rain_particle_left.startRotation = rain_angle_left * Mathf.Deg2Rad;


		// At speed 50 the right emitter sits 5 units along +x from its start, and the left one 5
		// units along -x.
		rain_transform_right.localPosition=new Vector3(rain_pos_right.x+plane_master_null.GetComponent<SACMobileSharp>().current_speed/10,rain_pos_right.y,rain_pos_right.z);
		rain_transform_left.localPosition=new Vector3(rain_pos_left.x-plane_master_null.GetComponent<SACMobileSharp>().current_speed/10,rain_pos_left.y,rain_pos_left.z);
	}
}
