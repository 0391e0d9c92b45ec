// Runs the start program as a user does: the commands go to its standard input, and what it
// prints is read back. Each run has its own saved data folder unless a test passes one.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;

static class game_run
{
	// a first run: the ATC language page, English, Back: the main menu
	public const string boot = "frames 3; tap 560 230; frames 1; tap 100 500; frames 2; ";
	// from the main menu: a single flight from Stockholm Arlanda (runway 01L) to Goteborg Landvetter, up to the calibrate page
	public const string route = "tap 700 280; frames 2; tap 200 150; frames 2; tap 200 215; frames 1; type Arlanda; frames 3; tap 700 110; frames 2; tap 880 540; frames 2; "
		+ "tap 700 150; frames 2; tap 200 215; frames 1; type \\b\\b\\b\\b\\b\\b\\bLandvetter; frames 3; tap 700 110; frames 2; tap 880 540; frames 2; tap 800 540; frames 2; ";
	// the calibrate tap loads the flight; the world loads and the tower clears the take-off
	public const string flight = boot + route + "tap 480 300; frames 1500; ";
	// full throttle, then pitch up for a second
	public const string take_off = "tap 60 152; frames 300; tilt 0 -0.4 0; frames 60; tilt 0 0 0; frames 100; ";

	static string start_dll { get { return Path.Combine(AppContext.BaseDirectory.Replace(Path.Combine("tests", "bin"), Path.Combine("start", "bin")), "start.dll"); } }

	// the n-th last screen printed (each starts with the menu's background)
	public static string[] last_screen(string[] output, int n)
	{
		int[] starts = Enumerable.Range(0, output.Length).Where(i => output[i] == "texture 0 0 960 600 menu_background").ToArray();
		int from = starts[starts.Length - n];
		int to = n > 1 ? starts[starts.Length - n + 1] : output.Length;
		return output.Skip(from).Take(to - from).ToArray();
	}

	// A data folder whose PlayerPrefs hold the given entries, as the game writes them
	static string data_with(Dictionary<string, string> prefs)
	{
		string data = new_data_folder();
		File.WriteAllText(Path.Combine(data, "player_prefs.json"), JsonSerializer.Serialize(prefs));
		return data;
	}

	// "key=value,..." as a dictionary; a later key wins
	static Dictionary<string, string> fields(string list, string prefix = "")
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		foreach (string f in list.Split(',', StringSplitOptions.RemoveEmptyEntries)) d[prefix + f.Split('=')[0]] = f.Split('=')[1];
		return d;
	}

	// A data folder whose first save slot holds a flight from Bromma to Arlanda in the centre's care, as the game writes
	// it (LoadSaveGame), with the given fields; its load from the menu, up to the flight
	public static string saved_flight(string changes)
	{
		string flight = "DEPARTURE_ICAO=ESSB,DEPARTURE_AIRPORT_NAME=Stockholm Bromma,DEPARTURE_RUNWAY=30,DESTINATION_ICAO=ESSA,DESTINATION_AIRPORT_NAME=Stockholm Arlanda,"
			+ "USER_AIRCRAFT_KEY=Boeing737,USER_AIRLINE=Scandinavian Airlines,USE_INTERNET_WEATHER=false,USER_SKY_CONDITION=Clear Sky,USER_RAIN_CONDITION=No Rain,USER_TIME_OF_DAY=Day,"
			+ "camera_world_position_x=36015.28,autopilot_target_heading=9,autopilot_target_altitude=1000,current_mag=30,TorqueZM=0,autopilot_enabled=False,ils_active=False,gears_state=0,"
			+ "atc_current_state=2,atc_sub_state=0,score_total_passanger_requests=0,score_passanger_late_respons=0,score_food_complaints=0,score_drinks_complaints=0,"
			+ "score_toilets_complaints=0,toilet_dirty_avarage=0,mood_percent_avarage=100," + changes;
		return data_with(new Dictionary<string, string> { ["USER_ATC_LANGUAGE"] = "English", ["save_game_0"] = JsonSerializer.Serialize(fields(flight)) });
	}
	public const string load_saved = "frames 3; tap 700 280; frames 2; tap 380 520; frames 12; tap 200 120; frames 2; tap 480 300; ";

	// A data folder whose PlayerPrefs hold a career as the game writes it (CareerObject.json_string), with a Saab 340 of
	// SAS flight 23 at Stockholm Arlanda planned to Goteborg Landvetter in the given status, when one is given; fields
	// "key=value" change the plane's; the world clock in minutes (noon)
	public static string career(int slot, long money, string status = null, string changes = "", int clock = 720)
	{
		Dictionary<string, string> career = fields("pengar=" + money + ",world_clock=" + clock + ",career_index=" + slot + ",reputation=50,num_planes=" + (status == null ? "0" : "1"));
		if (status != null)
			foreach (KeyValuePair<string, string> f in fields("airline=Scandinavian Airlines,flight_number=23,MY_KEY=Saab340,depart_ICAO=ESSA,dest_icao=ESGG,heading=000,final_sales=0,"
				+ "world_current_x=36029,world_current_y=46378,world_target_x=35003,world_target_y=45681,flight_free_food=true,flight_free_drinks=true,flight_auto_toilet=true,"
				+ "DEPARTURE_ICAO=ESSA,DEPARTURE_AIRPORT_NAME=Stockholm Arlanda,DEPARTURE_RUNWAY=01L,DESTINATION_ICAO=ESGG,DESTINATION_AIRPORT_NAME=Goteborg Landvetter,"
				+ "status=" + status + "," + changes, "c_" + slot + "_0_"))
				career[f.Key] = f.Value;
		return data_with(new Dictionary<string, string> { ["save_career_" + slot] = JsonSerializer.Serialize(career) });
	}

	public static string new_data_folder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game_test_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static string[] run(string commands, string data_folder = null, Dictionary<string, string> settings = null, List<string> errors = null)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + start_dll + "\"")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		info.Environment["PERSISTENT_DATA_PATH"] = data_folder ?? new_data_folder();
		if (settings != null) foreach (KeyValuePair<string, string> s in settings) info.Environment[s.Key] = s.Value;
		using (Process p = Process.Start(info))
		{
			p.ErrorDataReceived += (sender, e) => { if (e.Data != null && errors != null) lock (errors) errors.Add(e.Data); };
			p.BeginErrorReadLine();
			p.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd()).ToArray();
		}
	}
}
