using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public static class JSONPlatformHelper
{
	/// <summary>
	/// JSON objects become Dictionary&lt;string,object&gt;, arrays List&lt;object&gt; and the rest plain
	/// values; bad text throws.
	/// </summary>
	public static T Deserialize<T>(string json)
	{
		return (T)Plain(JToken.Parse(json));
	}

	static object Plain(JToken token)
	{
		if (token is JObject)
		{
			Dictionary<string,object> dict = new Dictionary<string,object>();
			foreach (JProperty property in ((JObject)token).Properties())
			{
				dict[property.Name] = Plain(property.Value);
			}
			return dict;
		}
		if (token is JArray)
		{
			List<object> list = new List<object>();
			foreach (JToken item in (JArray)token)
			{
				list.Add(Plain(item));
			}
			return list;
		}
		return ((JValue)token).Value;
	}
}
