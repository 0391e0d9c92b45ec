using UnityEngine;
using System;

public class ils_follow_transform : MonoBehaviour
{
	public Transform target;
	private Transform camera_transform;
	private float runway_app_angle;
	private Quaternion runway_rotation;

	// Use this for initialization
	void Start()
	{
		camera_transform = GameObject.Find("plane_camera").GetComponent<Transform>();
	}
	// Update is called once per frame
	void Update()
	{
		gameObject.transform.position = target.position;
		runway_app_angle = (float)Convert.ToDouble(common_vars.approach_runway.ANGLE);
		runway_rotation = Quaternion.AngleAxis(runway_app_angle, camera_transform.forward);
		// The rotation is assigned outright, not added, so the roll does not build up across
		// frames.
		gameObject.transform.rotation = runway_rotation;
	}
}
