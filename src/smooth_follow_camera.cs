/*
 * Moves this camera each frame to a point behind and above the followed transform, turning it
 * gradually toward the target's rotation. Under autopilot in the exterior view it follows only the
 * target's heading, so it stays level while the aircraft banks or pitches. force_reset_camera is a
 * coroutine that must be started with StartCoroutine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class smooth_follow_camera : MonoBehaviour
{
	#region Variables
	// The target we are following
	public Transform follow_target;
	
	private Quaternion wantedRotation;
	private Quaternion currentRotation;
	
	private float currentHeight;
	
	/// <summary>
	/// Camera offset in world units, backwards along the camera's own facing.
	/// </summary>
	public float distance = 6.0f;
	public float height = 5.0f;
	/// <summary>
	/// Damping values are scaled by frame time to give each frame's Lerp fraction, which Unity
	/// clamps to 1.
	/// </summary>
	public float heightDamping = 2.0f;
	public float rotationDamping = 2.0f;
	#endregion
	
	#region Sub Routines
	/// <summary>
	/// Waits one second, then sets the damping to fixed values.
	/// </summary>
	public IEnumerator force_reset_camera()
	{
		yield return new WaitForSeconds (1f);
		rotationDamping = 3.0f;
		heightDamping = 2.0f;
		yield return new WaitForFixedUpdate();
	}
	#endregion
	
	#region Unity Callbacks
	void LateUpdate () {
		if (!follow_target)
			return;
		
		// Calculate the current rotation angles
		if (common_vars.autopilot_enabled == true && common_vars.interior_view == false)
		{
			// Keeps only the yaw angle, dropping roll and pitch, so the camera levels out.
			wantedRotation = Quaternion.AngleAxis (follow_target.rotation.eulerAngles.y, Vector3.up);
		}
		else
		{
			wantedRotation = follow_target.rotation;
		}
		// Starting from the camera's present rotation makes each frame close only part of the gap;
		// with damping 2 and a 0.02 s frame, 4% of it.
		currentRotation = transform.rotation;
		currentHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotation = Quaternion.Lerp (currentRotation, wantedRotation, rotationDamping * Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, follow_target.position.y, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		transform.rotation = currentRotation;
		
		// Set the position of the camera to:
		// distance meters behind the target and height meters above it
		transform.position = follow_target.position - transform.forward * distance + follow_target.up * height;
	}
	#endregion
}
