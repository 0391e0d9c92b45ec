/*
 * Keeps the first object with this script across scene loads and destroys later duplicates.
 */
using UnityEngine;

public class do_not_destroy : MonoBehaviour
{
	public static do_not_destroy Instance = null;
	
	#region Unity Callbacks
	void Start ()
	{
	
	}
	
	void Awake ()
	{
		// Any copy created after the first is destroyed at once.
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
