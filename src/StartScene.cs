/*
 * Release builds jump straight to SceneLoading; debug builds wait for a button that sets
 * environment ID 1 (live) or 2 (staging) first.
 */
using UnityEngine;

public class StartScene : MonoBehaviour
{
	void Awake ()
	{
		if (Debug.isDebugBuild == false)
		{
			Application.LoadLevel ("SceneLoading");
		}
	}

	// callbacks 
	public void LiveClicked()
	{
		gConstants.BUILD_ENVIRONMENT_ID = 1;
		Application.LoadLevel("SceneLoading");
	}
	
	public void StagingClicked()
	{
		gConstants.BUILD_ENVIRONMENT_ID = 2;
		Application.LoadLevel("SceneLoading");
	}
}
