/*
 * An empty component: its start, per-frame and trigger-enter and trigger-exit handlers do nothing.
 */
using UnityEngine;

public class wheel_touch_ground : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	// Update is called once per frame
	void Update () {
	}
	void OnTriggerExit(Collider collider)
	{
	}
	void OnTriggerEnter(Collider collider)
	{
	}
}
