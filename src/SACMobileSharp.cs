/*
 * Flies a plane Rigidbody every frame from a throttle slider plus either tilt, axis input or a
 * simple altitude-and-heading autopilot, and drives the matching engine audio, propeller meshes,
 * control surfaces and wind and motor effects. Start copies speed, bank state and autopilot
 * targets from the settings_global component on "menu_settings" and caches the child transforms.
 * Update then applies forward velocity, speed-scaled gravity and pitch, roll and yaw torque.
 * LateUpdate, which Unity runs after Update each frame, reads the same current_speed and roll to
 * set audio, swap propellers and write the HUD speed string. Every per-frame step is skipped while
 * common_vars.simulation_active is false.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleSQL;
using System.Linq;

public class SACMobileSharp : MonoBehaviour {

	/// <summary>
	/// Base downward pull. Update subtracts half of current_speed and floors the result at zero, so
	/// Gravity 40 at speed 20 gives 30.
	/// </summary>
	public float Gravity = 40.0f;
	/// <summary>
	/// Speed at which the gravity factor grav_m reaches zero. It is also the speed above which the
	/// wind and motor effects are drawn.
	/// </summary>
	public float GravityAtSpeed = 40.0f;
	/// <summary>
	/// Divisor for the audio crossfade and the slow propeller spin rate. A quarter of it is the
	/// speed where the slow and fast propeller meshes swap.
	/// </summary>
	public float MaxSpeed = 80.0f;

	/// <summary>
	/// Scales pitch and roll torque. Start multiplies it once by AccMultiplier when tilt control is
	/// on.
	/// </summary>
	public float Torque_Speed;
	public float Acceleration = 0.07f;
	public float DestroyMagnitude = 15.0f;

	public bool Accelerometer;

	public AudioClip engine_sound_low;		
	public AudioClip engine_sound_high;
	public AudioClip interior_sound;
	
	public float SoundDivisor = 50f;
	public AudioSource engine_audio_source_low;
	public AudioSource engine_audio_source_high;
	public static bool LandedOnWater;

	public float AccMultiplier = 10.0f;

	/// <summary>
	/// Smoothed toward hud.speed_slider in Update and read by LateUpdate for sound, propellers and
	/// the HUD.
	/// </summary>
	public float current_speed;
	/// <summary>
	/// Rigidbody velocity magnitude, refreshed at the end of every Update.
	/// </summary>
	public float current_mag;
	/// <summary>
	/// Signed bank angle in degrees, in [-160, 200). Update uses it as yaw torque and the autopilot
	/// uses it for roll feedback.
	/// </summary>
	public float TorqueZM;
			
	private Color wind_color;

	private Transform right_wing_wind;
	private Transform left_wing_wind;
	
	private Transform aileron_right;
	private Transform aileron_left;
	
	private Transform elevator_right;
	private Transform elevator_left;
	
	private Transform prop_slow_right;
	private Transform prop_slow_left;

	private Transform prop_fast_right;
	private Transform prop_fast_left;
	

	private Color motor_particle_color;

	private Transform right_particle_motor;
	private Transform left_particle_motor;

	private Transform right_particle_motorB;
	private Transform left_particle_motorB;

	public Transform camera_look_around_transform;
	public Transform start_rotation;

	public Transform auto_pilot_target;
	/// <summary>
	/// Truncated to int wherever it is used, so 90.7 acts as 90.
	/// </summary>
	public float autopilot_target_heading = 0.0f;
	public int autopilot_target_altitude = 0;

	GameObject camera_object;
	float original_camera_height_value;
	hud hud_component;
	
	Vector3 perp;
	float dir;
	float ActualGravity;	
	float grav_m;
	
	float pitch,roll;
	float auto_pitch;

	Quaternion turn_rot;
	int Degree_Diff;
    bool is_left;
    
    Vector3 accel;	
	float wind_alpha;
	float motor_alpha;
    double diff;

    float speed_fraction;
    
    void Start() {
		
		// Both sources are created here, before Update or LateUpdate touch them.
		engine_audio_source_low = gameObject.AddComponent<AudioSource>();
		engine_audio_source_high = gameObject.AddComponent<AudioSource>();
		
		hud_component = GetComponent<hud>();

		GameObject menu_object = GameObject.Find("menu_settings");
		
		camera_object = GameObject.Find("plane_camera");
		original_camera_height_value = camera_object.GetComponent<smooth_follow_camera>().height;

		current_speed = menu_object.GetComponent<settings_global>().CURRENT_SPEED;
      	current_mag = menu_object.GetComponent<settings_global>().CURRENT_MAG;
       	TorqueZM = menu_object.GetComponent<settings_global>().TORQUEZM;

		autopilot_target_altitude = menu_object.GetComponent<settings_global>().AUTOPILOT_TARGET_ALTITUDE;
		autopilot_target_heading = menu_object.GetComponent<settings_global>().AUTOPILOT_TARGET_HEADING;

		
		// A non-positive multiplier would zero or flip the tilt torque, so it falls back to 1.
		if(AccMultiplier <= 0.0f) { AccMultiplier = 1.0f; }

		if(menu_object != null) {
		
			Accelerometer = menu_object.GetComponent<settings_global>().Accelerometer;
		
		} else {
		
			Accelerometer = false;
		
		}
		
		if(Accelerometer) {
		
			Torque_Speed *= AccMultiplier;
			Acceleration *= AccMultiplier;
			
		}
		
		else { Debug.Log("You haven't set the accelerometer on, not multiplying the values"); AccMultiplier = 1.0f; }
		
		right_wing_wind = transform.Find ("plane_object/right_wing_wind");
		left_wing_wind = transform.Find ("plane_object/left_wing_wind");

		aileron_right = transform.Find ("plane_object/body/aileron_right");
		aileron_left = transform.Find ("plane_object/body/aileron_left");
		
		elevator_right = transform.Find ("plane_object/body/elevator_right");
		elevator_left = transform.Find ("plane_object/body/elevator_left");
		
		prop_slow_right = transform.Find ("plane_object/body/propeller_right");
		prop_slow_left = transform.Find ("plane_object/body/propeller_left");

		prop_fast_right = transform.Find ("plane_object/body/propeller_fast_right");
		prop_fast_left = transform.Find ("plane_object/body/propeller_fast_left");

		// The right fast propeller's presence stands for both. The fast blades start hidden and
		// LateUpdate shows them above a quarter of MaxSpeed.
		if(prop_fast_right != null) {
			prop_fast_right.GetComponent<Renderer>().enabled = false;
			prop_fast_left.GetComponent<Renderer>().enabled = false;
		}

		right_particle_motor = transform.Find ("plane_object/motor_particle_right");
		left_particle_motor = transform.Find ("plane_object/motor_particle_left");

		right_particle_motorB = transform.Find ("plane_object/motor_particle_right2");
		left_particle_motorB = transform.Find ("plane_object/motor_particle_left2");

		// The tint is read from the right motor only, and that one colour with alpha zeroed is
		// written to all motor effects, so they start invisible.
		motor_particle_color = right_particle_motor.GetComponent<Renderer>().material.GetColor ("_TintColor");
		motor_particle_color.a = 0.0f;
		
		right_particle_motor.GetComponent<Renderer>().material.SetColor ("_TintColor", motor_particle_color);
		left_particle_motor.GetComponent<Renderer>().material.SetColor ("_TintColor", motor_particle_color);

        if(right_particle_motorB != null) {
			right_particle_motorB.GetComponent<Renderer>().material.SetColor("_TintColor", motor_particle_color);
		}
		
		if(left_particle_motorB != null) {
			left_particle_motorB.GetComponent<Renderer>().material.SetColor("_TintColor", motor_particle_color);
		}
        
		// The wing streaks likewise start fully transparent and share the right wing's colour.
		wind_color = right_wing_wind.GetComponent<Renderer>().material.color;
		wind_color.a = 0.0f;
		
		right_wing_wind.GetComponent<Renderer>().material.color = wind_color;
		left_wing_wind.GetComponent<Renderer>().material.color = wind_color;

	}
	
	/// <summary>
	/// Zeroes the three values Start loads from settings.
	/// </summary>
	void reset_values_old() {
		
		current_speed = 0.0f;
		current_mag = 0.0f;
		TorqueZM = 0.0f;
	
	}
	
	void LateUpdate() {		
		
		if(!common_vars.simulation_active) { return;  }
		
		if(common_vars.interior_view == false) {
		
			// Pitch rises linearly with speed. Speed 50 and divisor 50 give 2.0 for the low source
			// and 1.2 for the high source.
			engine_audio_source_low.pitch = 1.0f + (current_speed / SoundDivisor);
			engine_audio_source_high.pitch = engine_audio_source_low.pitch * 0.6f;

            // Crossfade by speed fraction. Speed 40 of 80 gives low volume 0.15 and high volume
            // 0.5. In interior view only the high source is muted, and the low source keeps the
            // volume change_engine_sound set.
            speed_fraction = (current_speed / MaxSpeed);
            engine_audio_source_low.volume = 0.3f * (1.0f - speed_fraction);
			engine_audio_source_high.volume = 1.0f * speed_fraction;

		} else { engine_audio_source_high.volume = 0.0f; }
		
		if(prop_slow_right != null) {
			
			// Above MaxSpeed/4 (20 at the default) the slow blades are hidden and the fast blades
			// are shown.
			if(current_speed > MaxSpeed / 4.0f) { 
				prop_slow_right.GetComponent<Renderer>().enabled = false;
				prop_slow_left.GetComponent<Renderer>().enabled = false;
				
				if(prop_fast_right != null) {
					prop_fast_left.GetComponent<Renderer>().enabled = true;
					prop_fast_right.GetComponent<Renderer>().enabled = true;
				}
			} else {
				prop_slow_right.GetComponent<Renderer>().enabled = true;
				prop_slow_left.GetComponent<Renderer>().enabled = true;
				
				if(prop_fast_right != null) {
					prop_fast_left.GetComponent<Renderer>().enabled = false;
					prop_fast_right.GetComponent<Renderer>().enabled = false;
				}
			}
			
			// The spin step per frame is 5·(speed+10)/MaxSpeed, so speed 30 gives 2.5. Because it
			// is applied per frame, spin rate follows frame rate.
			prop_slow_right.RotateAround(prop_slow_right.forward, 5.0f * ((current_speed + 10.0f) / MaxSpeed));
			prop_slow_left.RotateAround(prop_slow_left.forward, 5.0f * ((current_speed + 10.0f) / MaxSpeed));
			
			if(prop_fast_right != null) {
				prop_fast_left.RotateAround(prop_fast_left.forward, 5.0f);
				prop_fast_right.RotateAround(prop_fast_right.forward, 5.0f);
			}
			
			// The right aileron is also set in Update. This repeats it after Update, only when
			// propellers exist.
			aileron_right.localEulerAngles = new Vector3(roll, aileron_right.localEulerAngles.y, aileron_right.localEulerAngles.z); 
        }

		// Display speed is current_speed·4.3 truncated, so 50 shows as "215".
		common_vars.SPEED_STR_HUD = ( (int) ( current_speed * 4.3f) ).ToString();
		
	}

	/// <summary>
	/// Coroutine that restores the look-around rotation and camera height, then waits one physics
	/// step.
	/// </summary>
	public IEnumerator reset_look_around_camera() {
		
		camera_look_around_transform.rotation = start_rotation.rotation;
		camera_object.GetComponent<smooth_follow_camera>().height = original_camera_height_value;
		
		yield return new WaitForFixedUpdate();
		
	}
	
	
	/// <summary>
	/// Sign of dot(cross(fwd, target), up). With Unity's left-handed cross product this is positive
	/// when the target lies to the right of fwd. It also overwrites the perp and dir fields.
	/// </summary>
	float AngleDir (Vector3 fwd, Vector3 targetDir, Vector3 up) {
		perp = Vector3.Cross (fwd, targetDir);
		dir = Vector3.Dot (perp, up);
		return dir;
	}
	
	/// <summary>
	/// Stops and restarts both looping sources with clips chosen by view. In interior view the high
	/// source keeps its old clip but is silenced by LateUpdate.
	/// </summary>
	public void change_engine_sound() {
		
		if(engine_audio_source_low.isPlaying) { engine_audio_source_low.Stop(); }
		if(engine_audio_source_high.isPlaying) { engine_audio_source_high.Stop(); }

		if(common_vars.interior_view) {

			engine_audio_source_low.clip = interior_sound;
			engine_audio_source_low.volume = 1.0f;

		} else { 
			
			engine_audio_source_low.clip = engine_sound_low;
			engine_audio_source_low.volume = 0.02f;

			engine_audio_source_high.clip = engine_sound_high;
			engine_audio_source_high.volume = 0.02f;
			
		}
		
		engine_audio_source_low.loop = true; 
		engine_audio_source_low.Play();	
		
		engine_audio_source_high.loop = true; 
		engine_audio_source_high.Play();	

	}

	void Update () {
		
		// Velocity is zeroed every frame while paused, so the plane does not drift.
		if(!common_vars.simulation_active) { GetComponent<Rigidbody>().velocity = Vector3.zero; return;}
		
		// Player has reached the ground and speed is practically 0. Stop forward acceleration
		#region Speed update (acceleration)
		current_speed = Mathf.Lerp(current_speed, hud_component.speed_slider, Acceleration/100.0f);
		// On the ground with the throttle at zero, a second, stronger step pulls speed toward zero
		// faster.
		if(hud_component.speed_slider == 0.0f && common_vars.touching_ground) {
			
			current_speed = Mathf.Lerp(current_speed, hud_component.speed_slider, 0.005f);
			
		}
		#endregion

		// VelocityChange ignores mass and adds current_speed to local forward velocity every
		// frame.
		GetComponent<Rigidbody>().AddRelativeForce(0.0f, 0.0f, this.current_speed, ForceMode.VelocityChange);
		
		ActualGravity = Gravity - (this.current_speed / 2.0f);
		
		if(ActualGravity <= 0.0f) { ActualGravity = 0.0f; }

		// Gravity fades with speed. With GravityAtSpeed 40 and speed 10, grav_m = 0.75 and the
		// force is (40−5)·0.75 = 26.25·mass. At speed 40 and above no gravity is applied.
		grav_m = (GravityAtSpeed - current_speed) / GravityAtSpeed;
		if(grav_m > 1.0f) { grav_m = 1.0f; }
		else if(grav_m < 0.0f) { grav_m = 0.0f; }

		#region Gravity controls

		GetComponent<Rigidbody>().AddForce(0.0f, - ActualGravity * GetComponent<Rigidbody>().mass * grav_m, 0.0f);

		#endregion
		
		// Restarts the exterior clips if a source has stopped. LateUpdate then overrides the 0.02
		// volume in exterior view.
		if(!engine_audio_source_low.isPlaying) {
			
			engine_audio_source_low.clip = engine_sound_low;
			engine_audio_source_low.loop = true; 
			engine_audio_source_low.Play();	
			engine_audio_source_low.volume = 0.02f;

		}
		
		if(!engine_audio_source_high.isPlaying) {
			
			engine_audio_source_high.clip = engine_sound_high;
			engine_audio_source_high.loop = true; 
			engine_audio_source_high.Play();	
			engine_audio_source_high.volume = 0.02f;

		}
		
		if(!common_vars.autopilot_enabled) {	
			
			#region Normal Movement		
			if(Accelerometer) {
			
					// Raw tilt is mapped through the calibrated resting-pose matrix so control is
					// relative to how the device was held.
					accel = (common_vars.device_rested_position.MultiplyVector(Input.acceleration));
			    
					pitch = accel.y * Torque_Speed;	
				
			        roll = accel.x * Torque_Speed * -2.0f;
			
					if(roll != 0.0f) {
				
						// Local x above 180 means the nose is pitched up. While rolling in that
						// attitude, pitch torque is cut to 70%.
						if(transform.localEulerAngles.x > 180.0f) {
				
							pitch *= 0.7f;
						}
				

					}

				GetComponent<Rigidbody>().AddRelativeTorque(pitch, 0.0f, roll);
			
		 	} else {	

				// Axis input is scaled by mass, unlike the tilt branch.
				pitch = Input.GetAxis("Pitch") * Torque_Speed * GetComponent<Rigidbody>().mass;  				
				roll = -Input.GetAxis("Roll") * Torque_Speed * GetComponent<Rigidbody>().mass;
	 		
				if(roll != 0.0f) {
					
					if(transform.localEulerAngles.x > 180.0f) {
						
						// When rolling nose-up, pitch torque is scaled by the speed fraction, so
						// half speed gives half pitch.
						pitch *= this.current_speed / MaxSpeed;
					}
				}

				GetComponent<Rigidbody>().AddRelativeTorque(pitch, 0.0f, roll);
			}
		
		#endregion	

		} else {

			auto_pitch = 0.0f;

			// Below target altitude the plane nudges nose-up only while it is level, nose-down, or
			// less than 5° nose-up. Above target the reverse applies. At target it levels to
			// within 1°.
			if(common_vars.ALTITUDE_AUTOPILOT_CHECK < this.autopilot_target_altitude) {
				if(gameObject.transform.rotation.eulerAngles.x < 180.0f || gameObject.transform.rotation.eulerAngles.x > 355.0f)
					auto_pitch = -0.01f;
			} else if(common_vars.ALTITUDE_AUTOPILOT_CHECK > this.autopilot_target_altitude) {
				if(gameObject.transform.rotation.eulerAngles.x > 180.0f || gameObject.transform.rotation.eulerAngles.x < 5.0f)
					auto_pitch = 0.01f;
				
			} else {

				if(gameObject.transform.rotation.eulerAngles.x < 359.0f && gameObject.transform.rotation.eulerAngles.x > 180.0f) {

					auto_pitch = 0.01f;
				} else if(gameObject.transform.rotation.eulerAngles.x > 1.0f && gameObject.transform.rotation.eulerAngles.x < 180.0f) {

					auto_pitch = -0.01f;

				}
			}

			// Points the helper transform along the target heading about world up, so AngleDir can
			// compare the two forwards.
			turn_rot = Quaternion.AngleAxis((int) this.autopilot_target_heading, Vector3.up);

			auto_pilot_target.rotation = turn_rot;

			dir = AngleDir(gameObject.transform.forward, auto_pilot_target.forward, gameObject.transform.up);

			// Smallest of three wrapped differences. Heading 350 and target 10 give 340, 20 and
			// 700, so the result is 20.
			Degree_Diff = Mathf.Min(
				Mathf.Abs( (Convert.ToInt16(common_vars.HEADING) - (int) autopilot_target_heading) ),
			    Mathf.Abs( 360 - (Convert.ToInt16(common_vars.HEADING)) + (int) autopilot_target_heading ),
			    Mathf.Abs( (360 - (int) autopilot_target_heading + Convert.ToInt16(common_vars.HEADING) ))
				); 

			roll = 0.0f;
            is_left = isTurnCCW(this.autopilot_target_heading, Convert.ToDouble(common_vars.HEADING));

            // More than 4° off course, the bank is driven toward about −6 when is_left and +6
            // otherwise, reversing the unit torque once past it.
            if(Degree_Diff > 4) {
                if(is_left) {
                    if(TorqueZM > -6.0f)
						roll = -1.0f;
					else
						roll = 1.0f;
                } else {
                    if(TorqueZM < 6.0f)
						roll = 1.0f;
					else
						roll = -1.0f;
                }
			} else {
				// Within 4°, roll opposes the bank to level the wings, at full strength when bank
				// and target side disagree and at 0.8 otherwise.
				if(dir < 0.0f && TorqueZM > 0.0f) {
					roll = TorqueZM * -1.0f;
				} else if(dir > 0.0f && TorqueZM < 0.0f) {
					roll = TorqueZM * -1.0f;
				} else {
					roll = TorqueZM * -0.8f;
				}
			}

			pitch = auto_pitch * Torque_Speed * GetComponent<Rigidbody>().mass;

			GetComponent<Rigidbody>().AddRelativeTorque(pitch, 0.0f, roll);
			
			// Auto Pilot Look Around
			foreach (Touch touch in Input.touches) {
				if(touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) {
					camera_look_around_transform.RotateAroundLocal(Vector3.up, (touch.deltaPosition.x * 0.01f));
				}
			}

		}
		
		#region Area game object
		
		// Maps the 0–360 roll angle to a signed bank. z 350 gives −10 and z 30 gives 30.
		if(transform.localEulerAngles.z >= 200) {
				
				TorqueZM = -360 + (transform.localEulerAngles.z); 
			
		} else { 
		
			TorqueZM = transform.localEulerAngles.z; 
		
		}
		#endregion
		
		#region Stalling graphics
		if(current_speed > GravityAtSpeed) {

			if(Mathf.Abs(roll) > 0.0f) {

				// Streak alpha is |roll|/40·0.25, so roll 40 gives 0.25. Below GravityAtSpeed the
				// streak and motor alphas keep their last values.
				wind_alpha = (Mathf.Abs(roll) / 40.0f * 0.25f);
				wind_color.a = wind_alpha;
				right_wing_wind.GetComponent<Renderer>().material.color = wind_color;
				left_wing_wind.GetComponent<Renderer>().material.color = wind_color;
				
			} else { 
				
				wind_color.a = 0.0f;
				right_wing_wind.GetComponent<Renderer>().material.color = wind_color;
				left_wing_wind.GetComponent<Renderer>().material.color = wind_color;
				
			}
			
			// Speed 80 with GravityAtSpeed 40 gives 1/8. Alpha reaches its cap of 1 at nine times
			// GravityAtSpeed.
			motor_alpha = ((current_speed - GravityAtSpeed) / GravityAtSpeed) / 8.0f;
			if(motor_alpha > 1.0f) { motor_alpha = 1.0f; }
			
			motor_particle_color.a = motor_alpha;
			right_particle_motor.GetComponent<Renderer>().material.SetColor ("_TintColor", motor_particle_color);
			left_particle_motor.GetComponent<Renderer>().material.SetColor ("_TintColor", motor_particle_color);
			
			if(right_particle_motorB != null) {
				right_particle_motorB.GetComponent<Renderer>().material.SetColor("_TintColor", motor_particle_color);
			}
			if(left_particle_motorB != null) {
				left_particle_motorB.GetComponent<Renderer>().material.SetColor("_TintColor", motor_particle_color);
			}
				
				
		} 
		#endregion
		
		// Control surfaces show the last roll and pitch as angles, with the two ailerons opposed.
		aileron_right.localEulerAngles = new Vector3(roll, aileron_right.localEulerAngles.y, aileron_right.localEulerAngles.z);
		aileron_left.localEulerAngles = new Vector3(-roll, aileron_left.localEulerAngles.y, aileron_left.localEulerAngles.z);
		elevator_right.localEulerAngles = new Vector3(-pitch, elevator_right.localEulerAngles.y, elevator_right.localEulerAngles.z);      
		elevator_left.localEulerAngles = new Vector3(-pitch, elevator_left.localEulerAngles.y, elevator_left.localEulerAngles.z);
		
		// Yaw torque opposes the bank, so a banked plane turns.
		GetComponent<Rigidbody>().AddRelativeTorque(0.0f, -TorqueZM,0.0f);

        // Read after this frame's forces were added.
        current_mag = GetComponent<Rigidbody>().velocity.magnitude;
		
	}
	
	
	/// <summary>
	/// Calculate if the heading should turn left or right
	/// </summary>
	/// <returns><c>true</c> to turn counter-clockwise, <c>false</c> otherwise.</returns>
	/// <param name="hdg">Target heading.</param>
	/// <param name="newHdg">Current heading.</param>
	private bool isTurnCCW(double hdg, double newHdg){
		// Current minus target, stored in the diff field. The method returns true for diff in
		// (180, 360) or [−180, 0]. Target 10 with current 350 gives 340 and true; target 30 with
		// current 90 gives 60 and false.
		diff = newHdg - hdg;
		return (diff > 0 ? diff > 180 : diff >= -180);
	}
}
