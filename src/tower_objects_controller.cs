using UnityEngine;
using System.Collections.Generic;

public class tower_objects_controller : MonoBehaviour
{
	List<GameObject> gameobjects_towers;
    GameObject original_gameobject_tower;
	GameObject current_gameobject_tower;
	Transform current_transform_tower;
	
	List<Vector2> uvs_towers;
	
	List<CombineInstance> meshes_combines_tower;
	GameObject tower_gameobject;

	List<GameObject> gameobjects_city;
	GameObject original_gameobject_city;
	GameObject current_gameobject_city;
	Transform current_transform_city;
	GameObject prefab_objects_city;
	Transform prefab_trans_city;
	
	List<Vector2> uvs_city;
	
	List<CombineInstance> meshes_combines_city;
	Dictionary<string, MeshFilter> inst_meshfilters_city;

	/// <summary>
	/// Looks up the tower scenery and tower objects by scene name and creates the empty tower
	/// lists, so the merge below can run only after Start.
	/// </summary>
	private void Start ()
	{
		original_gameobject_tower = GameObject.Find("gameobject_scenery_towers");
	
		gameobjects_towers = new List<GameObject>();
	
		tower_gameobject = GameObject.Find("tower");
	
		uvs_towers = new List<Vector2>();
	}

	/// <summary>
	/// Shifts x and z by the last loaded world offset, then scales them by the terrain factor,
	/// leaving y unchanged; for example, x 110 with offset 100 and rescale 2 gives 20.
	/// </summary>
	private Vector3 transform_position_to_game(Vector3 old_pos)
	{
		Vector3 new_position = new Vector3(old_pos.x - common_vars.LAST_LOAD_PIXEL_WORLD[0], old_pos.y, old_pos.z - common_vars.LAST_LOAD_PIXEL_WORLD[1]);
		
		return new Vector3(new_position.x * common_vars.TERRAIN_RESCALE, new_position.y, new_position.z * common_vars.TERRAIN_RESCALE);
	}
	
    
	private void merge_current_mesh_tower()
	{
		// With no collected UVs the existing mesh is left untouched.
		if (uvs_towers.Count > 0)
		{
			current_gameobject_tower.GetComponent<MeshFilter>().mesh = new Mesh();
			// Passing true merges all combine instances into a single submesh.
			current_gameobject_tower.GetComponent<MeshFilter>().mesh.CombineMeshes(meshes_combines_tower.ToArray(), true);
			// Unity accepts this UV array only if its length equals the combined mesh's vertex
			// count.
			current_gameobject_tower.GetComponent<MeshFilter>().mesh.uv = uvs_towers.ToArray();
			
			current_gameobject_tower.GetComponent<MeshFilter>().mesh.RecalculateBounds();
			
			// Resetting to the origin with identity rotation keeps the object's own transform from
			// moving the merged vertices again.
			current_gameobject_tower.transform.position = new Vector3(0, 0, 0);
			current_gameobject_tower.transform.rotation = new Quaternion(0, 0, 0, 1);
		}
		
	}
	
	public void merge_meshes()
	{
		merge_current_mesh_tower();
	}
	
}
