// Stand-in for the game's web service: answers the requests src/I2Service.cs builds (accounts and
// clash mobs) from data held in memory, loaded from seed.json beside it at the start. Accounts
// stored by requests are also written to <data folder>/accounts.json when a data folder is given,
// and read back at the next start.
//   dotnet run --project stubs/GameServer -- [port, default 5080] [data folder, else GAME_SERVER_DATA]
//   In-process: GameServer server = GameServer.Start(port); ... server.Stop();
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameServer
{
	class ClashMob
	{
		public string Name, Type, Title, Description, Descriptor;
		public int ID, Target, Current, Reward;
		public DateTime EndUtc;
	}

	static readonly JsonDocumentOptions JsonOptions = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

	public readonly string Url;
	readonly HttpListener listener = new HttpListener();
	// SocialID -> account JSON, compact, quotes in texts written as \u0022 (I2Service unescapes \" itself)
	readonly Dictionary<string, string> accounts = new Dictionary<string, string>();
	readonly List<ClashMob> mobs = new List<ClashMob>();
	readonly string dataFile;

	// Listens on http://127.0.0.1:<port>/ until Stop(); dataDir null keeps stored accounts in memory only.
	public static GameServer Start(int port, string dataDir = null)
	{
		return new GameServer(port, dataDir);
	}

	GameServer(int port, string dataDir)
	{
		DateTime now = DateTime.UtcNow;
		using (JsonDocument seed = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")), JsonOptions))
		{
			LoadAccounts(seed.RootElement.GetProperty("accounts"));
			foreach (JsonElement m in seed.RootElement.GetProperty("clashmobs").EnumerateArray())
				mobs.Add(new ClashMob {
					Name = m.GetProperty("Name").GetString(), ID = m.GetProperty("ID").GetInt32(),
					Target = m.GetProperty("Target").GetInt32(), Current = m.GetProperty("Current").GetInt32(),
					EndUtc = now.AddSeconds(m.GetProperty("EndsIn").GetInt32()), Reward = m.GetProperty("Reward").GetInt32(),
					Type = m.GetProperty("Type").GetString(), Title = m.GetProperty("Title").GetString(),
					Description = m.GetProperty("Description").GetString(), Descriptor = m.GetProperty("Descriptor").GetString() });
		}
		if (!string.IsNullOrEmpty(dataDir))
		{
			Directory.CreateDirectory(dataDir);
			dataFile = Path.Combine(dataDir, "accounts.json");
			if (File.Exists(dataFile))
				using (JsonDocument stored = JsonDocument.Parse(File.ReadAllText(dataFile), JsonOptions)) LoadAccounts(stored.RootElement);
		}
		Url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(Url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		listener.Close();
	}

	void LoadAccounts(JsonElement list)
	{
		foreach (JsonElement a in list.EnumerateArray())
			accounts[a.GetProperty("SocialID").GetString()] = JsonSerializer.Serialize(a);
	}

	// One request at a time, so the data needs no lock.
	void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }	// stopped
			string answer;
			try { answer = Answer(context.Request.RawUrl); }
			catch (Exception) { answer = "false"; }
			try
			{
				byte[] body = Encoding.UTF8.GetBytes(answer);
				context.Response.ContentType = "text/plain; charset=utf-8";
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
			catch (Exception) { }	// the caller went away
		}
	}

	// The query is read from the raw URL: I2Service escapes each value (the account JSON too).
	string Answer(string rawUrl)
	{
		int q = rawUrl.IndexOf('?');
		string path = (q < 0 ? rawUrl : rawUrl.Substring(0, q)).Trim('/');
		Dictionary<string, string> args = new Dictionary<string, string>();
		if (q >= 0)
			foreach (string pair in rawUrl.Substring(q + 1).Split('&'))
			{
				int e = pair.IndexOf('=');
				if (e > 0) args[pair.Substring(0, e)] = Uri.UnescapeDataString(pair.Substring(e + 1));
			}
		args.TryGetValue("data", out string data);

		if (path == "accounts" && data != null)
		{
			if (args.TryGetValue("sid", out string sid))
			{
				using (JsonDocument account = JsonDocument.Parse(data)) accounts[sid] = JsonSerializer.Serialize(account.RootElement);
				if (dataFile != null) File.WriteAllText(dataFile, "// Accounts stored by the game service stand-in (stubs/GameServer).\n[\n" + string.Join(",\n", accounts.Values) + "\n]\n");
				return "true";
			}
			return Join(data.Split(',').Where(accounts.ContainsKey).Select(i => i + ":" + accounts[i]));
		}

		if (path == "clashmobs")
		{
			if (args.TryGetValue("id", out string id) && args.TryGetValue("inc", out string inc))
			{
				ClashMob mob = mobs.Find(m => m.ID == int.Parse(id));
				if (mob == null || mob.EndUtc <= DateTime.UtcNow) return "false";
				mob.Current += int.Parse(inc);
				return "true";
			}
			if (data != null)
			{
				string[] keys = data.Split(',');
				bool byId = args.TryGetValue("by", out string by) && by == "id";
				// By name (the map) only running mobs; by id (the played ones) all of them.
				return Join(mobs.Where(m => byId ? keys.Contains(m.ID.ToString()) : keys.Contains(m.Name) && m.EndUtc > DateTime.UtcNow).Select(Entry));
			}
		}
		return "false";
	}

	static string Join(IEnumerable<string> entries)
	{
		string result = string.Join("|", entries);
		return result.Length > 0 ? result : "false";
	}

	// The text I2ClashMob / cClashMob.Deserialize read; TimeLeft counts down from the seed's EndsIn.
	static string Entry(ClashMob m)
	{
		int timeLeft = (int)Math.Floor((m.EndUtc - DateTime.UtcNow).TotalSeconds);
		return string.Format("{0}:ID={1},Target={2},Current={3},TimeLeft={4},Reward={5},Type={6},Title='{7}',Description='{8}',Descriptor=({9})",
			m.Name, m.ID, m.Target, m.Current, timeLeft, m.Reward, m.Type, m.Title, m.Description, m.Descriptor);
	}

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
		string dataDir = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
		GameServer server = Start(port, dataDir);
		Console.WriteLine("Game service stand-in on " + server.Url + (dataDir != null ? " (accounts kept in " + dataDir + ")" : ""));
		Thread.Sleep(Timeout.Infinite);
	}
}
