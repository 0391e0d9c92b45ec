/*
 * Fades a lens-dirt overlay by how closely source faces the same way as target. The renderer is
 * shown only within 20 degrees. Its tint alpha falls linearly from 1 at 0 degrees to 0 at 20
 * degrees, then is scaled by divide.
 */
using UnityEngine;

public class dirt_lens_fade : MonoBehaviour
{
	public Transform target;
	public Transform source;
	public float divide = 1.0f;
	private Color base_color;
	private float alpha;

	private float angle;

	// Use this for initialization
	void Start()
	{
		base_color = GetComponent<Renderer>().material.GetColor("_TintColor");
	}
	// Update is called once per frame
	void FixedUpdate()
	{
		angle = Vector3.Angle(source.forward, target.forward);

		// A divide of zero hides the overlay entirely instead of drawing it fully transparent.
		if (angle > 20.0f || divide == 0.0f) {
			GetComponent<Renderer>().enabled = false;
			return;
		}
		GetComponent<Renderer>().enabled = true;

		// Example: an angle of 5 gives alpha 0.75, and with divide 0.5 the tint alpha becomes
		// 0.375.
		alpha = 1.0f - (angle / 20.0f);
		base_color.a = alpha * divide;
		GetComponent<Renderer>().material.SetColor("_TintColor", base_color);
	}
}
