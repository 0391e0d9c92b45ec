/*
 * Rotates this object about the world right axis by the change, since the last change, in the y
 * component of target's rotation quaternion.
 */
using UnityEngine;

public class lens_look_at_spinn : MonoBehaviour
{
	public Transform target;
	public Transform spinner;
	private float old_rot;
	// Use this for initialization
	void Start()
	{
		old_rot = target.rotation.y;
	}
	// Update is called once per frame
	void Update()
	{
		// y here is the quaternion component, not an Euler angle, so equal values mean no rotation
		// is applied.
		if (target.rotation.y == old_rot) {
			return;
		}
		gameObject.transform.RotateAround(Vector3.right, target.rotation.y - old_rot);
		old_rot = target.rotation.y;

	}
}
