/*
 * Describes one aircraft model: flight and camera tuning, available airlines, career price and
 * cabin sections. CURRENT_INTERIOR_SCREEN_INDEX picks which INTERIORS_LIST entry the three getters
 * return.
 */
using System.Collections.Generic;
using UnityEngine;

using SimpleSQL;

public class AircraftObject {
  public string MANUFACTURER { get; set; }
  public string MODEL { get; set; }

  public string[] AIRLINES { get; set; }

  public string MY_KEY { get; set; }
  public string SELECTED_AIRLINE { get; set; }


  public float       CAMERA_DISTANCE { get; set; }
  public float       CAMERA_HEIGHT { get; set; }
  public float       ACCELERATION { get; set; }
  public float       GRAVITY_AT_SPEED { get; set; }
  public float       TORQUE_SPEED { get; set; }
  public float       MAX_SPEED { get; set; }
  public float       MIN_TAKEOFF_SPEED { get; set; }
  public int         MAX_FLIGHT_ATTENDANTS { get; set; }
  public List<AircraftInteriorObject> INTERIORS_LIST { get; set; }

  public int MAX_DISTANCE = 3000;
  /// <summary>
  /// Defaults to 0, the first interior; the getters index the list directly, so an out-of-range
  /// value throws.
  /// </summary>
  public int CURRENT_INTERIOR_SCREEN_INDEX;

  public Texture2D get_current_interior_screen () {
    return INTERIORS_LIST[CURRENT_INTERIOR_SCREEN_INDEX].interior_screen;
  }
  public Texture2D get_current_interior_seats_screen () {
    return INTERIORS_LIST[CURRENT_INTERIOR_SCREEN_INDEX].interior_seats_screen;
  }
  public AircraftInteriorObject get_current_interior_object () {
    return INTERIORS_LIST[CURRENT_INTERIOR_SCREEN_INDEX];
  }

  public bool  propeller_plane;
  public long  career_price;
  public int   seats;
  public string career_price_str = "0";
}
