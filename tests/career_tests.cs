// The career's jobs (J11..J15 of the jobs list), each as a user runs it from the start program
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

public class career_tests
{
	// boot past the language page (a first run) to the main menu, then open the career page
	const string career_page = "frames 3; tap 560 230; frames 1; tap 100 500; frames 2; tap 240 280; frames 6; ";
	// the first slot's career loaded and its first plane tapped
	const string first_plane = career_page + "tap 200 190; frames 3; tap 700 120; frames 2; ";
	// the careers stored in the PlayerPrefs file, by key
	static Dictionary<string, Dictionary<string, string>> stored(string data)
	{
		Dictionary<string, string> prefs = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path.Combine(data, "player_prefs.json")));
		return prefs.Where(p => p.Key.StartsWith("save_career_")).ToDictionary(p => p.Key, p => JsonSerializer.Deserialize<Dictionary<string, string>>(p.Value));
	}


	[Fact]
	public void careers_are_created_loaded_and_deleted_in_the_four_slots()
	{
		string data = game_run.career(1, 12345);
		string[] output = game_run.run(career_page + "screen; tap 700 190; frames 3; screen; tap 100 540; frames 2; tap 240 280; frames 6; tap 200 370; frames 3; screen; "
			+ "tap 100 540; frames 2; tap 240 280; frames 6; screen; tap 860 540; frames 6; screen; tap 100 540; frames 2; screen", data);
		// slot 1 holds the stored career, the others offer a new one
		Assert.Equal(3, game_run.last_screen(output, 6).Count(l => l.EndsWith("Create New Career")));
		Assert.Contains("box 80 348 336 30 12,345", game_run.last_screen(output, 6));
		// a new career in slot 2 starts with 50,000, a stored one goes on with its money
		Assert.Contains("label 40 8 419 56 50,000", game_run.last_screen(output, 5));
		Assert.Contains("label 40 8 419 56 12,345", game_run.last_screen(output, 4));
		Assert.Contains("box 531 168 336 30 50,000", game_run.last_screen(output, 3));
		// delete all empties the four slots; Back returns to the main menu
		Assert.Equal(4, game_run.last_screen(output, 2).Count(l => l.EndsWith("Create New Career")));
		Assert.Empty(stored(data));
		Assert.Contains("texture 0 0 960 600 main_menu_screen", game_run.last_screen(output, 1));
	}

	[Fact]
	public void a_plane_is_bought_at_its_home_airport_for_its_price()
	{
		string data = game_run.new_data_folder();
		string[] output = game_run.run(career_page + "tap 200 190; frames 3; tap 400 540; frames 2; tap 130 160; frames 2; screen; tap 800 520; frames 2; tap 130 400; frames 2; screen; "
			+ "tap 800 520; frames 2; tap 200 94; frames 1; type \\b\\b77; frames 1; tap 810 500; frames 2; tap 200 215; frames 1; type Arlanda; frames 3; tap 700 110; frames 2; tap 880 540; frames 3; screen; "
			+ "tap 100 540; frames 2; tap 240 280; frames 6; screen", data);
		// a Boeing 777 costs more than the 50,000 of a new career: no Next
		Assert.Contains("texture 438 491 32 32 coin_red_icon", game_run.last_screen(output, 4));
		Assert.Contains("label 478 496 419 56 250,000", game_run.last_screen(output, 4));
		Assert.DoesNotContain("texture 760 475 126 56 next", game_run.last_screen(output, 4));
		Assert.Contains("label 478 496 419 56 18,000", game_run.last_screen(output, 3));
		// the Saab 340 joins the fleet, ready at Arlanda, and its price leaves the money
		Assert.Contains("label 748 96 419 56 SAS77", game_run.last_screen(output, 2));
		Assert.Contains("label 748 116 419 56 Ready for flight", game_run.last_screen(output, 2));
		Assert.Contains("label 40 8 419 56 32,000", game_run.last_screen(output, 2));
		Assert.Contains("box 80 210 336 30 Number of planes: 1", game_run.last_screen(output, 1));
		Dictionary<string, string> career = stored(data)["save_career_0"];
		Assert.Equal(("32000", "Saab340", "ESSA", "36029"), (career["pengar"], career["c_0_0_MY_KEY"], career["c_0_0_depart_ICAO"], career["c_0_0_world_current_x"]));
	}

	[Fact]
	public void a_flight_is_planned_to_a_destination_in_range_and_its_costs_taken()
	{
		string data = game_run.career(0, 32000, "ready");
		string[] output = game_run.run(first_plane + "tap 770 530; frames 2; tap 200 70; frames 2; tap 200 355; frames 1; type United; frames 3; screen; "
			+ "type \\b\\b\\b\\b\\b\\b; frames 1; tap 200 215; frames 1; type Goteborg; frames 3; tap 700 110; frames 2; tap 880 540; frames 2; screen; tap 87 236; frames 2; screen; tap 820 540; frames 3; screen", data);
		// London and New York are beyond the Saab's range
		Assert.Equal(2, game_run.last_screen(output, 4).Count(l => l.EndsWith("destination_too_far_icon")));
		// Goteborg: 393 km, gate and fuel costs, the three extras; without the drinks
		Assert.Contains("label 660 66 419 40 Airport fee: 1,320", game_run.last_screen(output, 3));
		Assert.Contains("label 660 106 419 40 Fuel cost: 13,362", game_run.last_screen(output, 3));
		Assert.Contains("label 660 266 419 40 Total: -17,922", game_run.last_screen(output, 3));
		Assert.Contains("label 660 266 419 40 Total: -17,202", game_run.last_screen(output, 2));
		// Confirm: ready for take-off, the costs taken, the career stored
		Assert.Contains("label 748 116 419 56 Ready for Takeoff", game_run.last_screen(output, 1));
		Assert.Contains("label 40 8 419 56 14,798", game_run.last_screen(output, 1));
		Dictionary<string, string> career = stored(data)["save_career_0"];
		Assert.Equal(("14798", "ready_for_takeoff", "ESGG", "false"), (career["pengar"], career["c_0_0_status"], career["c_0_0_dest_icao"], career["c_0_0_flight_free_drinks"]));
	}

	[Fact]
	public void a_flight_planned_at_night_where_the_plane_stands_sells_a_quarter_less()
	{
		// 21:30 on the world clock is 23:30 at Arlanda, two zones east: night; noon there is day
		string plan = first_plane + "tap 770 530; frames 2; tap 200 70; frames 2; tap 200 215; frames 1; type Goteborg; frames 3; tap 700 110; frames 2; tap 880 540; frames 2; tap 820 540; frames 3";
		string day = game_run.career(0, 32000, "ready"), night = game_run.career(0, 32000, "ready", "", 1290);
		game_run.run(plan, day);
		game_run.run(plan, night);
		System.Func<string, string, int> stored_field = (data, field) => int.Parse(stored(data)["save_career_0"]["c_0_0_" + field]);
		// the same seed draws the same weather: only the night's quarter of the 36 seats' tickets differs
		Assert.InRange(stored_field(day, "final_sales") - stored_field(night, "final_sales") - stored_field(day, "price_per_ticket") * 36 / 4, -1, 1);
	}

	[Fact]
	public void destinations_too_dear_are_marked_and_cannot_be_confirmed()
	{
		string data = game_run.career(0, 1000, "ready");
		string[] output = game_run.run(first_plane + "tap 770 530; frames 2; tap 200 70; frames 2; tap 200 215; frames 1; type Stockholm; frames 3; screen; "
			+ "tap 700 320; frames 2; tap 880 540; frames 2; tap 820 540; frames 3; screen", data);
		// the gate costs more than the money at Arlanda, Bromma and Skavsta, not at Vasteras
		Assert.Equal(3, game_run.last_screen(output, 2).Count(l => l.StartsWith("texture 888 ") && l.EndsWith("pengar_icon")));
		// Vasteras costs more than the money: no funds, and Confirm takes nothing
		Assert.Contains("texture 700 506 201 52 career_no_funds", game_run.last_screen(output, 1));
		Assert.Equal("1000", stored(data)["save_career_0"]["pengar"]);
	}

	[Fact]
	public void the_career_world_runs_while_the_fleet_page_is_open()
	{
		// main menu and back to the fleet page: the world's coroutines run once
		string[] output = game_run.run(career_page + "tap 200 190; frames 3; tap 100 540; frames 2; tap 240 280; frames 6; tap 200 190; frames 3; tap 700 120; frames 50; screen; frames 6200; screen",
			game_run.career(0, 32000, "flying"));
		string[] before = game_run.last_screen(output, 2), after = game_run.last_screen(output, 1);
		// the clock: a minute a second (50 frames)
		System.Func<string[], int> clock = s => s.Where(l => l.StartsWith("label 40 34 ")).Select(l => l.Split(' ')[5].Split(':')).Select(t => int.Parse(t[0]) * 60 + int.Parse(t[1])).Single();
		Assert.InRange(clock(after) - clock(before), 118, 124);
		// the flying plane moves south-west towards Goteborg on the map
		System.Func<string[], int[]> plane = s => s.Single(l => l.Contains(" 64 74 career_map/2dplanes/Saab340/2D_Saab340_")).Split(' ').Skip(1).Take(2).Select(int.Parse).ToArray();
		Assert.True(plane(after)[0] < plane(before)[0] - 50 && plane(after)[1] > plane(before)[1] + 20);
		// after two minutes the storms are drawn anew
		Assert.Contains(after, l => l.EndsWith("weather_rain_icon"));
		Assert.NotEqual(before.Where(l => l.EndsWith("weather_rain_icon")), after.Where(l => l.EndsWith("weather_rain_icon")));
	}

	[Fact]
	public void a_planned_flight_takes_off_and_a_flying_one_is_gone_into()
	{
		string[] take_off = game_run.run(first_plane + "screen; tap 770 530; frames 2; tap 480 300; frames 30; where plane_master_null; where Saab340(Clone)", game_run.career(0, 32000, "ready_for_takeoff"));
		Assert.Contains("label 54 440 600 52 Scandinavian 23, Saab 340 \\nready for take off at Stockholm Arlanda", take_off);
		// the flight starts on Arlanda's runway 01L (heading 9) with the Saab
		Assert.Matches(@"^plane_master_null position .* euler \(\S+, 9\.0, ", take_off[take_off.Length - 2]);
		Assert.StartsWith("Saab340(Clone) position", take_off.Last());
		// a flying plane goes on where the game stored it: 850 up, heading 225
		string[] go_into = game_run.run(first_plane + "tap 770 530; frames 2; tap 480 300; frames 30; where plane_master_null", game_run.career(0, 32000, "flying",
			"camera_transform_y=850,camera_transform_rotation_x=0,camera_transform_rotation_y=0.9238795,camera_transform_rotation_z=0,camera_transform_rotation_w=-0.3826834"));
		Assert.Matches(@"^plane_master_null position \(\S+, 8[45]\d\.\d, \S+\) euler \(\S+, 225\.0, ", go_into.Last());
	}

	[Fact]
	public void a_landing_pays_the_sale_and_a_crash_sets_the_plane_back_to_ready()
	{
		// the Saab flying on the final approach to Landvetter's runway 03, 8 up, in the centre's care, its sale 12,345
		string approach = "world_current_x=34963.70,world_current_y=45618.28,camera_transform_y=44,current_speed=30,speed_slider=30,atc_current_state=2,atc_sub_state=0,"
			+ "gears_state=0,seatbelts_active=True,autopilot_enabled=False,ils_active=False,final_sales=12345,";
		string go_into = first_plane + "tap 770 530; frames 2; tap 480 300; frames 400; ";
		// 3 degrees nose down: a touchdown; the throttle closed until the tower sees the landing; a tap on the result
		string landed = game_run.career(0, 32000, "flying", approach + "camera_transform_rotation_x=0.025163,camera_transform_rotation_y=0.275543,camera_transform_rotation_z=-0.007215,camera_transform_rotation_w=0.960932");
		string[] output = game_run.run(go_into + "tap 60 449; frames 3000; screen; tap 480 300; frames 5; screen", landed);
		Assert.Contains("texture 0 0 960 600 result_screen", output);
		Assert.Contains("label 40 8 419 56 44,345", game_run.last_screen(output, 1));
		Dictionary<string, string> career = stored(landed)["save_career_0"];
		Assert.Equal(new[] { "ready", "ESGG" }, new[] { career["c_0_0_status"], career["c_0_0_depart_ICAO"] });
		// 30 degrees nose down with the gear up: a crash; the plane is ready again at its departure and nothing is paid
		string crashed = game_run.career(0, 32000, "flying", approach + "gears_state=1,camera_transform_rotation_x=0.248793,camera_transform_rotation_y=0.266246,camera_transform_rotation_z=-0.071340,camera_transform_rotation_w=0.928506");
		output = game_run.run(go_into + "frames 200; screen; tap 480 300; frames 5; screen", crashed);
		Assert.Contains("texture 0 0 960 600 crashed_screen", output);
		Assert.Contains("label 40 8 419 56 32,000", game_run.last_screen(output, 1));
		career = stored(crashed)["save_career_0"];
		Assert.Equal(new[] { "ready", "ESSA" }, new[] { career["c_0_0_status"], career["c_0_0_depart_ICAO"] });
	}
}
