/*
 * Draws the aircraft picker pages, the terrain and scenery settings pages and the graphics
 * settings hub with Unity's immediate-mode GUI. Each method paints a full-screen background
 * texture and then places invisible, label-less buttons over the artwork. Clicks write shared
 * fields such as user_aircraft_key_selection, selected_ao, the user_ setting strings and
 * menu_page, and menu_page decides which page is drawn next. Every rectangle is a fraction of
 * Screen.width and Screen.height, so the layout scales with the resolution. Checkmark positions
 * are written in a 960x600 reference layout and scaled when drawn.
 */
using UnityEngine;


public partial class main_menu : MonoBehaviour {

    /// <summary>
    /// Draws the first aircraft grid of three rows of three and handles picking, confirming and
    /// paging. Picking takes two steps: a tile click sets the key, manufacturer and model strings,
    /// and then a library search turns that pair into selected_ao. The checkmark, the Next button
    /// and the price appear only while selected_ao is non-null.
    /// </summary>
    void draw_select_aircraft_menu_page1()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), select_aircraft_screen_page1);
        bool clicked = false;
        // The off-screen default stays in place when the current key belongs to page 2 or is
        // empty.
        Vector2 checkmark_pos = new Vector2(-100, -100);

        if (user_aircraft_key_selection == "Boeing777")
        {
            // The columns sit at reference x 80, 368 and 648, and the rows at y 105, 235 and 355,
            // in the 960x600 layout used by the draw below.
            checkmark_pos = new Vector2(80, 105);
        }
        else if (user_aircraft_key_selection == "Boeing747")
        {
            checkmark_pos = new Vector2(368, 105);
        }
        else if (user_aircraft_key_selection == "Boeing737")
        {
            checkmark_pos = new Vector2(648, 105);
        }
        else if (user_aircraft_key_selection == "Airbus321")
        {
            checkmark_pos = new Vector2(80, 235);
        }
        else if (user_aircraft_key_selection == "Airbus340")
        {
            checkmark_pos = new Vector2(368, 235);
        }
        else if (user_aircraft_key_selection == "MD82")
        {
            checkmark_pos = new Vector2(648, 235);
        }
        else if (user_aircraft_key_selection == "Saab340")
        {
            checkmark_pos = new Vector2(80, 355);
        }
        else if (user_aircraft_key_selection == "Fokker28")
        {
            checkmark_pos = new Vector2(368, 355);
        }
        else if (user_aircraft_key_selection == "Fokker50")
        {
            checkmark_pos = new Vector2(648, 355);
        }

        // The tile rectangles are screen fractions: 0.090625 of a 1920-pixel width is 174 pixels.
        // GUI.Button returns true only for the event that completes a click, so at most one tile
        // reacts to a given click.
        if (GUI.Button(new Rect(Screen.width * 0.090625f, Screen.height * 0.18833333f, Screen.width * 0.092708334f, Screen.height * 0.14833333f), ""))
        {
            user_aircraft_key_selection = "Boeing777";
            user_aircraft_manufacturer = "Boeing";
            user_aircraft_model = "777";
            clicked = true;
        }
        if (GUI.Button(new Rect(Screen.width * 0.3875f, Screen.height * 0.18833333f, Screen.width * 0.092708334f, Screen.height * 0.14833333f), ""))
        {
            user_aircraft_key_selection = "Boeing747";
            user_aircraft_manufacturer = "Boeing";
            user_aircraft_model = "747";
            clicked = true;
        }
        if (GUI.Button(new Rect(Screen.width * 0.6791667f, Screen.height * 0.18833333f, Screen.width * 0.092708334f, Screen.height * 0.14833333f), ""))
        {
            user_aircraft_key_selection = "Boeing737";
            user_aircraft_manufacturer = "Boeing";
            user_aircraft_model = "737";
            clicked = true;
        }
        if (GUI.Button(new Rect(Screen.width * 0.090625f, Screen.height * 0.405f, Screen.width * 0.092708334f, Screen.height * 0.14833333f), ""))
        {
            user_aircraft_key_selection = "Airbus321";
            user_aircraft_manufacturer = "Airbus";
            user_aircraft_model = "321";
            clicked = true;
        }
        if (GUI.Button(new Rect(Screen.width * 0.3875f, Screen.height * 0.405f, Screen.width * 0.092708334f, Screen.height * 0.14833333f), ""))
        {
            user_aircraft_key_selection = "Airbus340";
            user_aircraft_manufacturer = "Airbus";
            user_aircraft_model = "340";
            clicked = true;
        }
        if (GUI.Button(new Rect(Screen.width * 0.6791667f, Screen.height * 0.405f, Screen.width * 0.092708334f, Screen.height * 0.14833333f), ""))
        {
            user_aircraft_key_selection = "MD82";
            user_aircraft_manufacturer = "MD";
            user_aircraft_model = "82";
            clicked = true;
        }
        if (GUI.Button(new Rect(Screen.width * 0.090625f, Screen.height * 0.605f, Screen.width * 0.092708334f, Screen.height * 0.14833333f), ""))
        {
            user_aircraft_key_selection = "Saab340";
            user_aircraft_manufacturer = "Saab";
            user_aircraft_model = "340";
            clicked = true;
        }
        if (GUI.Button(new Rect(Screen.width * 0.3875f, Screen.height * 0.605f, Screen.width * 0.092708334f, Screen.height * 0.14833333f), ""))
        {
            user_aircraft_key_selection = "Fokker28";
            user_aircraft_manufacturer = "Fokker";
            user_aircraft_model = "28";
            clicked = true;
        }
        if (GUI.Button(new Rect(Screen.width * 0.6791667f, Screen.height * 0.605f, Screen.width * 0.092708334f, Screen.height * 0.14833333f), ""))
        {
            user_aircraft_key_selection = "Fokker50";
            user_aircraft_manufacturer = "Fokker";
            user_aircraft_model = "50";
            clicked = true;
        }

        if (clicked)
        {
            clicked = false;
            // selected_ao is cleared before the search, so a manufacturer/model pair with no
            // library entry leaves nothing selected and hides the checkmark and Next. The loop
            // does not stop at a match, so when several entries share both strings, the last one
            // enumerated is kept.
            selected_ao = null;
            foreach (string key in planes_library.aircrafts_library.Keys)
            {
                if (planes_library.aircrafts_library[key].MANUFACTURER == user_aircraft_manufacturer
                    && planes_library.aircrafts_library[key].MODEL == user_aircraft_model)
                {
                    selected_ao = planes_library.aircrafts_library[key];
                }
            }
        }

        if (selected_ao != null)
        {
            // Dividing the reference coordinates by 960 and 600 turns them into screen fractions.
            // On a 1920x1200 screen, x 368 becomes 368/960*1920 = 736 pixels and y 105 becomes
            // 210.
            GUI.DrawTexture(new Rect(Screen.width * (checkmark_pos[0] / 960), Screen.height * (checkmark_pos[1] / 600), Screen.width * 0.104166664f, Screen.height * 0.16666667f), selected_icon);
        }
        if (GUI.Button(new Rect(Screen.width * 0.09375f, Screen.height * 0.79f, Screen.width * 0.13854167f, Screen.height * 0.145f), ""))
        {
            // Cancel goes to whichever page the caller stored in
            // SELECT_AIRCRAFT_RETURN_MENU_CANCEL, so the same picker serves several entry points.
            menu_page = SELECT_AIRCRAFT_RETURN_MENU_CANCEL;
        }
        if (GUI.Button(new Rect(Screen.width * 0.7291667f, Screen.height * 0.0f, Screen.width * 0.27083334f, Screen.height * 0.15833333f), ""))
        {
            menu_page = MENU_SELECT_AIRCRAFT_PAGE2;
            // Moving to page 2 clears the resolved plane, so nothing looks confirmed there until a
            // tile on that page is clicked.
            selected_ao = null;
        }

        if (selected_ao != null)
        {
            // Outside career mode any resolved plane may proceed. Inside career mode the price
            // must be strictly below the career's pengar, so a price of 500 against a pengar of
            // 500 hides Next.
            if ((!INSIDE_CAREER) || (selected_ao.career_price < common_vars.current_career.pengar))
            {
                GUI.DrawTexture(new Rect(Screen.width * 0.7916667f, Screen.height * 0.7916667f, Screen.width * 0.13125f, Screen.height * 0.093333334f), next);
                if (GUI.Button(new Rect(Screen.width * 0.7708333f, Screen.height * 0.79f, Screen.width * 0.13854167f, Screen.height * 0.145f), ""))
                {
                    aircrafts_airlines_dirty = true;
                    // The choice is committed to user_aircraft_key and career_aircraft_bill only
                    // on confirm, and aircrafts_airlines_dirty is raised before the page switches
                    // to airline selection.
                    user_aircraft_key = selected_ao.MY_KEY;
                    career_aircraft_bill = selected_ao.career_price;
                    menu_page = MENU_SELECT_AIRLINE;
                }
            }
        }

        if ((INSIDE_CAREER) && (selected_ao != null))
        {
            // This uses the same strict comparison as the Next gate. An affordable plane shows the
            // normal coin and an unaffordable one the red coin; the price text arrives
            // preformatted in career_price_str.
            if (selected_ao.career_price < common_vars.current_career.pengar)
            {
                GUI.DrawTexture(new Rect(Screen.width * 0.45625f, Screen.height * 0.8183333f, Screen.width * 0.033333335f, Screen.height * 0.053333335f), coin_icon);
            }
            else {
                GUI.DrawTexture(new Rect(Screen.width * 0.45625f, Screen.height * 0.8183333f, Screen.width * 0.033333335f, Screen.height * 0.053333335f), coin_red_icon);
            }
            GUI.Label(new Rect(Screen.width * 0.49791667f, Screen.height * 0.82666665f, Screen.width * 0.43645832f, Screen.height * 0.093333334f), selected_ao.career_price_str);
        }

    }

    /// <summary>
    /// Follows the same flow as page 1 for a second grid of six planes in two rows. Its top-left
    /// button returns to page 1 instead of paging forward.
    /// </summary>
    void draw_select_aircraft_menu_page2()
    {

        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), select_aircraft_screen_page2);
        bool clicked = false;
        // Keys from page 1 are not listed below, so they leave the checkmark at its off-screen
        // default.
        Vector2 checkmark_pos = new Vector2(-100, -100);

        if (user_aircraft_key_selection == "MD11")
        {
            checkmark_pos = new Vector2(80, 105);
        }
        else if (user_aircraft_key_selection == "ATR72")
        {
            checkmark_pos = new Vector2(368, 105);
        }
        else if (user_aircraft_key_selection == "Concorde")
        {
            checkmark_pos = new Vector2(648, 105);
        }
        else if (user_aircraft_key_selection == "Boeing787")
        {
            checkmark_pos = new Vector2(80, 235);
        }
        else if (user_aircraft_key_selection == "Airbus380")
        {
            checkmark_pos = new Vector2(368, 235);
        }
        else if (user_aircraft_key_selection == "Boeing767")
        {
            checkmark_pos = new Vector2(648, 235);
        }

        if (GUI.Button(new Rect(Screen.width * 0.090625f, Screen.height * 0.18833333f, Screen.width * 0.092708334f, Screen.height * 0.14833333f), ""))
        {
            user_aircraft_key_selection = "MD11";
            user_aircraft_manufacturer = "MD";
            user_aircraft_model = "11";
            clicked = true;
        }
        if (GUI.Button(new Rect(Screen.width * 0.3875f, Screen.height * 0.18833333f, Screen.width * 0.092708334f, Screen.height * 0.14833333f), ""))
        {
            user_aircraft_key_selection = "ATR72";
            user_aircraft_manufacturer = "ATR";
            user_aircraft_model = "72";
            clicked = true;
        }
        if (GUI.Button(new Rect(Screen.width * 0.6791667f, Screen.height * 0.18833333f, Screen.width * 0.092708334f, Screen.height * 0.14833333f), ""))
        {
            user_aircraft_key_selection = "Concorde";
            user_aircraft_manufacturer = "Concorde";
            // For this entry the manufacturer and the model are the same string, so the library
            // entry must carry that string in both fields for the search to match it.
            user_aircraft_model = "Concorde";
            clicked = true;
        }
        if (GUI.Button(new Rect(Screen.width * 0.090625f, Screen.height * 0.405f, Screen.width * 0.092708334f, Screen.height * 0.14833333f), ""))
        {
            user_aircraft_key_selection = "Boeing787";
            user_aircraft_manufacturer = "Boeing";
            user_aircraft_model = "787";
            clicked = true;
        }
        if (GUI.Button(new Rect(Screen.width * 0.3875f, Screen.height * 0.405f, Screen.width * 0.092708334f, Screen.height * 0.14833333f), ""))
        {
            user_aircraft_key_selection = "Airbus380";
            user_aircraft_manufacturer = "Airbus";
            user_aircraft_model = "380";
            clicked = true;
        }
        if (GUI.Button(new Rect(Screen.width * 0.6791667f, Screen.height * 0.405f, Screen.width * 0.092708334f, Screen.height * 0.14833333f), ""))
        {
            user_aircraft_key_selection = "Boeing767";
            user_aircraft_manufacturer = "Boeing";
            user_aircraft_model = "767";
            clicked = true;
        }

        if (clicked)
        {
            clicked = false;
            // As on page 1, a pair with no library entry leaves selected_ao null, and the last
            // matching entry enumerated wins.
            selected_ao = null;
            foreach (string key in planes_library.aircrafts_library.Keys)
            {
                if (planes_library.aircrafts_library[key].MANUFACTURER == user_aircraft_manufacturer
                    && planes_library.aircrafts_library[key].MODEL == user_aircraft_model)
                {
                    selected_ao = planes_library.aircrafts_library[key];
                }
            }
        }
        if (selected_ao != null)
        {
            GUI.DrawTexture(new Rect(Screen.width * (checkmark_pos[0] / 960), Screen.height * (checkmark_pos[1] / 600), Screen.width * 0.104166664f, Screen.height * 0.16666667f), selected_icon);
        }
        if (GUI.Button(new Rect(Screen.width * 0.0f, Screen.height * 0.0f, Screen.width * 0.16666667f, Screen.height * 0.18333334f), ""))
        {
            menu_page = MENU_SELECT_AIRCRAFT_PAGE1;
            // Clearing the selection keeps a plane picked here from appearing confirmed after
            // returning to page 1.
            selected_ao = null;
        }
        if (GUI.Button(new Rect(Screen.width * 0.09375f, Screen.height * 0.79f, Screen.width * 0.13854167f, Screen.height * 0.145f), ""))
        {
            menu_page = SELECT_AIRCRAFT_RETURN_MENU_CANCEL;
        }

        if (selected_ao != null)
        {
            if ((!INSIDE_CAREER) || (selected_ao.career_price < common_vars.current_career.pengar))
            {
                GUI.DrawTexture(new Rect(Screen.width * 0.7916667f, Screen.height * 0.7916667f, Screen.width * 0.13125f, Screen.height * 0.093333334f), next);
                if (GUI.Button(new Rect(Screen.width * 0.7708333f, Screen.height * 0.79f, Screen.width * 0.13854167f, Screen.height * 0.145f), ""))
                {
                    aircrafts_airlines_dirty = true;
                    // This is the same commit as on page 1. None of these assignments reads
                    // another, so their order does not matter.
                    career_aircraft_bill = selected_ao.career_price;
                    user_aircraft_key = selected_ao.MY_KEY;
                    menu_page = MENU_SELECT_AIRLINE;
                }
            }
        }



        if ((INSIDE_CAREER) && (selected_ao != null))
        {
            if (selected_ao.career_price < common_vars.current_career.pengar)
            {
                GUI.DrawTexture(new Rect(Screen.width * 0.45625f, Screen.height * 0.8183333f, Screen.width * 0.033333335f, Screen.height * 0.053333335f), coin_icon);
            }
            else {
                GUI.DrawTexture(new Rect(Screen.width * 0.45625f, Screen.height * 0.8183333f, Screen.width * 0.033333335f, Screen.height * 0.053333335f), coin_red_icon);
            }
            GUI.Label(new Rect(Screen.width * 0.49791667f, Screen.height * 0.82666665f, Screen.width * 0.43645832f, Screen.height * 0.093333334f), selected_ao.career_price_str);
        }
    }

    //METHODS FOR SETTING MENUS
    void draw_terrain_settings_menu()
    {
        // Only the exact string "Painted" gets the painted artwork. Any other value, including an
        // unexpected one, shows the satellite layout.
        if (user_terrain_shader == "Painted")
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), terrain_settings_screen);
        }
        else {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), terrain_settings_sat_screen);
        }
        // An unrecognised shader string leaves the checkmark at (-100,-100). Unlike on the
        // aircraft pages this draw has no condition, so the mark is simply placed off-screen.
        Vector2 checkmark_pos = new Vector2(-100, -100);
        if (user_terrain_shader == "Satellite")
        {
            checkmark_pos = new Vector2(645, 54);
        }
        else if (user_terrain_shader == "Painted")
        {
            checkmark_pos = new Vector2(218, 52);
        }
        GUI.DrawTexture(new Rect(Screen.width * (checkmark_pos[0] / 960), Screen.height * (checkmark_pos[1] / 600), Screen.width * 0.1125f, Screen.height * 0.193333333f), selected_icon);



        // The top 38% of the screen is split into two halves, and each half is an invisible button
        // that sets the shader. The background and the resolution box follow on the next GUI pass.
        if (GUI.Button(new Rect(0, 0, Screen.width / 2f, Screen.height * 0.38333333f), ""))
        {
            user_terrain_shader = "Painted";
        }
        if (GUI.Button(new Rect(Screen.width / 2f, 0, Screen.width / 2f, Screen.height * 0.38333333f), ""))
        {
            user_terrain_shader = "Satellite";
        }

        if (user_terrain_shader != "Painted")//raster terrain parameters
        {
            // The combo boxes are created lazily and kept in fields, so their starting text is the
            // saved setting at the moment of creation. Later changes to the user_ strings do not
            // update a box that already exists. The resolution box is built only once a
            // non-Painted shader has been shown.
            if (comboBox_terrain_texture_resolution == null)
            {
                comboBoxList_terrain_texture_resolution = new GUIContent[] {
                new GUIContent("128"),
                new GUIContent("256"),
                new GUIContent("512"),
                new GUIContent("1024"),
                new GUIContent("2048")
                };
                comboBox_terrain_texture_resolution = new ComboBox(new Rect(Screen.width * 0.11666667f, Screen.height * 0.645f, Screen.width * 0.346875f, Screen.height * 0.05f), new GUIContent(user_satellite_texture_resolution), comboBoxList_terrain_texture_resolution, main_menu_skin_visible.button, "box", listStyle);
            }
            else {
                if (comboBox_terrain_texture_resolution != null)
                    comboBox_terrain_texture_resolution.Show();
            }
        }
        // The saved value is read back by SelectedItemIndex into this array, so reordering its
        // entries changes which string gets stored.
        if (comboBox_texture_detail == null)
        {
            comboBoxList_texture_detail = new GUIContent[] {
                new GUIContent("Low"),
                new GUIContent("Medium"),
                new GUIContent("High")
                };
            comboBox_texture_detail = new ComboBox(new Rect(Screen.width * 0.115625f, Screen.height * 0.48f, Screen.width * 0.346875f, Screen.height * 0.05f), new GUIContent(user_terrain_texture_quality), comboBoxList_texture_detail, main_menu_skin_visible.button, "box", listStyle);
            comboBox_texture_detail.Show();
        }
        else {
            if (comboBox_texture_detail != null)
                comboBox_texture_detail.Show();
        }
        if (comboBox_filtering_quality == null)
        {
            comboBoxList_filtering_quality = new GUIContent[] {
                new GUIContent("Lowest"),
                new GUIContent("Low"),
                new GUIContent("Medium"),
                new GUIContent("High"),
                new GUIContent("Very High"),
                new GUIContent("Maximum"),
                };
            comboBox_filtering_quality = new ComboBox(new Rect(Screen.width * 0.5520833f, Screen.height * 0.48f, Screen.width * 0.346875f, Screen.height * 0.05f), new GUIContent(user_terrain_filtering_quality), comboBoxList_filtering_quality, main_menu_skin_visible.button, "box", listStyle);
            comboBox_filtering_quality.Show();
        }
        else {
            if (comboBox_filtering_quality != null)
                comboBox_filtering_quality.Show();
        }


        if (comboBox_geo_detail == null)
        {
            comboBoxList_geo_detail = new GUIContent[] {
                new GUIContent("Lowest"),
                new GUIContent("Low"),
                new GUIContent("Medium"),
                new GUIContent("High"),
                new GUIContent("Very High"),
                new GUIContent("Maximum"),
                };
            comboBox_geo_detail = new ComboBox(new Rect(Screen.width * 0.5520833f, Screen.height * 0.645f, Screen.width * 0.346875f, Screen.height * 0.05f), new GUIContent(user_terrain_geometry_detail), comboBoxList_geo_detail, main_menu_skin_visible.button, "box", listStyle);
        }
        else {
            if (comboBox_geo_detail != null)
                comboBox_geo_detail.Show();
        }
        // The back button commits the settings. Each box's SelectedItemIndex indexes its own
        // GUIContent array; index 3 in the resolution list gives "1024". The resolution is copied
        // only if its list was ever built. The other three boxes are always created earlier in
        // this same call, so they exist by this point.
        if (GUI.Button(new Rect(0, Screen.height * 0.73333335f, Screen.width * 0.33333334f, Screen.height * 0.26666668f), ""))
        {
            if (comboBoxList_terrain_texture_resolution != null)
                user_satellite_texture_resolution = comboBoxList_terrain_texture_resolution[comboBox_terrain_texture_resolution.SelectedItemIndex].text;
            user_terrain_geometry_detail = comboBoxList_geo_detail[comboBox_geo_detail.SelectedItemIndex].text;
            user_terrain_texture_quality = comboBoxList_texture_detail[comboBox_texture_detail.SelectedItemIndex].text;
            user_terrain_filtering_quality = comboBoxList_filtering_quality[comboBox_filtering_quality.SelectedItemIndex].text;
            menu_page = MENU_SETTINGS_MENU;
        }
    }
    /// <summary>
    /// Draws the autogen city-object density choice as four adjacent column buttons plus a back
    /// button. A click stores its string at once, with no separate confirm step.
    /// </summary>
    void draw_scenery_settings_menu()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), scenery_settings_screen);
        Vector2 checkmark_pos = new Vector2(-100, -100);
        if (user_scenery_autogen_city_objects == "None")
        {
            // The reference x positions 178, 340, 504 and 672 place the mark over the four
            // columns, all on reference row y 201.
            checkmark_pos = new Vector2(178, 201);
        }
        else if (user_scenery_autogen_city_objects == "Sparse")
        {
            checkmark_pos = new Vector2(340, 201);
        }
        else if (user_scenery_autogen_city_objects == "Dense")
        {
            checkmark_pos = new Vector2(504, 201);
        }
        else if (user_scenery_autogen_city_objects == "Maximum")
        {
            checkmark_pos = new Vector2(672, 201);
        }
        GUI.DrawTexture(new Rect(Screen.width * (checkmark_pos[0] / 960), Screen.height * (checkmark_pos[1] / 600), Screen.width * 0.104166664f, Screen.height * 0.18333334f), selected_icon);

        // The column widths of 0.3125, 0.1667, 0.1875 and 0.2708 of the screen width run
        // contiguously from 0 to 0.9375. For example, Dense starts at 0.47916666, which is 0.3125
        // + 0.16666667.
        if (GUI.Button(new Rect(0, 0, Screen.width * 0.3125f, Screen.height * 0.5833333f), ""))
        {
            user_scenery_autogen_city_objects = "None";
        }
        if (GUI.Button(new Rect(Screen.width * 0.3125f, 0, Screen.width * 0.16666667f, Screen.height * 0.5833333f), ""))
        {
            user_scenery_autogen_city_objects = "Sparse";
        }
        if (GUI.Button(new Rect(Screen.width * 0.47916666f, 0, Screen.width * 0.1875f, Screen.height * 0.5833333f), ""))
        {
            user_scenery_autogen_city_objects = "Dense";
        }
        if (GUI.Button(new Rect(Screen.width * 0.6666667f, 0, Screen.width * 0.27083334f, Screen.height * 0.5833333f), ""))
        {
            user_scenery_autogen_city_objects = "Maximum";
        }
        if (GUI.Button(new Rect(0, Screen.height * 0.73333335f, Screen.width * 0.33333334f, Screen.height * 0.26666668f), ""))
        {
            // Returns without writing PlayerPrefs. The values are persisted when
            // set_global_options runs at flight start.
            menu_page = MENU_SETTINGS_MENU;
        }

    }
    /// <summary>
    /// Hub page with six stacked buttons in one column, each setting menu_page to a settings
    /// sub-page, and a bottom-left button that returns to MENU_MAIN.
    /// </summary>
    void draw_graphics_menu()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), graphics_settings_screen);

        if (GUI.Button(new Rect(Screen.width * 0.3125f, Screen.height * 0.15833333f, Screen.width * 0.359375f, Screen.height * 0.083333336f), ""))
        {
            menu_page = MENU_SCENERY_MENU;
        }

        if (GUI.Button(new Rect(Screen.width * 0.3125f, Screen.height * 0.25666666f, Screen.width * 0.359375f, Screen.height * 0.083333336f), ""))
        {
            menu_page = MENU_TERRAIN_MENU;
        }
        if (GUI.Button(new Rect(Screen.width * 0.3125f, Screen.height * 0.35f, Screen.width * 0.359375f, Screen.height * 0.1f), ""))
        {
            menu_page = MENU_HUD_MENU;
        }
        if (GUI.Button(new Rect(Screen.width * 0.3125f, Screen.height * 0.45f, Screen.width * 0.359375f, Screen.height * 0.1f), ""))
        {
            menu_page = MENU_FX_MENU;
        }
        if (GUI.Button(new Rect(Screen.width * 0.3125f, Screen.height * 0.55f, Screen.width * 0.359375f, Screen.height * 0.1f), ""))
        {
            menu_page = MENU_AUDIO_MENU;
        }
        if (GUI.Button(new Rect(Screen.width * 0.3125f, Screen.height * 0.65f, Screen.width * 0.359375f, Screen.height * 0.1f), ""))
        {
            menu_page = MENU_GAMEPLAY_MENU;
        }
        if (GUI.Button(new Rect(Screen.width * 0.0f, Screen.height * 0.78333336f, Screen.width * 0.3125f, Screen.height * 0.18333334f), ""))
        {
            menu_page = MENU_MAIN;
        }

    }
}
