// The start: does the engine's part and no more. It starts the game server stand-in (unless
// WWW_BASE_URL is given), gives the engine the build's scenes, builds the first scene and the
// loading scene, runs frames, and sends each typed line "<object> <message>" as a click would.
// --debug makes a debug build. It ends at "quit" or the end of input, once no request runs.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
	static void Main(string[] args)
	{
		Debug.isDebugBuild = Array.IndexOf(args, "--debug") >= 0;
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(WWW.BaseUrlSetting)))
		{
			Environment.SetEnvironmentVariable(WWW.BaseUrlSetting, new GameServer().Start());
		}
		Debug.Log("Requests go to " + Environment.GetEnvironmentVariable(WWW.BaseUrlSetting));
		Engine.scenes = Enum.GetNames(typeof(Scenes));
		Engine.sceneBuilder = BuildScene;
		BuildScene("SceneStart");

		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				lines.Add(line);
			}
			lines.Add("quit");
		}) { IsBackground = true }.Start();

		bool quitting = false;
		while (!quitting || Engine.IsBusy)
		{
			Engine.Frame();
			string line;
			while (lines.TryTake(out line))
			{
				string[] words = line.Trim().Split(' ', 2);
				GameObject target = GameObject.Find(words[0]);
				if (words[0] == "quit")
				{
					quitting = true;
				}
				else if (target == null || words.Length < 2)
				{
					Debug.LogError("Type \"<object> <message>\" for an object in the scene, or quit");
				}
				else
				{
					target.SendMessage(words[1]);
				}
			}
			Thread.Sleep(15);
		}
		Engine.Quit();
		Debug.Log("Quit; PlayerPrefs saved in " + Application.persistentDataPath);
	}

	/// <summary>
	/// The host builds the first scene and the loading scene; the other scenes hold no script here.
	/// </summary>
	public static void BuildScene(string scene)
	{
		Debug.Log("Scene " + scene);
		if (scene == "SceneStart")
		{
			new GameObject("StartScene").AddComponent<StartScene>();
		}
		else if (scene == "SceneLoading")
		{
			GameObject persistent = new GameObject("AdsManager");
			persistent.AddComponent<cAdsManager>();
			persistent.AddComponent<RewardController>();
			persistent.AddComponent<SceneSwitchHandler>();
			new GameObject("CommonSettingsService").AddComponent<CommonSettingsService>();
			new GameObject("SaleSettings").AddComponent<cSaleSettings>();
			GameObject tapdaq = new GameObject("TapdaqAds");
			tapdaq.AddComponent<TapdaqSettings>();
			tapdaq.AddComponent<cTapdaqAds>();
			cShop.Initialize();
		}
	}
}
