/*
 * Keeps a single tower object through scene loads and removes each duplicate that appears later.
 */
using UnityEngine;

public class do_not_destroy_tower : MonoBehaviour
{
	public static do_not_destroy_tower Instance = null;
	
	#region Unity Callbacks
	void Start ()
	{
	
	}
	
	void Awake ()
	{
		// Copies after the first never replace Instance.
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
