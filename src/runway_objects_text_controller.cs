/*
 * Builds runway marker and runway-name text geometry for each runway, merging the pieces into
 * large meshes on copies of a scene template object. Start loads the runway_text prefab and clones
 * its runway_markers child once. That clone is reused for every runway as the marker mesh source
 * and as the transform that places it. reset_meshes must run before any runway is added, so that a
 * target object and an empty combine list exist. add_runways_text then feeds add_object_runway one
 * runway per fixed update, and merge_meshes writes out the last batch; a batch is also merged, and
 * a new target started, once it holds more than 50000 UVs.
 */
using UnityEngine; 
using System.Collections; 
using System.Collections.Generic; // for lists

public class runway_objects_text_controller: MonoBehaviour
{
	// runway
	List <GameObject> gameobjects_runways = new List <GameObject> ();
	/// <summary>
	/// Scene object named gameobject_scenery_runway_text; each batch of runway geometry goes into a
	/// fresh clone of it.
	/// </summary>
	GameObject original_gameobject_runway;
	GameObject current_gameobject_runway;
	/// <summary>
	/// UVs of the current batch, appended in the same order as meshes_combines_runway so they line
	/// up with the vertex order of the combined mesh.
	/// </summary>
	List<Vector2> uvs_runways = new List<Vector2>();
	List<CombineInstance> meshes_combines_runway = new List<CombineInstance>();

    //city
    List <GameObject> gameobjects_city = new List <GameObject> ();
	GameObject original_gameobject_city;
	GameObject current_gameobject_city;
	Transform current_transform_city;

	GameObject prefab_objects_city ;
    Transform prefab_trans_city ;

	/// <summary>
	/// Set on each add_object_runway call; merge_current_mesh_runway moves this filter's object
	/// after merging.
	/// </summary>
	MeshFilter loaded_runway_markers_meshfilter ;

	List<Vector2> uvs_city = new List<Vector2>();
	List<CombineInstance> meshes_combines_city = new List<CombineInstance>();
	Dictionary < string, MeshFilter> inst_meshfilters_city = new Dictionary < string, MeshFilter> ();

	/// <summary>
	/// Largest marker-mesh z seen so far; it is never reset, so it only grows from its start value
	/// of 0.
	/// </summary>
	float runway_max_z = 0f;
	Transform prefab_trans;
	Transform loaded_runway_markers;

	GameObject menu_settings;

	void Start ()
	{
		// init settings
		menu_settings = GameObject.Find("menu_settings");

		/// runways

		original_gameobject_runway = GameObject.Find ("gameobject_scenery_runway_text");
		gameobjects_runways = new List <GameObject> ();
		uvs_runways = new List<Vector2> ();

		// load marker string prefab
		GameObject prefabasset  = (GameObject) Resources.Load("runway/runway_text", typeof(GameObject));
		// The prefab asset's transform; runway_markers and the runway name pieces are found among
		// its children by name.
		prefab_trans =  prefabasset.GetComponent<Transform>();

		// load lights for runway markers
		loaded_runway_markers  = (Transform) Object.Instantiate(prefab_trans.Find("runway_markers"));
	}

	/// <summary>
	/// Clones the template and gives it one white material and an empty mesh. It clears the UV and
	/// combine lists so the next batch starts empty, and records the clone so reset_runway_meshes
	/// can destroy it.
	/// </summary>
	void create_new_mesh_runway ()
	{
		current_gameobject_runway = (GameObject) Object.Instantiate (original_gameobject_runway);
		Material[] newMaterials = new Material[1];
		for (var j=0; j<newMaterials.Length; ++j) 
		{
			newMaterials[j] = (Material) Resources.Load("runway/Materials/white", typeof(Material));
		}

		current_gameobject_runway.GetComponent<Renderer>().materials = newMaterials;

		current_gameobject_runway.GetComponent<MeshFilter>().mesh = new Mesh();
		uvs_runways = new List<Vector2>();
		
		meshes_combines_runway = new List<CombineInstance>();
		
		gameobjects_runways.Add (current_gameobject_runway);
	}

	/// <summary>
	/// Destroys every batch object made so far; reset_meshes then starts a new batch, which also
	/// clears the combine list.
	/// </summary>
	void reset_runway_meshes ()
	{
		foreach (GameObject go in gameobjects_runways)
		{
			Destroy (go);
		}
		
		gameobjects_runways = new List <GameObject> ();
		uvs_runways = new List<Vector2>();
	}

	public void reset_meshes ()
	{
		reset_runway_meshes();

		create_new_mesh_runway();
	}



    /// <summary>
    /// Coroutine over parallel arrays indexed by the same runway number, so every array must be at
    /// least as long as runways_start_positions.
    /// </summary>
    public IEnumerator add_runways_text (
    	Vector3[] runways_start_positions,
		Vector3[] runways_end_positions,
		Quaternion[] runways_rotations,
		string[] nameAs,
		string[] nameBs,
		float[] runways_lengths,
		float[] runways_widths)
    {
    	// first destroy any existing runway lights
    	GameObject[] old_lights = GameObject.FindGameObjectsWithTag("loaded_runway_lights");
        if (old_lights != null)
        {
            foreach (GameObject gobj in old_lights)
            {
                Destroy(gobj);
            }
        }

        // add all of our runways' text
    	for (int i = 0; i < runways_start_positions.Length; i++)
    	{
    		// Progress counts down, e.g. with 4 runways it is set to 1, 0.75, 0.5, 0.25.
    		preloader_script.percent = 1f - ((float)i / (float) runways_start_positions.Length);
			
			// adapted from http://forum.unity3d.com/threads/progress-bar-when-loading-a-scene.113623/
			// update progress, but wait one physics frame so it doesn't cause the game to freeze.
        	yield return new WaitForFixedUpdate ();
        	
    		// Yielding before each call adds one runway per fixed update.
    		add_object_runway (runways_start_positions[i], runways_end_positions[i], runways_rotations[i], nameAs[i], nameBs[i], runways_lengths[i], runways_widths[i]);
    	}
    	// update progress, but wait one physics frame so it doesn't cause the game to freeze.
        yield return new WaitForFixedUpdate ();
    }

	/// <summary>
	/// Clones the scene object named sphere at the given pose, names it ball_ plus the given name
	/// and makes it visible.
	/// </summary>
	void add_sphere (string name, Vector3 pos, Quaternion rot)
	{
		GameObject prefabs  = GameObject.Find("sphere");
		GameObject sphere = (GameObject) Instantiate(prefabs, pos, rot);
		sphere.name = "ball_" + name;
		sphere.GetComponent<Renderer>().enabled = true;
	}

    /// <summary>
    /// Adds three combine entries per runway: nameB text near the end, nameA text near the start,
    /// then the marker strip. UVs are appended in that same order. Only the light objects are
    /// created directly in the scene.
    /// </summary>
    public void add_object_runway (
	    Vector3 runway_start_position,
		Vector3 runway_end_position,
		Quaternion runway_rotation,
		string nameA,
		string nameB,
		float runway_length,
		float runway_width)
    {
    	// mesh
		CombineInstance combine;
		combine = new CombineInstance();
		
		Transform[] prefabs = {prefab_trans.Find(nameB), prefab_trans.Find(nameA)};

	    // runway texts
   		loaded_runway_markers_meshfilter = loaded_runway_markers.GetComponent<MeshFilter>();
		// Scans the marker vertices for their largest z, which is the length the stretch below is
		// measured against.
		for (int i=0; i<loaded_runway_markers_meshfilter.mesh.vertices.Length; i += 1)
		{
			if (loaded_runway_markers_meshfilter.mesh.vertices[i].z > runway_max_z)
			{
				runway_max_z = loaded_runway_markers_meshfilter.mesh.vertices[i].z;
			}
		}
		// A copy of the marker mesh, so stretching its vertices leaves the shared markers mesh
		// unchanged.
		combine.mesh = (Mesh)Instantiate(loaded_runway_markers_meshfilter.mesh);
		combine.mesh.vertices = loaded_runway_markers_meshfilter.mesh.vertices;
		// scale to runway length
		if (runway_length > runway_max_z)
		{
			// Markers are only stretched, never shrunk; e.g. max z 100 and length 300 give factor
			// 3, so a vertex at z 50 moves to 150.
			float scale_factor = runway_length / runway_max_z;
			var vertices = loaded_runway_markers_meshfilter.mesh.vertices;
			for (int i=0; i<vertices.Length; i+=1)
			{
				vertices[i] = new Vector3(vertices[i].x, vertices[i].y, vertices[i].z*scale_factor);
			}
			combine.mesh.vertices = vertices;
		} else {
			combine.mesh.vertices = loaded_runway_markers_meshfilter.mesh.vertices;
		}

		combine.mesh.uv = loaded_runway_markers_meshfilter.mesh.uv;
		
    	// Places the shared marker object at the runway start, facing the end; its matrix is then
    	// baked into the combine entry.
    	loaded_runway_markers_meshfilter.transform.position = runway_start_position;
    	loaded_runway_markers_meshfilter.transform.rotation = runway_rotation;
    	loaded_runway_markers_meshfilter.transform.LookAt(runway_end_position);

		combine.transform = loaded_runway_markers_meshfilter.transform.localToWorldMatrix;

		// prefab above first side face at threshold (runway start)
    	Transform runway_text = (Transform) Object.Instantiate (prefabs[0]);
    	MeshFilter runway_text_meshfilter = runway_text.GetComponent<MeshFilter>();
		Mesh runway_text_mesh = runway_text_meshfilter.mesh;
    	uvs_runways.AddRange(runway_text_mesh.uv);
		CombineInstance runway_text_combine;
		runway_text_combine = new CombineInstance();
		runway_text_combine.mesh = runway_text_mesh;
		runway_text_combine.mesh.uv = runway_text_mesh.uv;
    	// This controller's own transform serves as a scratch transform for positioning both name
    	// texts, so this object needs a MeshFilter and gets moved.
    	Transform transf_rt = gameObject.GetComponent<MeshFilter>().transform;
    	transf_rt.position = runway_end_position;
    	transf_rt.rotation = loaded_runway_markers_meshfilter.transform.rotation;
    	// Local back from the end point moves 5 units toward the start, inside the runway.
    	transf_rt.Translate(Vector3.back*5f);
    	runway_text_combine.transform = transf_rt.localToWorldMatrix;
		meshes_combines_runway.Add(runway_text_combine);
		// Only the temporary object goes; its mesh copy stays in the combine list until
		// merge_current_mesh_runway destroys it.
		Object.Destroy(runway_text.gameObject);

		// prefab above first side face as start

    	runway_text = (Transform) Object.Instantiate (prefabs[1]);
    	runway_text_meshfilter = runway_text.GetComponent<MeshFilter>();
		runway_text_mesh = runway_text_meshfilter.mesh;
    	uvs_runways.AddRange(runway_text_mesh.uv);
		runway_text_combine = new CombineInstance();
		runway_text_combine.mesh = runway_text_mesh;
		runway_text_combine.mesh.uv = runway_text_mesh.uv;
    	transf_rt.position = runway_start_position;
    	transf_rt.rotation = loaded_runway_markers_meshfilter.transform.rotation;
    	transf_rt.Translate(Vector3.forward*5f);
    	// Turns the start text about the world vertical axis before its matrix is captured.
    	transf_rt.RotateAround(Vector3.down,-3.14f);
    	runway_text_combine.transform = transf_rt.localToWorldMatrix;
		meshes_combines_runway.Add(runway_text_combine);
		Object.Destroy(runway_text.gameObject);

		// lights

		if (menu_settings.GetComponent<settings_global>().SHOW_RUNWAY_LIGHTS == true)
		{
			GameObject runway_lights_prefab =  (GameObject) Instantiate(Resources.Load("runway/runway_lights", typeof(GameObject)));
			// The tag lets the next add_runways_text call find and destroy these lights.
			runway_lights_prefab.tag = "loaded_runway_lights";
			runway_lights_prefab.transform.position = runway_start_position;
	    	runway_lights_prefab.transform.LookAt(runway_end_position);

	    	// make sure the lights accurately align
	    	// rescaling them according to runway length
	    	float distance = Vector2.Distance (new Vector2(runway_start_position.x,runway_start_position.z), new Vector2(runway_end_position.x, runway_end_position.z));
	    	// Horizontal distance only; e.g. 2000 units apart gives 200 * 0.167717 ≈ 33.54 as the
	    	// z scale.
	    	float scale_factor = (distance/10f) * 0.167717f;

		    runway_lights_prefab.transform.localScale = new Vector3(1f, 1f, scale_factor);
	    }
    	// now that mesh is done, add it to the runway markings, with its uvs in the combined meshes' order
    	uvs_runways.AddRange(loaded_runway_markers_meshfilter.mesh.uv);
    	meshes_combines_runway.Add(combine);

    	// does is still have capacity? if not, merge and create a new mesh
    	if (uvs_runways.Count > 50000)
    	{
    		merge_current_mesh_runway ();
    		create_new_mesh_runway ();
    	}
    }


    /// <summary>
    /// Combines the batch into one submesh (mergeSubMeshes true), then assigns the UVs in combine
    /// order. The vertices are already in world space, so the object only gets a 0.06 lift and
    /// identity rotation. At night the material is tinted to 0.25 gray.
    /// </summary>
    void merge_current_mesh_runway ()
	{
		if (uvs_runways.Count > 0)
		{
			try
			{
			    current_gameobject_runway.GetComponent<MeshFilter>().mesh = new Mesh ();
			    current_gameobject_runway.GetComponent<MeshFilter>().mesh.CombineMeshes( meshes_combines_runway.ToArray(), true);
				// the markers' and texts' copies of their meshes are combined, so they go
				foreach (CombineInstance combine in meshes_combines_runway)
				{
					// Frees each copied mesh once it is combined; meshes_combines_runway is left
					// holding destroyed meshes until create_new_mesh_runway replaces it.
					Destroy (combine.mesh);
				}
			    
			    current_gameobject_runway.GetComponent<MeshFilter>().mesh.uv = uvs_runways.ToArray();
				current_gameobject_runway.GetComponent<MeshFilter>().mesh.RecalculateBounds();

				current_gameobject_runway.transform.position = new Vector3 (0f, 0.06f, 0f);
				current_gameobject_runway.transform.rotation = new Quaternion (0f,0f,0f,1f);

				Transform trans_runway = current_gameobject_runway.GetComponent<Transform>();

				if (menu_settings.GetComponent<settings_global>().USER_TIME_OF_DAY == "Night")
				{
					trans_runway.GetComponent<Renderer>().material.SetColor ("_Color", new Color (0.25f,0.25f,0.25f));
				}
				else
				{
					trans_runway.GetComponent<Renderer>().material.SetColor ("_Color", new Color (1f, 1f, 1f));
				}
			} catch
			{
				// Any exception ends the merge quietly and skips moving the marker object.
				return;
			}
		}
		// Reached even for an empty batch, so loaded_runway_markers_meshfilter must already be
		// set.
		loaded_runway_markers_meshfilter.transform.position = new Vector3(0f,0.06f,0f);
	}

	/// <summary>
	/// Flushes the current batch without starting another; more runways need reset_meshes first.
	/// </summary>
	public void merge_meshes ()
	{
		merge_current_mesh_runway ();	
	}
}
