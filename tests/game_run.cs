// Runs the start program as a user does: the commands go to its standard input, and what it
// prints is read back. Each run has its own saved data folder unless a test passes one.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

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
