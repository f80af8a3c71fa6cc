/*
 * Preloads rewarded video ads after the shop, jungle, slot or wheel scene loads; other scenes do
 * nothing.
 */
using UnityEngine;

public class SceneSwitchHandler : MonoBehaviour
{
	void OnLevelWasLoaded (int level)
	{
		// The build index is cast straight to Scenes.
		switch ((Scenes)level)
		{
			case Scenes.SceneShop :
			cAdsManager.Instance.PreLoadAds ();
			break;
			
			case Scenes.SceneJungle :
			cAdsManager.Instance.PreLoadAds ();
			break;

			case Scenes.SceneSlot :
				cAdsManager.Instance.PreLoadAds ();
				break;

			case Scenes.SceneWheel :
				cAdsManager.Instance.PreLoadAds ();
				break;
		}
	}
}
