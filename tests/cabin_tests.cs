// The cabin (J22 of the jobs list): passenger requests and toilets served by the flight attendants,
// seatbelts, complaints, mood and money, as a user runs it from the start program
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

public class cabin_tests
{
	// climbing out, the seatbelt sign switched off, the interior button: the cabin
	const string into_cabin = "frames 300; tap 170 60; frames 2; screen; tap 50 50; frames 2; ";
	// a seed whose attendants speak three languages, none English
	static readonly Dictionary<string, string> seed = new Dictionary<string, string> { ["RANDOM_SEED"] = "7" };

	// the cabin screens of a run, each from its cabin's picture on
	static List<List<string>> cabins(string[] output)
	{
		List<List<string>> list = new List<List<string>>();
		foreach (string l in output)
			if (l.StartsWith("texture 0 0 960 600 planes/") && l.EndsWith("_Day")) list.Add(new List<string> { l });
			else if (list.Count > 0) list[list.Count - 1].Add(l);
		return list;
	}

	static int[] numbers(string line) { return line.Split(' ').Skip(1).Take(2).Select(int.Parse).ToArray(); }
	static string language(List<string> screen, int x, int y) { return screen.Single(l => l.StartsWith("texture " + x + " " + y + " 16 11 ")).Split('/').Last(); }

	// Requests come at random and a terrain reload clears them, so a first run screens the cabin each
	// second for three minutes and picks a request that fits and still waits 12 seconds on (one no reload
	// clears before it is served); the runs repeat, so a second run reaches it at that second. Gives
	// that second's frames, the request, its language, the free attendants (x, language) and the screen.
	static (int frames, int[] request, string language, List<(int x, string language)> attendants, List<string> screen) waiting_request(string start, string data, System.Func<List<string>, string, bool> fits)
	{
		List<List<string>> screens = cabins(game_run.run(start + string.Concat(Enumerable.Repeat("frames 50; screen; ", 180)), data, seed));
		for (int s = 0; s + 12 < screens.Count; s++)
			foreach (string r in screens[s].Where(l => Regex.IsMatch(l, @"^button \d+ \d+ 64 74 ") && screens[s + 12].Contains(l)))
			{
				int[] at = numbers(r);
				string lang = language(screens[s], at[0] + 30, at[1] + 38);
				List<(int, string)> attendants = screens[s].Where(l => Regex.IsMatch(l, @"^button \d+ 530 59 43 ")).Select(l => (numbers(l)[0], language(screens[s], numbers(l)[0] + 30, 550))).ToList();
				if (fits(screens[s], lang)) return (50 * (s + 1), at, lang, attendants, screens[s]);
			}
		throw new Xunit.Sdk.XunitException("no request to serve");
	}

	[Fact]
	public void requests_and_toilets_are_served_by_free_attendants_and_the_plane_button_goes_out()
	{
		string start = game_run.flight + game_run.take_off + into_cabin;
		// a request in a language only some attendants speak, and a toilet dirtied with the sign off
		var w = waiting_request(start, null, (screen, lang) => lang != "gb" && screen.Any(l => Regex.IsMatch(l, @" 32 37 \S*toilet_sign_[1-9]")));
		int right = w.attendants.First(a => a.language == w.language).x, wrong = w.attendants.First(a => a.language != w.language).x;
		int[] toilet = numbers(w.screen.First(l => Regex.IsMatch(l, @"^texture \d+ \d+ 32 37 \S*toilet_sign_[1-9]")));
		string request = "button " + w.request[0] + " " + w.request[1] + " 64 74 ";
		string[] output = game_run.run(start + $"frames {w.frames}; tap {w.request[0] + 32} {w.request[1] + 37}; frames 1; tap {wrong + 30} 552; frames 1; screen; "
			+ $"tap {right + 30} 552; frames 1; tap {toilet[0] + 16} {toilet[1] + 18}; frames 1; tap {wrong + 30} 552; "
			+ string.Concat(Enumerable.Repeat("frames 50; screen; ", 14)) + "tap 40 40; frames 250; screen", null, seed);
		List<List<string>> screens = cabins(output);
		Assert.Contains("button 0 0 115 120 [skin_new_interior_blue]", output);
		Assert.EndsWith("Boeing737_inside_Coach", screens[0][1]);
		// an attendant of another language cannot take the request: it waits, marked
		Assert.Contains(screens[0], l => l.StartsWith(request));
		Assert.Contains(screens[0], l => l.StartsWith($"texture {wrong + 8} 527 48 48 ") && l.EndsWith("no_icon"));
		// one of its language can; the other cleans the toilet: both are busy there
		Assert.DoesNotContain(screens[1], l => l.StartsWith(request) || l.StartsWith($"button {toilet[0]} {toilet[1]} ") || Regex.IsMatch(l, $@"^button ({right}|{wrong}) 530 "));
		Assert.Contains(screens[1], l => l.StartsWith($"texture {w.request[0] + 16} {w.request[1] + 18} 32 32 "));
		Assert.Contains(screens[1], l => l.StartsWith($"texture {toilet[0] + 4} {toilet[1] + 4} 24 24 "));
		// the request's progress grows each second up to done, and it is gone; the toilet is clean, the attendants free
		IEnumerable<string> progress = screens.Skip(1).Select(c => c.FirstOrDefault(l => l.StartsWith($"texture {w.request[0]} {w.request[1]} 64 74 "))?.Split('_').Last());
		Assert.Equal(new[] { "0", "25", "50", "75", "100", null }, progress.Distinct());
		Assert.Contains(screens.Last(), l => l.StartsWith($"texture {toilet[0]} {toilet[1]} 32 37 ") && l.EndsWith("toilet_sign_0"));
		Assert.Contains(screens.Last(), l => l.StartsWith($"button {right} 530 59 43 "));
		Assert.Contains(screens.Last(), l => l.StartsWith($"button {wrong} 530 59 43 "));
		// the plane button: the flight HUD again
		Assert.StartsWith("button 0 0 115 120 [skin_new_interior_", output.Last(l => l.StartsWith("button 0 0 ")));
	}

	// a career in the first slot with 32,000 in money and an Airbus 321 ready for take off from Arlanda, its service not free
	static string airbus() { return game_run.career(0, 32000, "ready_for_takeoff", "MY_KEY=Airbus321,flight_free_food=false,flight_free_drinks=false,flight_auto_toilet=false"); }

	[Fact]
	public void in_a_career_flight_a_served_request_pays_and_the_arrows_go_between_cabins()
	{
		// the career's plane taken off
		string start = "frames 3; tap 560 230; frames 1; tap 100 500; frames 2; tap 240 280; frames 6; tap 200 190; frames 3; tap 700 120; frames 2; tap 770 530; frames 2; tap 480 300; frames 1500; "
			+ game_run.take_off + into_cabin;
		var w = waiting_request(start, airbus(), (screen, lang) => true);
		int right = w.attendants.First(a => a.language == w.language || w.language == "gb").x;
		bool food = w.screen.Any(l => l.StartsWith($"texture {w.request[0] + 16} {w.request[1] + 16} 32 32 ") && l.EndsWith("food_icon"));
		string[] output = game_run.run(start + $"frames {w.frames}; tap {w.request[0] + 32} {w.request[1] + 37}; frames 1; tap {right + 30} 552; frames 600; screen; "
			+ "tap 890 550; frames 2; screen; tap 60 550; frames 2; screen", airbus(), seed);
		List<List<string>> screens = cabins(output);
		// the money the cabin shows: a drink pays 200, a meal 800
		Assert.Contains("label 35 100 419 56 32,000", w.screen);
		Assert.Contains(food ? "label 35 100 419 56 32,800" : "label 35 100 419 56 32,200", screens[0]);
		// the first class has one toilet and the arrow to the coach; the coach three and the arrow back
		Assert.EndsWith("Airbus321_inside_First_Class", screens[0][1]);
		Assert.Equal(1, screens[0].Count(l => l.Contains(" 32 37 ") && l.StartsWith("button")));
		Assert.Contains("button 856 523 80 61 [skin_only_black_text]", screens[0]);
		Assert.EndsWith("Airbus321_inside_Coach", screens[1][1]);
		Assert.Equal(3, screens[1].Count(l => l.Contains(" 32 37 ") && l.StartsWith("button")));
		Assert.Contains("button 27 523 80 61 [skin_only_black_text]", screens[1]);
		Assert.DoesNotContain("button 856 523 80 61 [skin_only_black_text]", screens[1]);
		Assert.EndsWith("Airbus321_inside_First_Class", screens[2][1]);
	}

	[Fact]
	public void a_saved_flight_s_counts_mood_and_dirty_toilets_go_on_to_its_save_and_result()
	{
		// a flight saved on the final approach to Arlanda with its counts, mood 40, the toilets full and the seatbelt sign off
		string data = game_run.saved_flight("camera_world_position_z=46302.91,camera_transform_y=40,camera_transform_rotation_x=0.026096,camera_transform_rotation_y=0.078432,"
			+ "camera_transform_rotation_z=-0.002054,camera_transform_rotation_w=0.996575,current_speed=30,seatbelts_active=False,speed_slider=30,score_total_passanger_requests=7,"
			+ "score_passanger_late_respons=3,score_food_complaints=2,score_drinks_complaints=1,score_toilets_complaints=4,toilet_dirty_avarage=100,mood_percent_avarage=40");
		// loaded, saved again to the second slot at once, resumed; the touchdown, the throttle closed
		string[] output = game_run.run(game_run.load_saved + "frames 400; "
			+ "tap 860 36; frames 3; tap 480 235; frames 12; tap 250 260; frames 2; tap 480 300; frames 2; tap 480 170; frames 1100; tap 60 449; "
			+ string.Concat(Enumerable.Repeat("frames 200; screen; ", 15)), data);
		JsonElement saved = JsonDocument.Parse(JsonDocument.Parse(File.ReadAllText(Path.Combine(data, "player_prefs.json"))).RootElement.GetProperty("save_game_1").GetString()).RootElement;
		Assert.Equal(new[] { "40", "100", "4" }, new[] { "mood_percent_avarage", "toilet_dirty_avarage", "score_toilets_complaints" }.Select(f => saved.GetProperty(f).GetString()));
		// the full toilets bring complaints each ten seconds; the result adds them to the saved ones
		Assert.Contains(output, l => Regex.IsMatch(l, "^box 248 18 714 18 (Toilets|The toilet|Think someone)"));
		Assert.Contains("texture 0 0 960 600 result_screen", output);
		int count(string name) { return int.Parse(output.Last(l => l.Contains(name + ": ")).Split(' ').Last()); }
		Assert.True(count("TOTAL PASSANGER REQUESTS") >= 7 && count("LATE RESPONS COMPLAINTS") >= 3 && count("TOILETS DIRTY COMPLAINTS") > 4);
		Assert.Equal(new[] { 2, 1 }, new[] { count("FOOD LATE COMPLAINTS"), count("DRINKS LATE COMPLAINTS") });
	}

	[Fact]
	public void a_seatbelt_sign_left_on_in_the_climb_brings_complaints_unless_the_attendant_gameplay_is_off()
	{
		// the gear up, then a screen each two seconds
		string climb = game_run.take_off + "tap 880 540; " + string.Concat(Enumerable.Repeat("frames 100; screen; ", 20));
		string[] on = game_run.run(game_run.flight + climb);
		Assert.Contains("button 115 0 115 120 [skin_new_seatbelts_on]", on);
		Assert.Contains(on, l => Regex.IsMatch(l, "^box 248 18 714 18 .*(eatbelts|sit down)"));
		// the create flight page's toggle off: no cabin, no seatbelt button, no complaints
		string[] off = game_run.run(game_run.boot + game_run.route.Replace("tap 800 540; ", "tap 100 424; frames 2; screen; tap 800 540; ") + "tap 480 300; frames 1500; " + climb);
		Assert.Contains("toggle 90 414 960 20 [ ] Flight Attendant Gameplay", off);
		Assert.Contains(off, l => l.StartsWith("button 0 480 115 120 [skin_new_orange] AUTO"));
		Assert.DoesNotContain(off, l => l.StartsWith("button 0 0 115 120") || l.StartsWith("button 115 0 115 120") || l.StartsWith("box 248 18 "));
	}
}
