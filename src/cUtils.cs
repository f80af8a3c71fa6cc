using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class cUtils
{
	public static bool IsNetWorkAvailable()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	/// <summary>
	/// The JSON object in the text, or null when the text is not one.
	/// </summary>
	public static Dictionary<string,object> GetResponseDict(string text)
	{
		try
		{
			return JSONPlatformHelper.Deserialize<Dictionary<string,object>>(text);
		}
		catch (Exception)
		{
			return null;
		}
	}

	/// <summary>
	/// The value as text, empty when absent.
	/// </summary>
	public static string GetString(Dictionary<string,object> dict, string key)
	{
		return dict.ContainsKey(key) && dict[key] != null ? dict[key].ToString() : string.Empty;
	}

	public static string getDataValueForKey(Dictionary<string,object> dict, string key)
	{
		return GetString(dict, key);
	}

	/// <summary>
	/// Seconds since 1970-01-01 UTC.
	/// </summary>
	public static double ConvertFromTimeToUnix(DateTime time)
	{
		return (time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}

	public static string Md5Sum(string text)
	{
		return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
	}
}
