using UnityEngine; 
using System.Collections.Generic; // for lists

public class scenery_objects_controller: MonoBehaviour
{
	// city
	List <GameObject> gameobjects_city = new List <GameObject> ();
	GameObject original_gameobject_city;
	GameObject current_gameobject_city;
	Transform current_transform_city;

	GameObject prefab_objects_city ;
    Transform prefab_trans_city ;

	GameObject menu_settings;

	GameObject city_flares;

	List<Vector2> uvs_city = new List<Vector2>();
	List<CombineInstance> meshes_combines_city = new List<CombineInstance>();
	/// <summary>
	/// Maps a tile type to its instantiated variant filters (a, b, c); a list can be shorter if a
	/// variant is missing.
	/// </summary>
	Dictionary < string, List<MeshFilter>> inst_meshfilters_city = new Dictionary < string, List<MeshFilter>> ();

	/// <summary>
	/// Lights placed since the last reset; add_light_city stops once it passes 20.
	/// </summary>
	int city_light_count;
	int city_autogen_density;

	void Start ()
	{
		// init settings
		menu_settings = GameObject.Find("menu_settings");

		original_gameobject_city = GameObject.Find ("gameobject_scenery_objects_city");
		gameobjects_city = new List <GameObject> ();

		city_light_count = 0;


		/// cities
		// load building and city light prefabs
		if (menu_settings.GetComponent<settings_global>().USER_SCENERY_AUTOGEN_CITY_OBJECTS == "None")
		{
			// None leaves the prefab null; the density check below skips its transform lookup. An
			// unmatched setting also leaves density at 0.
			city_autogen_density = 0;
		}
		else if (menu_settings.GetComponent<settings_global>().USER_SCENERY_AUTOGEN_CITY_OBJECTS == "Sparse")
		{
			prefab_objects_city  = (GameObject) Resources.Load("terrain_objects/city/buildings_sparse_prefab", typeof(GameObject));
			city_autogen_density = 1;
		}
		else if (menu_settings.GetComponent<settings_global>().USER_SCENERY_AUTOGEN_CITY_OBJECTS == "Dense")
		{
			prefab_objects_city  = (GameObject) Resources.Load("terrain_objects/city/buildings_dense_prefab", typeof(GameObject));
			city_autogen_density = 2;
		}
		else if (menu_settings.GetComponent<settings_global>().USER_SCENERY_AUTOGEN_CITY_OBJECTS == "Maximum")
		{
			prefab_objects_city  = (GameObject) Resources.Load("terrain_objects/city/buildings_maximum_prefab", typeof(GameObject));
			city_autogen_density = 3;
		}
		else if (menu_settings.GetComponent<settings_global>().USER_SCENERY_AUTOGEN_CITY_OBJECTS == "Ultra")
		{
			prefab_objects_city  = (GameObject) Resources.Load("terrain_objects/city/buildings_ultra_prefab", typeof(GameObject));
			city_autogen_density = 4;
		}
		if (city_autogen_density > 0)
		{
			prefab_trans_city = prefab_objects_city.GetComponent<Transform>();
		}

		if (menu_settings.GetComponent<settings_global>().SHOW_RUNWAY_LIGHTS == true)
		{
			// Only created when runway lights are shown; add_light_city checks the same flag
			// before cloning it.
			city_flares =  (GameObject) Instantiate(Resources.Load("terrain_textures/city_lights", typeof(GameObject)));
		}
	}

	void create_new_mesh_city ()
	{
		current_gameobject_city = (GameObject) Object.Instantiate (original_gameobject_city);
		current_transform_city = current_gameobject_city.GetComponent<MeshFilter>().transform ;
		
		Material[] newMaterials = new Material[1];
		// Setting mainTexture on this loaded material changes the material asset itself, so every
		// batch object shares whichever texture was set last.
		newMaterials[0] = (Material) Resources.Load("terrain_objects/city/Materials/buildings_baked", typeof(Material));

		if (menu_settings.GetComponent<settings_global>().USER_TIME_OF_DAY.ToLower() == "night")
		{
			// The texture name keeps the setting's own casing, e.g. Night loads
			// building_baked_Night.
			newMaterials[0].mainTexture =  (Texture) Resources.Load("terrain_objects/city/building_baked_" + menu_settings.GetComponent<settings_global>().USER_TIME_OF_DAY, typeof(Texture2D));
		}
		else
		{
			newMaterials[0].mainTexture =  (Texture) Resources.Load("terrain_objects/city/building_baked_day", typeof(Texture2D));
		}

		current_gameobject_city.GetComponent<Renderer>().materials = newMaterials;

		current_gameobject_city.GetComponent<MeshFilter>().mesh = new Mesh();
		uvs_city = new List<Vector2>();
		
		meshes_combines_city = new List<CombineInstance>();
		
		gameobjects_city.Add (current_gameobject_city);
	}

	void reset_city_meshes ()
	{
		city_light_count = 0;
		foreach (GameObject go in gameobjects_city)
		{
			Destroy (go);
		}
		
		gameobjects_city = new List <GameObject> ();

		// Rebuilt on every reset; with density 0 it stays empty, and add_object_city returns
		// before reading it.
		inst_meshfilters_city = new Dictionary < string, List<MeshFilter>> (); 

		if (city_autogen_density == 0)
		{
			return;
		}

		List <string> codes = new List<string>();
		codes.Add("a");
		codes.Add("b");
		codes.Add("c");

		inst_meshfilters_city[common_vars.TILE_TILETYPE_SKYSCRAPERS] = new List<MeshFilter>();
		foreach (string c in codes)
		{
			Transform original_t = prefab_trans_city.Find ("skyscrapers_"+c);
			if (original_t == null)
			{
				print ("Unable to get skyscrapers_"+c);
				continue;
			}
			// The renderer is disabled before cloning, so each clone is also hidden and serves
			// only as a mesh source.
			original_t.GetComponent<Renderer>().enabled = false;
			Transform t = (Transform) UnityEngine.Object.Instantiate(original_t);
			inst_meshfilters_city[common_vars.TILE_TILETYPE_SKYSCRAPERS].Add(t.GetComponent<MeshFilter>());
		}
		inst_meshfilters_city[common_vars.TILE_TILETYPE_TOWN] = new List<MeshFilter>();
		foreach (string c in codes)
		{
			Transform original_t = prefab_trans_city.Find ("town_"+c);
			if (original_t == null)
			{
				print ("Unable to get town_"+c);
				continue;
			}
			original_t.GetComponent<Renderer>().enabled = false;
			Transform t = (Transform) UnityEngine.Object.Instantiate(original_t);
			inst_meshfilters_city[common_vars.TILE_TILETYPE_TOWN].Add(t.GetComponent<MeshFilter>());
		}
		inst_meshfilters_city[common_vars.TILE_TILETYPE_SUBURB] = new List<MeshFilter>();
		foreach (string c in codes)
		{
			Transform original_t = prefab_trans_city.Find ("suburb_"+c);
			if (original_t == null)
			{
				print ("Unable to get suburb_"+c);
				continue;
			}
			original_t.GetComponent<Renderer>().enabled = false;
			Transform t = (Transform) UnityEngine.Object.Instantiate(original_t);
			inst_meshfilters_city[common_vars.TILE_TILETYPE_SUBURB].Add(t.GetComponent<MeshFilter>());
		}
	}

	public void reset_meshes ()
	{
		reset_city_meshes ();

		create_new_mesh_city ();
	}


	public void add_light_city (int x, int y, float x_pos, string tileAltitiude, float z_pos, string pixelType)
	{
		// Skips any pixel whose x or y is a multiple of 8, e.g. x 16 is skipped and x 17, y 3
		// passes.
		if (x%8 == 0 || y%8 == 0)
		{
			return;
		}
		city_light_count += 1;
		if (city_light_count > 20) {return;}
        
		// The altitude arrives as text and is parsed with the current culture, then lowered by 1.
		float alt = float.Parse(tileAltitiude) - 1f;
		
		if (menu_settings.GetComponent<settings_global>().SHOW_RUNWAY_LIGHTS == true)
		{
			GameObject newflare =  (GameObject) Instantiate(city_flares);
			newflare.transform.position = new Vector3((x_pos+0.5f)*common_vars.TERRAIN_RESCALE-2560f, alt +2.5f , (z_pos+0.5f)*common_vars.TERRAIN_RESCALE-2560f);
			
			LensFlare flare = newflare.GetComponentInChildren<LensFlare>();
			// Each flare gets a random brightness between 0.1 and 5.
			flare.brightness = Random.Range(0.1f, 5f);
		}
	}

	public void add_object_city (int x, int y, float x_pos, string tileAltitiude, float z_pos, string pixelType)
	{
		if (city_autogen_density == 0)
		{
			return;
		}

		// Only pixels with odd x and odd y continue, about a quarter of them.
		if (x%2 == 0 || y%2 == 0)
		{
			return;
		}

		// based on user options, we will be displaying one type or several types of city meshes
		if (menu_settings.GetComponent<settings_global>().USER_SCENERY_AUTOGEN_CITY_AREAS != "All")
		{
			// Medium drops suburb pixels and Sparse drops town pixels; other values keep every
			// area.
			if (menu_settings.GetComponent<settings_global>().USER_SCENERY_AUTOGEN_CITY_AREAS == "Medium" && pixelType == common_vars.TILE_TILETYPE_SUBURB)
			{
				return;
			}
			if (menu_settings.GetComponent<settings_global>().USER_SCENERY_AUTOGEN_CITY_AREAS == "Sparse" && pixelType == common_vars.TILE_TILETYPE_TOWN)
			{
				return;
			}
		}

		// based on user options, we will be displaying one type or several types of city meshes
		if (menu_settings.GetComponent<settings_global>().USER_SCENERY_AUTOGEN_CITY_MESHES != "All")
		{
			// A single-mesh setting replaces the tile's own type, so every building uses that
			// variant list.
			if (menu_settings.GetComponent<settings_global>().USER_SCENERY_AUTOGEN_CITY_MESHES == "Skyscrapers")
			{
				pixelType = common_vars.TILE_TILETYPE_SKYSCRAPERS;
			}
			if (menu_settings.GetComponent<settings_global>().USER_SCENERY_AUTOGEN_CITY_MESHES == "Suburb")
			{
				pixelType = common_vars.TILE_TILETYPE_SUBURB;
			}
			if (menu_settings.GetComponent<settings_global>().USER_SCENERY_AUTOGEN_CITY_MESHES == "Town")
			{
				pixelType = common_vars.TILE_TILETYPE_TOWN;
			}
		}

		// Integer Random.Range excludes 4, giving 0 to 3. Value 3 drops about a quarter of
		// candidates and 0 to 2 picks a variant, so the list needs that index.
		int i = Random.Range(0, 4);

		if (i == 3) {return;}
        
		float alt = float.Parse(tileAltitiude) - 1f;

	    uvs_city.AddRange(inst_meshfilters_city[pixelType][i].mesh.uv);
		
		CombineInstance combine;
		combine = new CombineInstance();
		// Every use of a variant refers to the same mesh from its filter; these meshes are not
		// destroyed at merge.
		combine.mesh = inst_meshfilters_city[pixelType][i].mesh;
		combine.mesh.uv = inst_meshfilters_city[pixelType][i].mesh.uv;

		// No scene offset here; merge_current_mesh_city shifts the whole merged object by minus
		// half the scene size.
		current_transform_city.position = new Vector3((x_pos+0.5f)*common_vars.TERRAIN_RESCALE, alt , (z_pos+0.5f)*common_vars.TERRAIN_RESCALE);

		// rotate some of them to make them look more different from one another
		int rotation_choice = Random.Range(0, 3);
		if (rotation_choice == 1)
		{
			combine.transform = Matrix4x4.TRS( current_transform_city.position, Quaternion.AngleAxis(100, Vector3.up), new Vector3(1f,1f,1f));
		}
		else if (rotation_choice == 2)
		{
			combine.transform = Matrix4x4.TRS( current_transform_city.position, Quaternion.AngleAxis(170, Vector3.up), new Vector3(1f,1f,1f));
		} else
		{
			combine.transform = Matrix4x4.TRS( current_transform_city.position, Quaternion.AngleAxis(0, Vector3.up), new Vector3(1f,1f,1f));
		}

		meshes_combines_city.Add(combine);
	
		// does is still have capacity? if not, merge and create a new mesh
    	if (uvs_city.Count > 60000)
    	{
    		merge_current_mesh_city ();
    		create_new_mesh_city ();
    	}
	}

	/// <summary>
	/// Combines the batch into one submesh and assigns UVs in combine order. It then moves the
	/// object up 1 and back by half the scene size in x and z.
	/// </summary>
	void merge_current_mesh_city ()
	{
		if (uvs_city.Count > 0)
		{
		    current_gameobject_city.GetComponent<MeshFilter>().mesh = new Mesh ();
		    current_gameobject_city.GetComponent<MeshFilter>().mesh.CombineMeshes( meshes_combines_city.ToArray(), true);
		    
		    current_gameobject_city.GetComponent<MeshFilter>().mesh.uv = uvs_city.ToArray();
			current_gameobject_city.GetComponent<MeshFilter>().mesh.RecalculateBounds();

			current_gameobject_city.transform.position = new Vector3 (-(float) common_vars.TERRAIN_RES_SCENE_HALF, 1f, -(float) common_vars.TERRAIN_RES_SCENE_HALF);
		}
	}

	/// <summary>
	/// After this the variant filters are gone, so more buildings need reset_meshes first.
	/// </summary>
	public void merge_meshes ()
	{
		merge_current_mesh_city ();
		
		// destroy the GameObject instances now that they've been merged
		foreach (string key in inst_meshfilters_city.Keys)
		{
			foreach (MeshFilter part in inst_meshfilters_city[key])
			{
				UnityEngine.Object.Destroy(part.transform.gameObject);
			}
		}
	}
}
