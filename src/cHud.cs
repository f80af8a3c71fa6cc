/*
 * Writes the coin, potion and tournament-score text into the loaded HUD's labels. Each static
 * method looks the HUD up in the scene and does nothing when none is loaded. Potions and score are
 * read from cMasterPrefs.
 */
using UnityEngine;

public class cHud : MonoBehaviour
{
	public UILabel coinsLabel;
	public UILabel potionsLabel;
	public UILabel tournamentScoreLabel;

	static cHud Loaded()
	{
		return FindObjectOfType(typeof(cHud)) as cHud;
	}

	public static void SetCoinText(string text)
	{
		cHud hud = Loaded();
		if (hud != null)
		{
			hud.coinsLabel.text = text;
		}
	}

	public static void UpdatePotionCount()
	{
		cHud hud = Loaded();
		if (hud != null)
		{
			hud.potionsLabel.text = cMasterPrefs.Instance.InstantKarmaCount.ToString();
		}
	}

	public static void UpdateTornamentScore()
	{
		cHud hud = Loaded();
		if (hud != null)
		{
			hud.tournamentScoreLabel.text = cMasterPrefs.Instance.TournamentScore.ToString();
		}
	}
}
