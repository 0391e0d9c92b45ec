/*
 * Turns this object to face target on every physics step.
 */
using UnityEngine;

public class look_at : MonoBehaviour
{
	public Transform target;
	// Use this for initialization
	void Start()
	{

	}

	void FixedUpdate()
	{
		gameObject.transform.LookAt(target);
	}
}
