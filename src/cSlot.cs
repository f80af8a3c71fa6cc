using UnityEngine;

public class cSlot : MonoBehaviour
{
	public GameObject watchVideoBtn;

	/// <summary>
	/// The watch-video button shows while a video is available.
	/// </summary>
	public static void UpdateWatchVideoButtonState()
	{
		cSlot slot = FindObjectOfType(typeof(cSlot)) as cSlot;
		if (slot != null)
		{
			NGUITools.SetActive(slot.watchVideoBtn, cAdsManager.Instance.isVideoAdsAvailable());
		}
	}
}
