/*
 * Shows or hides this object's renderers on a repeating coroutine that runs only after start_check
 * is called. They are hidden whenever common_vars.interior_view is set. Otherwise they are shown
 * when check_this_position lies within max_distance of the camera, or always when check_distance
 * is off.
 */
using UnityEngine;
using System.Collections;

public class dont_render_if_far : MonoBehaviour {
	public bool check_distance = true,
				do_children;
	
	public float max_distance = 1000f;
	public int wait_time = 10;
	public Vector3 check_this_position;
	private float distance;
	
	void Start () {
	
	}
	
	void OnDestroy () {
		StopAllCoroutines();
	}
	
	/// <summary>
	/// Waits one second, then repeats every wait_time seconds. An exception in a pass is swallowed
	/// and the loop carries on.
	/// </summary>
	IEnumerator check_distance_loop () {
		yield return new WaitForSeconds(1);
		while (true)
		{
        	try {
        		bool enabled = false;
        		if (!common_vars.interior_view)
        		{
        			if (check_distance) {
				        distance = Vector3.Distance(check_this_position, common_vars.camera_transform.position);
				        if (distance < max_distance) enabled = true;
        			}
        			else enabled = true;
        		}
		        foreach (MeshFilter mesh in GetComponents<MeshFilter>())
		        {
	                mesh.GetComponent<Renderer>().enabled = enabled;
		        }
		        // Children get the same flag. Their particle systems have Play called on every
		        // pass, even while hidden.
		        if (do_children)
		        {
		        	foreach (MeshFilter mesh in GetComponentsInChildren<MeshFilter>())
			        {
						mesh.GetComponent<Renderer>().enabled = enabled;
			        }
		        	foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
		        	{
		        		particle.GetComponent<Renderer>().enabled = enabled;
		        		particle.Play();
		        	}
		        }
        	} catch {
        		
        	}
        	yield return new WaitForSeconds(wait_time);
        }
    }
    
    public void start_check () {
    	StartCoroutine(check_distance_loop());
    }
}
