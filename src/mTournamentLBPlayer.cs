/// <summary>
/// A player on the tournament leaderboard.
/// </summary>
public class mTournamentLBPlayer
{
	public string fbId;
	public int score;
}
