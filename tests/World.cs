using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine's part for the tests: a fresh engine, the server stand-in, frames, and scene parts.
/// </summary>
static class World
{
	public static readonly GameServer server = new GameServer();
	public static readonly string serverUrl = server.Start();
	static readonly string[] builtInUrls = { gConstants.BASE_URL, gConstants.SERVER_URL_USER, gConstants.SERVER_URL_IAP, gConstants.SERVER_URL_IAP_SUBMISSION, gConstants.SEND_DEVICE_TOKEN_URL };
	static StringWriter log;

	/// <summary>
	/// No objects or prefs, online, requests going to the server stand-in, the log captured.
	/// </summary>
	public static void Reset()
	{
		Engine.Reset();
		Engine.scenes = Enum.GetNames(typeof(Scenes));
		Engine.sceneBuilder = Program.BuildScene;
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "coinpusher-tests");
		Directory.CreateDirectory(Application.persistentDataPath);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Environment.SetEnvironmentVariable(WWW.BaseUrlSetting, serverUrl);
		Debug.isDebugBuild = false;
		gConstants.BASE_URL = builtInUrls[0];
		gConstants.SERVER_URL_USER = builtInUrls[1];
		gConstants.SERVER_URL_IAP = builtInUrls[2];
		gConstants.SERVER_URL_IAP_SUBMISSION = builtInUrls[3];
		gConstants.SEND_DEVICE_TOKEN_URL = builtInUrls[4];
		cUI.activeId = cUI.UI.mainMenu;
		cHudDialogs.currentDialogId = mHudDialogs.DialogId.none;
		MSShopManager.purchaseSuccessListeners = null;
		MSShopManager.purchaseFailedListeners = null;
		MSShopManager.purchaseCanceledListeners = null;
		MSShopManager.networkUnavailableListeners = null;
		FB.IsLoggedIn = false;
		FB.friends.Clear();
		FB.appRequests.Clear();
		lock (server.users)
		{
			server.users.Clear();
			server.purchases.Clear();
		}
		server.confirmReceipts = false;
		log = new StringWriter();
		Console.SetOut(log);
	}

	/// <summary>
	/// The captured log; the server stand-in writes from its own thread, under Console.Out's lock.
	/// </summary>
	public static string Log
	{
		get { lock (Console.Out) { return log.ToString(); } }
	}

	/// <summary>
	/// Sends every request to a loopback port where nothing listens, so that each one fails.
	/// </summary>
	public static void ServerDown()
	{
		ServerSilent().Stop();
	}

	/// <summary>
	/// Sends every request to a loopback port that takes it and never answers; Stop makes it fail.
	/// </summary>
	public static TcpListener ServerSilent()
	{
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		Environment.SetEnvironmentVariable(WWW.BaseUrlSetting, "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port);
		return silent;
	}

	/// <summary>
	/// Runs frames until no scene load or coroutine (requests among them) is left.
	/// </summary>
	public static void Run()
	{
		Engine.Frame();
		for (int i = 0; i < 1000 && Engine.IsBusy; i++)
		{
			Thread.Sleep(5);
			Engine.Frame();
		}
	}

	/// <summary>
	/// The loading scene as the start builds it, started.
	/// </summary>
	public static void Boot()
	{
		Program.BuildScene("SceneLoading");
		Engine.Frame();
	}

	public static T Make<T>(string name = null) where T : Component
	{
		return (T)Fill(new GameObject(name ?? typeof(T).Name).AddComponent(typeof(T)));
	}

	/// <summary>
	/// Fills each public object, component and array field with new child objects, as a scene
	/// would set them in the inspector.
	/// </summary>
	public static Component Fill(Component component)
	{
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
			if (type == typeof(GameObject) || type.IsSubclassOf(typeof(Component)))
			{
				Array parts = Array.CreateInstance(type, field.FieldType.IsArray ? 4 : 1);
				for (int i = 0; i < parts.Length; i++)
				{
					GameObject go = new GameObject(field.Name);
					go.transform.parent = component.transform;
					parts.SetValue(type == typeof(GameObject) ? go : Fill(go.AddComponent(type)), i);
				}
				field.SetValue(component, field.FieldType.IsArray ? parts : parts.GetValue(0));
			}
		}
		return component;
	}
}
