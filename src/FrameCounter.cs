/*
 * Each frame stores one over the frame time, so 0.02 s shows 50, in the top-left corner.
 */
using UnityEngine;

public class FrameCounter : MonoBehaviour 
{
	private float m_fps = 0.0f;
	
	void Start()
	{
	}
	
	void Update()
	{
		m_fps = 1 / Time.deltaTime;
	}

	void OnGUI()
	{
		GUI.Label(new Rect(0,0, 40, 20), m_fps.ToString());	
	}
}
