/*
 * UpdateNewsFeed writes the saved spin-token count into the loaded wheel's label, or does nothing.
 */
using UnityEngine;

public class cWheel : MonoBehaviour
{
	public UILabel spinTokensLabel;

	public static void UpdateNewsFeed()
	{
		cWheel wheel = FindObjectOfType(typeof(cWheel)) as cWheel;
		if (wheel != null)
		{
			wheel.spinTokensLabel.text = cMasterPrefs.Instance.SpinTokens.ToString();
		}
	}
}
