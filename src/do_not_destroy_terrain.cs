/*
 * Makes the first terrain object outlive scene loads; a reloaded scene's copy is destroyed during
 * Awake.
 */
using UnityEngine;

public class do_not_destroy_terrain : MonoBehaviour
{
	public static do_not_destroy_terrain Instance = null;
	
	#region Unity Callbacks
	void Start ()
	{
	
	}
	
	void Awake ()
	{
		if (Instance)
		{
			// DestroyImmediate removes the duplicate within this same Awake call.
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
