/*
 * Runs the cabin side of a flight. A coroutine that ticks about once per second handles
 * turbulence, the seatbelt sign, toilets and passenger requests: it lowers each interior's
 * mood_percent, raises score counters and creates new requests while the ATC state counts as
 * in-air. Start copies flags and scores, then calls clear_values to build the flight attendants,
 * the per-interior dictionaries and the message pools. Only after that does it start the loop,
 * which reads all of them. Shared state lives in static common_vars fields such as
 * simulation_active, seatbelts_active, message_passenger and flight_attendants. Public methods
 * also place turbulence objects and spawn AI planes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class gameplay : MonoBehaviour
{   
    /// <summary>
    /// Clones made by generate_turbulence_points. The loop measures camera distance to them for
    /// both the turbulence check and the seatbelts-still-on check. The list stays null until
    /// clear_values runs, which is why clear_turbulence_points guards against null.
    /// </summary>
    private List<GameObject> turbulence_objects;
    private GameObject db_manager;
    /// <summary>
    /// This field and the six after it are pools of passenger lines. The message_* methods pick one
    /// line at random from a pool. clear_values rebuilds all of them.
    /// </summary>
    private List<string> passenger_message_turbulence;
    private List<string> passenger_message_seatbelts_sign;
    private List<string> passenger_message_toilets;
    private List<string> passenger_message_thirst;
    private List<string> passenger_message_hunger;
    private List<string> passenger_message_request;
    private List<string> passenger_message_hard_landing;
    /// <summary>
    /// Holds each distinct skill_language among the flight attendants. A new request takes its flag
    /// from this list, so every request asks for a language that at least one attendant has.
    /// </summary>
    private List<string> valid_languages;
    /// <summary>
    /// Becomes true only when a tick finds the camera in turbulence with the seatbelt sign off. It
    /// goes back to false on the first tick outside turbulence, and that is also when the looping
    /// turbulence sound stops.
    /// </summary>
    private bool in_turbulence = false;
    /// <summary>
    /// Both dictionaries are keyed by interior label and start at false for each interior. This
    /// class only creates them; other code flips the flags.
    /// </summary>
    public Dictionary<string,bool> feeding_in_progress_dict;    
    public Dictionary<string,bool> drinking_in_progress_dict;
    
    /// <summary>
    /// These four periods are counted in loop ticks, not measured time. A tick normally lasts one
    /// second, so 20 here means the overdue check runs every 20th active tick.
    /// </summary>
    private int SECONDS_WAIT_CHECK_OVERDUE_REQUESTS = 20;
    private int SECONDS_WAIT_SEATBELTS_STILL_ON = 15;
    private int SECONDS_WAIT_REQUESTS_GENERATION = 15;
    private int SECONDS_WAIT_TOILETS_GET_DIRTY = 10;
    
    /// <summary>
    /// Each counter goes up by one per active tick and is reset to zero when it reaches its
    /// SECONDS_WAIT_ limit. Ticks spent with the simulation inactive do not advance any of them.
    /// </summary>
    private int time_counter_new_requests = 0;
    private int time_counter_toilets = 0;
    private int time_counter_seatbelts_still_on = 0;
    private int time_counter_check_overdue_requests = 0;
    
    /// <summary>
    /// Start overwrites these five scores with the values held by settings_global. The loop then
    /// adds to them: total requests, late responses and toilet complaints. Food and drink
    /// complaints are not changed in this class.
    /// </summary>
    public int score_total_passanger_requests = 0;
    public int score_passanger_late_respons = 0;
    public int score_food_complaints = 0;
    public int score_drinks_complaints = 0;
    public int score_toilets_complaints = 0;

    /// <summary>
    /// The counter and flight-attendant-key dictionaries for food and drinks are keyed by interior
    /// label. clear_values gives each interior a zero count and an empty list, so interior labels
    /// must be unique or Dictionary.Add throws.
    /// </summary>
    public Dictionary<string,int> serving_food_counter_dict;
    public Dictionary<string,List<string>> serving_food_flight_attendant_dict;  
    public Dictionary<string,int> serving_drinks_counter_dict;
    public Dictionary<string,List<string>> serving_drinks_flight_attendant_dict;

    private AudioSource turbulence_audio_source;
    private GameObject menu_settings;
    private hud hud_component;
    private atc_controller atc_component;
    private AudioClip cash_clip;
    /// <summary>
    /// These three flags are copied from common_vars once, in Start. A change to the common_vars
    /// values during the flight is not seen by the loop.
    /// </summary>
    bool common_vars_free_drinks = false;
    bool common_vars_free_food = false;
    bool common_vars_auto_clean = false;
    /// <summary>
    /// Builds a six-character hex key. Each pass appends the hex form of the hash code of a fresh
    /// Guid string, which is up to eight digits. The loop repeats until there are at least six
    /// characters, and the result is cut to six. A hash that gives only three digits therefore
    /// forces a second pass.
    /// </summary>
    private string GetUniqueKey()
    {
        int size = 6;  
        string chars = string.Empty;    

        
            while (chars.Length < size){       
                chars += System.Guid.NewGuid().ToString().GetHashCode().ToString("x"); 
            }
                
            return chars.Substring(0, size); 
    }
    
    /// <summary>
    /// The order matters. The scores and component references must be set, and clear_values must
    /// build the dictionaries and the language list, before start_gameplay_routine, because the
    /// loop uses them. The loop only starts for a career flight or when INTERIOR_GAMEPLAY is set.
    /// </summary>
    void Start()
    {
        
        menu_settings = GameObject.Find("menu_settings");
        db_manager = GameObject.Find("DB Manager");      
        common_vars_free_drinks = common_vars.ONGOING_FLIGHT_FREE_DRINKS;
        common_vars_free_food = common_vars.ONGOING_FLIGHT_FREE_FOOD;
        common_vars_auto_clean = common_vars.ONGOING_FLIGHT_AUTO_CLEAN;
        score_total_passanger_requests = menu_settings.GetComponent<settings_global>().score_total_passanger_requests;
        score_passanger_late_respons = menu_settings.GetComponent<settings_global>().score_passanger_late_respons;  
        score_food_complaints = menu_settings.GetComponent<settings_global>().score_food_complaints;  
        score_drinks_complaints = menu_settings.GetComponent<settings_global>().score_drinks_complaints; 
        score_toilets_complaints = menu_settings.GetComponent<settings_global>().score_toilets_complaints;
        // Adds a separate AudioSource, used only for the looping turbulence sound, so it does not
        // take over the hud's cockpit signal source.
        turbulence_audio_source = gameObject.AddComponent<AudioSource>();
        hud_component = GetComponent<hud>();
        atc_component = GetComponent<atc_controller>();
        
        clear_values();        
        
        if(common_vars.ONGOING_CAREER_FLIGHT || menu_settings.GetComponent<settings_global>().INTERIOR_GAMEPLAY){
            start_gameplay_routine();
        }
        
        cash_clip = Resources.Load("Sounds/cash3", typeof(AudioClip)) as AudioClip;
    }
    
    
    /// <summary>
    /// Resets all per-flight state. New flight attendants are added to
    /// common_vars.flight_attendants under fresh keys; the existing entries are not removed first.
    /// Each interior gets an empty request dictionary and the average mood from settings.
    /// </summary>
    private void clear_values(){
        in_turbulence = false;
        
        serving_food_flight_attendant_dict = new Dictionary<string,List<string>>(); 
        serving_food_counter_dict = new Dictionary<string,int>();
        serving_drinks_flight_attendant_dict = new Dictionary<string,List<string>>(); 
        serving_drinks_counter_dict = new Dictionary<string,int>();
        
        feeding_in_progress_dict = new Dictionary<string,bool>();
        drinking_in_progress_dict = new Dictionary<string,bool>();
        
        time_counter_check_overdue_requests = 0;
        time_counter_new_requests = 0;
        time_counter_toilets = 0;
        time_counter_seatbelts_still_on = 0;
        
        // Creates one FlightAttendant per slot allowed by the selected aircraft. For example,
        // MAX_FLIGHT_ATTENDANTS of 3 gives init(0), init(1) and init(2).
        for(int i = 0; i < common_vars.SELECTED_AIRCRAFT_OBJECT.MAX_FLIGHT_ATTENDANTS; i++){
            FlightAttendant fa = new FlightAttendant();
            fa.init(i);
            common_vars.flight_attendants.Add(GetUniqueKey(), fa);
        }    
        
        valid_languages = new List<string>(); ;
        // Collects languages without duplicates. Attendants speaking "en", "se" and "en" give a
        // list of two entries.
        foreach(KeyValuePair<string, FlightAttendant> entry in common_vars.flight_attendants){
            if(! valid_languages.Contains(entry.Value.skill_language)){
                valid_languages.Add(entry.Value.skill_language);
            }
        }
        
        // Allways ensure at least 1 speaking swedish flight attendant
        if(valid_languages.Count == 0){
            List<string> keys = new List<string>(common_vars.flight_attendants.Keys);
            common_vars.flight_attendants[keys[0]].skill_language = "se";
            valid_languages.Add("se");
        }        
        
        // Every interior starts with zeroed serving counters and false in-progress flags under its
        // label. Later lookups by label depend on these entries existing.
        foreach(AircraftInteriorObject entry in common_vars.SELECTED_AIRCRAFT_OBJECT.INTERIORS_LIST)
        {       
            entry.passanger_requests = new Dictionary<string,PassangerRequest>();        
            entry.mood_percent = menu_settings.GetComponent<settings_global>().mood_percent_avarage;
            
            serving_food_counter_dict.Add(entry.label, 0);
            serving_food_flight_attendant_dict.Add(entry.label, new List<string>());
            serving_drinks_counter_dict.Add(entry.label,0);
            serving_drinks_flight_attendant_dict.Add(entry.label, new List<string>());
              
            feeding_in_progress_dict.Add(entry.label, false);
            drinking_in_progress_dict.Add(entry.label, false);
        }
        
        // Any earlier turbulence clones are not destroyed here; only the reference to the list is
        // replaced.
        turbulence_objects  = new List<GameObject>();
        
        passenger_message_turbulence = new List<string>();
        passenger_message_turbulence.Add("I spilled my drink!");
        passenger_message_turbulence.Add("Oh my god what is that?");
        passenger_message_turbulence.Add("This is borderline refund");
        passenger_message_turbulence.Add("Do you feel that?");
        passenger_message_turbulence.Add("So shaky");
        passenger_message_turbulence.Add("You hear that?");
        passenger_message_turbulence.Add("I feel sick");
        passenger_message_turbulence.Add("Isn't this how Alive began?");
        passenger_message_turbulence.Add("Please make it stop");
        passenger_message_turbulence.Add("I'm scared");
        passenger_message_turbulence.Add("The plane is shaking");
        passenger_message_turbulence.Add("Turbulence my favorite part!");
        passenger_message_turbulence.Add("So shaky it's crazy!");
        
        passenger_message_seatbelts_sign = new List<string>();
        passenger_message_seatbelts_sign.Add("Why is the seatbelts sign still lit?");
        passenger_message_seatbelts_sign.Add("I really need the toilet but seatbelts sign still on!");
        passenger_message_seatbelts_sign.Add("Seatbelts sign is still on");
        passenger_message_seatbelts_sign.Add("Why do we need to sit down still?");
        passenger_message_seatbelts_sign.Add("Please turn of the seatbelts sign");
        passenger_message_seatbelts_sign.Add("Is it really necassary to have seatbelts now?");
        
        passenger_message_hard_landing = new List<string>();    
        passenger_message_hard_landing.Add("Ouch"); 
        passenger_message_hard_landing.Add("Oh my god"); 
        passenger_message_hard_landing.Add("What is going");
        passenger_message_hard_landing.Add("That will leave a mark");    
        passenger_message_hard_landing.Add("That was pretty hard"); 
        passenger_message_hard_landing.Add("I don't think that suppose to happen");
        passenger_message_hard_landing.Add("This is borderline refund"); 
        passenger_message_hard_landing.Add("Did you feel that?"); 
        passenger_message_hard_landing.Add("So shaky"); 
        passenger_message_hard_landing.Add("You hear that?"); 
        passenger_message_hard_landing.Add("I feel sick"); 
        passenger_message_hard_landing.Add("Please make it stop"); 
        passenger_message_hard_landing.Add("I'm scared"); 
        passenger_message_hard_landing.Add("The plane is shaking"); 
        passenger_message_hard_landing.Add("So shaky it's crazy!");
        
        passenger_message_hunger = new List<string>();
        passenger_message_hunger.Add("I'm so hungry");
        passenger_message_hunger.Add("Where's the food");
        passenger_message_hunger.Add("So hungry");
        passenger_message_hunger.Add("I really want food");
        passenger_message_hunger.Add("When do they serve food?");
        passenger_message_hunger.Add("I'm starving");
        passenger_message_hunger.Add("Hope we get to eat soon");
        passenger_message_hunger.Add("Hope they will serve food soon");
        
        passenger_message_request = new List<string>();
        passenger_message_request.Add("Is no one going to help me?");
        passenger_message_request.Add("I really want help");
        passenger_message_request.Add("Do you think it helps if I press it again?");
        passenger_message_request.Add("They never come when I press the button");
        passenger_message_request.Add("I'm waiting for someone to help me");
        passenger_message_request.Add("Always takes so much time when I need help");
        
        passenger_message_thirst = new List<string>();
        passenger_message_thirst.Add("I'm so thirsty");
        passenger_message_thirst.Add("Where's the drinks");
        passenger_message_thirst.Add("So thirsty");
        passenger_message_thirst.Add("I really want something to drink");
        passenger_message_thirst.Add("When do they serve drinks?");
        passenger_message_thirst.Add("Hope they will come by with the drinks soon");
        passenger_message_thirst.Add("I need a drink");
        
        passenger_message_toilets = new List<string>();
        passenger_message_toilets.Add("Toilets are so dirty");
        passenger_message_toilets.Add("Toilets are disgusting");
        passenger_message_toilets.Add("Toilets are pretty bad");
        passenger_message_toilets.Add("The toilet was so dirty");
        passenger_message_toilets.Add("Think someone better clean the toilets");
        
    }
    
    /// <summary>
    /// Starts the per-second gameplay_loop on this component. Start calls it when conditions allow,
    /// and being public, other code can call it too.
    /// </summary>
    public void start_gameplay_routine(){
        StartCoroutine(gameplay_loop());
    }
    
    /// <summary>
    /// Stops every coroutine started on this component. That includes the gameplay loop, the
    /// message timeouts and the request countdowns, because those are also started through this
    /// MonoBehaviour.
    /// </summary>
    void OnDestroy(){
        StopAllCoroutines();
    }
    
    /// <summary>
    /// Clears the shared passenger message after four seconds. Together with the empty-check in
    /// each message_* method, this means at most one message shows at a time, and any message
    /// raised while one is showing is dropped rather than queued.
    /// </summary>
    IEnumerator message_timeout(){ 
        int seconds_to_wait = 4;
        yield return new WaitForSeconds(seconds_to_wait);
        common_vars.message_passenger = string.Empty;
    }

    /// <summary>
    /// Picks a random point on the segment from a to b. The range value divided by the segment
    /// length is a fraction t from 0 to 1, which moves x from a.x toward b.x. The y value then
    /// comes from the line's slope. Example: a=(100,200), b=(300,400), t=0.5 gives x=200, slope 1,
    /// y=300. The result is clamped to between 1 and the screen width or height.
    /// </summary>
    Vector2 randompt( Vector2 a, Vector2 b ){
    Vector2 result;
    result.x = a.x + (b.x - a.x) * Random.Range( 0.0f, Vector2.Distance(a,b) )/Vector2.Distance(a,b);
    result.y = a.y + (result.x - a.x) * (a.y - b.y) / (a.x - b.x);
    result.x = Mathf.Max(result.x, 1);
    result.y = Mathf.Max(result.y, 1);
    result.x = Mathf.Min(result.x, Screen.width);
    result.y = Mathf.Min(result.y, Screen.height);
    return result;
}
    
    /// <summary>
    /// Lowers mood in every interior by the same amount. No floor is applied here, so repeated
    /// calls can push mood_percent below zero.
    /// </summary>
    private void deduct_mood_all_interiors(float amount)
    {
        foreach(AircraftInteriorObject entry in common_vars.SELECTED_AIRCRAFT_OBJECT.INTERIORS_LIST)
        {
            entry.mood_percent -= amount;
        } 
    }
    
    /// <summary>
    /// Returns true only while the ATC state is an in-air status and the camera is within 130 units
    /// of at least one turbulence object. On the ground it returns false even next to a turbulence
    /// object.
    /// </summary>
    private bool is_inside_turbulence(){
        
        if(atc_component.IN_AIR_STATUSES.Contains(atc_component.atc_current_state)){
            foreach(GameObject turb_obj in turbulence_objects){
                if(Vector3.Distance(common_vars.camera_transform.position, turb_obj.transform.position) < 130){
                    return true;
                }
            }
        }
        return false; 
    }
    
    /// <summary>
    /// Runs forever at about one tick per second. An inactive tick waits three seconds more, so it
    /// takes four. Each active tick runs these checks in order: turbulence, seatbelts still on,
    /// cash sound, toilets, overdue requests, the requests_undone flag, and new-request generation.
    /// </summary>
    IEnumerator gameplay_loop(){
        
        while(true){
            if(common_vars.simulation_active){ 
                // Leaving turbulence is checked before entering it. A tick that is still inside
                // with the seatbelt sign on does not stop the sound or reset the flag that an
                // earlier tick set.
                if(in_turbulence && ! is_inside_turbulence()){
                    turbulence_audio_source.Stop();
                    in_turbulence = false;
                }
                
                // Each tick spent in turbulence with the seatbelt sign off costs every interior 10
                // mood. Five such ticks take an interior from 80 to 30.
                if(! common_vars.seatbelts_active && is_inside_turbulence()){   
                    
                    deduct_mood_all_interiors(10.0f);
                    message_turbulence();
                    in_turbulence = true;
                    
                    // The clip is loaded and started only when the source is not already playing,
                    // so staying in turbulence does not restart the looped sound every tick.
                    if(! turbulence_audio_source.isPlaying){
                        AudioClip mySound = Resources.Load("Sounds/turbulence2", typeof(AudioClip)) as AudioClip;        
                        
                        if (mySound != null)
                        {
                            turbulence_audio_source.clip = mySound;
                            turbulence_audio_source.loop = true;
                            turbulence_audio_source.volume = 1.1f;
                            turbulence_audio_source.Play();
                        }
                    }
                }                
                
                // ---- CHECK IF SEATBELTS IS STILL ON
                time_counter_seatbelts_still_on++;
                
                if(time_counter_seatbelts_still_on >= SECONDS_WAIT_SEATBELTS_STILL_ON){
                    time_counter_seatbelts_still_on = 0;  
                    // Counts as a complaint only when the seatbelt sign is on, gears_state is 1
                    // and the aircraft is in the air. It also needs at least one turbulence object
                    // with an enabled Renderer that is more than 160 units from the camera. The
                    // break limits each check to one message and one 10-point deduction.
                    if(common_vars.seatbelts_active && common_vars.gears_state == 1 && atc_component.IN_AIR_STATUSES.Contains(atc_component.atc_current_state)){                       
                        foreach(GameObject turb_obj in turbulence_objects){
                            if(turb_obj.GetComponent<Renderer>() != null && turb_obj.GetComponent<Renderer>().enabled){
                                if(Vector3.Distance(common_vars.camera_transform.position, turb_obj.transform.position) > 160){
                                    message_seatbelts_still_on();
                                    deduct_mood_all_interiors(10.0f);
                                    break;
                                }
                            }
                        }
                    }                
                }
                
                // The flag is a one-shot request from other code. It is cleared before playing, so
                // each request plays the sound once. It shares the hud's cockpit signal source
                // with the attendant call sound, and whichever plays last replaces the other's
                // clip.
                if(common_vars.play_cash_sound){
                    print("playing cash sound");
                    common_vars.play_cash_sound = false;
                    if (cash_clip != null){
                        GetComponent<hud>().cockpit_signal_audio_source.clip = cash_clip;
                        GetComponent<hud>().cockpit_signal_audio_source.loop = false;
                        GetComponent<hud>().cockpit_signal_audio_source.volume = 1.5f;
                        GetComponent<hud>().cockpit_signal_audio_source.Play();
                    }
                    else{
                        print("null!");
                    }
                }
   
                // ---- CHECK IF TOILETS GET DIRTY
                if(! common_vars_auto_clean){
                    // This counter runs only while auto-clean is off. It resets every 10 ticks
                    // even when the seatbelt sign blocks the dirtying step.
                    time_counter_toilets++;
                    
                    if(time_counter_toilets >= SECONDS_WAIT_TOILETS_GET_DIRTY){
                        time_counter_toilets = 0;
                        
                        // only when seatbelts sign is off
                        
                        if(! common_vars.seatbelts_active){  
                            foreach(AircraftInteriorObject entry in common_vars.SELECTED_AIRCRAFT_OBJECT.INTERIORS_LIST)
                            {              
                                foreach(ToiletObject entryp in entry.toilets){
                                    // The integer Random.Range excludes its maximum, so each
                                    // toilet gains 0 to 9 points per step. This class does not cap
                                    // dirty_percent. Every toilet at 100 or more cuts its own
                                    // interior's mood by 5 and adds a complaint at every step
                                    // until other code lowers the value.
                                    entryp.dirty_percent += Random.Range(0, 10);
                                    if(entryp.dirty_percent >= 100f){
                                        message_toilets();
                                        entry.mood_percent -= 5f;
                                        score_toilets_complaints++;
                                    }
                                }
                            }
                        }
                    }
                }
                // ---- CHECK IF PASSANGER REQUESTS IS OUTDATED
                
                time_counter_check_overdue_requests++;
                
                // Every 20 ticks, each request that is not in progress and whose state is "bad"
                // costs its interior 3 mood and adds one late-response point. Three such requests
                // cost 9 mood but show only one message, because of the shared message slot.
                if(time_counter_check_overdue_requests >= SECONDS_WAIT_CHECK_OVERDUE_REQUESTS){
                    time_counter_check_overdue_requests = 0;
          
                    foreach(AircraftInteriorObject entry in common_vars.SELECTED_AIRCRAFT_OBJECT.INTERIORS_LIST)
                    {    
                        foreach(KeyValuePair<string,PassangerRequest> item in entry.passanger_requests){ 
                            if(! item.Value.req_in_progress && item.Value.request_state == "bad"){
                                message_overdue_requests();    
                                entry.mood_percent -= 3f;
                                score_passanger_late_respons++;
                            }          
                        }
                    }
                }
                
                // GENERATE NEW REQUESTS
                
                // Calculte all undone requests
                common_vars.requests_undone = false;
                // The flag is recomputed from scratch each tick. It is true if any interior holds
                // a request that is neither in progress nor marked delete_me.
                foreach(AircraftInteriorObject entry in common_vars.SELECTED_AIRCRAFT_OBJECT.INTERIORS_LIST)
                {    
                    foreach(KeyValuePair<string,PassangerRequest> entryc in entry.passanger_requests){
                        if(entryc.Value.req_in_progress == false && entryc.Value.delete_me == false){
                            common_vars.requests_undone = true;
                        }
                    }
                }
                
                // Only generate new requests if free drinks and free food aren't both enabled
                if(! common_vars_free_drinks || ! common_vars_free_food){
                    // The generation counter only advances while at least one of food and drinks
                    // is not free. With both free, no new requests are ever created.
                    time_counter_new_requests++;
                    
                    if(time_counter_new_requests >= SECONDS_WAIT_REQUESTS_GENERATION){
                        time_counter_new_requests = 0;   
                     
                        // Generation happens only in an in-air ATC state. Each interior gets one
                        // independent roll per generation step.
                        if(atc_component.IN_AIR_STATUSES.Contains(atc_component.atc_current_state)){  
                            foreach(AircraftInteriorObject entry in common_vars.SELECTED_AIRCRAFT_OBJECT.INTERIORS_LIST)
                            {    
                                // Default
                                int chance_factor = 4;
                                
                                // Create requests less often if one of the services is free
                                if(common_vars_free_drinks && ! common_vars_free_food){
                                    chance_factor = 6;
                                }else if(! common_vars_free_drinks && common_vars_free_food){
                                    chance_factor = 8;
                                }
                                
                                // The roll is 0 to chance_factor minus 1, so the chance is 1 in 4
                                // by default, 1 in 6 with only drinks free and 1 in 8 with only
                                // food free. A full interior, with MAX_PASSANGER_REQUESTS reached,
                                // never rolls.
                                if(Random.Range(0, chance_factor) == 0 && entry.passanger_requests.Count < entry.MAX_PASSANGER_REQUESTS){
                                    
                                    PassangerRequest pa = new PassangerRequest();
                                    pa.request_state = "good";
                                    pa.done_percent = 0f;
                                    // Each entry of valid_req_points is a segment whose first two
                                    // points are the endpoints. The request marker goes at a
                                    // random point on it, moved 16 left and 80 up. The flag sits
                                    // 16 right and 16 down from the marker.
                                    List<Vector2> pos_arr = entry.valid_req_points[Random.Range(0, entry.valid_req_points.Count)];
                                    pa.position = randompt(pos_arr[0], pos_arr[1]);
                                    pa.position = new Vector2(pa.position.x - 16, pa.position.y - 80);
                                    pa.req_in_progress = false;
                                    pa.flag_position = new Vector2(pa.position[0] + 16, pa.position[1] + 16);
                                    
                                    bool crowded = false;
                                    foreach(KeyValuePair<string,PassangerRequest> entryc in entry.passanger_requests){  
                                        // A new marker closer than 60 units to any existing
                                        // request in the same interior is discarded. The continue
                                        // moves on to the next interior, so there is no retry
                                        // until the next generation step.
                                        if(Vector2.Distance(entryc.Value.position, pa.position) < 60){
                                            crowded = true;
                                        }
                                    }     
                                    if(crowded){
                                        continue;
                                    }
                                    
                                    // Pick a language spoken by one of the flight attendants
                                    pa.set_flag(valid_languages[Random.Range(0,valid_languages.Count)]);
                                    
                                    // Find out what request type - ONLY LETS THROUGH IF REQUEST TYPE ISN'T ALREADY IN AUTO MODE
                                    if(common_vars_free_drinks && ! common_vars_free_food){
                                        pa.set_type("drink");
                                    }else if(! common_vars_free_drinks && common_vars_free_food){
                                        pa.set_type("food");
                                    }else if(Random.Range(0, 3) == 0){
                                        pa.set_type("food");
                                    }else{
                                        pa.set_type("drink");
                                    }
                                    
                                    // The countdown runs on this component, so it stops when this
                                    // component's coroutines are stopped.
                                    StartCoroutine(pa.countdown()); 
                                    
                                    // A fresh six-character key files the request. The
                                    // total-requests score counts only requests that pass the
                                    // crowding check.
                                    entry.passanger_requests.Add(GetUniqueKey(), pa);
                                    score_total_passanger_requests++;          
                                    
                                    AudioClip called_answer_sound = Resources.Load("Sounds/flight_attendant", typeof(AudioClip)) as AudioClip;
                                    
                                    if(called_answer_sound != null){
                                        hud_component.cockpit_signal_audio_source.clip = called_answer_sound;
                                        hud_component.cockpit_signal_audio_source.loop = false;
                                        hud_component.cockpit_signal_audio_source.volume = 0.5f;
                                        hud_component.cockpit_signal_audio_source.Play();
                                    }  
                                }
                            }
                        }
                    }
                }
            }
            else {
                // Clear all requests
                foreach(AircraftInteriorObject entry in common_vars.SELECTED_AIRCRAFT_OBJECT.INTERIORS_LIST)
                {    
                    // The keys are collected first because removing entries from a Dictionary
                    // while enumerating it throws InvalidOperationException. Each removed request
                    // also frees its assigned attendant, if that key still exists.
                    List<string> keys_to_remove = new List<string>();
                    foreach(KeyValuePair<string,PassangerRequest> entryc in entry.passanger_requests){
                        if(entryc.Value.flight_attendant_key != null && common_vars.flight_attendants.ContainsKey(entryc.Value.flight_attendant_key)){
                            common_vars.flight_attendants[entryc.Value.flight_attendant_key].busy = false;
                        }
                        keys_to_remove.Add(entryc.Key);
                    }
                    foreach(string badkeys in keys_to_remove){
                        entry.passanger_requests.Remove(badkeys);
                    }
                }     
    
                // Afterwards every attendant is marked not busy, including any that were held by
                // something other than a request.
                foreach(KeyValuePair<string, FlightAttendant> entryc in common_vars.flight_attendants){
                    entryc.Value.busy = false;
                }                   
                        
                yield return new WaitForSeconds(3f); 
            } 
    
            yield return new WaitForSeconds(1f);
        }
    }
    
    
    
    /// <summary>
    /// Destroys the earlier clones and starts a new list. The null check covers a call made before
    /// clear_values has created the list.
    /// </summary>
    private void clear_turbulence_points(){
        if(turbulence_objects == null){
            return;
        }
        foreach(GameObject obj in turbulence_objects){
            Destroy(obj);
        }
        turbulence_objects = new List<GameObject>();
    }
    /// <summary>
    /// Always clears the old points first, so at night the result is no turbulence at all. Points
    /// go in a square inset 700 units from each terrain edge. With TERRAIN_RES_SCENE 4096 that is
    /// -1348 to 1348 on both axes.
    /// </summary>
    public void generate_turbulence_points(){        
        clear_turbulence_points();
        
        if (menu_settings.GetComponent<settings_global>().USER_TIME_OF_DAY.ToLower() == "night"){
            return;
        } 

        Vector2 pos_1 = new Vector2(-common_vars.TERRAIN_RES_SCENE / 2 + 700, -common_vars.TERRAIN_RES_SCENE / 2 + 700);
        Vector2 pos_2 = new Vector2(common_vars.TERRAIN_RES_SCENE / 2 - 700, common_vars.TERRAIN_RES_SCENE / 2 - 700);
        
        turbulence_objects = new List<GameObject>();
        
        int turbulence_count = 0;
        // Weather sky indexes 0 to 3 give 20, 35, 44 and 56 points. Any other index leaves the
        // count at 0, and nothing is created.
        if(common_vars.current_weather_sky_index == 0){
            turbulence_count = 20;
        }
        if(common_vars.current_weather_sky_index == 1){
            turbulence_count = 35;
        }
        if(common_vars.current_weather_sky_index == 2){
            turbulence_count = 44;
        }
        if(common_vars.current_weather_sky_index == 3){
            turbulence_count = 56;
        }
        
        List<Vector3> undesirable_pts = new List<Vector3>();
        undesirable_pts.Add(common_vars.camera_transform.position);
        int safe_me = 0;
        for(int i = 0; i < turbulence_count; i++){
            float x = Random.Range(pos_1.x, pos_2.x); 
            float y = Random.Range(pos_1.y, pos_2.y); 
            // Height is within 500 units of ALTITUDE_RAW but never below 100. At altitude 300 it
            // ranges from 100 to 800. The third random value becomes the vertical axis of the
            // Vector3.
            float z = Random.Range(Mathf.Max(common_vars.ALTITUDE_RAW - 500f, 100f), common_vars.ALTITUDE_RAW + 500f);
            Vector3 pos = new Vector3(x, z, y);
            
            bool rand_generated_in_undesirable = false;
            // A candidate closer than 20 units to the camera or to an earlier point is retried by
            // stepping i back. The safe_me counter totals every distance comparison across the
            // whole run, not per point. With 20 points and no rejections that is 1+2+…+20 = 210.
            // Once it passes 700, each remaining attempt is skipped without a retry, and the loop
            // ends.
            foreach(Vector3 undesirable_pos in undesirable_pts){
                safe_me++;
                if(safe_me > 700){ rand_generated_in_undesirable = true; break;}
                if(Vector3.Distance(undesirable_pos, pos) < 20){
                    i--; rand_generated_in_undesirable = true; break;
                }
            }    
            if(rand_generated_in_undesirable){continue;}
            
            undesirable_pts.Add(pos);
            
            // Each point is a clone of the scene object named turbulence_particle_label, so that
            // object must exist. Its dont_render_if_far component gets the point's position before
            // start_check is called.
            GameObject turb_obj = Instantiate(GameObject.Find("turbulence_particle_label"), pos, Quaternion.AngleAxis(0, Vector3.up)) as GameObject;
            turb_obj.name = "turbulence_particle_label_" + i;
            turb_obj.GetComponent<dont_render_if_far>().check_this_position = pos;
            turb_obj.GetComponent<dont_render_if_far>().start_check();
            turbulence_objects.Add(turb_obj);
        }
    }    
    
    /// <summary>
    /// Coroutine that does all its work before its single yield. It prunes AI planes tagged
    /// ai_plane_object that lie outside ±2560 on x or z, then tops the count back up to 20.
    /// plane_pos_x and plane_pos_z decide where the new planes may appear.
    /// </summary>
    public IEnumerator generate_ai_planes(int plane_pos_x, int plane_pos_z, bool rebuild){ 
        string start_atc_control_icao = string.Empty;
        string start_atc_control_name = string.Empty;
        
        GameObject[] current_ai_planes = GameObject.FindGameObjectsWithTag("ai_plane_object");
        int good_ai_planes_count = 0;
        if(current_ai_planes != null){
            // When several surviving planes carry an ATC ICAO, the last one in the found array
            // wins. A plane outside the bounds is destroyed, but its ATC values can still be used.
            foreach (GameObject g in current_ai_planes){
                if(g.GetComponent<AIPlane>().ai_atc_icao != string.Empty){
                    start_atc_control_icao = g.GetComponent<AIPlane>().ai_atc_icao;
                    start_atc_control_name = g.GetComponent<AIPlane>().ai_atc_name;
                }
                if(Mathf.Abs(g.transform.position.x) > 2560 || Mathf.Abs(g.transform.position.z) > 2560){
                    Destroy(g);
                }else{
                    good_ai_planes_count++;
                }
            }
        }
        //*This is a security check in case te last request of atc wasn't successfull then it checks nearby later*
        if(start_atc_control_icao == string.Empty){
            Vector3 check_atc_position = new Vector3(common_vars.LAST_LOAD_PIXEL_WORLD[0] + 0 / common_vars.TERRAIN_RESCALE, 0f, common_vars.LAST_LOAD_PIXEL_WORLD[1] + 0 / common_vars.TERRAIN_RESCALE);
            float[] ll = GetComponent<world_utils>().px2ll(check_atc_position.x, check_atc_position.z, 8);
            
            List<AirportRadioObject> af = db_manager.GetComponent<world_database>().get_CON_for_ll(ll[0].ToString(),ll[1].ToString());
            if(af.Count > 0){
                foreach(AirportRadioObject radio_obj in af){
                    start_atc_control_icao = radio_obj.ICAO;
                    start_atc_control_name = radio_obj.RADIO_NAME;
                    break;
                }
            }            
        }
        
        // New planes are created only when the offset is over 50 units on either axis or a rebuild
        // is asked for. Smaller offsets only prune.
        if(Mathf.Abs(plane_pos_x) > 50 || Mathf.Abs(plane_pos_z) > 50 || rebuild){
            // Repeated keys weight the random pick. Boeing737 is 6 of the 14 entries, Boeing777 is
            // 4, and the other four types are 1 each.
            List<string> planekeys = new List<string>();
            planekeys.Add("Boeing737");
            planekeys.Add("Boeing737");
            planekeys.Add("Boeing737");
            planekeys.Add("Boeing737");
            planekeys.Add("Boeing737");
            planekeys.Add("Boeing737");
            planekeys.Add("Boeing747");
            planekeys.Add("Boeing777");
            planekeys.Add("Boeing777");
            planekeys.Add("Boeing777");
            planekeys.Add("Boeing777");
            planekeys.Add("MD11");
            planekeys.Add("MD82");
            planekeys.Add("Saab340");
            int left_side_x_to_gen = -2560;
            int right_side_x_to_gen = 2560;
            int left_side_z_to_gen = -2560;
            int right_side_z_to_gen = 2560;
        
            // Without a rebuild, each axis uses only a strip at the edge as wide as the offset, on
            // the side its sign points to. With plane_pos_x of -300, x runs from -2560 to -2260;
            // with 300, from 2260 to 2560. An axis with zero offset keeps the full range.
            if(! rebuild){
                if(plane_pos_x < 0){
                    left_side_x_to_gen = -2560;
                    right_side_x_to_gen = -2560 - plane_pos_x;
                }else if(plane_pos_x > 0){
                    left_side_x_to_gen = 2560 - plane_pos_x;
                    right_side_x_to_gen = 2560;
                }
            
                if(plane_pos_z < 0){
                    left_side_z_to_gen = -2560;
                    right_side_z_to_gen = -2560 - plane_pos_z;
                }else if(plane_pos_z > 0){
                    left_side_z_to_gen = 2560 - plane_pos_z;
                    right_side_z_to_gen = 2560;
                }
            }
            
            // Surviving planes count toward the 20. If 20 or more survive, the count is zero or
            // negative and the loop creates none.
            int ai_planes_to_gen = 20;
            
            if(current_ai_planes != null){
                ai_planes_to_gen -= good_ai_planes_count;
            }
            
            for(int i = 0; i < ai_planes_to_gen; i++){
                // Integer Random.Range excludes the upper bound. Height is ALTITUDE_RAW plus 150,
                // capped at 150, so any altitude at or above zero gives 150.
                Vector3 pos = new Vector3(Random.Range(left_side_x_to_gen, right_side_x_to_gen), Mathf.Min(common_vars.ALTITUDE_RAW + 150f, 150f), Random.Range(left_side_z_to_gen, right_side_z_to_gen));
                Quaternion rot = Quaternion.AngleAxis(Random.Range(0f, 359f), Vector3.up);
                // The clone is made at the origin, and setup and start_plane run while it is still
                // there. Position and rotation are applied at the end. The heading passed in is
                // the yaw of the same random rotation, cut to an int.
                GameObject ai_plane = Instantiate(GameObject.Find("ai_plane_orig"), new Vector3(0, 0, 0), Quaternion.AngleAxis(0, Vector3.up)) as GameObject;
                ai_plane.tag = "ai_plane_object";
                ai_plane.GetComponent<AIPlane>().ai_flight_number = Random.Range(10, 99).ToString();
                ai_plane.GetComponent<AIPlane>().plane_key = planekeys[Random.Range(0, planekeys.Count)];
                string[] airlines_possible = planes_library.aircrafts_library[ai_plane.GetComponent<AIPlane>().plane_key].AIRLINES;
                ai_plane.GetComponent<AIPlane>().ai_airline = airlines_possible[Random.Range(0, airlines_possible.Length)];
                ai_plane.GetComponent<AIPlane>().ai_callsign = common_vars.airline_radio_callsign[ai_plane.GetComponent<AIPlane>().ai_airline];                                
                ai_plane.GetComponent<AIPlane>().ai_atc_icao = start_atc_control_icao;
                ai_plane.GetComponent<AIPlane>().ai_atc_name = start_atc_control_name;
                ai_plane.GetComponent<AIPlane>().target_heading = (int)rot.eulerAngles.y;
                ai_plane.GetComponent<AIPlane>().setup();
                ai_plane.GetComponent<AIPlane>().start_plane();
                ai_plane.transform.position = pos;
                ai_plane.transform.rotation = rot;
            }
        }
        yield return new WaitForFixedUpdate();
    }   
    
    /// <summary>
    /// This method and the five message methods after it share one pattern. Each does nothing while
    /// a message is already showing. Otherwise it posts a random line from its pool and starts the
    /// four-second timeout that clears the message.
    /// </summary>
    void message_turbulence(){
        if(common_vars.message_passenger != string.Empty){
            return;
        }        
        common_vars.message_passenger = passenger_message_turbulence[Random.Range(0, passenger_message_turbulence.Count)];
        
        StartCoroutine(message_timeout());
    }
    
    void message_toilets(){
        if(common_vars.message_passenger != string.Empty){
            return;
        }
        common_vars.message_passenger = passenger_message_toilets[Random.Range(0, passenger_message_toilets.Count)];
        
        StartCoroutine(message_timeout());
    }
    
    void message_overdue_requests(){
        if(common_vars.message_passenger != string.Empty){
            return;
        }
        common_vars.message_passenger = passenger_message_request[Random.Range(0, passenger_message_request.Count)];
        
        StartCoroutine(message_timeout());
    }
    
    void message_seatbelts_still_on(){
        if(common_vars.message_passenger != string.Empty){
            return;
        }
        common_vars.message_passenger = passenger_message_seatbelts_sign[Random.Range(0, passenger_message_seatbelts_sign.Count)];
        
        StartCoroutine(message_timeout());
    }    
    
    void message_hungry(){
        if(common_vars.message_passenger != string.Empty){
            return;
        }
        common_vars.message_passenger = passenger_message_hunger[Random.Range(0, passenger_message_hunger.Count)];
        
        StartCoroutine(message_timeout());
    }    
    
    void message_thirsty(){
        if(common_vars.message_passenger != string.Empty){
            return;
        }
        common_vars.message_passenger = passenger_message_thirst[Random.Range(0, passenger_message_thirst.Count)];
        
        StartCoroutine(message_timeout());
    }
}
