/*
 * Places city name labels by cloning the city_label object into a fixed pool of 200 slots. The
 * state is static so add_text_label needs no instance, but Start must run first to build the pool
 * and find the template.
 */
using UnityEngine;
using System.Runtime;

using SimpleSQL;

public class labels_controller : MonoBehaviour {
  private static int max_city_labels_on_screen = 200;
  private static GameObject city_label_base;
  private static GameObject[] city_label_game_objects;
  private static int city_labels_added_counter;

  void Start () {
    city_label_game_objects = new GameObject[max_city_labels_on_screen];
    city_label_base = GameObject.Find("city_label");
  }

  public void clear_all_labels () {
    for ( int i = 0; i < city_labels_added_counter; i++ )
      Destroy ( city_label_game_objects[i] );
    // Only the slots that were filled are destroyed; resetting the counter reopens the whole pool.
    city_labels_added_counter = 0;
  }

  public static void add_text_label ( string label, Vector3 city_position ) {
    // Labels beyond 200 are dropped until clear_all_labels runs.
    if ( city_labels_added_counter >= max_city_labels_on_screen ) { // if there are too many labels
      print ( "Too many!" );
      return;
    }

    // Each clone sits at the city position with the template's rotation, and its CityLabel is told
    // to draw.
    city_label_game_objects[city_labels_added_counter] = Instantiate ( city_label_base, city_position, city_label_base.transform.rotation ) as GameObject;
    city_label_game_objects[city_labels_added_counter].name = "city_label_" + label;
    city_label_game_objects[city_labels_added_counter].GetComponent<CityLabel>().city_position = city_position;
    city_label_game_objects[city_labels_added_counter].GetComponent<CityLabel>().city_label = label;
    city_label_game_objects[city_labels_added_counter].GetComponent<CityLabel>().draw_me = true;
    city_labels_added_counter++;
  }

  void Update () {
  }
}
