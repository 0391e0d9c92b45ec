/*
 * Moves this object with the arrow keys, each held key translating it along its own local axes.
 */
using UnityEngine;

public class camera_master_mover : MonoBehaviour
{
	public camera_master_mover()
	{
	}

	//
	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		// Movement controls
		if((Input.GetKey("up"))) {
			// Speed is 1000 units per second, scaled by deltaTime. Each key is checked on its own,
			// so two held keys combine into a diagonal move.
			gameObject.transform.Translate( Vector3.forward * (Time.deltaTime * 1000f));
		} if(Input.GetKey("right")) {
			gameObject.transform.Translate( Vector3.right * (Time.deltaTime * 1000f));
		} if(Input.GetKey("down")) {
			gameObject.transform.Translate( Vector3.back * (Time.deltaTime * 1000f));
		} if(Input.GetKey("left")) {
			gameObject.transform.Translate( Vector3.left * (Time.deltaTime * 1000f));
		}
	}
}
