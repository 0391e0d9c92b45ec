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
		return line.Replace("(", "").Replace(")", "").Replace(",", "").Split(' ').Skip(2).Where(w => w != "euler").Select(float.Parse).ToArray();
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
		Assert.True(plane[1] > 40f);
		Assert.True(Math.Abs(plane[0] - camera[0]) + Math.Abs(plane[2] - camera[2]) < 15f);
	}

	[Fact]
	public void the_autopilot_holds_and_changes_heading_and_altitude()
	{
		string right = string.Concat(Enumerable.Repeat("tap 565 540; frames 1; ", 30));
		string[] output = run(game_run.take_off + "tap 50 540; frames 1; " + right + "tap 910 250; frames 1; tap 910 250; frames 1500; screen");
		Assert.Contains("box 115 498 173 42 HDG: 038", output);
		Assert.Contains("box 115 540 173 42 ALT: 3000", output);
		Assert.InRange(hud(output, "432 546"), 30, 46);
		Assert.InRange(hud(output, "835 282"), 2500, 3500);
		// engaged at 35,000 feet over the sea, as the HUD shows it, it takes that altitude
		output = game_run.run(game_run.load_saved + "frames 400; tap 50 540; frames 2; screen", game_run.saved_flight("camera_world_position_z=46302.91,camera_transform_y=700,"
			+ "camera_transform_rotation_x=0,camera_transform_rotation_y=0,camera_transform_rotation_z=0,camera_transform_rotation_w=1,current_speed=50,speed_slider=50,seatbelts_active=False"));
		Assert.Contains("box 835 282 125 42 35000", output);
		Assert.Contains("box 115 540 173 42 ALT: 35000", output);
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
		// pause, save to the first slot, back; calibrate; resume; pause again and quit
		string[] output = run(game_run.take_off + "tap 860 36; frames 3; screen; tap 480 235; frames 12; tap 200 150; frames 2; screen; tap 480 300; frames 2; "
			+ "tap 480 300; frames 2; screen; tap 480 300; frames 2; tap 480 170; frames 2; screen; tap 860 36; frames 3; tap 480 425; frames 3; screen", data);
		Assert.Contains("texture 0 0 960 600 pause_menu_screen", output);
		Assert.Contains("texture 0 0 960 600 saved_game_menu_screen", output);
		Assert.Contains("texture 0 0 960 600 calibrate_screen", output);
		Assert.Contains("button 768 0 192 72 [skin_pink_box] Menu", output);
		Assert.Contains("\"save_game_0\"", File.ReadAllText(Path.Combine(data, "player_prefs.json")));
		Assert.True(File.Exists(Path.Combine(data, "save_game_screenshot_0.png")));
		Assert.Equal("texture 0 0 960 600 main_menu_screen", output[output.Length - 5]);
	}

	[Fact]
	public void the_radios_clear_the_take_off_and_hand_the_flight_on_with_instructions()
	{
		List<string> sounds = new List<string>();
		string[] output = game_run.run(game_run.boot + bromma + "screen; frames 350; " + game_run.take_off + string.Concat(Enumerable.Repeat("frames 200; screen; ", 40)), null, null, sounds);
		string[] atc = output.Where(l => l.StartsWith("box 18 0 750 18  Scandinavian 23 ")).Select(l => l.Substring(33)).Distinct().ToArray();
		Assert.Equal(new[] { "Cleared for takeoff runway 30", "Contact Stockholm Departure on 124.100", "Turn Right Heading 106" }, atc.Take(3));
		// the altitude asked for is drawn at random
		Assert.Matches("^Descend and maintain [5-9]000$", atc[3]);
		// flown on at 304 degrees, the plane comes into Vasteras's approach area
		Assert.Contains("Contact Vasteras Approach on 119.300", atc);
		// the first run's language is Spanish: its voices say the words
		Assert.Contains("sound Sounds/sp_ines/Cleared for takeoff runway", sounds);
		Assert.Contains("label 624 558 173 42 19 MI", output);
		Assert.Contains("label 624 558 173 42 15 MI", output);
	}

	[Fact]
	public void a_saved_flight_with_no_destination_still_hears_the_centre()
	{
		// a flight saved 300 up, heading north in the centre's care, with its destination left empty
		string data = game_run.saved_flight("camera_world_position_z=46002.91,camera_transform_y=300,camera_transform_rotation_x=0,camera_transform_rotation_y=0,camera_transform_rotation_z=0,"
			+ "camera_transform_rotation_w=1,current_speed=50,speed_slider=50,seatbelts_active=True,DESTINATION_ICAO=,DESTINATION_AIRPORT_NAME=");
		string[] output = game_run.run(game_run.load_saved + string.Concat(Enumerable.Repeat("frames 200; screen; ", 15)), data);
		Assert.Contains(output, l => l.StartsWith("box 18 0 750 18  Scandinavian 23 "));
	}

	[Fact]
	public void a_landing_at_the_destination_shows_the_result_and_goes_back_to_the_menu()
	{
		// a flight saved on the final approach to Arlanda's runway 01L, 40 up, 3 degrees nose down, in the centre's care
		string data = game_run.saved_flight("camera_world_position_z=46302.91,camera_transform_y=40,camera_transform_rotation_x=0.026096,camera_transform_rotation_y=0.078432,"
			+ "camera_transform_rotation_z=-0.002054,camera_transform_rotation_w=0.996575,current_speed=30,speed_slider=30,seatbelts_active=True");
		// the touchdown, the throttle closed, the tower's landing clearance; a tap on the result goes to the menu
		string[] output = game_run.run(game_run.load_saved + "frames 1500; tap 60 449; "
			+ string.Concat(Enumerable.Repeat("frames 200; screen; ", 15)) + "tap 480 300; frames 3; screen", data);
		Assert.Contains("box 18 0 750 18  Scandinavian 23 Contact Arlanda Tower on 118.500", output);
		Assert.Contains("box 18 0 750 18  Scandinavian 23 Cleared to land runway 01L", output);
		Assert.Contains("texture 0 0 960 600 result_screen", output);
		Assert.Contains("label 231 223 490 24 TOTAL PASSANGER REQUESTS: 0", output);
		Assert.Equal("texture 0 0 960 600 main_menu_screen", output[output.Length - 5]);
	}

	// from Stockholm Bromma runway 30 to Stockholm Arlanda, up to the tower's clearance
	const string bromma = "tap 700 280; frames 2; tap 200 150; frames 2; tap 200 215; frames 1; type Bromma; frames 3; tap 700 110; frames 2; tap 640 530; frames 2; tap 880 540; frames 2; "
		+ "tap 700 150; frames 2; tap 200 215; frames 1; type \\b\\b\\b\\b\\b\\bArlanda; frames 3; tap 700 110; frames 2; tap 880 540; frames 2; tap 800 540; frames 2; tap 480 300; frames 1150; ";

	[Fact]
	public void ai_traffic_flies_and_its_radio_chatter_comes_in()
	{
		List<string> sounds = new List<string>();
		string[] output = game_run.run(game_run.boot + bromma + "where ai_plane_orig(Clone); frames 100; where ai_plane_orig(Clone); frames 250; " + game_run.take_off
			+ string.Concat(Enumerable.Repeat("frames 1000; ", 16)), null, null, sounds);
		// an AI plane made from the template flies 10 units a second on its heading
		float[] before = where(output.Take(1).ToArray(), "ai_plane_orig(Clone)"), after = where(output.Skip(1).Take(1).ToArray(), "ai_plane_orig(Clone)");
		Assert.Equal(20f, Math.Sqrt(Math.Pow(after[0] - before[0], 2) + Math.Pow(after[2] - before[2], 2)), 1);
		// an AI flight reports to the centre, in a voice drawn at random
		Assert.Contains("checking KLM 16", sounds);
		Assert.Contains(sounds, s => s.StartsWith("sound Sounds/sp_") && s.EndsWith("/KLM"));
	}

	[Fact]
	public void an_ai_plane_turns_the_short_way_round_to_a_new_heading()
	{
		// with this seed the centre gives the first AI plane, some 200 seconds on, a heading 71 degrees to its left across north
		string[] output = game_run.run(game_run.boot + bromma + "frames 350; " + game_run.take_off + string.Concat(Enumerable.Repeat("where ai_plane_orig(Clone); frames 50; ", 240)),
			null, new Dictionary<string, string> { ["RANDOM_SEED"] = "8" });
		float[][] at = output.Select(l => where(new[] { l }, "ai_plane_orig(Clone)")).ToArray();
		// its turn each second summed while it turns one way; a jump of place is another plane found
		float turn = 0, most = 0;
		for (int i = 1; i < at.Length; i++)
		{
			float d = (at[i][4] - at[i - 1][4] + 540) % 360 - 180;
			turn = Math.Abs(at[i][0] - at[i - 1][0]) + Math.Abs(at[i][2] - at[i - 1][2]) > 30 || d * turn < 0 || Math.Abs(d) < 0.5f ? d : turn + d;
			most = Math.Max(most, Math.Abs(turn));
		}
		Assert.InRange(most, 30, 180);
	}

	[Fact]
	public void turbulence_zones_are_placed_and_flying_through_one_shakes_the_passengers()
	{
		// 60 up with the seatbelts off: where are the zones?
		string[] zones = game_run.run(game_run.load_saved + "frames 400; " + string.Concat(Enumerable.Range(0, 21).Select(i => "where turbulence_particle_label_" + i + "; ")),
			game_run.saved_flight("camera_world_position_z=46002.91,camera_transform_y=60,camera_transform_rotation_x=0,camera_transform_rotation_y=0.078459,camera_transform_rotation_z=0,camera_transform_rotation_w=0.996917,current_speed=50,speed_slider=50,seatbelts_active=False"));
		// a clear sky has 20
		Assert.Equal("turbulence_particle_label_20 not found", zones.Last());
		// a zone's height grows with the plane's height above the ground (32) at their making: the height at which one
		// near the plane is as high as the plane, and the heading to it
		float[] zone = zones.Take(20).Select(l => where(new[] { l }, l.Split(' ')[0])).Where(z => Math.Abs(z[0]) < 1200 && Math.Abs(z[2]) < 1200).OrderBy(z => z[1]).First();
		double share = (zone[1] - 100) / (60 - 32 + 400), height = (100 + share * 368) / (1 - share), heading = Math.Atan2(zone[0], zone[2]) / 2;
		string[] output = game_run.run(game_run.load_saved + string.Concat(Enumerable.Repeat("frames 100; screen; ", 30)), game_run.saved_flight("camera_world_position_z=46002.91,camera_transform_y=" + height
			+ ",camera_transform_rotation_x=0,camera_transform_rotation_y=" + Math.Sin(heading) + ",camera_transform_rotation_z=0,camera_transform_rotation_w=" + Math.Cos(heading) + ",current_speed=50,speed_slider=50,seatbelts_active=False"));
		Assert.Contains(output, l => l.StartsWith("box 248 18 714 18 ") && l.Length > 20);
	}
}
