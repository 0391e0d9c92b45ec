// Stand-in for the Unity engine's WWW: it reads file:/// and http:// addresses (the request is made
// when the WWW is made; a coroutine that yields it goes on in the next frame). The WWW_HOSTS
// setting points hosts at other addresses, e.g.
// WWW_HOSTS="api.example.org=127.0.0.1:8085,tiles.example.org=127.0.0.1:8085".
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		byte[] bytes;
		Texture2D image;
		public string error;

		public WWW(string url)
		{
			try
			{
				if (url.StartsWith("file://"))
					bytes = File.ReadAllBytes(url.Substring("file://".Length).Replace("//", "/"));
				else
				{
					HttpResponseMessage reply = client.GetAsync(redirect(url)).GetAwaiter().GetResult();
					bytes = reply.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!reply.IsSuccessStatusCode) error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
				bytes = new byte[0];
			}
		}

		static string redirect(string url)
		{
			Uri uri = new Uri(url);
			foreach (string pair in (Environment.GetEnvironmentVariable("WWW_HOSTS") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] host_to = pair.Split('=');
				if (host_to.Length == 2 && host_to[0].Trim() == uri.Host)
					return "http://" + host_to[1].Trim() + uri.PathAndQuery;
			}
			return url;
		}

		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get
			{
				if (image == null) image = Texture2D.from_image(bytes);
				return image;
			}
		}
		public void Dispose() { }
	}
}
