/*
 * Holds one passenger request in the cabin: its type and flag icons, its reward, and a progress
 * sign. Setting done_percent reloads the sign texture from request_state and the progress rounded
 * down to a quarter step. countdown runs as a coroutine: after 20 seconds it frees the assigned
 * attendant in the shared common_vars.flight_attendants dictionary and flags the request for
 * removal.
 */
using UnityEngine;
using System.Collections;

public class PassangerRequest
{
    public PassangerRequest()
    {
    }

    private bool _req_in_progress = false;

    public string req_type { get; set; }

    public bool req_in_progress
    {
        get
        {
            return _req_in_progress;
        }
        set
        {
            _req_in_progress = value;
        }
    }

    public string flight_attendant_key { get; set; }
    public int interior_index { get; set; }
    public int money_when_completed { get; set; }

    public string request_language { get; set; }
    public string request_type { get; set; }
    public Vector2 position { get; set; }
    public Vector2 flag_position { get; set; }
    public string request_state { get; set; }

    private float _done_percent = 0f;
    public float done_percent {
        get
        {
            return _done_percent;
        }
        set
        {
            _done_percent = value;
            // Progress maps to bands: 60 gives "50", any value at or above 100 gives "100", and
            // negative values give "0".
            string done_level = "0";
            
            if (_done_percent < 25f)
            {
                done_level = "0";
            }
            else if (_done_percent < 50f)
            {
                done_level = "25";
            }
            else if (_done_percent < 75f)
            {
                done_level = "50";
            }
            else if (_done_percent < 100f)
            {
                done_level = "75";
            }
            else 
            {
                done_level = "100";
            }

            // request_state must be set before done_percent, because it forms part of the path.
            // With state "bad" and progress 60, this loads "request_sign_bad_50".
            icon = Resources.Load("planes/interior/request_sign_" + request_state +"_"+ done_level, typeof(Texture2D)) as Texture2D;
        }
    }
    public Texture2D request_icon_type { get; set; }
    public Texture2D request_icon_flag { get; set; }
    public Texture2D icon;
    public bool delete_me = false;

    public void set_flag(string language)
    {
        request_language = language;
        request_icon_flag = Resources.Load("planes/interior/" + language, typeof(Texture2D)) as Texture2D;
    }
    public void set_type(string type)
    {
        // Only "food" and "drink" set a reward, and any other type leaves money_when_completed at
        // its previous value.
        if (type == "food")
        {
            money_when_completed = 800;
        }
        else if (type == "drink")
        {
            money_when_completed = 200;
        }

        request_icon_type = Resources.Load("planes/interior/"+type+"_icon", typeof(Texture2D)) as Texture2D;
    }

    public IEnumerator countdown()
    {
        yield return new WaitForSeconds(10f);

        // If no progress has been made after 10 seconds, the state turns "bad", and reassigning
        // the same value reloads the sign in that style.
        if (_done_percent == 0f)
        {
            request_state = "bad";
            done_percent = _done_percent;
        }

        yield return new WaitForSeconds(10f);

        if (! req_in_progress)
        {
            delete_me = true;
        }

        // The key must exist in the dictionary, or the indexer throws. The request is then flagged
        // for deletion whether or not it is in progress.
        if(flight_attendant_key != null && flight_attendant_key != string.Empty)
            common_vars.flight_attendants[flight_attendant_key].busy = false;
        delete_me = true;
    }
}
