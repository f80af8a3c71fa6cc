/// <summary>
/// What the FB UI shows.
/// </summary>
public enum FBView
{
	leaderboardView,
	inviteView
}
