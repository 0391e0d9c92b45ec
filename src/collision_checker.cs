/*
 * Marks when a wheel touches the ground and turns any other trigger hit into a crash. A wheel
 * collider with gears_state 0 sets touching_ground, and leaving the trigger clears it. Any other
 * hit while the simulation is active stops the simulation and sets crashed. Wheel instances also
 * arm the landing smoke: after 5 seconds they check every 2 seconds, and an altitude above 2000
 * moves landing_smoke_state from 0 to 1. The next wheel touchdown plays both smoke emitters and
 * sets the state to 2, which this code never re-arms.
 */
using UnityEngine;
using System.Collections;

public class collision_checker : MonoBehaviour
{
	public bool is_wheel;
	private Transform landing_smoke_right;
	private Transform landing_smoke_left;

	// Use this for initialization
	void Start()
	{
		// The smoke emitters are looked up as children of plane_object. The touchdown smoke plays
		// only if the right emitter was found.
		var plane_transform = GameObject.Find("plane_object").GetComponent<Transform>();
		landing_smoke_right = plane_transform.Find("landing_smoke_right");
		landing_smoke_left = plane_transform.Find("landing_smoke_left");
		if (is_wheel) {
			StartCoroutine(check_wheel_altitude());
		}
	}
	void Update()
	{

	}
	void OnTriggerExit(Collider collider)
	{
		if (is_wheel) {
			common_vars.touching_ground = false;
		}
	}
	IEnumerator check_wheel_altitude()
	{
		yield return new WaitForSeconds(5.0f);
		while (true) {
			if (common_vars.ALTITUDE > 2000) {
				if (common_vars.landing_smoke_state == 0) {
					common_vars.landing_smoke_state = 1;
				}
			}
			yield return new WaitForSeconds(2.0f);
		}
	}
	void OnTriggerEnter(Collider collider)
	{
		// A wheel counts as touching ground only when gears_state is 0. With any other gear state,
		// a wheel hit falls into the crash branch like any other collider.
		if (is_wheel &&  common_vars.gears_state == 0) {

			common_vars.touching_ground = true;
			if (common_vars.landing_smoke_state == 1 && landing_smoke_right != null) {
				landing_smoke_right.GetComponent<ParticleSystem>().Play();
				landing_smoke_left.GetComponent<ParticleSystem>().Play();
				common_vars.landing_smoke_state = 2;
			}

		} else if (common_vars.simulation_active) {
			// Clearing simulation_active first means later hits skip this branch, so crashed is
			// set and the hit is logged only once.
			common_vars.simulation_active = false;
			common_vars.crashed = true;
			print("hit: " + gameObject.name + " " + collider.gameObject.name);
		}
	}
}
