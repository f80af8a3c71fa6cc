public class cFBInviteView : Singleton<cFBInviteView>
{
	/// <summary>
	/// Hides the FB UI.
	/// </summary>
	public void Close()
	{
		NGUITools.SetActive(cUI.refs.FBUIRefs.UI, false);
	}
}
