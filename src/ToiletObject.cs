/*
 * Holds one cabin toilet's dirtiness, cleaning state, assigned attendant and position, and keeps
 * its sign icon in step with the dirt level.
 */
using UnityEngine;

using SimpleSQL;

public class ToiletObject {
  private bool _being_cleaned;
  private float _dirty_percent;
  public Texture2D icon;

  public bool do_quick { get; set; }
  /// <summary>
  /// The dirt level when cleaning starts; request_thread scales the mood reward from it.
  /// </summary>
  public float start_dirty_value { get; set; }
  public Vector2 position { get; set; }
  public string flight_attendant_key { get; set; }
  public FlightAttendant flight_attendant { get; set; }

  public bool being_cleaned {
    get {
      return _being_cleaned;
    } set {
      _being_cleaned = value;
    }
  }

  public float dirty_percent {
    get {
      return _dirty_percent;
    } set {
      // Clamps to 0–100, then picks the sign in floored quarters: 60 loads toilet_sign_50, and
      // only exactly 100 loads toilet_sign_100.
      _dirty_percent = value;
      _dirty_percent = Mathf.Min(100.0f, _dirty_percent);
      _dirty_percent = Mathf.Max(0.0f,   _dirty_percent);
      string dirty_level;
      if ( _dirty_percent < 25 ) {
        dirty_level = "0";
      } else if ( _dirty_percent < 50 ) {
        dirty_level = "25";
      } else if ( _dirty_percent < 75 ) {
        dirty_level = "50";
      } else if ( _dirty_percent < 100 ) {
        dirty_level = "75";
      } else {
        dirty_level = "100";
      }
      icon = Resources.Load("planes/interior/toilet_sign_"+dirty_level, typeof(Texture2D)) as Texture2D;
    }
  }
}
