/*
 * Passes each message straight on to UnityEngine.Debug.Log, adding nothing.
 */
namespace DebugUtility
{
	public static class Debug
	{
		public static void Log(object message)
		{
			UnityEngine.Debug.Log(message);
		}
	}
}
