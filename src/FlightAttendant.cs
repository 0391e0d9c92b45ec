/*
 * Builds one randomly skilled flight attendant for the plane interior. init loads a face texture
 * by index, rolls a language and at most one of the fast or heart skills, loads the matching icons
 * from Resources, and places the button and its icons on a two-row grid. The skill rolls must run
 * before set_skill_icon and set_flag_icon, because those read skill_fast, skill_heart and
 * skill_language.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlightAttendant
{
    public FlightAttendant()
    {
    }

    public string skill_language { get; set; }
    public bool skill_fast { get; set; }
    public bool skill_heart { get; set; }
    public bool busy { get; set; }

    public Vector2 busy_position { get; set; }
    public Vector2 button_position { get; set; }
    public Vector2 face_position { get; set; }
    public Vector2 flag_position { get; set; }
    public Vector2 skill_position { get; set; }


    public Texture2D face_icon { get; set; }
    public Texture2D flag_icon { get; set; }
    public Texture2D skill_icon { get; set; }

    public void init(int index)
    {
        set_face_icon(index);
        set_language_skills();
        set_fast_skill();
        // Heart is rolled only when fast failed, so an attendant holds at most one skill. Overall
        // that is 25% fast, 0.75 × 0.25 = 18.75% heart and 56.25% neither.
        if (!skill_fast)
        {
            set_heart_skill();
        }

        set_skill_icon();
        set_flag_icon();

        //set postions
        float start_point_x = 760f;
        float button_pos_x = 350f;
        float button_pos_y = 530f;

        // Indexes 0 to 4 fill the first row leftward from x = 760 in 64-unit steps, and later
        // indexes restart the row 48 units lower in y. For index 7, x = 760 - 2 × 64 = 632 and y =
        // 530 - 48 = 482.
        if (index < 5)
        {
            button_pos_x = start_point_x - ((index) * 64f);
        }
        else
        {
            button_pos_x = start_point_x - ((index - 5) * 64f);
            button_pos_y -= 48f;
        }

        button_position = new Vector2(button_pos_x, button_pos_y);
        // The icon offsets are relative to the button: the face sits 5 units below it, and the
        // flag and skill icons sit in a column 30 units to the right.
        face_position = new Vector2(button_pos_x, button_pos_y + 5);
        flag_position = new Vector2(button_pos_x + 30, button_pos_y + 2);
        skill_position = new Vector2(button_pos_x + 30, button_pos_y + 20);
    }

    private void set_face_icon(int index)
    {
        // Index 3 loads "planes/interior/fa_3". The as-cast leaves null if no Texture2D is found.
        face_icon = Resources.Load("planes/interior/fa_"+index.ToString(), typeof(Texture2D)) as Texture2D;
    }

    private void set_skill_icon()
    {
        if (skill_fast)
        {
            skill_icon = Resources.Load("planes/interior/clock", typeof(Texture2D)) as Texture2D;
        }
        else if (skill_heart)
        {
            skill_icon = Resources.Load("planes/interior/heart", typeof(Texture2D)) as Texture2D;
        }
        else
        {
            // A null icon marks an attendant with neither skill.
            skill_icon = null;
        }
    }

    private void set_flag_icon()
    {
        // The language code is the texture name, so every code that set_language_skills can pick
        // needs a texture of that name.
        flag_icon = Resources.Load("planes/interior/" + skill_language, typeof(Texture2D)) as Texture2D;
    }

    private void set_fast_skill()
    {
        // 25% switch for fast skill 
        int value = Random.Range(0, 100);
        // Random.Range with ints excludes the maximum, so value runs from 0 to 99 and 25 of those
        // 100 values pass.
        skill_fast = value < 25;
    }
    private void set_heart_skill()
    {
        // 25% switch for heart skill 
        int value = Random.Range(0, 100);
        skill_heart = value < 25;
    }

    private void set_language_skills()
    {
        // The value runs from 0 to 19. Each of the eight listed codes gets 1 in 20, and the other
        // 12 values (60%) fall through to "gb".
        int random_language = Random.Range(0, 20);
        List<string> flag_icons = new List<string>();

        flag_icons.Add("se");
        flag_icons.Add("ae");
        flag_icons.Add("cn");
        flag_icons.Add("de");
        flag_icons.Add("es");
        flag_icons.Add("fr");
        flag_icons.Add("it");
        flag_icons.Add("jp");
        
        if (random_language < flag_icons.Count)
        {
            skill_language = flag_icons[random_language];
        }
        else
        {
            // english is most likely to be the skill
            skill_language = "gb";
        }
    }
}
