// The flight's jobs (J9, J16..J19, J21, J23 of the jobs list), each as a user runs it from the start program
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class flight_tests
{
	static string[] run(string commands, string data = null) { return game_run.run(game_run.flight + commands, data); }

	// the number a box of the flight HUD shows: heading (432 546), altitude (835 282), speed (0 450)
	static int hud(string[] output, string box) { return int.Parse(output.Last(l => l.StartsWith("box " + box)).Split(' ').Last()); }

	static float[] where(string[] output, string name)
	{
		string line = output.Last(l => l.StartsWith(name + " position"));
		return line.Replace("(", "").Replace(")", "").Replace(",", "").Split(' ').Skip(2).Where(w => w != "euler" && w != "active").Select(float.Parse).ToArray();
	}

	[Fact]
	public void a_single_flight_starts_on_the_departure_runway()
	{
		string data = game_run.new_data_folder();
		string[] output = run("where plane_master_null; screen", data);
		string prefs = File.ReadAllText(Path.Combine(data, "player_prefs.json"));
		Assert.Contains("\"DEPARTURE_ICAO\":\"ESSA\"", prefs);
		Assert.Contains("\"DEPARTURE_RUNWAY\":\"01L\"", prefs);
		Assert.Contains("\"DESTINATION_ICAO\":\"ESGG\"", prefs);
		// on the runway 01L at its height, turned toward 19R, and cleared by the tower
		Assert.Equal(new[] { 2.7f, 32.8f, 2.4f, 0.4f, 9f, 0f }, where(output, "plane_master_null"));
		Assert.Contains(output, l => l.EndsWith("Scandinavian 23 Cleared for takeoff runway 01L"));
		Assert.Equal("label 624 558 173 42 244 MI", output.Single(l => l.EndsWith(" MI")));
	}

	[Fact]
	public void the_world_loads_around_the_departure_behind_the_loading_overlay()
	{
		string[] output = game_run.run(game_run.boot + game_run.route + "tap 480 300; frames 3; screen; frames 300; screen; where city_label_Stockholm; where runway_go_ESSA_19R");
		Assert.Contains("texture 0 0 960 600 loading_texture", output);
		Assert.Contains(output, l => l.StartsWith("label 0 580 960 20 Reading terrain data"));
		Assert.Equal("box 330 300 300 20 Waiting for take off clearance", output.Last(l => l.StartsWith("box")));
		// the labels of the loaded area, and the runway's far end at the runway's height, turned down the runway
		Assert.Equal(new[] { 310f, 46f, -1100f, 0f, 0f, 0f }, where(output, "city_label_Stockholm"));
		Assert.Equal(new[] { 19f, 32f, 106f, 0f, 189f, 0f }, where(output, "runway_go_ESSA_19R"));
	}

	[Fact]
	public void throttle_and_tilt_fly_the_plane_and_the_camera_follows()
	{
		string[] output = run(game_run.take_off + "screen; tilt 0.3 0 0; frames 50; tilt 0 0 0; frames 100; screen; where plane_master_null; where plane_camera");
		Assert.True(hud(output, "0 450") > 200);
		Assert.True(hud(output, "835 282") > 1000);
		Assert.NotEqual(8, hud(output, "432 546"));
		float[] plane = where(output, "plane_master_null"), camera = where(output, "plane_camera");
		Assert.True(plane[1] > 60f);
		Assert.True(Math.Abs(plane[0] - camera[0]) + Math.Abs(plane[2] - camera[2]) < 15f);
	}

	[Fact]
	public void the_autopilot_holds_and_changes_heading_and_altitude()
	{
		string right = string.Concat(Enumerable.Repeat("tap 565 540; frames 1; ", 30));
		string[] output = run(game_run.take_off + "tap 50 540; frames 1; " + right + "tap 910 250; frames 1500; screen");
		Assert.Contains("box 115 498 173 42 HDG: 038", output);
		Assert.Contains("box 115 540 173 42 ALT: 3000", output);
		Assert.InRange(hud(output, "432 546"), 30, 46);
		Assert.InRange(hud(output, "835 282"), 2500, 3500);
	}

	[Fact]
	public void the_gear_goes_up_and_down()
	{
		string[] output = run(game_run.take_off + "tap 880 540; frames 2; screen; frames 150; screen; tap 880 540; frames 150; screen");
		string[] gear = output.Where(l => l.StartsWith("button 816 480")).ToArray();
		Assert.Equal(new[] { "WAIT", "GEARS\\nUP", "GEARS\\nDOWN" }, gear.Skip(gear.Length - 3).Select(l => l.Split(' ').Last()));
	}

	[Fact]
	public void a_touchdown_with_the_gear_up_is_a_crash_and_a_tap_goes_back_to_the_menu()
	{
		string[] output = run(game_run.take_off + "tap 880 540; frames 150; tilt 0 0.5 0; frames 150; tilt 0 0 0; frames 400; screen; tap 480 300; frames 3; screen");
		Assert.Contains("texture 0 0 960 600 crashed_screen", output);
		Assert.Equal("texture 0 0 960 600 main_menu_screen", output[output.Length - 5]);
	}

	[Fact]
	public void the_pause_menu_saves_to_a_slot_with_its_screenshot_and_quits_to_the_menu()
	{
		string data = game_run.new_data_folder();
		string[] output = run(game_run.take_off + "tap 860 36; frames 3; screen; tap 480 235; frames 12; tap 200 150; frames 2; screen; tap 480 300; frames 2; tap 480 425; frames 3; screen", data);
		Assert.Contains("texture 0 0 960 600 pause_menu_screen", output);
		Assert.Contains("texture 0 0 960 600 saved_game_menu_screen", output);
		Assert.Contains("\"save_game_0\"", File.ReadAllText(Path.Combine(data, "player_prefs.json")));
		Assert.True(File.Exists(Path.Combine(data, "save_game_screenshot_0.png")));
		Assert.Equal("texture 0 0 960 600 main_menu_screen", output[output.Length - 5]);
	}

	[Fact]
	public void the_radios_clear_the_take_off_and_hand_the_flight_on_with_instructions()
	{
		// from Stockholm Bromma runway 30 to Stockholm Arlanda
		string bromma = "tap 700 280; frames 2; tap 200 150; frames 2; tap 200 215; frames 1; type Bromma; frames 3; tap 700 110; frames 2; tap 640 530; frames 2; tap 880 540; frames 2; "
			+ "tap 700 150; frames 2; tap 200 215; frames 1; type \\b\\b\\b\\b\\b\\bArlanda; frames 3; tap 700 110; frames 2; tap 880 540; frames 2; tap 800 540; frames 2; tap 480 300; frames 1150; ";
		List<string> sounds = new List<string>();
		string[] output = game_run.run(game_run.boot + bromma + "screen; frames 350; " + game_run.take_off + string.Concat(Enumerable.Repeat("frames 200; screen; ", 20)), null, null, sounds);
		string[] atc = output.Where(l => l.StartsWith("box 18 0 750 18  Scandinavian 23 ")).Select(l => l.Substring(33)).Distinct().ToArray();
		Assert.Equal(new[] { "Cleared for takeoff runway 30", "Contact Stockholm Departure on 124.100", "Turn Right Heading 119", "Descend and maintain 6000", "Contact Vasteras Approach on 119.300" }, atc);
		// the first run's language is Spanish: its voices say the words
		Assert.Contains("sound Sounds/sp_ines/Cleared for takeoff runway", sounds);
		Assert.Contains("label 624 558 173 42 19 MI", output);
		Assert.Contains("label 624 558 173 42 29 MI", output);
	}

	[Fact]
	public void a_landing_at_the_destination_shows_the_result_and_goes_back_to_the_menu()
	{
		// a flight saved on the final approach to Arlanda's runway 01L, 40 up, 3 degrees nose down, in the centre's care
		string flight = "DEPARTURE_ICAO=ESSB,DEPARTURE_AIRPORT_NAME=Stockholm Bromma,DEPARTURE_RUNWAY=30,DESTINATION_ICAO=ESSA,DESTINATION_AIRPORT_NAME=Stockholm Arlanda,"
			+ "USER_AIRCRAFT_KEY=Boeing737,USER_AIRLINE=Scandinavian Airlines,USE_INTERNET_WEATHER=false,USER_SKY_CONDITION=Clear Sky,USER_RAIN_CONDITION=No Rain,USER_TIME_OF_DAY=Day,"
			+ "camera_world_position_x=36015.28,camera_world_position_z=46302.91,camera_transform_y=40,camera_transform_rotation_x=0.026096,camera_transform_rotation_y=0.078432,"
			+ "camera_transform_rotation_z=-0.002054,camera_transform_rotation_w=0.996575,autopilot_target_heading=9,autopilot_target_altitude=1000,current_speed=30,current_mag=30,"
			+ "TorqueZM=0,autopilot_enabled=False,ils_active=False,seatbelts_active=True,gears_state=0,speed_slider=30,atc_current_state=2,atc_sub_state=0,"
			+ "score_total_passanger_requests=0,score_passanger_late_respons=0,score_food_complaints=0,score_drinks_complaints=0,score_toilets_complaints=0,toilet_dirty_avarage=0,mood_percent_avarage=100";
		string data = game_run.new_data_folder();
		string save = System.Text.Json.JsonSerializer.Serialize(flight.Split(',').ToDictionary(f => f.Split('=')[0], f => f.Split('=')[1]));
		File.WriteAllText(Path.Combine(data, "player_prefs.json"), System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, string> { ["USER_ATC_LANGUAGE"] = "English", ["save_game_0"] = save }));
		// the touchdown, the throttle closed, the tower's landing clearance; a tap on the result goes to the menu
		string[] output = game_run.run("frames 3; tap 700 280; frames 2; tap 380 520; frames 12; tap 200 120; frames 2; tap 480 300; frames 400; tap 60 449; "
			+ string.Concat(Enumerable.Repeat("frames 200; screen; ", 15)) + "tap 480 300; frames 3; screen", data);
		Assert.Contains("box 18 0 750 18  Scandinavian 23 Contact Arlanda Tower on 118.500", output);
		Assert.Contains("box 18 0 750 18  Scandinavian 23 Cleared to land runway 01L", output);
		Assert.Contains("texture 0 0 960 600 result_screen", output);
		Assert.Contains("label 231 223 490 24 TOTAL PASSANGER REQUESTS: 0", output);
		Assert.Equal("texture 0 0 960 600 main_menu_screen", output[output.Length - 5]);
	}
}
