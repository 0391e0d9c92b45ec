// Stand-in for the two internet services the flight scene asks, as one local HTTP service on
// 127.0.0.1 (WWW_HOSTS points their hosts at it):
// - the weather service (weather.cs): /data/2.5/weather?q=<city> or ?lat=<latitude>&lon=<longitude>
//   answers the current weather of that city, or of the table's city nearest the point, in the
//   service's JSON form (main.temp in Kelvin, wind.speed, wind.deg, weather[0].main/description/id);
//   an unknown city is a 404;
// - the imagery tile server (tiles_controller.cs): .../tile/<zoom>/<row>/<column>.jpg answers a blank
//   256 x 256 image (a PNG).
// The current weather is a table of the world data's cities; a table file may replace it.
// Start: dotnet weather_service.dll PORT [TABLE_FILE]; it prints "listening on <address>" when ready.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;

/// <summary>
/// Main loads the default or file table into cities, rejecting weather ids that conditions lacks,
/// then answers requests one at a time, logging any exception and closing each response.
/// answer_weather matches q case-insensitively; for lat and lon it takes the table city with the
/// least haversine distance. It reports the temperature as Celsius plus 273.15, rounded to two
/// places.
/// </summary>
static class weather_service
{
	// city; latitude; longitude; weather id; temperature in °C; wind speed in m/s; wind from, in degrees
	static readonly string[] default_table = {
		"Stockholm;59.3293;18.0686;803;12;4.1;230",
		"Uppsala;59.8586;17.6389;804;11;3.6;220",
		"Marsta;59.6217;17.8548;501;11;5.2;210",
		"Sigtuna;59.6173;17.7236;500;11;4.8;210",
		"Sodertalje;59.1955;17.6253;802;10;3.1;250",
		"Vasteras;59.6099;16.5448;801;12;2.6;270",
		"Eskilstuna;59.3666;16.5077;800;13;2.1;280",
		"Orebro;59.2753;15.2134;800;13;1.5;300",
		"Norrkoping;58.5877;16.1924;802;12;3.4;200",
		"Nykoping;58.7530;17.0079;803;12;4.0;190",
		"Linkoping;58.4108;15.6214;801;13;2.8;220",
		"Visby;57.6348;18.2948;701;10;6.2;180",
		"Goteborg;57.7089;11.9746;521;9;7.7;240",
		"Boras;57.7210;12.9401;520;8;5.1;240",
		"Kungsbacka;57.4872;12.0761;502;9;8.2;230",
		"Trollhattan;58.2837;12.2886;804;9;4.4;250",
		"Jonkoping;57.7826;14.1618;803;10;3.9;260",
		"Malmo;55.6050;13.0038;211;14;9.3;200",
		"Lund;55.7047;13.1910;201;14;8.8;200",
		"Helsingborg;56.0465;12.6945;500;13;6.9;210",
		"Trelleborg;55.3751;13.1569;802;14;7.1;190",
		"Ystad;55.4295;13.8200;801;14;6.4;180",
		"Umea;63.8258;20.2630;600;-2;3.3;340",
		"Copenhagen;55.6761;12.5683;804;13;7.5;220",
		"Roskilde;55.6419;12.0804;803;13;6.8;230",
		"Helsingor;56.0360;12.6136;500;12;7.0;210",
		"Oslo;59.9139;10.7522;800;8;1.9;20",
		"Lillestrom;59.9560;11.0492;801;7;2.2;30",
		"Jessheim;60.1415;11.1747;800;6;2.4;10",
		"Drammen;59.7439;10.2045;802;8;2.0;40",
		"Hamar;60.7945;11.0680;601;1;3.0;350",
		"Helsinki;60.1699;24.9384;741;6;1.2;90",
		"Espoo;60.2055;24.6559;701;6;1.6;100",
		"Vantaa;60.2934;25.0378;741;5;1.0;80",
		"Porvoo;60.3932;25.6650;300;6;2.9;110",
		"London;51.5074;-0.1278;302;15;4.6;250",
		"Hounslow;51.4746;-0.3680;301;15;4.3;250",
		"New York;40.7128;-74.0060;802;21;5.7;300",
		"Tokyo;35.6762;139.6503;801;24;3.2;150",
	};

	// the service's groups and descriptions of the weather ids in use
	static readonly Dictionary<int, string[]> conditions = new Dictionary<int, string[]> {
		{ 200, new[] { "Thunderstorm", "thunderstorm with light rain" } },
		{ 201, new[] { "Thunderstorm", "thunderstorm with rain" } },
		{ 211, new[] { "Thunderstorm", "thunderstorm" } },
		{ 300, new[] { "Drizzle", "light intensity drizzle" } },
		{ 301, new[] { "Drizzle", "drizzle" } },
		{ 302, new[] { "Drizzle", "heavy intensity drizzle" } },
		{ 500, new[] { "Rain", "light rain" } },
		{ 501, new[] { "Rain", "moderate rain" } },
		{ 502, new[] { "Rain", "heavy intensity rain" } },
		{ 520, new[] { "Rain", "light intensity shower rain" } },
		{ 521, new[] { "Rain", "shower rain" } },
		{ 600, new[] { "Snow", "light snow" } },
		{ 601, new[] { "Snow", "snow" } },
		{ 701, new[] { "Mist", "mist" } },
		{ 741, new[] { "Fog", "fog" } },
		{ 800, new[] { "Clear", "clear sky" } },
		{ 801, new[] { "Clouds", "few clouds" } },
		{ 802, new[] { "Clouds", "scattered clouds" } },
		{ 803, new[] { "Clouds", "broken clouds" } },
		{ 804, new[] { "Clouds", "overcast clouds" } },
	};

	class city_weather
	{
		public string name;
		public double lat, lon, celsius, wind_speed, wind_deg;
		public int id;
	}

	static List<city_weather> cities = new List<city_weather>();
	static byte[] blank_tile;

	static int Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		if (args.Length < 1 || !int.TryParse(args[0], out int port))
		{
			Console.Error.WriteLine("usage: weather_service PORT [TABLE_FILE]");
			return 2;
		}
		foreach (string row in args.Length > 1 ? File.ReadAllLines(args[1]) : default_table)
		{
			if (row.Trim().Length == 0 || row.StartsWith("#")) continue;
			string[] f = row.Split(';');
			city_weather c = new city_weather { name = f[0].Trim(), lat = double.Parse(f[1]), lon = double.Parse(f[2]), id = int.Parse(f[3]), celsius = double.Parse(f[4]), wind_speed = double.Parse(f[5]), wind_deg = double.Parse(f[6]) };
			if (!conditions.ContainsKey(c.id)) throw new FormatException("unknown weather id " + c.id + " for " + c.name);
			cities.Add(c);
		}
		blank_tile = new UnityEngine.Texture2D(256, 256).EncodeToPNG();

		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Console.WriteLine("listening on http://127.0.0.1:" + port + "/");
		Console.Out.Flush();
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			try { answer(context); }
			catch (Exception e) { Console.Error.WriteLine(e); }
			finally { context.Response.Close(); }
		}
	}

	static void answer(HttpListenerContext context)
	{
		Console.Error.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery);
		// Every other path, tile or not, gets status 200 and the same blank PNG.
		if (context.Request.Url.AbsolutePath.EndsWith("/data/2.5/weather"))
			answer_weather(context);
		else
			send(context, 200, "image/png", blank_tile);
	}

	static void answer_weather(HttpListenerContext context)
	{
		// Parameters other than q, lat and lon are ignored. No appid key is checked, unlike the
		// real weather service, which refuses a request without one. units and lang have no
		// effect, so temperatures always come in Kelvin and descriptions in English.
		string q = context.Request.QueryString["q"];
		city_weather found;
		if (q != null)
		{
			found = cities.FirstOrDefault(c => string.Equals(c.name, q, StringComparison.OrdinalIgnoreCase));
			if (found == null)
			{
				send_json(context, 404, new { cod = "404", message = "city not found" });
				return;
			}
		}
		else
		{
			double la = double.Parse(context.Request.QueryString["lat"]), lo = double.Parse(context.Request.QueryString["lon"]);
			found = cities.OrderBy(c => distance_km(la, lo, c.lat, c.lon)).First();
		}
		string[] condition = conditions[found.id];
		send_json(context, 200, new {
			coord = new { lon = found.lon, lat = found.lat },
			weather = new[] { new { id = found.id, main = condition[0], description = condition[1] } },
			main = new { temp = Math.Round(found.celsius + 273.15, 2) },
			wind = new { speed = found.wind_speed, deg = found.wind_deg },
			name = found.name,
			cod = 200,
		});
	}

	// great-circle distance (haversine)
	static double distance_km(double lat1, double lon1, double lat2, double lon2)
	{
		double d_lat = (lat2 - lat1) * Math.PI / 180.0;
		double d_lon = (lon2 - lon1) * Math.PI / 180.0;
		double a = Math.Sin(d_lat / 2) * Math.Sin(d_lat / 2)
			+ Math.Cos(lat1 * Math.PI / 180.0) * Math.Cos(lat2 * Math.PI / 180.0) * Math.Sin(d_lon / 2) * Math.Sin(d_lon / 2);
		return 6371.0 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
	}

	static void send_json(HttpListenerContext context, int status, object value)
	{
		send(context, status, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(JsonSerializer.Serialize(value)));
	}

	static void send(HttpListenerContext context, int status, string content_type, byte[] body)
	{
		context.Response.StatusCode = status;
		context.Response.ContentType = content_type;
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write(body, 0, body.Length);
	}
}
