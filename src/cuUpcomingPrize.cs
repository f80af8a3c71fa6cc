using UnityEngine;

/// <summary>
/// The change-prize dialog of the main menu, with the player's bucks and gold bars.
/// </summary>
public class cuUpcomingPrize : MonoBehaviour
{
	public UILabel usersBucks;
	public UILabel usersGoldBars;
}
