// Stand-in of the game's server: HTTP on http://127.0.0.1:<port>/ answering the routes the program's
// requests use, from what was sent to it, with all state in memory. Each request is logged.
//   dotnet run --project stubs/GameServer -- <port> [bootStatus [maintenanceMessage]]
// bootStatus is the word boot answers (default OK; e.g. ServerMaintenance, OutdatedVersion, ObsoleteVersion).
// A client id gets the next profile id ("1", "2" ...) when the server first stores a save for it.
// Tests: using var server = GameServer.Start(port); then point the network settings at server.Url.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using System.Threading;

public class GameServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly string bootStatus;
	readonly string maintenanceMessage;
	int lastProfile;
	volatile bool stopped;

	readonly Dictionary<string, byte[]> saves = new();                  // client id -> packed save
	readonly Dictionary<string, string> profiles = new();               // profile id -> client id
	readonly Dictionary<string, int> likes = new();                     // profile id -> likes
	readonly Dictionary<string, HashSet<string>> follows = new();       // client id -> followed profile ids
	readonly Dictionary<(string network, string id), string> links = new(); // social account -> client id
	readonly Dictionary<(string cid, string network), string[]> friends = new();
	// Social account SendFriends found linked to another client, until the client's link action.
	readonly Dictionary<(string cid, string network), (string, string)> conflicts = new();

	public string Url { get; }

	GameServer(int port, string bootStatus, string maintenanceMessage)
	{
		this.bootStatus = bootStatus;
		this.maintenanceMessage = maintenanceMessage;
		Url = $"http://127.0.0.1:{port}/";
		listener.Prefixes.Add(Url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
		Console.WriteLine($"Game server stand-in listening on {Url} (boot answers {bootStatus})");
	}

	public static GameServer Start(int port, string bootStatus = "OK", string maintenanceMessage = null)
	{
		return new GameServer(port, bootStatus, maintenanceMessage);
	}

	public static void Main(string[] args)
	{
		using (Start(int.Parse(args[0]), args.Length > 1 ? args[1] : "OK", args.Length > 2 ? args[2] : null))
			Thread.Sleep(Timeout.Infinite);
	}

	public void Dispose()
	{
		stopped = true;
		listener.Close();
	}

	void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch when (stopped)
			{
				return;
			}
			try
			{
				Handle(context);
			}
			catch (Exception e)
			{
				// The listener itself may have answered already (e.g. 411 for a POST without a length).
				Console.WriteLine($"{context.Request.HttpMethod} {context.Request.Url.PathAndQuery} dropped: {e.Message}");
			}
		}
	}

	void Handle(HttpListenerContext context)
	{
		var request = context.Request;
		var body = new StreamReader(request.InputStream).ReadToEnd();
		var route = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
		int code;
		JsonObject answer;
		try
		{
			(code, answer) = Answer(request.HttpMethod, route, request.QueryString, body);
		}
		catch (Exception e)
		{
			(code, answer) = (400, null);
			Console.WriteLine($"  unreadable request: {e.Message}");
		}
		Console.WriteLine($"{request.HttpMethod} {request.Url.PathAndQuery} {(body.Length > 120 ? body[..120] + "..." : body)} -> {code}");
		var bytes = answer == null ? Array.Empty<byte>() : System.Text.Encoding.UTF8.GetBytes(answer.ToJsonString());
		context.Response.StatusCode = code;
		context.Response.ContentType = "application/json";
		context.Response.ContentLength64 = bytes.Length;
		context.Response.OutputStream.Write(bytes);
		context.Response.Close();
	}

	/// <summary>
	/// Startup and save calls answer {"status", "isNewestApi", "result"}; social calls answer bare data.
	/// </summary>
	static JsonObject Envelope(string status, JsonObject result) => new() { ["status"] = status, ["isNewestApi"] = false, ["result"] = result };

	(int, JsonObject) Answer(string method, string[] route, NameValueCollection query, string body)
	{
		switch (method, route)
		{
			case ("GET", ["api", "boot"]):
				return (200, Envelope(bootStatus, new() { ["maintenanceMessage"] = maintenanceMessage }));
			case ("GET", ["api", "admin", "cid", var pid]):
				if (string.IsNullOrEmpty(query["key"]))
					return (403, null);
				return profiles.TryGetValue(pid, out var owner) ? (200, Envelope("OK", new() { ["cid"] = owner })) : (404, null);
			case ("POST", ["api", "account", "delete", var cid]):
				Forget(cid);
				return (200, Envelope("OK", null));
			case ("POST", ["api", "save", var cid]):
				Store(cid, Convert.FromBase64String((string)JsonNode.Parse(body)["data"]));
				return (200, Envelope("OK", null));
			case ("GET", ["api", "save", var cid]):
				return saves.TryGetValue(cid, out var save) ? (200, Envelope("OK", new() { ["data"] = Convert.ToBase64String(save) })) : (404, null);

			case ("POST", ["api", "followers", "follow", var cid, var id]):
				if (!profiles.ContainsKey(id))
					return (404, null);
				Followed(cid).Add(id);
				return (200, null);
			case ("POST", ["api", "followers", "unfollow", var cid, var id]):
				return Followed(cid).Remove(id) ? (200, null) : (404, null);
			case ("GET", ["api", "social", _, var network, var id]):
			{
				links.TryGetValue((network, id), out var linked);
				byte[] raw = null;
				if (linked != null && query["detailed"] == "True")
					saves.TryGetValue(linked, out raw);
				return (200, new JsonObject { ["IsLinked"] = linked != null, ["Id"] = linked, ["RawSave"] = raw == null ? null : Convert.ToBase64String(raw) });
			}
			case ("POST", ["api", "social", "link", var cid, var network, var id]):
				if (links.TryGetValue((network, id), out var holder) && holder != cid)
					return (409, null);
				links[(network, id)] = cid;
				return (200, null);
			case ("POST", ["api", "social", "relink", var cid, var network, var id]):
				links[(network, id)] = cid;
				return (200, null);
			case ("POST", ["api", "social", "restore", var cid, var network, var id]):
				if (!links.ContainsKey((network, id)))
					return (404, null);
				Take(cid, (network, id), true);
				return (200, null);
			case ("POST", ["api", "friends", var cid]):
			{
				var posted = JsonNode.Parse(body);
				friends[(cid, (string)posted["Network"])] = posted["FriendIds"].AsArray().Select(f => (string)f).ToArray();
				return (200, null);
			}
			case ("POST", ["api", "friends", var cid, var network]):
			{
				var info = JsonNode.Parse(body);
				var account = (network, (string)info["id"]);
				// This client is already linked on that network under another id.
				if (links.Any(l => l.Value == cid && l.Key.network == network && l.Key != account))
					return (403, null);
				if (links.TryGetValue(account, out var other) && other != cid)
				{
					conflicts[(cid, network)] = account;
					return (201, new JsonObject { ["conflicted_profile"] = saves.TryGetValue(other, out var theirs) ? Convert.ToBase64String(theirs) : null });
				}
				links[account] = cid;
				friends[(cid, network)] = info["friends"].AsArray().Select(f => (string)f).ToArray();
				return (200, null);
			}
			case ("POST", ["api", "like", _, var pid]):
				if (!profiles.ContainsKey(pid))
					return (404, null);
				likes[pid] = likes.GetValueOrDefault(pid) + 1;
				return (200, new JsonObject { ["Likes"] = likes[pid] });
			case ("POST", ["api", "link", var cid, ("restore" or "save_current") and var action, var network]):
				if (!conflicts.Remove((cid, network), out var taken))
					return (404, null);
				Take(cid, taken, action == "restore");
				return (200, null);
		}
		return (404, null);
	}

	HashSet<string> Followed(string cid)
	{
		if (!follows.TryGetValue(cid, out var followed))
			follows[cid] = followed = new HashSet<string>();
		return followed;
	}

	void Store(string cid, byte[] data)
	{
		saves[cid] = data;
		if (profiles.ContainsValue(cid))
			return;
		profiles[(++lastProfile).ToString()] = cid;
		Console.WriteLine($"  profile {lastProfile} is client {cid}");
	}

	/// <summary>
	/// Links the social account to the client, first copying the save of the account's former client
	/// when asked to restore it.
	/// </summary>
	void Take(string cid, (string, string) account, bool restore)
	{
		if (restore && links.TryGetValue(account, out var from) && saves.TryGetValue(from, out var save))
			Store(cid, save);
		links[account] = cid;
	}

	void Forget(string cid)
	{
		saves.Remove(cid);
		follows.Remove(cid);
		foreach (var pid in profiles.Where(p => p.Value == cid).Select(p => p.Key).ToList())
		{
			profiles.Remove(pid);
			likes.Remove(pid);
			foreach (var followed in follows.Values)
				followed.Remove(pid);
		}
		foreach (var account in links.Where(l => l.Value == cid).Select(l => l.Key).ToList())
			links.Remove(account);
		foreach (var key in friends.Keys.Where(k => k.cid == cid).ToList())
			friends.Remove(key);
		foreach (var key in conflicts.Keys.Where(k => k.cid == cid).ToList())
			conflicts.Remove(key);
	}
}
