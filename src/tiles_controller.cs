/*
 * Builds and streams the flight terrain around the player's plane. Start sizes a Unity Terrain,
 * seeds its layers and heights, and queues a full rebuild. update_position_check polls every two
 * seconds and runs update_terrain when a request is pending; it queues a shifted reload once the
 * plane drifts more than a quarter of the scene from the origin. update_terrain fills heights and
 * splat weights from per-tile text resources, can build satellite textures through
 * get_satellite_splats, and spawns city objects and lights; it then places the plane and resumes
 * the simulation. State is shared through common_vars, chiefly LAST_LOAD_PIXEL_WORLD, the world
 * pixel at the centre of the loaded terrain.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Sits on the plane's GameObject: its transform position is read as the plane position and reset
/// after each load. It calls the sibling components atc_controller, labels_controller, weather,
/// gameplay and SACMobileSharp on that same object.
/// </summary>
public class tiles_controller : MonoBehaviour {

	/// <summary>
	/// Plane position, in rounded scene units, at the last check of which ground textures to show.
	/// update_position_check checks again once the plane moves more than an eighth of the scene
	/// from it.
	/// </summary>
	int OLD_CAM_TERRAIN_MAT_CHECK_X;
	int OLD_CAM_TERRAIN_MAT_CHECK_Z;
	/// <summary>
	/// Request handshake with update_position_check: method_to_call names the update
	/// ("update_terrain" or "update_terrain_rebuild") and call_method marks it pending. The poller
	/// clears call_method after the update finishes.
	/// </summary>
	private bool call_method;
	private string method_to_call = string.Empty;
	private GameObject terrain_game_object;
	private Terrain terrain_trn;
	private GameObject gameobject_scenery_objects;
	private GameObject menu_settings;
	private GameObject db_manager;
	/// <summary>
	/// Found by name in Start and may be null, which update_flares checks before use.
	/// </summary>
	private  GameObject flare_a;
	private  GameObject flare_b;
	/// <summary>
	/// Maps a tile key "u_v" to its first and second priority ground types. update_terrain fills
	/// it, and the texture code reads it for splat layers 2 and 3. A key is added once, and only
	/// when neither type is water.
	/// </summary>
	private Dictionary<string,string[]> UV_PRIO_DICT;

	/// <summary>
	/// The ground types currently loaded into splat layers 2 and 3; comparing against them skips
	/// reloading textures that already match.
	/// </summary>
	string current_tile_first_prio = string.Empty;
	string current_tile_second_prio = string.Empty;
	/// <summary>
	/// These stay at FilterMode.Point and anisotropy 1 when the quality setting matches none of
	/// "High", "Medium" or "Low".
	/// </summary>
	private FilterMode texture_filter_mode;
	private int texture_anisoLevel = 1;
	private bool use_satellite;
	private bool build_city_meshes;
	/// <summary>
	/// Lower-cased in Start; only the value "night" switches to night textures and adds city
	/// lights.
	/// </summary>
	private string time_of_day="day";
	
	/// <summary>
	/// Builds a splat layer for a ground type. Water, forest and crop each have their own texture,
	/// the three city types share one, and every other type falls back to grass. Any time of day
	/// other than "night" uses the day texture.
	/// </summary>
	private SplatPrototype get_type_texture(string type) {
		string time_of_day_string = "day";
		if (time_of_day=="night") {
			time_of_day_string = time_of_day;
		}
		SplatPrototype terrainTexture = new SplatPrototype();
		if(type == common_vars.TILE_TILETYPE_WATER){
			terrainTexture.texture = (Texture2D)Resources.Load("terrain_textures/terrain_water_"+time_of_day_string, typeof(Texture2D));
		}else if(type == common_vars.TILE_TILETYPE_FOREST){
			terrainTexture.texture = (Texture2D)Resources.Load("terrain_textures/terrain_forest_"+time_of_day_string, typeof(Texture2D));
		}else if(type == common_vars.TILE_TILETYPE_CROP){
			terrainTexture.texture = (Texture2D)Resources.Load("terrain_textures/terrain_crop_"+time_of_day_string, typeof(Texture2D));
		}else if(type == common_vars.TILE_TILETYPE_SKYSCRAPERS || type == common_vars.TILE_TILETYPE_TOWN || type == common_vars.TILE_TILETYPE_SUBURB){
			terrainTexture.texture = (Texture2D)Resources.Load("terrain_textures/terrain_city_"+time_of_day_string, typeof(Texture2D));
		}else{
			terrainTexture.texture = (Texture2D)Resources.Load("terrain_textures/terrain_grass_"+time_of_day_string, typeof(Texture2D));
		}
		
		// With TERRAIN_RESCALE at 2, ground textures repeat every 32 units and city textures every
		// 64, since city tiles are doubled below.
		terrainTexture.tileOffset = new Vector2(0, 0);
		float total_tile_size = 16f;
		terrainTexture.tileSize =  new Vector2(total_tile_size * common_vars.TERRAIN_RESCALE, total_tile_size * common_vars.TERRAIN_RESCALE);

		if(type == common_vars.TILE_TILETYPE_SKYSCRAPERS || type == common_vars.TILE_TILETYPE_TOWN || type == common_vars.TILE_TILETYPE_SUBURB){
			terrainTexture.tileSize =  new Vector2(total_tile_size  * 2 * common_vars.TERRAIN_RESCALE, total_tile_size  * 2 * common_vars.TERRAIN_RESCALE);
		}
		
		// Filtering is set on the loaded texture asset itself, so every layer using that asset
		// gets it. Water keeps point filtering whatever the quality setting.
		if(type == common_vars.TILE_TILETYPE_WATER){
			terrainTexture.texture.filterMode = FilterMode.Point;
		}else{
			terrainTexture.texture.anisoLevel = texture_anisoLevel;
			terrainTexture.texture.filterMode = texture_filter_mode;
		}
		
		return terrainTexture;
	}

	/// <summary>
	/// Prepares the terrain before the first load. Scene objects are found by exact name, so they
	/// must exist under these names when Start runs.
	/// </summary>
	void Start () {


		flare_a = GameObject.Find("flare_body_bottom");
		flare_b = GameObject.Find("flare_body_up");

		menu_settings = GameObject.Find("menu_settings");
		// City meshes are built unless the autogen setting is exactly "None".
		build_city_meshes = menu_settings.GetComponent<settings_global>().USER_SCENERY_AUTOGEN_CITY_OBJECTS != "None";
		time_of_day = menu_settings.GetComponent<settings_global>().USER_TIME_OF_DAY.ToLower();

		// Only the exact value "Satellite" turns on satellite imagery. That flag decides which of
		// the two splat schemes the rest of the class uses.
		if(menu_settings.GetComponent<settings_global>().USER_TERRAIN_SHADER == "Satellite"){
			use_satellite = true;
		}

		if(menu_settings.GetComponent<settings_global>().USER_TERRAIN_TEXTURE_QUALITY == "High"){
			
			texture_anisoLevel = 2;
			texture_filter_mode = FilterMode.Bilinear;

		}else if(menu_settings.GetComponent<settings_global>().USER_TERRAIN_TEXTURE_QUALITY == "Medium"){
			
			texture_anisoLevel = 1;
			texture_filter_mode = FilterMode.Bilinear;

		}else if(menu_settings.GetComponent<settings_global>().USER_TERRAIN_TEXTURE_QUALITY == "Low"){
		
			texture_anisoLevel = 0;
			texture_filter_mode = FilterMode.Point;
			
		}

		db_manager = GameObject.Find("DB Manager");

		gameobject_scenery_objects = GameObject.Find("gameobject_scenery_objects");
		UV_PRIO_DICT  = new Dictionary<string,string[]>();


		terrain_game_object = GameObject.Find("terrain_new2");
		
		// Shifting the terrain back by half its scene size puts its centre at the world origin,
		// which is where update_terrain later recentres the plane.
		terrain_game_object.transform.position = new Vector3(-(common_vars.TERRAIN_RES_SCENE / 2f),0,-(common_vars.TERRAIN_RES_SCENE / 2f));
		terrain_trn = terrain_game_object.GetComponent<Terrain>();


		// The heightmap takes one more sample per axis than the alphamap, hence TERRAIN_RES + 1.
		// The vertical size of 400 is the scale that tile heights are divided by in
		// update_terrain.
		terrain_trn.terrainData.alphamapResolution = common_vars.TERRAIN_RES;
		terrain_trn.terrainData.baseMapResolution = common_vars.TERRAIN_RES;
		terrain_trn.terrainData.heightmapResolution = common_vars.TERRAIN_RES + 1;
		terrain_trn.terrainData.size = new Vector3(common_vars.TERRAIN_RES_SCENE,400, common_vars.TERRAIN_RES_SCENE);
		
		// Every layer starts with the same blank 512 by 512 placeholder until update_terrain or
		// get_satellite_splats replaces it. Layers 0 to 3 are indexed directly later, so
		// TERRAIN_MATERIALS must be at least 4.
		SplatPrototype[] terrain_splats = new SplatPrototype[common_vars.TERRAIN_MATERIALS];
		SplatPrototype terrainTexture = new SplatPrototype();
		terrainTexture.texture = new Texture2D(512,512);
		terrainTexture.tileOffset = new Vector2(0, 0);
		float total_tile_size = 512f;
		terrainTexture.tileSize =  new Vector2(total_tile_size, total_tile_size);
		
		for(int a=0;a<common_vars.TERRAIN_MATERIALS;a++){
			terrain_splats[a] = terrainTexture;
		}

		terrain_trn.terrainData.splatPrototypes = terrain_splats;
		
		float[,,] splatmapData = new float[common_vars.TERRAIN_RES, common_vars.TERRAIN_RES, common_vars.TERRAIN_MATERIALS];
		// Without satellite imagery, every cell starts with weight 0.1 on layer 1 and zero
		// elsewhere, until update_terrain paints real types.
		if(!use_satellite){
			
			for(int y = 0; y < common_vars.TERRAIN_RES; y++) {
				for(int x = 0; x < common_vars.TERRAIN_RES; x++) {
					for (int i = 0; i < common_vars.TERRAIN_MATERIALS; i++){
						splatmapData[x,y,i] = 0f;
					}
					splatmapData[x,y,1] = 0.1f;
				}
			}
		
		}else if(use_satellite){
			
			for(int y = 0; y < common_vars.TERRAIN_RES; y++) {
				for(int x = 0; x < common_vars.TERRAIN_RES; x++) {
					for (int i = 0; i < common_vars.TERRAIN_MATERIALS; i++){
						splatmapData[x,y,i] = 0f;
					}
					
					if(x<=common_vars.TERRAIN_RES / 2 && y <= common_vars.TERRAIN_RES / 2){
						splatmapData[x,y,0] = 1f;
					}else if(x<=common_vars.TERRAIN_RES / 2 && y >= common_vars.TERRAIN_RES / 2){
						splatmapData[x,y,2] = 1f;
					}else if(x>=common_vars.TERRAIN_RES / 2 && y <= common_vars.TERRAIN_RES / 2){
						splatmapData[x,y,1] = 1f;
					}else if(x>=common_vars.TERRAIN_RES / 2 && y >= common_vars.TERRAIN_RES / 2){
						splatmapData[x,y,3] = 1f;
					}

				}
			}
			
		}
		
		terrain_trn.terrainData.SetAlphamaps(0, 0, splatmapData);
		
		// Flattens the whole heightmap to zero before any tile data is loaded.
		float[,] heigts = terrain_trn.terrainData.GetHeights(0,0, terrain_trn.terrainData.heightmapWidth, terrain_trn.terrainData.heightmapHeight);
		for(int x = 0; x < terrain_trn.terrainData.heightmapWidth; x++) {
			for(int z = 0; z < terrain_trn.terrainData.heightmapHeight; z++) {
				heigts[x,z] = 0;
			}
		}
		
		terrain_trn.terrainData.SetHeights(0,0,heigts);
		// Pauses the simulation and queues a full rebuild. update_position_check picks the request
		// up on a pass where preloader_script.loading_screen_active is true.
		common_vars.simulation_active = false;

		method_to_call = "update_terrain_rebuild";
		preloader_script.set_loading_texture("load_scenery");
		call_method = true;
		StartCoroutine(update_position_check());
	}
	
	/// <summary>
	/// Stops this component's coroutines, including update_position_check and any load in progress.
	/// </summary>
	void OnDestroy(){
		StopAllCoroutines();
	}
	
	/// <summary>
	/// Counts cached satellite tiles under persistentDataPath/tiles/&lt;resolution&gt;/&lt;row&gt;/
	/// for each listed resolution, checking row folders 0 to resolution minus one. The cap depends
	/// on USER_SATELLITE_TEMP_SIZE: 128 files for "32MB", 1024 for "256MB", 4096 for "1024MB". Past
	/// the cap, every .jpg in every found row folder is deleted, not just enough to get under it.
	/// Any other setting value never deletes.
	/// </summary>
	private void check_delete_satellite_images(){
		
		List<string> tile_res_folders = new List<string>();
		tile_res_folders.Add("128");
		tile_res_folders.Add("256");
		tile_res_folders.Add("512");
		tile_res_folders.Add("1024");
		tile_res_folders.Add("2048");
		
		int files_cache = 0;		
		List<string> files_to_delete = new List<string>();
		foreach(string tile_directory in tile_res_folders){
			
			string current_resolution_folder = Application.persistentDataPath+"/tiles/"+tile_directory+"/";
			
			if(Directory.Exists(current_resolution_folder)){
				
				for(int i=0;i < int.Parse(tile_directory);i++){
					
					string current_row_directory = current_resolution_folder + i.ToString();					
					if(Directory.Exists(current_row_directory)){
						
						string[] files = Directory.GetFiles(current_row_directory, "*.jpg");						
						files_cache += files.Length;
						
						files_to_delete.Add(current_row_directory);
						
					}					
					
				}
				
			}
			
		}
		
		bool do_deletion = false;
		
		if(menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEMP_SIZE == "32MB"){
			if(files_cache > 128){
				do_deletion = true;
			}
		}else if(menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEMP_SIZE == "256MB"){
			if(files_cache > 1024){
				do_deletion = true;
			}
		}else if(menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEMP_SIZE == "1024MB"){
			if(files_cache > 4096){
				do_deletion = true;
			}
		}
		
		if(do_deletion){
			foreach(string directory_to_delete in files_to_delete){
				
				string[] files = Directory.GetFiles(directory_to_delete, "*.jpg");
								
				foreach(string file in files){
					
					// A file that can't be deleted is skipped without a message, and the remaining
					// files are still tried.
					try{
						File.Delete(file);
					}catch{
						
					}
					
				}
				
			}
		}
		
	}
	
	/// <summary>
	/// Turns a "u_v" key into two path parts joined by "/", each the Base64 of the UTF-16 bytes of
	/// one half. A key without an underscore throws on index 1.
	/// </summary>
	private string get_file_uv(string uv){
		
		string u = uv.Split('_')[0].ToString();
		string v = uv.Split('_')[1].ToString();
		
		byte[] tempb = System.Text.Encoding.Unicode.GetBytes(u.ToString());
		string db64_0 = System.Convert.ToBase64String(tempb);
		
		
		
		byte[] tempb1 = System.Text.Encoding.Unicode.GetBytes(v.ToString());
		string db64_1 = System.Convert.ToBase64String(tempb1);
		
		return db64_0 + "/" + db64_1;
		
	}
	
	/// <summary>
	/// Downloads the tile only when no file exists at the path, then waits for the end of the
	/// frame. A file that exists but can't be read is left for the caller to delete.
	/// </summary>
	IEnumerator get_sat_tile(string tile_cache_path, string uv){
		
		if(!File.Exists(tile_cache_path)){
			
			yield return StartCoroutine(download_sat_tile(uv, tile_cache_path));
			
		}
		
		yield return new WaitForEndOfFrame();
		
	}
	
	/// <summary>
	/// Downloads one satellite tile and writes it to the cache path. uv holds the column and the
	/// flipped row as "x_y"; the request path puts the level first, then the row, then the column.
	/// </summary>
	IEnumerator download_sat_tile(string uv, string tile_cache_path){
		
		// The level follows the resolution so that 2 to its power equals the tile count per axis:
		// 128 gives 7 and 2048 gives 11. Unmatched values keep 8.
		string tile_folder = "8";
		
		if(menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION == 128){
			tile_folder = "7";
		}else if(menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION == 256){
			tile_folder = "8";
		}else if(menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION == 512){
			tile_folder = "9";
		}else if(menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION == 1024){
			tile_folder = "10";
		}else if(menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION == 2048){
			tile_folder = "11";
		}
		
		string source_path = "http://services.arcgisonline.com/ArcGIS/rest/services/World_Imagery/MapServer/tile/"+tile_folder+"/"+uv.Split('_')[1]+"/"+uv.Split('_')[0]+".jpg";
		
		WWW www = new WWW(source_path);
		
		// Yielding the WWW resumes once the request has finished, with either data or an error.
		yield return www;
		// preloader_script.percent counts down from 1, so 100 minus percent times 100 is the
		// completion shown.
		preloader_script.text = "Downloading "+((int)(100f - preloader_script.percent * 100f))+"%";
		
		// check for errors
			if (!string.IsNullOrEmpty(www.error))
			{
			  preloader_script.text = www.error;
			  Debug.LogError(www.error);
			  Debug.LogError(source_path);
			}
			else{
			
			  
			  Texture2D myTexture = www.texture;
			  
			  // The texture is re-encoded as PNG before writing, and its folder is created first
			  // because row folders may not exist yet. A failed download writes nothing, so the
			  // later local read reports the error.
			  if(myTexture != null){
				 
				 Directory.CreateDirectory(Path.GetDirectoryName(tile_cache_path));
				 File.WriteAllBytes(tile_cache_path, myTexture.EncodeToPNG()); 
				 Destroy(myTexture);
				 Destroy(www.texture);
				 
			  }
			}
			  
			www.Dispose();		   
			yield return new WaitForEndOfFrame();
		
		
	}
	
	/// <summary>
	/// Builds four satellite splat textures, one per terrain quadrant, and assigns them as layers 0
	/// to 3. Each is USER_SATELLITE_TEXTURE_RESOLUTION pixels square in satellite pixel space and
	/// is stitched from 256 pixel tiles. Each quadrant's extent comes from the start pixel plus
	/// that resolution.
	/// </summary>
	IEnumerator get_satellite_splats(int satellite_start_pixel_x, int satellite_start_pixel_y, int satellite_end_pixel_x, int satellite_end_pixel_y){
		
		SplatPrototype[] terrain_splats = terrain_trn.terrainData.splatPrototypes;
		
		int count = 0;
		
		// total_count starts at 10, and the first pass adds one for each tile the second pass will
		// visit, so the progress fraction stays under 1 until the end.
		int progress_count = 0;
		int total_count = 10;
		for(int u_x =0;u_x < 2;u_x++){
			for(int v_y =0;v_y < 2;v_y++){
				
				int world_start_x = satellite_start_pixel_x + u_x * menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION;
				int world_start_y = satellite_start_pixel_y + v_y * menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION;
				int world_end_x = world_start_x + menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION;
				int world_end_y = world_start_y + menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION;
				
				// Tile indices run inclusively from start/256 to end/256. A 512 wide quadrant
				// starting at 300 ends at 812, so u runs from 1 to 3: three tiles per axis.
				for(int u=world_start_x / 256;u<=world_end_x / 256; u++){
					for(int v = world_start_y / 256; v <= world_end_y / 256;v++){
						total_count++;
					}
				}
				
			}
		}
		
		for(int u_x =0;u_x < 2;u_x++){
			for(int v_y =0;v_y < 2;v_y++){
					
					// Frees unused assets and yields a frame before each quadrant allocates its
					// RGB24 working texture, so loaded tiles from the previous quadrant can be
					// released first.
					Resources.UnloadUnusedAssets();
					yield return new WaitForEndOfFrame();
					
					Texture2D splat_texture = new Texture2D(menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION,menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION, TextureFormat.RGB24, false);
					
					int world_start_x = satellite_start_pixel_x + u_x * menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION;
					int world_start_y = satellite_start_pixel_y + v_y * menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION;
					int world_end_x = world_start_x + menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION;
					int world_end_y = world_start_y + menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION;
				
					for(int u=world_start_x / 256 ;u <= world_end_x / 256;u++){
						
						for(int v =world_start_y / 256 ;v <= world_end_y / 256;v++){
							
							preloader_script.percent = Mathf.Min(1f - ((float)progress_count / (float)total_count),1f);
							preloader_script.text = "Generating texture "+((int)Mathf.Min(100f - preloader_script.percent * 100f,100f))+"%";
							progress_count++;
							yield return new WaitForEndOfFrame();
							
							int this_image_world_start_x = u *256;
							int this_image_world_start_y = v *256;
							int this_image_world_end_x = this_image_world_start_x + 256;
							int this_image_world_end_y = this_image_world_start_y + 256;
							
							int copy_start_x = 0;
							int copy_start_y = 0;
							int copy_end_x = 256;
							int copy_end_y = 256;
							
							
							// Satellite rows count from the top, so the row is flipped: with
							// resolution 256 and v = 10 the row is 245. The cache path uses the
							// same flipped row as its folder and u as its file name.
							string uv = u+"_"+(menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION- (v+1));
							
							string tile_cache_path = Application.persistentDataPath+"/tiles/"+menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION+"/"+((menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION -1 - v))+"/"+u+".jpg";

							yield return StartCoroutine(get_sat_tile(tile_cache_path, uv));

							// The tile is read back from the cache through a file URL, whether it
							// was just downloaded or was already there.
							WWW www = new WWW("file:///"+tile_cache_path);						  
							
							yield return www;
							
							// check for errors
							if (!string.IsNullOrEmpty(www.error))
							{
							  preloader_script.text = www.error;
							  Debug.LogError(www.error);
							  Debug.LogError("local: "+tile_cache_path);
							}else if(www.texture == null){
								if(File.Exists(tile_cache_path)){
									v--;
									File.Delete(tile_cache_path);
								}
							}
							else{
													
							  Texture2D tile_texture = www.texture;
							  Texture2D sat_tile_texture = Instantiate(tile_texture);

							  
							 
							  // A tile of the wrong width is deleted from the cache and v is
							  // stepped back, so the next pass fetches it again; total_count is
							  // lowered by one.
							  if(sat_tile_texture.width != 256){
								  
								Debug.Log("bad size "+tile_cache_path+" "+sat_tile_texture.width);
								if(File.Exists(tile_cache_path)){
									v--;
									total_count--;
									File.Delete(tile_cache_path);
								}
								  
							  }
									
							  // Clips the tile to the quadrant. A quadrant starting at x = 300 and
							  // tile u = 1 (covering 256 to 512) gives copy_start_x 44, and the
							  // paste lands at 256 - 300 + 44 = 0. The end clips work the same way
							  // on the far side.
							  if(this_image_world_start_x < world_start_x){
								  
								  copy_start_x = world_start_x - this_image_world_start_x;
								  
							  }
							  
							  if(this_image_world_start_y < world_start_y){
								  
								  copy_start_y = world_start_y - this_image_world_start_y;
								  
							  }
							  
							  if(this_image_world_end_x > world_end_x){
								  
								  copy_end_x = 256 - (this_image_world_end_x - world_end_x);								  
								  
							  }
							  
							  if(this_image_world_end_y > world_end_y){
								  
								  copy_end_y = 256 - (this_image_world_end_y - world_end_y);
								  
							  }
							  
							  int start_paste_x = this_image_world_start_x - world_start_x + copy_start_x;
							  int start_paste_y = this_image_world_start_y - world_start_y + copy_start_y;
							  int copy_width = copy_end_x - copy_start_x;
							  int copy_height = copy_end_y - copy_start_y;
							  
							  Color[] pixels;
							  
							  // GetPixels throws when the rectangle falls outside the tile; the
							  // tile is then destroyed and its copy skipped.
							  try{
								  pixels = sat_tile_texture.GetPixels(copy_start_x,copy_start_y,copy_width,copy_height);
							  }catch{
								  Destroy(sat_tile_texture);
								  continue;
							  }

							  splat_texture.SetPixels(start_paste_x, start_paste_y , copy_width, copy_height, pixels);

							  Destroy(sat_tile_texture);
							  yield return new WaitForEndOfFrame();
							}
						
						}
						
						
					}

				
				// Compresses the stitched texture in place at high quality. Instantiate then gives
				// the layer its own copy, so the working texture can be destroyed right after.
				splat_texture.Compress(true);
	  
				// count runs 0 to 3 in the order (0,0), (0,1), (1,0), (1,1), matching the quadrant
				// weights set in Start. Each quadrant has its own tileOffset. A tileSize of half
				// the terrain resolution times TERRAIN_RESCALE makes one texture span one
				// quadrant.
				terrain_splats[count] = new SplatPrototype();

				terrain_splats[count].tileOffset = new Vector2(0, 0);
				if(u_x == 0 && v_y == 0) {
					terrain_splats[count].tileOffset = new Vector2(-12,-12);
				} else if(u_x == 1 && v_y == 0) {
					terrain_splats[count].tileOffset = new Vector2(0,-12);
				} else if(u_x == 0 && v_y == 1) {
					terrain_splats[count].tileOffset = new Vector2(-12,0);
				} else if(u_x == 1 && v_y == 1) {
					terrain_splats[count].tileOffset = new Vector2(0,0);
				}
				
				terrain_splats[count].tileSize =  new Vector2(((common_vars.TERRAIN_RES/2) * common_vars.TERRAIN_RESCALE), ((common_vars.TERRAIN_RES /2) * common_vars.TERRAIN_RESCALE));
				terrain_splats[count].texture = Instantiate(splat_texture);
				terrain_splats[count].texture.filterMode = FilterMode.Bilinear;
				count++;
				
				Destroy(splat_texture);
				
			}
		}
		
	
		yield return new WaitForEndOfFrame();
		
		// The new layers take effect only when the array is assigned back to terrainData.
		terrain_trn.terrainData.splatPrototypes = terrain_splats;
		
		yield return new WaitForEndOfFrame();
		
	}

	/// <summary>
	/// Loads the terrain around the plane. With rebuild false, it first shifts the existing heights
	/// (and alphamaps when not using satellite) by the plane's offset, then re-reads only tiles not
	/// covered by that copy. With rebuild true, it reads every tile. Afterwards it sets textures,
	/// merges meshes, waits for runways, places the plane, and restarts the simulation and the AI
	/// planes.
	/// </summary>
	private IEnumerator update_terrain (bool rebuild){

		// The ATC coroutines are stopped by name on atc_controller while the terrain changes under
		// them.
		GetComponent<atc_controller>().StopCoroutine("check_ai_planes_radio");
		GetComponent<atc_controller>().StopCoroutine("update_atc_target_heading");
		
		if(use_satellite){
			check_delete_satellite_images();
		}
		
		// Plane position in terrain pixels. Adding it to LAST_LOAD_PIXEL_WORLD moves the load
		// centre to the plane: with TERRAIN_RESCALE 2, a plane at x = 300 moves the centre by 150
		// pixels.
		int plane_pos_x = (int)(gameObject.transform.position.x  / common_vars.TERRAIN_RESCALE);
		int plane_pos_z = (int)(gameObject.transform.position.z  / common_vars.TERRAIN_RESCALE);
		
		common_vars.LAST_LOAD_PIXEL_WORLD[0] = plane_pos_x + common_vars.LAST_LOAD_PIXEL_WORLD[0];
		common_vars.LAST_LOAD_PIXEL_WORLD[1] = plane_pos_z + common_vars.LAST_LOAD_PIXEL_WORLD[1];
		
		// Both branches leave cp_x_offset equal to plane_pos_x, sign included; the same holds for
		// cp_y_offset below.
		int cp_x_offset = 0;
		if (plane_pos_x > 0) {
			cp_x_offset = plane_pos_x;
		} else {
			cp_x_offset = Mathf.Abs(plane_pos_x);
			cp_x_offset *= -1;
		}
		
		int cp_y_offset = 0;
		if (plane_pos_z > 0) {
			cp_y_offset = plane_pos_z;
		} else {
			cp_y_offset = Mathf.Abs(plane_pos_z);
			cp_y_offset *= -1;
		}
		
		scenery_objects_controller scenery_objects_controller_component = gameobject_scenery_objects.GetComponent<scenery_objects_controller>();

		preloader_script.loading_texture_num = 1;

		// The player box is the TERRAIN_RES square centred on the new load centre, in world
		// pixels.
		int playerbox_start_x = common_vars.LAST_LOAD_PIXEL_WORLD[0] - (common_vars.TERRAIN_RES/2);
		int playerbox_start_y = common_vars.LAST_LOAD_PIXEL_WORLD[1] - (common_vars.TERRAIN_RES/2);
		int playerbox_end_x = common_vars.LAST_LOAD_PIXEL_WORLD[0] + (common_vars.TERRAIN_RES/2);
		int playerbox_end_y = common_vars.LAST_LOAD_PIXEL_WORLD[1] + (common_vars.TERRAIN_RES/2);
		
		// Scales the box into satellite pixel space by resolution/256 in integer division: 512
		// gives a factor of 2, and 2048 a factor of 8.
		int satellite_start_x = playerbox_start_x * (menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION /256);
		int satellite_start_y = playerbox_start_y * (menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION /256);
		int satellite_end_x = playerbox_end_x * (menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION /256);
		int satellite_end_y = playerbox_end_y * (menu_settings.GetComponent<settings_global>().USER_SATELLITE_TEXTURE_RESOLUTION /256);
		
		int paste_x_start = 0;
		int paste_y_start = 0;
		int copy_width = common_vars.TERRAIN_RES;
		int copy_height = common_vars.TERRAIN_RES;

		if(!rebuild){
			preloader_script.text = "Copy paste data...";

			int heights_copy_start_x = 0;
			int heights_copy_start_y = 0;

			// Copies the overlap of the old and new terrain to its new place. With TERRAIN_RES
			// 1024 and an offset of +100, columns 100 to 1023 are read and pasted at 0 with width
			// 924. With -100, columns 0 to 923 are pasted at 100.
			if(cp_x_offset > 0){

				heights_copy_start_x = cp_x_offset;
				paste_x_start = 0;
				copy_width = common_vars.TERRAIN_RES - cp_x_offset;

			}else if(cp_x_offset < 0){

				paste_x_start = Mathf.Abs(cp_x_offset);
				copy_width = common_vars.TERRAIN_RES - Mathf.Abs(cp_x_offset);

			}

			if(cp_y_offset > 0){

				heights_copy_start_y = cp_y_offset;
				paste_y_start = 0;
				copy_height = common_vars.TERRAIN_RES - cp_y_offset;

			}else if(cp_y_offset < 0){

				paste_y_start = Mathf.Abs(cp_y_offset);
				copy_height = common_vars.TERRAIN_RES - Mathf.Abs(cp_y_offset);

			}

			// GetHeights and SetHeights take the x base (column) first. The alphamap is shifted
			// the same way only without satellite imagery, where the weights don't stay fixed per
			// quadrant.
			terrain_trn.terrainData.SetHeights(paste_x_start,paste_y_start, terrain_trn.terrainData.GetHeights(heights_copy_start_x, heights_copy_start_y, copy_width, copy_height));

			if(!use_satellite){
				terrain_trn.terrainData.SetAlphamaps(paste_x_start,paste_y_start, terrain_trn.terrainData.GetAlphamaps(heights_copy_start_x, heights_copy_start_y, copy_width, copy_height));
			}
		}
		
		// Clears city meshes before the tile reading below adds new ones.
		scenery_objects_controller_component.reset_meshes();
					
		if(use_satellite){
			yield return StartCoroutine(get_satellite_splats(satellite_start_x,satellite_start_y,satellite_end_x,satellite_end_y));
		}
		
		Resources.UnloadUnusedAssets();
		int count_progress = 0;
		// Processes the terrain in 512 by 512 blocks, TERRAIN_RES/512 per axis. Each block's
		// heights and alphamaps are read, edited cell by cell and written back.
		for(int u_x =0;u_x < common_vars.TERRAIN_RES / 512;u_x++){
			for(int v_y =0;v_y < common_vars.TERRAIN_RES / 512;v_y++){

				int this_terrain_start_x = u_x * 512;
				int this_terrain_start_y = v_y * 512;
				
				int this_terrain_world_start_x = playerbox_start_x + u_x *512;
				int this_terrain_world_start_y = playerbox_start_y + v_y *512;
				int this_terrain_world_end_x = this_terrain_world_start_x + 512;
				int this_terrain_world_end_y = this_terrain_world_start_y + 512;

				float[,] heights = terrain_trn.terrainData.GetHeights(this_terrain_start_x,this_terrain_start_y, 512,512);
				float[,,] alphaData = terrain_trn.terrainData.GetAlphamaps(this_terrain_start_x,this_terrain_start_y, 512,512);

				int world_start_read_x = playerbox_start_x + this_terrain_start_x;
				int world_start_read_y = playerbox_start_y + this_terrain_start_y;

				List<List<int>> uv_txt_to_get = new List<List<int>>();

				// Lists every 256 cell source tile that overlaps the block, inclusive at both
				// ends. A block starting on a tile boundary also lists one tile past its end,
				// whose clipped area is empty: start 512 lists tile 4, whose end cut is 256.
				for(int u=world_start_read_x /256 ;u <= (world_start_read_x + 512) / 256;u++){
					
					for(int v =world_start_read_y /256 ;v <= (world_start_read_y + 512) / 256;v++){
				
						List<int> current_uv_list = new List<int>();
						current_uv_list.Add(u);
						current_uv_list.Add(v);
						uv_txt_to_get.Add(current_uv_list);

					}
				}

				// Rectangles, in block-local cells, of tiles with no text resource. They are
				// filled as water after all tiles of the block have been read.
				List<List<int>> water_marked_xy = new List<List<int>>();

				foreach(List<int> list_uv in uv_txt_to_get){

					// Progress spans all blocks, estimated as this block's tile count times the
					// number of blocks.
					float total_count = (uv_txt_to_get.Count * ((float)(common_vars.TERRAIN_RES / 512) *  (float)(common_vars.TERRAIN_RES / 512)));
					preloader_script.percent = 1f - (count_progress / total_count);
					
					count_progress++;

					int u = list_uv[0];
					int v = list_uv[1];

					string uv = u.ToString()+"_"+v.ToString();

					preloader_script.text = "Reading terrain data "+((int)((count_progress / total_count)*100)).ToString()+"%";
					yield return new WaitForEndOfFrame();

					int this_txt_x_start = u * 256;
					int this_txt_y_start = v * 256;
					int this_txt_x_end = this_txt_x_start + 256;
					int this_txt_y_end = this_txt_y_start + 256;
					int x_start_cut = 0;
					int y_start_cut = 0;
					int x_end_cut = 0;
					int y_end_cut = 0;

					// The cuts trim the tile to the block: a start cut where the tile begins
					// before the block, an end cut where it runs past it.
					if(this_txt_x_start < this_terrain_world_start_x){

						x_start_cut = this_terrain_world_start_x - this_txt_x_start;

					}

					if(this_txt_x_end > this_terrain_world_end_x){

						x_end_cut = this_txt_x_end - this_terrain_world_end_x;
					}

					if(this_txt_y_start < this_terrain_world_start_y){

						y_start_cut =this_terrain_world_start_y - this_txt_y_start;

					}

					if(this_txt_y_end > this_terrain_world_end_y){


						y_end_cut = this_txt_y_end - this_terrain_world_end_y;

					}

					// Where the tile starts inside the block, this is its offset in the block;
					// otherwise it is 0, because the start cut already removed the part before the
					// block.
					int base_texture_this_start_x = this_txt_x_start - this_terrain_world_start_x;
					int base_texture_this_start_y = this_txt_y_start - this_terrain_world_start_y;

					if(this_terrain_world_start_x > this_txt_x_start){
						base_texture_this_start_x = 0;
					}

					if(this_terrain_world_start_y > this_txt_y_start){
						base_texture_this_start_y = 0;
					}

					int txt_column_start = (this_txt_x_start + x_start_cut);
					int txt_column_end = (this_txt_x_end - x_end_cut);
					int txt_row_start = (this_txt_y_start + y_start_cut);
					int txt_row_end = (this_txt_y_end - y_end_cut);

					int image_start_x = txt_column_start - this_txt_x_start;
					int image_start_y = txt_row_start - this_txt_y_start;
					int image_end_x = txt_column_end - this_txt_x_start;
					int image_end_y = txt_row_end - this_txt_y_start;

					// Text rows run top to bottom while world y grows upward, so the kept rows are
					// flipped. Tile y 256 to 512 with the block starting at 300 keeps rows 0 to
					// 211. Tile y 768 to 1024 with the block ending at 812 keeps rows 212 to 255.
					if(image_start_y > 0){
						image_end_y -= image_start_y;
						image_start_y = 0;
					}else{
						image_start_y += 256 - image_end_y;
						image_end_y = 256;
					}

					// In a shift load, a tile whose rectangle lies wholly inside the area copied
					// from the old terrain already has its data and is skipped.
					if(!rebuild){

						int u_start_copy_pixels = base_texture_this_start_x;
						int u_end_copy_pixels = base_texture_this_start_x+(image_end_x - image_start_x);
						int v_start_copy_pixels = base_texture_this_start_y;
						int v_end_copy_pixels = base_texture_this_start_y + (image_end_y - image_start_y);
						
						if( (u_start_copy_pixels >= paste_x_start) && (u_end_copy_pixels <= paste_x_start + copy_width) && 
								(v_start_copy_pixels >= paste_y_start) && (v_end_copy_pixels <= paste_y_start + copy_height)){
								
							continue;
						}
						
					}

					// Each tile's data is a text resource named by its u_v key; when it is
					// missing, the clipped rectangle is marked as water.
					TextAsset text_asset = (TextAsset)(Resources.Load("txt/country_tiles_"+uv, typeof(TextAsset)));
						if(text_asset == null){

							List<int> current_water_mark = new List<int>();
							current_water_mark.Add(base_texture_this_start_x);
							current_water_mark.Add(base_texture_this_start_x + (image_end_x - image_start_x));
							current_water_mark.Add(base_texture_this_start_y);
							current_water_mark.Add(base_texture_this_start_y + (image_end_y - image_start_y));
							water_marked_xy.Add(current_water_mark);
							continue;
						}

						int txt_reader_of = -1;
						int txt_reader_count = 0;
						int txt_reader_column = 0;
						int txt_reader_row = 0;
						string txt_reader_full_txt =  text_asset.text;
							
						// The priority types default to crop and forest unless the database
						// returns at least two entries.
						string uv_tile_type_first_prio = common_vars.TILE_TILETYPE_CROP;
						string uv_tile_type_second_prio = common_vars.TILE_TILETYPE_FOREST;
							
						string[] prio_types = db_manager.GetComponent<world_database>().get_tile_prio_settings(u.ToString(),v.ToString());
							
						if(prio_types.Length > 1){
							uv_tile_type_first_prio = prio_types[0];
							uv_tile_type_second_prio = prio_types[1];
						}

						if(!UV_PRIO_DICT.ContainsKey(uv)){
							string[] prios  = new string[2];
							prios[0] = uv_tile_type_first_prio;
							prios[1] = uv_tile_type_second_prio;
							if(uv_tile_type_first_prio != common_vars.TILE_TILETYPE_WATER && uv_tile_type_second_prio != common_vars.TILE_TILETYPE_WATER){
								UV_PRIO_DICT.Add (uv, prios);
							}
						}

						// Decodes the tile's text, 256 cells per row, top row first. A plain
						// record is four characters: a two-character type and a two-character
						// height. A run record is ':' followed by type, height and a decimal
						// repeat count ending in '.', and stands for that many equal cells.
						// txt_reader_of is the real read position; the loop index only bounds the
						// number of records.
						int txt_reader_fileLength = txt_reader_full_txt.Length;
						for(int txt_reader_index = 0; txt_reader_index < txt_reader_fileLength; txt_reader_index++)
						{
							txt_reader_of++;
							if (txt_reader_of >= txt_reader_fileLength) break;
							string c = "" + txt_reader_full_txt[txt_reader_of];

							if (c == ":"){
								txt_reader_of++;
								string type = txt_reader_full_txt.Substring(txt_reader_of, 2); txt_reader_of+=2;
								string height = "" + txt_reader_full_txt[txt_reader_of]+txt_reader_full_txt[txt_reader_of+1]; txt_reader_of+=2;

								int stock_start_text_num = txt_reader_of;
								// Reads up to 10 characters for the count, fewer near the end of
								// the text; the digits before the first '.' form the count.
								int span_to_read = 10;

								if(txt_reader_of + span_to_read > txt_reader_fileLength){
									span_to_read -= (txt_reader_of + span_to_read) - txt_reader_fileLength;
								}

								string text_to_parse = txt_reader_full_txt.Substring(txt_reader_of, span_to_read); txt_reader_of += span_to_read;
								string number_parsed_str = string.Empty;
								int count_span_moved = -1;

								for(int a=0;a< text_to_parse.Length;a++){
									count_span_moved++;

									if(!("" + text_to_parse[a]).Contains(".")){
										number_parsed_str += text_to_parse[a];
									}else{
										break;
									}
								}

								int xTileCount = int.Parse(number_parsed_str);

								// A run can cross row ends. Cells outside the clipped rectangle
								// are counted but not written, and reading stops once the row
								// reaches image_end_y.
								for (int j = 0; j < xTileCount; j++){
								
									if(txt_reader_column >= image_start_x && txt_reader_column < image_end_x && txt_reader_row >= image_start_y && txt_reader_row < image_end_y){
										// Maps a text cell into the block. The column offset gives
										// the second index of heights, and the row is flipped so
										// that row image_end_y - 1 lands on
										// base_texture_this_start_y. With image rows 0 to 211 and
										// base 0, row 0 writes index 211.
										int terrain_height_map_z = ((base_texture_this_start_x) + (txt_reader_column - image_start_x));
										int terrain_height_map_x = ((base_texture_this_start_y) + ((image_end_y + image_start_y - 1) - txt_reader_row - image_start_y));
										// Dividing by 400, the terrain height set in Start, maps
										// the two-digit value into the 0 to 1 range SetHeights
										// uses: 99 gives about 0.25.
										heights[terrain_height_map_x, terrain_height_map_z] = float.Parse (height) / 400f;

										if(!use_satellite){
										
											// Layer 0 is water, 1 city, 2 the tile's first
											// priority type and any unmatched type, 3 its second
											// priority type. Each cell gets weight 1 on exactly
											// one layer.
											if(type == common_vars.TILE_TILETYPE_WATER){
												alphaData[terrain_height_map_x, terrain_height_map_z, 0] = 1;
												alphaData[terrain_height_map_x, terrain_height_map_z, 1] = 0;
												alphaData[terrain_height_map_x, terrain_height_map_z, 2] = 0;
												alphaData[terrain_height_map_x, terrain_height_map_z, 3] = 0;
											} else if(type == common_vars.TILE_TILETYPE_SKYSCRAPERS || type == common_vars.TILE_TILETYPE_TOWN || type == common_vars.TILE_TILETYPE_SUBURB){
												alphaData[terrain_height_map_x, terrain_height_map_z, 0] = 0;
												alphaData[terrain_height_map_x, terrain_height_map_z, 1] = 1;
												alphaData[terrain_height_map_x, terrain_height_map_z, 2] = 0;
												alphaData[terrain_height_map_x, terrain_height_map_z, 3] = 0;
												// City objects and night lights are added only for
												// cells whose block-local indices are above 64 and
												// below TERRAIN_RES - 64.
												if(terrain_height_map_z > 64 && terrain_height_map_x > 64 && terrain_height_map_x < common_vars.TERRAIN_RES - 64 && terrain_height_map_z < common_vars.TERRAIN_RES - 64){
													if(build_city_meshes){
														scenery_objects_controller_component.add_object_city(terrain_height_map_z, terrain_height_map_x, this_terrain_start_x + terrain_height_map_z, height,this_terrain_start_y + terrain_height_map_x, type);
													}
													if(time_of_day == "night"){
														scenery_objects_controller_component.add_light_city(terrain_height_map_z, terrain_height_map_x, this_terrain_start_x + terrain_height_map_z, height,this_terrain_start_y + terrain_height_map_x, type);
													}
												}
											} else if(type == uv_tile_type_first_prio){
												alphaData[terrain_height_map_x, terrain_height_map_z, 0] = 0;
												alphaData[terrain_height_map_x, terrain_height_map_z, 1] = 0;
												alphaData[terrain_height_map_x, terrain_height_map_z, 2] = 1;
												alphaData[terrain_height_map_x, terrain_height_map_z, 3] = 0;								
											} else if(type == uv_tile_type_second_prio){
												alphaData[terrain_height_map_x, terrain_height_map_z, 0] = 0;
												alphaData[terrain_height_map_x, terrain_height_map_z, 1] = 0;
												alphaData[terrain_height_map_x, terrain_height_map_z, 2] = 0;
												alphaData[terrain_height_map_x, terrain_height_map_z, 3] = 1;	
											} else {
												alphaData[terrain_height_map_x, terrain_height_map_z, 0] = 0;
												alphaData[terrain_height_map_x, terrain_height_map_z, 1] = 0;
												alphaData[terrain_height_map_x, terrain_height_map_z, 2] = 1;
												alphaData[terrain_height_map_x, terrain_height_map_z, 3] = 0;	
											}
											
										}else{
											
											// With satellite imagery the layers stay fixed per
											// quadrant, so only city objects and lights are added
											// here.
											if(type == common_vars.TILE_TILETYPE_SKYSCRAPERS || type == common_vars.TILE_TILETYPE_TOWN || type == common_vars.TILE_TILETYPE_SUBURB){
												if(terrain_height_map_z > 64 && terrain_height_map_x > 64 && terrain_height_map_x < common_vars.TERRAIN_RES - 64 && terrain_height_map_z < common_vars.TERRAIN_RES - 64){
													if(build_city_meshes){
														scenery_objects_controller_component.add_object_city(terrain_height_map_z, terrain_height_map_x, this_terrain_start_x + terrain_height_map_z, height,this_terrain_start_y + terrain_height_map_x, type);
													}
													if(time_of_day == "night"){
														scenery_objects_controller_component.add_light_city(terrain_height_map_z, terrain_height_map_x, this_terrain_start_x + terrain_height_map_z, height,this_terrain_start_y + terrain_height_map_x, type);
													}
												}
											}
											
										}
									}
									
									txt_reader_column++;
									txt_reader_count++;
									
									if(txt_reader_count == 256){
										txt_reader_row++;
										if(txt_reader_row >= image_end_y){
											break;
										}
										txt_reader_count = 0;
										txt_reader_column = 0;
									}
									
								}
								// Moves the read position back to the '.' that ended the count,
								// and the next loop pass steps past it. With the count "12." the
								// span moved is 2, the offset of the '.'.
								txt_reader_of = stock_start_text_num+count_span_moved;

							}else {
								// Reads a plain record. The position ends on its last height
								// character, so the next pass's increment lands on the next
								// record.
								txt_reader_of++;
								string type = c + txt_reader_full_txt[txt_reader_of];
								txt_reader_of++;
								string height = ""+txt_reader_full_txt[txt_reader_of]+txt_reader_full_txt[(txt_reader_of)+1];
								txt_reader_of++;

								if(txt_reader_column >= image_start_x && txt_reader_column < image_end_x && txt_reader_row >= image_start_y && txt_reader_row < image_end_y){
									
									int terrain_height_map_z = ((base_texture_this_start_x) + (txt_reader_column - image_start_x));
									int terrain_height_map_x = ((base_texture_this_start_y) + ((image_end_y + image_start_y - 1) - txt_reader_row - image_start_y));
									heights[terrain_height_map_x, terrain_height_map_z] = float.Parse (height) / 400f;
									
									if(!use_satellite){
										if(type == common_vars.TILE_TILETYPE_WATER){
											alphaData[terrain_height_map_x, terrain_height_map_z, 0] = 1;
											alphaData[terrain_height_map_x, terrain_height_map_z, 1] = 0;
											alphaData[terrain_height_map_x, terrain_height_map_z, 2] = 0;
											alphaData[terrain_height_map_x, terrain_height_map_z, 3] = 0;
										} else if(type == common_vars.TILE_TILETYPE_SKYSCRAPERS || type == common_vars.TILE_TILETYPE_TOWN || type == common_vars.TILE_TILETYPE_SUBURB){
											alphaData[terrain_height_map_x, terrain_height_map_z, 0] = 0;
											alphaData[terrain_height_map_x, terrain_height_map_z, 1] = 1;
											alphaData[terrain_height_map_x, terrain_height_map_z, 2] = 0;
											alphaData[terrain_height_map_x, terrain_height_map_z, 3] = 0;
											if(terrain_height_map_z > 64 && terrain_height_map_x > 64 && terrain_height_map_x < common_vars.TERRAIN_RES - 64 && terrain_height_map_z < common_vars.TERRAIN_RES - 64){
												if(build_city_meshes){
													scenery_objects_controller_component.add_object_city(terrain_height_map_z, terrain_height_map_x, this_terrain_start_x + terrain_height_map_z, height,this_terrain_start_y + terrain_height_map_x, type);
												}
												if(time_of_day == "night"){
													scenery_objects_controller_component.add_light_city(terrain_height_map_z, terrain_height_map_x, this_terrain_start_x + terrain_height_map_z,  height,this_terrain_start_y + terrain_height_map_x, type);
												
												}											
											}
										} else if(type == uv_tile_type_first_prio){
											alphaData[terrain_height_map_x, terrain_height_map_z, 0] = 0;
											alphaData[terrain_height_map_x, terrain_height_map_z, 1] = 0;
											alphaData[terrain_height_map_x, terrain_height_map_z, 2] = 1;
											alphaData[terrain_height_map_x, terrain_height_map_z, 3] = 0;								
										} else if(type == uv_tile_type_second_prio){
											alphaData[terrain_height_map_x, terrain_height_map_z, 0] = 0;
											alphaData[terrain_height_map_x, terrain_height_map_z, 1] = 0;
											alphaData[terrain_height_map_x, terrain_height_map_z, 2] = 0;
											alphaData[terrain_height_map_x, terrain_height_map_z, 3] = 1;	
										} else {
											alphaData[terrain_height_map_x, terrain_height_map_z, 0] = 0;
											alphaData[terrain_height_map_x, terrain_height_map_z, 1] = 0;
											alphaData[terrain_height_map_x, terrain_height_map_z, 2] = 1;
											alphaData[terrain_height_map_x, terrain_height_map_z, 3] = 0;	
										}
										
									}else{
										
											// In this satellite branch, night lights are added for
											// any type within the margins, and city meshes only
											// for city types.
											if(terrain_height_map_z > 64 && terrain_height_map_x > 64 && terrain_height_map_x < common_vars.TERRAIN_RES - 64 && terrain_height_map_z < common_vars.TERRAIN_RES - 64){
												if(type == common_vars.TILE_TILETYPE_SKYSCRAPERS || type == common_vars.TILE_TILETYPE_TOWN || type == common_vars.TILE_TILETYPE_SUBURB){
													if(build_city_meshes){
														scenery_objects_controller_component.add_object_city(terrain_height_map_z, terrain_height_map_x, this_terrain_start_x + terrain_height_map_z, height,this_terrain_start_y + terrain_height_map_x, type);
													}
												}
												if(time_of_day == "night"){
													scenery_objects_controller_component.add_light_city(terrain_height_map_z, terrain_height_map_x, this_terrain_start_x + terrain_height_map_z, height,this_terrain_start_y + terrain_height_map_x, type);
												}
											}
										
									}
									
								}
								
								txt_reader_column++;
								txt_reader_count++;
							}
							
							// After 256 cells the reader moves to the next row, and it stops once
							// it reaches rows past the clipped rectangle.
							if(txt_reader_count == 256){
								txt_reader_row++;
								if(txt_reader_row >= image_end_y){
									break;
								}
								txt_reader_count = 0;
								txt_reader_column = 0;
							}
						}
					}	
						

					// Tiles without data get a flat height of 0.075 and, without satellite
					// imagery, full weight on the water layer.
					foreach(List<int> water_mark_to_apply in water_marked_xy){
						for(int u = water_mark_to_apply[0]; u < water_mark_to_apply[1]; u++ ) {
							for(int v = water_mark_to_apply[2]; v < water_mark_to_apply[3]; v++ ) {
								
								heights[v, u] = 0.075f;
								
								 if(!use_satellite){
									alphaData[v, u, 0] = 1; 
									alphaData[v, u, 1] = 0;
									alphaData[v, u, 2] = 0;
									alphaData[v, u, 3] = 0;
								} 
								
							}
						}
					}

					// Writes the edited block back at its own offset in the terrain.
					terrain_trn.terrainData.SetHeights(this_terrain_start_x,this_terrain_start_y, heights);
					if(!use_satellite){
						terrain_trn.terrainData.SetAlphamaps(this_terrain_start_x,this_terrain_start_y, alphaData);
					}
					
			}
		}
		
		yield return new WaitForFixedUpdate();

		
		// Sets the texture layers for the area under the camera. Layers 2 and 3 use the cached
		// priority types of the camera's tile, or crop and forest if that tile has no entry.
		if(!use_satellite){
			SplatPrototype[] terrain_splats = terrain_trn.terrainData.splatPrototypes;
			
			terrain_splats[0] = get_type_texture(common_vars.TILE_TILETYPE_WATER);
			terrain_splats[1] = get_type_texture(common_vars.TILE_TILETYPE_SKYSCRAPERS);
			string uv = (int)(common_vars.camera_world_position.x / common_vars.TILE_RES)+"_"+(int)(common_vars.camera_world_position.z / common_vars.TILE_RES);
			if(UV_PRIO_DICT.ContainsKey(uv)){
				terrain_splats[2] = get_type_texture(UV_PRIO_DICT[uv][0]);
				terrain_splats[3] = get_type_texture(UV_PRIO_DICT[uv][1]);
				current_tile_first_prio = UV_PRIO_DICT[uv][0];
				current_tile_second_prio = UV_PRIO_DICT[uv][1];
			}else{
				terrain_splats[2] = get_type_texture(common_vars.TILE_TILETYPE_CROP);
				terrain_splats[3] = get_type_texture(common_vars.TILE_TILETYPE_FOREST);
				current_tile_first_prio = common_vars.TILE_TILETYPE_CROP;
				current_tile_second_prio = common_vars.TILE_TILETYPE_FOREST;
			}
			
			terrain_trn.terrainData.splatPrototypes = terrain_splats;
		}
		
		// Labels are cleared and city meshes merged only after every block has been read.
		GetComponent<labels_controller>().clear_all_labels();
		
		scenery_objects_controller_component.merge_meshes();

		preloader_script.text = "Generating runways...";
		// Waits for the runways to be created, because the placement below finds the departure
		// runway by object name.
		yield return StartCoroutine( db_manager.GetComponent<world_database>().refresh_db_runways());

		// On the first placement, the plane is set 0.8 units above the departure runway object and
		// turned toward the runway's other end. It is then moved 2 units along its heading, and
		// the camera is aimed the same way. Otherwise x and z are reset to 0, the centre of the
		// terrain just loaded around the plane.
		if(common_vars.plane_need_runway_placing){
									
			string go_airport_name = "runway_go_"+menu_settings.GetComponent<settings_global>().DEPARTURE_ICAO+"_"+menu_settings.GetComponent<settings_global>().DEPARTURE_RUNWAY;
			
			GameObject go_airport = GameObject.Find(go_airport_name);
			
			Vector3 new_position = go_airport.transform.position;
			new_position[1] = new_position.y + 0.8f;

			gameObject.transform.position = new_position;
			
			common_vars.plane_need_runway_placing = false;
			
			GameObject destination_airport_runway_other_end = db_manager.GetComponent<world_database>().get_runway_otherend_go(menu_settings.GetComponent<settings_global>().DEPARTURE_ICAO, menu_settings.GetComponent<settings_global>().DEPARTURE_RUNWAY);
			
			transform.LookAt(destination_airport_runway_other_end.transform.position);
			transform.Translate(transform.forward * 2, Space.World);

			GameObject camera_main_go = GameObject.Find("plane_camera");
			camera_main_go.transform.LookAt(destination_airport_runway_other_end.transform.position);
			
		}else{
			Vector3 new_position = gameObject.transform.position;
			new_position[0] = 0;
			new_position[2] = 0;
			gameObject.transform.position = new_position;
		}

		preloader_script.loading_screen_active = false;
		
		if(common_vars.LABELS_SHOW_AIRPORT != 0){
			db_manager.GetComponent<world_database>().refresh_db_airport_labels();
		}
		
		if(common_vars.LABELS_SHOW_CITY){
			db_manager.GetComponent<world_database>().refresh_db_city_labels();
		}
		
		// Camera world position in terrain pixels: the load centre plus the plane's scene offset
		// divided by TERRAIN_RESCALE, with y kept in scene units.
		common_vars.camera_world_position = new Vector3(common_vars.LAST_LOAD_PIXEL_WORLD[0] + gameObject.transform.position.x / common_vars.TERRAIN_RESCALE,gameObject.transform.position.y,common_vars.LAST_LOAD_PIXEL_WORLD[1] + gameObject.transform.position.z / common_vars.TERRAIN_RESCALE);
		StartCoroutine(GetComponent<weather>().weather_update());
		
		GetComponent<gameplay>().generate_turbulence_points();

		Resources.UnloadUnusedAssets();
		
		GetComponent<SACMobileSharp>().enabled = true;


		// The simulation resumes before AI planes are generated; the ATC points are marked dirty
		// only after that generation finishes.
		common_vars.simulation_active = true;

		yield return StartCoroutine(GetComponent<gameplay>().generate_ai_planes(plane_pos_x, plane_pos_z, rebuild));

		GetComponent<atc_controller>().atc_points_dirty = true;
		
		yield return new WaitForFixedUpdate();


	}

	/// <summary>
	/// Runs for the component's whole life, once every two seconds. It carries out a pending
	/// terrain request while the loading screen is up. Then, while the simulation runs, it updates
	/// camera_world_position and checks the plane's distance from the origin.
	/// </summary>
	IEnumerator update_position_check (){

		while(true){
			
			if(call_method && preloader_script.loading_screen_active){

				if(method_to_call == "update_terrain"){

					yield return StartCoroutine(update_terrain(false));

				}else if(method_to_call == "update_terrain_rebuild"){

					yield return StartCoroutine(update_terrain(true));

				}
				
				call_method = false;
			}

			if(common_vars.simulation_active){
				
				int plane_x_position = (int) Mathf.Round(gameObject.transform.position.x);
				int plane_z_position = (int) Mathf.Round(gameObject.transform.position.z);

				common_vars.camera_world_position = new Vector3(common_vars.LAST_LOAD_PIXEL_WORLD[0] + gameObject.transform.position.x / common_vars.TERRAIN_RESCALE,gameObject.transform.position.y,common_vars.LAST_LOAD_PIXEL_WORLD[1] + gameObject.transform.position.z / common_vars.TERRAIN_RESCALE);

				// Past a quarter of the scene size on either axis, the simulation pauses and a
				// shift load is queued; with TERRAIN_RES_SCENE 2048 that is 512 units.
				if(Mathf.Abs(plane_x_position) > common_vars.TERRAIN_RES_SCENE / 4 || Mathf.Abs(plane_z_position) > common_vars.TERRAIN_RES_SCENE / 4){

					preloader_script.percent = 1f;
					preloader_script.text = "Loading...";
					GetComponent<SACMobileSharp>().enabled = false;
					common_vars.simulation_active = false;
					method_to_call = "update_terrain";
					preloader_script.set_loading_texture("load_scenery");
					preloader_script.text = "Starting terrain update...";
					call_method = true;

				}else{
					
					// Closer in, textures are checked again each time the plane moves more than an
					// eighth of the scene from the last check point. Satellite layers never change
					// here.
					if((Mathf.Abs(plane_x_position - OLD_CAM_TERRAIN_MAT_CHECK_X) > common_vars.TERRAIN_RES_SCENE / 8) || (Mathf.Abs(plane_z_position - OLD_CAM_TERRAIN_MAT_CHECK_Z) > common_vars.TERRAIN_RES_SCENE / 8)){

						OLD_CAM_TERRAIN_MAT_CHECK_X = plane_x_position;
						OLD_CAM_TERRAIN_MAT_CHECK_Z = plane_z_position;
						if(!use_satellite){
							update_splat_current_uv_location();
						}
					}
				}
			}
			yield return new WaitForSeconds(2f);
		}
	}
	
	/// <summary>
	/// Checks both flare objects once a second, only while the simulation is active and both were
	/// found in Start.
	/// </summary>
	IEnumerator update_flares(){

		bool flip = true;

		while(true){
			if(common_vars.simulation_active){
				if(flare_a != null && flare_b != null){
						flare_a.GetComponent<LensFlare>().enabled = (flare_a.GetComponent<LensFlare>().enabled == flip);
						flare_b.GetComponent<LensFlare>().enabled = (flare_b.GetComponent<LensFlare>().enabled == flip);
				}
			}
			
			yield return new WaitForSeconds(1f);
		}

	}
	
	/// <summary>
	/// Publishes heading strings each frame after movement, padded to three digits: 7 becomes "007"
	/// and 45 becomes "045". The camera heading follows the plane unless autopilot is on, when it
	/// comes from camera_transform. In interior view the camera heading is not updated.
	/// </summary>
	void LateUpdate () {
		
		common_vars.HEADING = ((int)gameObject.transform.rotation.eulerAngles.y).ToString();
		
		if(common_vars.HEADING.Length < 3){
			common_vars.HEADING = "0"+common_vars.HEADING;
			if(common_vars.HEADING.Length == 2){
				common_vars.HEADING = "0" + common_vars.HEADING;
			}
			
		}
		
		if(common_vars.interior_view == false){
			
			if(common_vars.autopilot_enabled == false){

				common_vars.CAMERA_HEADING = common_vars.HEADING;

			}else{

				common_vars.CAMERA_HEADING = ((int)(common_vars.camera_transform.rotation.eulerAngles.y)).ToString();

				if(common_vars.CAMERA_HEADING.Length < 3){
					common_vars.CAMERA_HEADING = "0"+common_vars.CAMERA_HEADING;
					if(common_vars.CAMERA_HEADING.Length == 2){
						common_vars.CAMERA_HEADING = "0" + common_vars.CAMERA_HEADING;
					}
				}

			}
			
		}
	}

	/// <summary>
	/// Swaps splat layers 2 and 3 to the priority types of the camera's current tile. It returns
	/// early when they already match, and does nothing for a tile with no entry, such as one with a
	/// water priority or one not yet read.
	/// </summary>
	private void update_splat_current_uv_location(){
		int current_uv_u = (int)(common_vars.camera_world_position.x / common_vars.TILE_RES);
		int current_uv_v = (int)(common_vars.camera_world_position.z / common_vars.TILE_RES);
		
		string uv = current_uv_u+"_"+current_uv_v;
		
		if(UV_PRIO_DICT.ContainsKey(uv)){
			
			if(current_tile_first_prio == UV_PRIO_DICT[uv][0] && current_tile_second_prio == UV_PRIO_DICT[uv][1]){
				return;
			}
			
			SplatPrototype[] terrain_splats = terrain_trn.terrainData.splatPrototypes;
			
			terrain_splats[2] = get_type_texture(UV_PRIO_DICT[uv][0]);
			
			terrain_splats[3] = get_type_texture(UV_PRIO_DICT[uv][1]);
			
			current_tile_first_prio = UV_PRIO_DICT[uv][0];
			current_tile_second_prio = UV_PRIO_DICT[uv][1];
			
			terrain_trn.terrainData.splatPrototypes = terrain_splats;
		}
	}
	

}
