// The flight's internet weather and satellite terrain (J24, J26 of the jobs list), each as a user runs it
// from the start program, with the stand-in weather and imagery service running on a free port
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

public class weather_tests
{
	// the route with the weather page's internet weather button tapped before Start; then the calibrate tap
	static readonly string internet_weather_flight = game_run.boot
		+ game_run.route.Replace("tap 800 540", "tap 690 320; frames 2; tap 230 160; frames 2; tap 130 520; frames 2; tap 800 540") + "tap 480 300; ";
	// settings -> terrain -> Satellite, Back, Back; then the flight
	const string satellite_flight = game_run.boot + "tap 480 400; frames 2; tap 480 180; frames 2; tap 700 100; frames 2; tap 100 520; frames 2; tap 100 520; frames 2; "
		+ game_run.route + "tap 480 300; frames 300";
	// a screen every 10 frames while the flight loads and the weather comes in; then whether rain was made
	static readonly string screens_then_rain = string.Concat(Enumerable.Repeat("frames 10; screen; ", 20)) + "where rain_right";

	// The service (with its own table, or a table file) on a free port; WWW_HOSTS points both hosts at it
	sealed class service : IDisposable
	{
		Process process;
		public Dictionary<string, string> settings = new Dictionary<string, string>();

		public service(string table_file = null)
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			string dll = Path.Combine(AppContext.BaseDirectory.Replace(Path.Combine("tests", "bin"), Path.Combine("stubs", "weather_service", "bin")), "weather_service.dll");
			process = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" " + port + (table_file == null ? "" : " \"" + table_file + "\""))
			{
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				UseShellExecute = false,
			});
			process.ErrorDataReceived += (sender, e) => { };
			process.BeginErrorReadLine();
			Assert.StartsWith("listening on", process.StandardOutput.ReadLine());
			settings["WWW_HOSTS"] = "api.openweathermap.org=127.0.0.1:" + port + ",services.arcgisonline.com=127.0.0.1:" + port;
		}

		public void Dispose()
		{
			process.Kill();
			process.WaitForExit();
			process.Dispose();
		}
	}

	static string tile(string data, int row, int column) { return Path.Combine(data, "tiles", "256", row.ToString(), column + ".jpg"); }

	// the nine imagery tiles around Arlanda, at zoom 8
	static IEnumerable<string> arlanda_tiles(string data)
	{
		return from row in Enumerable.Range(73, 3) from column in Enumerable.Range(139, 3) select tile(data, row, column);
	}

	static void fill_cache(string data, int files)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(tile(data, 0, 0)));
		for (int i = 0; i < files; i++) File.WriteAllText(tile(data, 0, i), "old");
	}

	[Fact]
	public void internet_weather_is_built_from_the_reply_for_the_city_closest_to_the_plane()
	{
		using (service s = new service())
		{
			string[] output = game_run.run(internet_weather_flight + screens_then_rain, null, s.settings);
			// Marsta is the city closest to Arlanda; its moderate rain (id 501) makes rain, the chosen weather has none
			Assert.Contains(output, l => l.StartsWith("box ") && l.EndsWith(" Getting weather for Marsta"));
			Assert.StartsWith("rain_right position", output.Last());
		}
	}

	[Fact]
	public void without_a_reply_for_the_city_the_weather_of_the_plane_s_latitude_and_longitude_is_built()
	{
		string table = Path.Combine(game_run.new_data_folder(), "table.txt");
		File.WriteAllLines(table, new[] { "Uppsala;59.8586;17.6389;501;11;5.2;210", "Muscat;23.5880;58.3829;800;30;3.0;0" });
		using (service s = new service(table))
		{
			string[] output = game_run.run(internet_weather_flight + screens_then_rain, null, s.settings);
			// the service knows no Marsta; at Arlanda's latitude and longitude Uppsala is nearest (Muscat at them the other way round)
			Assert.Contains(output, l => Regex.IsMatch(l, @"^box .* Getting weather for 59\.\d+, 17\.\d+$"));
			Assert.StartsWith("rain_right position", output.Last());
		}
	}

	[Fact]
	public void satellite_terrain_fetches_and_caches_the_imagery_tiles_around_the_plane()
	{
		string data = game_run.new_data_folder();
		using (service s = new service())
			game_run.run(satellite_flight, data, s.settings);
		// each tile as a 256 x 256 image, under its zoom 8 row and column
		foreach (string file in arlanda_tiles(data))
			Assert.Equal(new byte[] { 0, 0, 1, 0, 0, 0, 1, 0 }, File.ReadAllBytes(file).Skip(16).Take(8));
	}

	[Fact]
	public void the_imagery_cache_is_kept_up_to_its_size_and_emptied_past_it()
	{
		string kept = game_run.new_data_folder();
		string emptied = game_run.new_data_folder();
		// 128 files are within the 32MB cache, 129 are past it; a cached tile (here a 256 x 256 PNG's header) is not fetched again
		fill_cache(kept, 127);
		byte[] cached = { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 1, 0, 0, 0, 1, 0, 8, 2, 0, 0, 0 };
		Directory.CreateDirectory(Path.GetDirectoryName(tile(kept, 74, 140)));
		File.WriteAllBytes(tile(kept, 74, 140), cached);
		fill_cache(emptied, 129);
		using (service s = new service())
		{
			game_run.run(satellite_flight, kept, s.settings);
			game_run.run(satellite_flight, emptied, s.settings);
		}
		Assert.Equal(cached, File.ReadAllBytes(tile(kept, 74, 140)));
		Assert.Equal(127 + 9, Directory.GetFiles(Path.Combine(kept, "tiles"), "*.jpg", SearchOption.AllDirectories).Length);
		Assert.Equal(arlanda_tiles(emptied).OrderBy(f => f), Directory.GetFiles(Path.Combine(emptied, "tiles"), "*.jpg", SearchOption.AllDirectories).OrderBy(f => f));
	}
}
