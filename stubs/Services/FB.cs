// Stand-in for the Facebook SDK (a sign-in service, not rebuilt here): the signed-in user, the
// friends that a test or a try gives it, answered as Graph JSON, and app requests, recorded.
using System.Collections.Generic;
using Newtonsoft.Json;

public delegate void FacebookDelegate(FBResult result);

public enum HttpMethod
{
	GET
}

public class FBResult
{
	public string Text;
}

public class FBAppRequest
{
	public string message;
	public string[] to;
	public string title;
}

public static class FB
{
	public static bool IsLoggedIn;
	public static string UserId = string.Empty;
	public static string UserName = string.Empty;

	/// <summary>
	/// Each friend as the Graph gives it: id, name, first_name, and where given scores and picture.
	/// </summary>
	public static List<Dictionary<string, object>> friends = new List<Dictionary<string, object>>();

	public static List<FBAppRequest> appRequests = new List<FBAppRequest>();

	public static void Logout()
	{
		IsLoggedIn = false;
	}

	/// <summary>
	/// A Graph call: it answers the friends, as {"data":[...]}.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback)
	{
		callback(new FBResult { Text = JsonConvert.SerializeObject(new Dictionary<string, object> { { "data", friends } }) });
	}

	public static void AppRequest(string message, string[] to, string title, FacebookDelegate callback)
	{
		appRequests.Add(new FBAppRequest { message = message, to = to, title = title });
		callback(new FBResult { Text = JsonConvert.SerializeObject(new Dictionary<string, object> { { "request", appRequests.Count.ToString() }, { "to", to } }) });
	}
}
