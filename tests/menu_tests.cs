// The menu's jobs (J1..J10 of the jobs list), each as a user runs it from the start program
using System.IO;
using System.Linq;
using Xunit;

public class menu_tests
{
	const string boot = game_run.boot;
	// from the main menu to the single flight page, then to its departure page
	const string departure_page = "tap 700 280; frames 2; tap 200 150; frames 2; ";


	[Fact]
	public void boot_leads_to_the_language_page_then_the_main_menu()
	{
		string data = game_run.new_data_folder();
		string[] first = game_run.run("frames 3; screen; tap 560 230; frames 1; tap 100 500; frames 2; screen", data);
		// a first run opens the ATC language page; a language and Back bring the main menu
		Assert.Contains("texture 0 0 960 600 audio_settings_screen", first);
		Assert.Equal("texture 0 0 960 600 main_menu_screen", first.Last(l => l.StartsWith("texture")));
		Assert.Equal(4, first.Reverse().TakeWhile(l => !l.Contains("main_menu_screen")).Count(l => l.StartsWith("button")));
	}

	[Fact]
	public void airports_are_found_by_country_paged_and_their_runway_chosen()
	{
		string[] output = game_run.run(boot + departure_page + "tap 200 355; frames 1; type Sweden; frames 3; screen; tap 700 460; frames 2; screen; "
			+ "tap 700 110; frames 2; tap 640 530; frames 2; screen; tap 880 540; frames 2; screen");
		// ten Swedish airports, five a page, by name
		Assert.Contains("label 526 88 414 56 Goteborg Landvetter", game_run.last_screen(output, 4));
		Assert.Contains("label 526 372 414 56 Stockholm Bromma", game_run.last_screen(output, 4));
		Assert.Contains("label 526 301 414 56 Visby", game_run.last_screen(output, 3));
		// the runway bar goes from the first runway end to the next
		Assert.Contains("label 584 524 250 56 Runway: 26", game_run.last_screen(output, 2));
		// Next puts the airport on the create flight page
		Assert.Contains("label 200 110 278 20 Stockholm Skavsta", game_run.last_screen(output, 1));
		Assert.Contains("label 200 133 278 20 ESKN", game_run.last_screen(output, 1));
	}

	[Fact]
	public void the_atc_language_is_stored_when_a_flight_starts_and_read_back_on_the_next_start()
	{
		string data = game_run.new_data_folder();
		// German on the first run's language page, then a flight
		game_run.run("frames 3; tap 370 230; frames 1; tap 100 500; frames 2; " + game_run.route + "tap 480 300; frames 5", data);
		Assert.Contains("\"USER_ATC_LANGUAGE\":\"German\"", File.ReadAllText(Path.Combine(data, "player_prefs.json")));
		// the next start goes straight to the main menu; the settings' language page shows German
		string[] output = game_run.run("frames 3; screen; tap 480 400; frames 2; tap 480 380; frames 2; screen", data);
		Assert.Equal("texture 0 0 960 600 main_menu_screen", output[1]);
		Assert.Contains("texture 321 184 100 100 selected_icon", game_run.last_screen(output, 1));
	}

	[Fact]
	public void settings_reach_the_flight_and_are_read_back_on_the_next_start()
	{
		string data = game_run.new_data_folder();
		// scenery Dense; terrain geometry Low (its combo box); HUD scale XL; gameplay: distance in km
		string settings = "tap 480 400; frames 2; tap 480 120; frames 2; tap 550 200; frames 2; tap 100 520; frames 2; tap 480 180; frames 3; tap 600 400; frames 2; tap 600 460; frames 2; tap 100 520; frames 2; "
			+ "tap 480 240; frames 3; tap 380 365; frames 2; tap 380 455; frames 2; tap 100 520; frames 2; tap 480 420; frames 2; tap 100 270; frames 2; tap 100 520; frames 2; tap 100 520; frames 2; ";
		string[] flight = game_run.run(boot + settings + game_run.route + "tap 480 300; frames 1500; screen", data);
		string[] output = game_run.run("frames 3; tap 480 400; frames 2; tap 480 120; frames 2; screen; tap 100 520; frames 2; tap 480 180; frames 3; screen; tap 100 520; frames 2; "
			+ "tap 480 240; frames 3; screen; tap 100 520; frames 2; tap 480 420; frames 2; screen", data);
		Assert.Contains(flight, l => l.EndsWith(" KM"));
		Assert.Contains("texture 504 201 100 110 selected_icon", game_run.last_screen(output, 4));
		Assert.Contains("button 530 387 333 30 [main_menu_skin_hidden] Low", game_run.last_screen(output, 3));
		Assert.Contains("button 340 350 110 30 [main_menu_skin_hidden] XL", game_run.last_screen(output, 2));
		Assert.Contains("toggle 90 260 960 20 [ ] Show distance in miles", game_run.last_screen(output, 1));
	}

	[Fact]
	public void the_weather_and_time_page_sets_the_flight_s_sky_rain_and_time()
	{
		string[] output = game_run.run(boot + "tap 700 280; frames 2; tap 700 320; frames 2; tap 700 110; frames 1; tap 700 210; frames 1; tap 700 380; frames 1; tap 130 520; frames 2; screen; "
			+ "tap 700 320; frames 2; tap 230 160; frames 1; tap 130 520; frames 2; screen");
		Assert.Contains("label 596 295 278 20 Overcast, Showers", game_run.last_screen(output, 2));
		Assert.Contains("label 596 320 278 20 Night", game_run.last_screen(output, 2));
		Assert.Contains("label 596 295 278 20 Internet weather\\n", game_run.last_screen(output, 1));
	}

	[Fact]
	public void a_saved_flight_is_loaded_from_its_slot()
	{
		string data = game_run.new_data_folder();
		game_run.run(game_run.flight + game_run.take_off + "tap 860 36; frames 3; tap 480 235; frames 12; tap 200 150; frames 2; tap 480 300; frames 2; tap 480 425; frames 3", data);
		// an empty slot's tap: the load error page, whose tap goes back to the main menu; then the first slot's
		string[] output = game_run.run("frames 3; tap 700 280; frames 2; tap 380 520; frames 12; tap 700 130; frames 2; screen; tap 480 300; frames 2; screen; "
			+ "tap 700 280; frames 2; tap 380 520; frames 12; screen; tap 200 120; frames 2; tap 480 300; frames 300; where plane_master_null", data);
		Assert.Equal(new[] { "texture 0 0 960 600 load_game_error_screen", "texture 0 0 960 600 main_menu_screen" }, output.Where(l => l.EndsWith("error_screen") || l.EndsWith("main_menu_screen")));
		Assert.Contains("box 192 90 211 30 Stockholm Arlanda", output);
		Assert.Contains("box 192 150 211 30 Goteborg Landvetter", output);
		Assert.Contains("box 560 120 336 30 Empty", output);
		// the flight goes on in the air where it was saved, on its heading
		Assert.Matches(@"^plane_master_null position \(\S+, 1\d\d\.\d, \S+\) euler \(\S+, 9\.0, ", output.Last());
	}

	[Fact]
	public void a_tap_on_the_mini_map_lists_the_airports_near_it_and_the_arrows_move_the_map()
	{
		string[] output = game_run.run(boot + departure_page + "tap 370 50; frames 2; tap 242 259; frames 3; screen; tap 470 300; frames 2; screen");
		Assert.Contains("texture 226 243 32 32 marker_pin", game_run.last_screen(output, 2));
		Assert.Equal(new[] { "Stockholm Arlanda", "Stockholm Bromma", "Stockholm Vasteras", "Stockholm Skavsta", "Norrkoping Kungsangen" },
			game_run.last_screen(output, 2).Where(l => l.StartsWith("label 526")).Select(l => l.Split(' ', 6)[5]));
		Assert.Contains("texture 140 164 256 256 gui/main_menu/map/5_2", game_run.last_screen(output, 1));
		Assert.DoesNotContain(game_run.last_screen(output, 1), l => l.EndsWith("marker_pin"));
	}

	[Fact]
	public void the_aircraft_and_airline_pages_set_the_plane_airline_and_flight_number()
	{
		string[] output = game_run.run(boot + "tap 700 280; frames 2; tap 200 320; frames 2; tap 900 50; frames 2; tap 90 280; frames 2; tap 780 520; frames 2; "
			+ "tap 300 200; frames 1; tap 250 95; frames 1; type \\b\\b451; frames 1; screen; tap 790 500; frames 2; screen");
		// the airlines that fly the plane, a logo each; the tapped one is marked
		Assert.Contains("texture 88 176 88 88 gui/main_menu/logo/Air_China", output);
		Assert.Contains("texture 258 170 100 100 selected_icon", output);
		Assert.Contains("text_field 104 74 333 40 451", output);
		Assert.Contains("label 200 295 278 20 Boeing787", game_run.last_screen(output, 1));
		Assert.Contains("label 200 320 278 20 Garuda Indonesia", game_run.last_screen(output, 1));
	}
}
