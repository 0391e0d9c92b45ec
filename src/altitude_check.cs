/*
 * Casts a ray straight down each frame to rest the plane's shadow on the ground below it, and
 * writes ground-based and sea-level altitudes into common_vars.
 */
using UnityEngine;

public class altitude_check : MonoBehaviour {
	
	private GameObject alt_object;
	private Transform plane_transform;
	private RaycastHit hit;
	public float shadow_offset = 0.95f;
	private Transform shadow_follow_trans;
	
	private bool autopilot_sealevel;
	
	// Use this for initialization
	void Start ()
	{
		alt_object = GameObject.Find("altitude_checker_raycast");
		plane_transform = GameObject.Find("plane_object").GetComponent<Transform>();
		shadow_follow_trans = GameObject.Find("plane_shadow").GetComponent<Transform>();
		// Read once at startup, so a later change to this setting has no effect here.
		autopilot_sealevel = GameObject.Find("menu_settings").GetComponent<settings_global>().AUTOPILOT_SEALEVEL;
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		if(Physics.Raycast(alt_object.transform.position,Vector3.down,out hit)) {
			
			shadow_follow_trans.position = new Vector3(plane_transform.position.x,(hit.point.y)+shadow_offset,plane_transform.position.z);
			
			shadow_follow_trans.rotation = Quaternion.AngleAxis(plane_transform.eulerAngles.y,Vector3.up);
			
			// Within 2 units of the ground every altitude reads zero and the method returns, which
			// also skips the sea-level update below.
			if(hit.distance < 2f) { common_vars.ALTITUDE = 0;
									common_vars.ALTITUDE_RAW = 0;
									common_vars.ALTITUDE_STR_HUD = "0";
									return; }
			
			common_vars.ALTITUDE_RAW = hit.distance;
			// The cast to int comes before the multiply: a distance of 12.7 gives 12 * 100, shown
			// as "1200".
			common_vars.ALTITUDE_STR_HUD = ((int)hit.distance * 100).ToString();
			//
			// AUTOPILOT altitude in steps of 500
			common_vars.ALTITUDE = (int)((hit.distance * .2)) * 500;
			common_vars.ALTITUDE_AUTOPILOT_CHECK = common_vars.ALTITUDE;
			common_vars.ALT_SEA_DIFF = base.transform.position.y - hit.distance;
		}
		
		common_vars.ALTITUDE_SEALEVEL = (int)base.transform.position.y;
		// Altitude to seaLevel
		if(autopilot_sealevel)
		{
			// For example, y = 37.4 gives 37, then 37 * 0.5 = 18.5, truncated to 18, times 100
			// gives 1800.
			common_vars.ALTITUDE_AUTOPILOT_CHECK = (int)(common_vars.ALTITUDE_SEALEVEL*.50f) *100;
			common_vars.ALTITUDE_STR_HUD = common_vars.ALTITUDE_AUTOPILOT_CHECK.ToString();
		}
	}
}
