/// <summary>
/// Holds only an enum of dialog ids whose first value, none, is 0.
/// </summary>
public class mHudDialogs
{
	public enum DialogId
	{
		none,
		intantKarmaDialog
	}
}
