/*
 * Holds a request's type, id, screen position and whether it has been shown.
 */
using UnityEngine;

using SimpleSQL;

public class RequestObject {
  public string req_type { get; set; }
  public string req_id { get; set; }
  public bool shown { get; set; }
  public Vector2 position { get; set; }
} // end of class
