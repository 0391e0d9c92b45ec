// Runs the start program as a user does: the commands go to its standard input, and what it
// prints is read back. Each run has its own saved data folder unless a test passes one.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

static class game_run
{
	static string start_dll { get { return Path.Combine(AppContext.BaseDirectory.Replace(Path.Combine("tests", "bin"), Path.Combine("start", "bin")), "start.dll"); } }

	public static string new_data_folder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game_test_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static string[] run(string commands, string data_folder = null, Dictionary<string, string> settings = null)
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
			p.ErrorDataReceived += (sender, e) => { };
			p.BeginErrorReadLine();
			p.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd()).ToArray();
		}
	}
}
