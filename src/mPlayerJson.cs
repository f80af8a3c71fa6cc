/// <summary>
/// The player's state in its XML form, as the server kept it.
/// </summary>
public class mPlayerJson
{
	public class Player
	{
		public int xp;
	}

	public class PlayerExt
	{
	}

	public Player player;
	public PlayerExt playerExt;
}
