using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class runway_objects_controller : MonoBehaviour {
	///<summary> Runway scenery objects.</summary>
	List<GameObject> gameobjects_runways;


	/// <summary> The original gameobject used to instantiate new runway scenery objects.</summary>
	GameObject original_gameobject_runway;
	/// <summary> The current gameobject of a runway scenery object used for refactoring.</summary>
	GameObject current_gameobject_runway;
	/// <summary> The current transform of a runway scenery object used for refactoring.</summary>
	Transform current_transform_runway;


	/// <summary> The uvs of run scenery objects.</summary>
	List<Vector2> uvs_runways;
	/// <summary> The combined meshes of runway scenery objects.</summary>
	List<CombineInstance> meshes_combines_runway;
	/// <summary> The runway gameobject.</summary>
	GameObject runway_gameobject;

	List<GameObject> gameobjects_city;
	GameObject original_gameobject_city;
	GameObject current_gameobject_city;
	Transform current_transform_city;

	// new city vars
	GameObject prefab_objects_city;
	Transform prefab_trans_city;
	Mesh runway_mesh;
	List<Vector2> uvs_city;
	List<CombineInstance> meshes_combines_city;

	Dictionary<string, MeshFilter> inst_meshfilters_city;



	void Start() {
		// initialize runway vars
		original_gameobject_runway = GameObject.Find("gameobject_scenery_runway");
		gameobjects_runways = new List<GameObject>();

		runway_gameobject = GameObject.Find("runway");
		runway_mesh = runway_gameobject.GetComponent<MeshFilter>().mesh;


		uvs_runways = new List<Vector2>();
	}

	void create_new_mesh_runway() {
		current_gameobject_runway = (GameObject)Instantiate(original_gameobject_runway);
		current_transform_runway = current_gameobject_runway.GetComponent<MeshFilter>().transform;

		// texturing

		// create material array
		Material[] mats_top = new Material[1];

		// create materials and set shader
		mats_top[0] = Resources.Load("Materials/runway_top_baked", typeof(Material)) as Material;

		String time_of_day = "day";
		if (GameObject.Find("menu_settings").GetComponent<settings_global>().USER_TIME_OF_DAY == "Night")
        {
			time_of_day = "night";
        }
		mats_top[0].mainTexture = Resources.Load("runway/runway_top_baked_"+ time_of_day, typeof(Texture2D)) as Texture2D;

		// add materials to gameboect
		current_gameobject_runway.GetComponent<Renderer>().materials = mats_top;

		// reset mesh
		current_gameobject_runway.GetComponent<MeshFilter>().mesh = new Mesh();

		uvs_runways = new List<Vector2>();
		meshes_combines_runway = new List<CombineInstance>();

		gameobjects_runways.Add(current_gameobject_runway);
	}

	void reset_runway_meshes() {
		foreach(GameObject go in gameobjects_runways) {
			Destroy(go);
		}

		gameobjects_runways = new List<GameObject>();
		uvs_runways = new List<Vector2>();
	}

	// refreshes for new source ICAO
	public void reset_meshes() {
        reset_runway_meshes();
        create_new_mesh_runway();

	}

	void add_sphere(Vector3 pos, Quaternion rot) {
		GameObject prefab_sphere = GameObject.Find("sphere");

		GameObject obj = (GameObject)Instantiate(prefab_sphere, pos, rot);
		obj.name = "ball";
		obj.GetComponent<Renderer>().enabled = true;
	}

	Vector3 transform_position_to_game(Vector3 old_pos) {
		Vector3 new_pos = new Vector3(old_pos.x - common_vars.LAST_LOAD_PIXEL_WORLD[0], old_pos.y, old_pos.z - common_vars.LAST_LOAD_PIXEL_WORLD[1]);
		return new Vector3(new_pos.x* common_vars.TERRAIN_RESCALE, new_pos.y, new_pos.z* common_vars.TERRAIN_RESCALE);
	}

	public IEnumerator add_runways(Vector3[] runways_start_positions, Vector3[] runways_end_positions, Quaternion[] runways_rotations, float[] runways_lengths, float[] runways_widths) {
		for (int i = 0; i < runways_start_positions.Length; i++) {
			preloader_script.percent = 1f - (float)i / (float)runways_start_positions.Length;
			yield return new WaitForFixedUpdate();

			add_object_runway(runways_start_positions[i], runways_end_positions[i], runways_rotations[i], runways_lengths[i], runways_widths[i]);
		}

		yield return new WaitForFixedUpdate();
	}

	public void add_object_runway(Vector3 runway_start_position, Vector3 runway_end_position, Quaternion runway_rotation, float runway_length, float runways_width) {
		CombineInstance combine_temp;
		combine_temp = new CombineInstance();


		runways_width = 35f;


        try {
			// apply modifications to mesh and add it in an instance array
			combine_temp.mesh = (Mesh)Instantiate(runway_mesh);
            
			// if runway length is larger than default length
			if (runway_length > runway_mesh.vertices[2].z) {
				// apply modification to mesh
				Vector3[] temp_vertices = runway_mesh.vertices;
				temp_vertices[0] = new Vector3(runway_mesh.vertices[0].x * (runways_width / 35), runway_mesh.vertices[0].y, runway_mesh.vertices[0].z + (runway_length - runway_mesh.vertices[0].z));
				temp_vertices[3] = new Vector3(runway_mesh.vertices[3].x * (runways_width / 35), runway_mesh.vertices[3].y, runway_mesh.vertices[3].z + (runway_length - runway_mesh.vertices[3].z));
				combine_temp.mesh.vertices = temp_vertices;
			}
			else {
                combine_temp.mesh.vertices = runway_mesh.vertices;
			}
			combine_temp.mesh.uv = runway_mesh.uv;

			current_transform_runway.position = runway_start_position;
			current_transform_runway.rotation = runway_rotation;
			current_transform_runway.LookAt(runway_end_position);

			// adjust World transform of the mesh
			combine_temp.transform = current_transform_runway.localToWorldMatrix;	
		} catch {
            return;
		}


		// add to store
		meshes_combines_runway.Add(combine_temp);
		uvs_runways.AddRange(runway_mesh.uv);



		// 50,000 is the biggest mesh allowable
		if (uvs_runways.Count > 50000) {
			merge_current_mesh_runway();
			create_new_mesh_runway();
		}
	}

	void merge_current_mesh_runway() { 
        if (uvs_runways.Count > 0) {
            // load mesh and actually assign it to mesh filter component
            try {
                current_gameobject_runway.GetComponent<MeshFilter>().mesh = new Mesh();


                current_gameobject_runway.GetComponent<MeshFilter>().mesh.CombineMeshes(meshes_combines_runway.ToArray(), true);
                // the runways' copies of the mesh are combined, so they go
                foreach(CombineInstance combine in meshes_combines_runway) {
                    Destroy(combine.mesh);
                }
                // reset center position
                current_gameobject_runway.transform.position = new Vector3(0f, 0f, 0f);
                current_gameobject_runway.transform.rotation = new Quaternion(0f, 0f, 0f, 1f);
            } catch {} 
        }
    }

	//this is the last method of major processing for the class
	public void merge_meshes() {
		merge_current_mesh_runway();
	}
}
