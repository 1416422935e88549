// Stand-in for the game's two web services, reached through the HTTP proxy setting so that the fixed host names
// in the code land here: levels.php answers the map files in its maps folder as a JSON array of {Name, Map,
// Timestamp}; the analytics endpoint gives each device a user id (newuser) and records sessions (newsession).
// It listens on loopback only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace WebServices
{
	public class Server
	{
		readonly TcpListener listener;
		readonly string mapsFolder;
		readonly Dictionary<string, int> userIds = new Dictionary<string, int>();
		public readonly List<Dictionary<string, string>> sessions = new List<Dictionary<string, string>>();

		public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

		public Server(int port, string mapsFolder)
		{
			this.mapsFolder = mapsFolder;
			listener = new TcpListener(IPAddress.Loopback, port);
		}

		public Server Start()
		{
			listener.Start();
			Task.Run(Accept);
			return this;
		}

		public void Stop() => listener.Stop();

		async Task Accept()
		{
			while (true)
			{
				TcpClient client;
				try { client = await listener.AcceptTcpClientAsync(); }
				catch (Exception) { return; }
				_ = Task.Run(() => Serve(client));
			}
		}

		void Serve(TcpClient client)
		{
			using (client)
			using (var stream = client.GetStream())
			{
				var reader = new StreamReader(stream, Encoding.ASCII);
				var requestLine = reader.ReadLine() ?? "";
				while (!string.IsNullOrEmpty(reader.ReadLine())) { }
				var parts = requestLine.Split(' ');
				int status = 200;
				string body;
				try { body = parts.Length >= 2 && parts[0] == "GET" ? Answer(parts[1], ref status) : Fail(ref status, 405); }
				catch (Exception e) { status = 500; body = e.Message; }
				var bytes = Encoding.UTF8.GetBytes(body);
				var head = $"HTTP/1.1 {status} {(status == 200 ? "OK" : "Error")}\r\nContent-Type: application/json\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n";
				stream.Write(Encoding.ASCII.GetBytes(head));
				stream.Write(bytes);
			}
		}

		static string Fail(ref int status, int code) { status = code; return ""; }

		/// <summary>The answer to one GET, for a request target in absolute (proxy) or origin form.</summary>
		public string Answer(string target, ref int status)
		{
			var uri = target.StartsWith("http") ? new Uri(target) : new Uri("http://localhost" + target);
			var query = uri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries)
				.Select(p => p.Split('=', 2)).GroupBy(p => Uri.UnescapeDataString(p[0]))
				.ToDictionary(g => g.Key, g => Uri.UnescapeDataString(g.First().Length > 1 ? g.First()[1] : ""));
			Console.WriteLine($"[web services] GET {uri}");
			if (uri.AbsolutePath.EndsWith("/levels.php")) return Maps();
			if (uri.AbsolutePath.Contains("/analytics/")) return Analytics(query);
			return Fail(ref status, 404);
		}

		string Maps()
		{
			var maps = Directory.GetFiles(mapsFolder, "*.txt").OrderBy(f => f).Select(f => new Dictionary<string, object>
			{
				["Name"] = Path.GetFileName(f),
				["Map"] = File.ReadAllText(f),
				["Timestamp"] = new DateTimeOffset(File.GetLastWriteTimeUtc(f)).ToUnixTimeSeconds(),
			});
			return JsonSerializer.Serialize(maps);
		}

		string Analytics(Dictionary<string, string> query)
		{
			query.TryGetValue("method", out var method);
			object result;
			lock (userIds)
			{
				if (method == "newuser")
				{
					string device = query.TryGetValue("params[device_id]", out var d) ? d : "";
					if (!userIds.TryGetValue(device, out var id)) userIds[device] = id = userIds.Count + 1;
					result = new { id };
				}
				else if (method == "newsession")
				{
					var session = query.Where(p => p.Key.StartsWith("params[")).ToDictionary(p => p.Key.Substring(7).TrimEnd(']'), p => p.Value);
					sessions.Add(session);
					Console.WriteLine("[web services] session " + string.Join(" ", session.Select(p => p.Key + "=" + p.Value)));
					result = new { session = sessions.Count };
				}
				else
					return JsonSerializer.Serialize(new { jsonrpc = "2.0", error = new { code = -32601, message = "Method not found" }, id = 1 });
			}
			return JsonSerializer.Serialize(new { jsonrpc = "2.0", result, id = 1 });
		}

		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8077;
			string maps = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "maps");
			var server = new Server(port, maps).Start();
			Console.WriteLine($"web services stand-in listening on 127.0.0.1:{server.Port}, maps from {maps}");
			Console.WriteLine($"point a run at it with: export http_proxy=http://127.0.0.1:{server.Port}");
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		}
	}
}
