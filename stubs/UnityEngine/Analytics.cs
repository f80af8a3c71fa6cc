// Stand-in for the Unity engine's analytics service: there is no analytics server here, so each
// event is written to the log with its values. Not the engine's code.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Debug.Log("Analytics event: " + customEventName + " " + JsonConvert.SerializeObject(eventData));
		}
	}
}
