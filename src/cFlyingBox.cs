using UnityEngine;

/// <summary>
/// A gift box that flies over the table; clicked, it gives its reward.
/// </summary>
public class cFlyingBox : MonoBehaviour
{
	public static System.Action<RewardType> OnFlyingBoxRewardReceived;

	public RewardType rewardType;

	void OnClick()
	{
		if (OnFlyingBoxRewardReceived != null)
		{
			OnFlyingBoxRewardReceived(rewardType);
		}
	}
}
