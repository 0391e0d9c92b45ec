/*
 * Tracks one cabin section of the selected aircraft: passenger mood with its progress-bar icon,
 * toilets, passenger requests, camera pose and background textures. request_thread is a coroutine
 * that ticks once per second while common_vars.simulation_active is set. On each tick it advances
 * toilet cleaning and requests, frees attendants in common_vars.flight_attendants and adds career
 * money. Mood gains in that loop go to the interior the selected aircraft currently shows, not to
 * this object directly. Texture getters rebuild Resources paths on every read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using SimpleSQL;

public class AircraftInteriorObject {
  private float _mood_percent = 100;

  public string label { get; set; }
  public string aircraft_object { get; set; }
  public Texture2D mood_percent_icon;

  public List<List<Vector2> > valid_req_points  { get; set; }

  public int MAX_PASSANGER_REQUESTS { get; set; }
  /// <summary>
  /// Keyed by request id; request_thread removes an entry once it completes, or if it is flagged
  /// delete_me while in progress.
  /// </summary>
  public Dictionary<string, PassangerRequest> passanger_requests { get; set; }
  public List<ToiletObject> toilets;

  /// <summary>
  /// Loops forever and waits one second per pass, so every percentage step below is per second; it
  /// runs only when started as a Unity coroutine.
  /// </summary>
  public IEnumerator request_thread () {
    while ( true ) {
      if ( common_vars.simulation_active ) {
        foreach ( ToiletObject to in toilets ) {
          if ( to.being_cleaned ) {
            // A fast attendant removes 20 points per tick and others remove 10. Example: 45 with a
            // fast attendant goes to 25, then 5, then the setter clamps -15 to 0.
            if ( to.flight_attendant.skill_fast ) to.dirty_percent -= 20.0f;
            else                                  to.dirty_percent -= 10.0f;

            if ( to.dirty_percent <= 0 ) {
              // The reward scales with how dirty the toilet was at the start: 45 with a
              // heart-skilled attendant adds 13.5 mood, otherwise 4.5.
              if ( to.flight_attendant.skill_heart ) common_vars.SELECTED_AIRCRAFT_OBJECT.get_current_interior_object().mood_percent += to.start_dirty_value * 0.3f;
              else                                   common_vars.SELECTED_AIRCRAFT_OBJECT.get_current_interior_object().mood_percent += to.start_dirty_value * 0.1f;
              to.dirty_percent = 0.0f;
              common_vars.flight_attendants[to.flight_attendant_key].busy = false;
              to.being_cleaned = false;
            }
          }
        }

        // Keys are collected first because a Dictionary cannot be changed while it is being
        // enumerated.
        List<string> req_keys_to_remove_list = new List<string>();
        foreach ( KeyValuePair<string, PassangerRequest> req in passanger_requests ) {
          // A request that reaches 100 is paid and removed on the tick after the one that pushed
          // it there.
          if ( req.Value.done_percent >= 100 ) {
            if ( common_vars.ONGOING_CAREER_FLIGHT ) {
              common_vars.current_career.pengar += req.Value.money_when_completed;
              common_vars.play_cash_sound        = true;
            }
            if ( common_vars.flight_attendants[ req.Value.flight_attendant_key ].skill_heart ) common_vars.SELECTED_AIRCRAFT_OBJECT.get_current_interior_object().mood_percent += 5.0f;
            if ( !req_keys_to_remove_list.Contains ( req.Key ) ) req_keys_to_remove_list.Add ( req.Key );
          } else if ( req.Value.req_in_progress ) {
            // A fast attendant finishes in five ticks and others in ten.
            if ( common_vars.flight_attendants[ req.Value.flight_attendant_key ].skill_fast ) req.Value.done_percent += 20.0f;
            else                                                                              req.Value.done_percent += 10.0f;

            // A delete_me request is dropped only while it is in progress, and this tick's
            // increment has already been applied.
            if ( req.Value.delete_me )
              if ( !req_keys_to_remove_list.Contains ( req.Key ) ) req_keys_to_remove_list.Add ( req.Key );
          }
        }
        foreach ( string rem_key in req_keys_to_remove_list ) {
          // Frees the attendant before the entry is removed, because the attendant key is read
          // from the request.
          common_vars.flight_attendants[ passanger_requests[rem_key].flight_attendant_key ].busy = false;
          passanger_requests.Remove ( rem_key );
        }
      }
      yield return new WaitForSeconds(1.0f);
    }
  }

  public float mood_percent {
    get {
      return _mood_percent;
    } set {
      // Clamps the value to 0–100 and picks the icon in floored steps of ten: 57.3 loads
      // gui/progress_bar_50, and 100 or more loads progress_bar_100.
      _mood_percent      = value;
      string _mood_level = "0";
      if ( _mood_percent < 10 ) {
        if ( _mood_percent < 0 ) _mood_percent = 0;
        _mood_level        = "0";
      } else if ( _mood_percent < 20 ) {
        _mood_level        = "10";
      } else if ( _mood_percent < 30 ) {
        _mood_level        = "20";
      } else if ( _mood_percent < 40 ) {
        _mood_level        = "30";
      } else if ( _mood_percent < 50 ) {
        _mood_level        = "40";
      } else if ( _mood_percent < 60 ) {
        _mood_level        = "50";
      } else if ( _mood_percent < 70 ) {
        _mood_level        = "60";
      } else if ( _mood_percent < 80 ) {
        _mood_level        = "70";
      } else if ( _mood_percent < 90 ) {
        _mood_level        = "80";
      } else if ( _mood_percent < 100 ) {
        _mood_level        = "90";
      } else {
        _mood_percent      = 100;
        _mood_level        = "100";
      }
      mood_percent_icon    = Resources.Load("gui/progress_bar_"+_mood_level, typeof(Texture2D)) as Texture2D;
    }
  }

  public Vector3 interior_camera_position { get; set; }
  public Vector3 interior_camera_rotation { get; set; }

  /// <summary>
  /// Builds planes/&lt;key&gt;/interior/&lt;key&gt;_&lt;airline&gt;_&lt;label with
  /// underscores&gt;_&lt;suffix&gt;, so "Business Class" becomes Business_Class. An overcast Day
  /// uses _Overcast, Dusk uses _Dawn, and anything else takes common_vars.TIME_OF_DAY;
  /// Resources.Load gives null if nothing exists at the path.
  /// </summary>
  private Texture2D try_to_find_interior_texture ( string get_time_str, string airline ) {
    Texture2D return_it;
    if ( get_time_str == "Day" && common_vars.current_weather_sky == "overcast" ) {
      return_it = Resources.Load("planes/" + common_vars.SELECTED_AIRCRAFT_OBJECT.MY_KEY + "/interior/" + common_vars.SELECTED_AIRCRAFT_OBJECT.MY_KEY + "_" + airline + "_" + label.Replace (" ", "_") + "_Overcast", typeof(Texture2D)) as Texture2D;
    } else if ( get_time_str == "Dusk" ) {
      return_it = Resources.Load("planes/" + common_vars.SELECTED_AIRCRAFT_OBJECT.MY_KEY + "/interior/" + common_vars.SELECTED_AIRCRAFT_OBJECT.MY_KEY + "_" + airline + "_" + label.Replace (" ", "_") + "_Dawn", typeof(Texture2D)) as Texture2D;
    } else {
      return_it = Resources.Load("planes/" + common_vars.SELECTED_AIRCRAFT_OBJECT.MY_KEY + "/interior/" + common_vars.SELECTED_AIRCRAFT_OBJECT.MY_KEY + "_" + airline + "_" + label.Replace (" ", "_") + "_" + common_vars.TIME_OF_DAY, typeof(Texture2D)) as Texture2D;
    }
    return return_it;
  }

  public Texture2D interior_screen {
    get {
      // Tries the selected airline's texture first and falls back to the Standard set when it is
      // missing.
      Texture2D img = try_to_find_interior_texture ( common_vars.TIME_OF_DAY, common_vars.SELECTED_AIRCRAFT_OBJECT.SELECTED_AIRLINE );
      if ( img == null ) {
        img = try_to_find_interior_texture ( common_vars.TIME_OF_DAY, "Standard" );
      }
      return img;
    }
    set {}
  }
  public Texture2D interior_seats_screen {
    get {
      // The seats view has no airline or weather variants, only a night version.
      if ( common_vars.TIME_OF_DAY == "Night" )
        return Resources.Load("planes/" + common_vars.SELECTED_AIRCRAFT_OBJECT.MY_KEY + "/interior/" + common_vars.SELECTED_AIRCRAFT_OBJECT.MY_KEY + "_inside_night_" + label.Replace (" ", "_"), typeof(Texture2D)) as Texture2D;
      else
        return Resources.Load("planes/" + common_vars.SELECTED_AIRCRAFT_OBJECT.MY_KEY + "/interior/" + common_vars.SELECTED_AIRCRAFT_OBJECT.MY_KEY + "_inside_" + label.Replace (" ", "_"), typeof(Texture2D)) as Texture2D;
    }
    set {}
  }
}
