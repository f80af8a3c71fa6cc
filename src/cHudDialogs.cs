/*
 * Static calls that drive the dialog object in the current scene. Each call looks the object up
 * with FindObjectOfType and does nothing when none is loaded. Every fixed error message goes
 * through ShowFBErrorDialog, which fills and shows the single message dialog and hides the waiter,
 * so a new message replaces one already shown. Karma counts are read from cMasterPrefs.
 */
using UnityEngine;

/// <summary>
/// The HUD's dialogs: one message dialog, the waiter and the instant-karma dialog.
/// </summary>
public class cHudDialogs : MonoBehaviour
{
	public static mHudDialogs.DialogId currentDialogId = mHudDialogs.DialogId.none;

	public GameObject messageDialog;
	public UILabel messageTitle;
	public UILabel messageText;
	public GameObject waiter;
	public UILabel karmaPotionCount;
	public GameObject karmaBuyBtn;

	static cHudDialogs Loaded()
	{
		return FindObjectOfType(typeof(cHudDialogs)) as cHudDialogs;
	}

	/// <summary>
	/// Shows the message dialog with that text and title in the waiter's place.
	/// </summary>
	public static void ShowFBErrorDialog(string text, string title)
	{
		cHudDialogs dialogs = Loaded();
		if (dialogs != null)
		{
			dialogs.messageTitle.text = title;
			dialogs.messageText.text = text;
			NGUITools.SetActive(dialogs.messageDialog, true);
			// Hiding the waiter here means a message ends any wait that EnableWaiter started.
			NGUITools.SetActive(dialogs.waiter, false);
		}
	}

	/// <summary>
	/// The network, store, sign-in and purchase messages below all reuse the same dialog, each with
	/// its own title.
	/// </summary>
	public static void ShowInternetRequiredDlg()
	{
		ShowFBErrorDialog("An internet connection is required. Connect and try again.", "No Internet");
	}

	public static void ShowNetworkDialog()
	{
		ShowFBErrorDialog("The store can't be reached. Check your connection and try again.", "Network Error");
	}

	public static void ShowEnableIOSPaymentsDialog()
	{
		ShowFBErrorDialog("In-app purchases are turned off. Allow them in Settings to buy.", "Purchases Disabled");
	}

	public static void ShowGoogleLoginError()
	{
		ShowFBErrorDialog("Sign in to your Google account to make purchases.", "Google Sign-In");
	}

	public static void ShowErrorDialog()
	{
		ShowFBErrorDialog("The purchase could not be completed. You were not charged.", "Error!");
	}

	public static void EnableWaiter()
	{
		SetWaiter(true);
	}

	public static void DisableWaiter()
	{
		SetWaiter(false);
	}

	static void SetWaiter(bool show)
	{
		cHudDialogs dialogs = Loaded();
		if (dialogs != null)
		{
			NGUITools.SetActive(dialogs.waiter, show);
		}
	}

	public static void UpdateInstantKarmaDialogCurrency()
	{
		cHudDialogs dialogs = Loaded();
		if (dialogs != null)
		{
			dialogs.karmaPotionCount.text = cMasterPrefs.Instance.InstantKarmaCount.ToString();
		}
	}

	/// <summary>
	/// The karma dialog's buy button shows while no potion is left.
	/// </summary>
	public static void UpdateKarmaDlgBuyBtn()
	{
		cHudDialogs dialogs = Loaded();
		if (dialogs != null)
		{
			// Only a count of exactly zero shows the button; any other count, negative included,
			// hides it.
			NGUITools.SetActive(dialogs.karmaBuyBtn, cMasterPrefs.Instance.InstantKarmaCount == 0);
		}
	}
}
