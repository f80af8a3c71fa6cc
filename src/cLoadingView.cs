/*
 * Hide deactivates the loaded loading view's object, if one exists.
 */
using UnityEngine;

public class cLoadingView : MonoBehaviour
{
	public static void Hide()
	{
		cLoadingView view = FindObjectOfType(typeof(cLoadingView)) as cLoadingView;
		if (view != null)
		{
			view.gameObject.SetActive(false);
		}
	}
}
