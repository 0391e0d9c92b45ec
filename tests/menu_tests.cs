// The menu's jobs (J1..J10 of the jobs list), each as a user runs it from the start program
using System.Linq;
using Xunit;

public class menu_tests
{
	// boot past the language page (a first run) to the main menu
	const string boot = "frames 3; tap 560 230; frames 1; tap 100 500; frames 2; ";
	// from the main menu to the single flight page, then to its departure page
	const string departure_page = "tap 700 280; frames 2; tap 200 150; frames 2; ";

	static string[] last_screen(string[] output, int n)
	{
		// each screen starts with the menu's background
		int[] starts = Enumerable.Range(0, output.Length).Where(i => output[i] == "texture 0 0 960 600 menu_background").ToArray();
		int from = starts[starts.Length - n];
		int to = n > 1 ? starts[starts.Length - n + 1] : output.Length;
		return output.Skip(from).Take(to - from).ToArray();
	}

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
		Assert.Contains("label 526 88 414 56 Goteborg Landvetter", last_screen(output, 4));
		Assert.Contains("label 526 372 414 56 Stockholm Bromma", last_screen(output, 4));
		Assert.Contains("label 526 301 414 56 Visby", last_screen(output, 3));
		// the runway bar goes from the first runway end to the next
		Assert.Contains("label 584 524 250 56 Runway: 26", last_screen(output, 2));
		// Next puts the airport on the create flight page
		Assert.Contains("label 200 110 278 20 Stockholm Skavsta", last_screen(output, 1));
		Assert.Contains("label 200 133 278 20 ESKN", last_screen(output, 1));
	}
}
