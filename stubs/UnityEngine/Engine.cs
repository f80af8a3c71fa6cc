// Stand-in for the Unity engine's player loop. The host (example/ or a test) gives the build's
// scene list and a scene builder, and runs frames. Not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// The build's scenes in build order; a scene's index is its place here.
		/// </summary>
		public static string[] scenes = new string[0];

		/// <summary>
		/// Builds the scene of that name once the old scene is gone.
		/// </summary>
		public static Action<string> sceneBuilder;

		internal static List<GameObject> objects = new List<GameObject>();
		static List<Routine> routines = new List<Routine>();
		static string levelToLoad;

		/// <summary>
		/// A scene is waiting to load or a coroutine (a request among them) is still running.
		/// </summary>
		public static bool IsBusy
		{
			get { return levelToLoad != null || routines.Count > 0; }
		}

		internal static void LoadLevel(string name)
		{
			levelToLoad = name;
		}

		/// <summary>
		/// One frame: a pending scene load, then Start, Update and the coroutines.
		/// </summary>
		public static void Frame()
		{
			Time.Tick();
			if (levelToLoad != null)
			{
				string level = levelToLoad;
				levelToLoad = null;
				foreach (GameObject go in objects.ToArray())
				{
					if (go.transform.parent == null && !go.kept)
					{
						Object.Destroy(go);
					}
				}
				if (sceneBuilder != null)
				{
					sceneBuilder(level);
				}
				foreach (GameObject go in objects.ToArray())
				{
					go.SendMessage("OnLevelWasLoaded", Array.IndexOf(scenes, level));
				}
			}
			foreach (MonoBehaviour behaviour in Running())
			{
				if (!behaviour.started)
				{
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in Running())
			{
				Send(behaviour, "Update");
			}
			foreach (Routine routine in routines.ToArray())
			{
				if (!routine.Step())
				{
					routines.Remove(routine);
				}
			}
		}

		/// <summary>
		/// For tests: destroys every object and clears coroutines and PlayerPrefs.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null)
				{
					Object.Destroy(go);
				}
			}
			routines.Clear();
			levelToLoad = null;
			PlayerPrefs.DeleteAll();
		}

		/// <summary>
		/// The player quits: PlayerPrefs are saved.
		/// </summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
		}

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> running = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component component in go.components)
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour != null && behaviour.enabled && go.activeInHierarchy)
					{
						running.Add(behaviour);
					}
				}
			}
			return running;
		}

		/// <summary>
		/// Calls the component's method of that name, public or not, with the value if it takes
		/// one; an exception is logged, as the engine does.
		/// </summary>
		internal static void Send(Component component, string methodName, object value = null)
		{
			MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null || component.destroyed)
			{
				return;
			}
			try
			{
				method.Invoke(component, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static void Enable(Component component)
		{
			if (!component.awoken)
			{
				component.awoken = true;
				Send(component, "Awake");
			}
			Behaviour behaviour = component as Behaviour;
			if (behaviour != null && behaviour.enabled)
			{
				Send(component, "OnEnable");
			}
		}

		internal static void Disable(Component component)
		{
			Behaviour behaviour = component as Behaviour;
			if (behaviour != null && behaviour.enabled && component.gameObject.activeInHierarchy)
			{
				Send(component, "OnDisable");
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine running = new Routine { owner = owner, routine = routine };
			if (running.Step())
			{
				routines.Add(running);
			}
		}

		/// <summary>
		/// A coroutine: null or a number waits a frame, a WWW waits until its request is done.
		/// </summary>
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator routine;

			public bool Step()
			{
				WWW request = routine.Current as WWW;
				if (owner == null || !owner.gameObject.activeInHierarchy)
				{
					return false;
				}
				if (request != null && !request.isDone)
				{
					return true;
				}
				try
				{
					return routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					return false;
				}
			}
		}
	}
}
