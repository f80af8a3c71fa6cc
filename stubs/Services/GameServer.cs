// Stand-in for the game's server, its error-report host and its settings host (servers, not
// rebuilt here): a small HTTP server on 127.0.0.1 that keeps users in memory and answers the
// paths that the game calls, in the JSON shape that its parsers read. Point WWW_BASE_URL at it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;

public class GameServer
{
	HttpListener listener;

	/// <summary>
	/// The users by Facebook id, each with the fields that ins_u stored.
	/// </summary>
	public Dictionary<string, NameValueCollection> users = new Dictionary<string, NameValueCollection>();

	public List<NameValueCollection> purchases = new List<NameValueCollection>();

	/// <summary>
	/// Like the store, the server cannot confirm a receipt here (E12); only a test sets this.
	/// </summary>
	public bool confirmReceipts;

	/// <summary>
	/// Listens on a free loopback port and gives its base address.
	/// </summary>
	public string Start()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		listener = new HttpListener();
		listener.Prefixes.Add(url + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
		return url;
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context = listener.GetContext();
			Console.WriteLine("Game server: " + context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath);
			NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
			string body;
			lock (users)
			{
				body = Answer(context.Request.Url.AbsolutePath, form);
			}
			byte[] bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
			context.Response.StatusCode = body == null ? 404 : 200;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	static string Json(string error, string status, object data = null)
	{
		return JsonConvert.SerializeObject(new Dictionary<string, object> { { "error", error }, { "status", status }, { "data", data } });
	}

	static string After(string path, string part)
	{
		return path.Substring(path.IndexOf(part) + part.Length).Split('/')[0];
	}

	List<Dictionary<string, object>> Leaderboard()
	{
		return users.Select(user => new Dictionary<string, object> { { "fb_id", user.Key }, { "name", user.Value["fb_username"] }, { "score", int.Parse(user.Value["score"] ?? "0") } }).OrderByDescending(player => (int)player["score"]).ToList();
	}

	string Answer(string path, NameValueCollection form)
	{
		string[] required = { "pid", "data", "device_token" };
		if (required.Any(field => form[field] != null && form[field].Trim() == string.Empty))
		{
			return Json("E3", "S2");
		}
		if (path.EndsWith(".txt"))
		{
			string file = Path.Combine(AppContext.BaseDirectory, Path.GetFileName(path));
			return File.Exists(file) ? File.ReadAllText(file) : null;
		}
		if (path.Contains("/us/get_xp/") || path.Contains("/us/get_u/"))
		{
			NameValueCollection user;
			if (!users.TryGetValue(After(path, path.Contains("get_xp") ? "/get_xp/" : "/get_u/"), out user))
			{
				return Json("E10", "S2");
			}
			if (path.Contains("/us/get_u/"))
			{
				return Json(string.Empty, "S1", new Dictionary<string, object> { { "user_data", user["data"] } });
			}
			return Json(string.Empty, "S1", new Dictionary<string, object> { { "u_xp", user["xp"] }, { "u_level", user["level"] }, { "leaderboard", Leaderboard() } });
		}
		if (path.Contains("/us/ins_u/"))
		{
			string id = After(path, "/ins_u/");
			bool creating = path.EndsWith("/0");
			if (creating == users.ContainsKey(id))
			{
				return creating ? Json("E11", "S3") : Json("E10", "S2");
			}
			users[id] = form;
			return Json(string.Empty, "S1");
		}
		if (path.Contains("/iap/ins_iap"))
		{
			if (form["receipt"] != null)
			{
				return confirmReceipts ? Json(string.Empty, "S1") : Json("E12", "S2");
			}
			purchases.Add(form);
			return Json(string.Empty, "S1");
		}
		if (path.Contains("/iap/credit_transaction"))
		{
			return Json("E12", "S2");
		}
		if (path.Contains("/notificationsetting/save_device_token"))
		{
			return Json(string.Empty, "S1");
		}
		if (path.Contains("/tournament/tournament_leaderboard"))
		{
			return Json(string.Empty, "S1", Leaderboard());
		}
		if (path.Contains("ClientErrors"))
		{
			Console.WriteLine("Game server: error report " + form["type"] + ": " + form["data"]);
			return Json(string.Empty, "S1");
		}
		return null;
	}
}
