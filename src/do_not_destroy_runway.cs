/*
 * Holds a single runway object across scene loads, destroying any copy that loads later.
 */
using UnityEngine;

public class do_not_destroy_runway : MonoBehaviour
{
	public static do_not_destroy_runway Instance = null;
	
	#region Unity Callbacks
	void Start ()
	{
	}
	
	void Awake ()
	{
		// Static Instance is set only by the first copy.
		if (Instance)
		{
			DestroyImmediate (gameObject);
		}
		else
		{
			DontDestroyOnLoad (gameObject);
			Instance = this;
		}
	}
	#endregion
}
