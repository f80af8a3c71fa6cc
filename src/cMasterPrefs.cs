/*
 * Keeps the player's saved state in PlayerPrefs. Every property reads or writes its own key on
 * each access, so the lazily made instance holds no values itself. Missing keys read as 0, false
 * or empty text. Doubles are stored as round-trip invariant text, booleans as 1 or 0, and the
 * tournament leaderboard as JSON. GetStateJsonForServer and SetStateFromJson move the integers
 * named in StateKeys to and from the server's JSON, and WriteToDisk flushes PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The player's saved values, each kept in PlayerPrefs under its own name.
/// </summary>
public class cMasterPrefs
{
	/// <summary>
	/// Made on the first use of Instance and kept afterwards, since nothing here resets it.
	/// </summary>
	private static cMasterPrefs instance;

	/// <summary>
	/// The values that make up the player's state on the server.
	/// </summary>
	private static readonly string[] StateKeys = { "Coins", "Dollars", "GoldBars", "SpinTokens", "InstantKarmaCount", "XP", "Level", "TournamentScore", "TableId", "CurrentQuestCard" };

	/// <summary>
	/// A plain class, not a MonoBehaviour, so the instance needs no scene object.
	/// </summary>
	public static cMasterPrefs Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new cMasterPrefs();
			}
			return instance;
		}
	}

	static bool GetBool(string key)
	{
		// Only a stored 1 reads as true; 0, a missing key or any other number reads as false.
		return PlayerPrefs.GetInt(key) == 1;
	}

	static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	static double GetDouble(string key)
	{
		// A missing key parses the default "0" and gives 0. The invariant culture keeps the
		// decimal point a dot whatever the device's locale, matching SetDouble.
		return double.Parse(PlayerPrefs.GetString(key, "0"), CultureInfo.InvariantCulture);
	}

	static void SetDouble(string key, double value)
	{
		// The "R" format keeps every digit, so a value such as 123456.789 reads back as the same
		// double.
		PlayerPrefs.SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Each integer in this group is named in StateKeys under the same key, so it travels to and
	/// from the server.
	/// </summary>
	public int Coins { get { return PlayerPrefs.GetInt("Coins"); } set { PlayerPrefs.SetInt("Coins", value); } }
	public int Dollars { get { return PlayerPrefs.GetInt("Dollars"); } set { PlayerPrefs.SetInt("Dollars", value); } }
	public int GoldBars { get { return PlayerPrefs.GetInt("GoldBars"); } set { PlayerPrefs.SetInt("GoldBars", value); } }
	public int SpinTokens { get { return PlayerPrefs.GetInt("SpinTokens"); } set { PlayerPrefs.SetInt("SpinTokens", value); } }
	/// <summary>
	/// InstantKarmaCount is the potion count that cData.AddPotions raises and that the HUD and the
	/// karma dialog show.
	/// </summary>
	public int InstantKarmaCount { get { return PlayerPrefs.GetInt("InstantKarmaCount"); } set { PlayerPrefs.SetInt("InstantKarmaCount", value); } }
	public int XP { get { return PlayerPrefs.GetInt("XP"); } set { PlayerPrefs.SetInt("XP", value); } }
	public int Level { get { return PlayerPrefs.GetInt("Level"); } set { PlayerPrefs.SetInt("Level", value); } }
	public int TableId { get { return PlayerPrefs.GetInt("TableId"); } set { PlayerPrefs.SetInt("TableId", value); } }
	public int CurrentQuestCard { get { return PlayerPrefs.GetInt("CurrentQuestCard"); } set { PlayerPrefs.SetInt("CurrentQuestCard", value); } }

	/// <summary>
	/// Per-currency purchase counts and whole-number prices. They stay local, because none of them
	/// is in StateKeys.
	/// </summary>
	public int IapCoinsCount { get { return PlayerPrefs.GetInt("IapCoinsCount"); } set { PlayerPrefs.SetInt("IapCoinsCount", value); } }
	public int IapCoinsPrice { get { return PlayerPrefs.GetInt("IapCoinsPrice"); } set { PlayerPrefs.SetInt("IapCoinsPrice", value); } }
	public int IapBucksCount { get { return PlayerPrefs.GetInt("IapBucksCount"); } set { PlayerPrefs.SetInt("IapBucksCount", value); } }
	public int IapBucksPrice { get { return PlayerPrefs.GetInt("IapBucksPrice"); } set { PlayerPrefs.SetInt("IapBucksPrice", value); } }
	public int IapTokenCount { get { return PlayerPrefs.GetInt("IapTokenCount"); } set { PlayerPrefs.SetInt("IapTokenCount", value); } }
	public int IapTokenPrice { get { return PlayerPrefs.GetInt("IapTokenPrice"); } set { PlayerPrefs.SetInt("IapTokenPrice", value); } }
	public int IapPotionsCount { get { return PlayerPrefs.GetInt("IapPotionsCount"); } set { PlayerPrefs.SetInt("IapPotionsCount", value); } }
	public int IapPotionsPrice { get { return PlayerPrefs.GetInt("IapPotionsPrice"); } set { PlayerPrefs.SetInt("IapPotionsPrice", value); } }
	public int IapGoldbarsCount { get { return PlayerPrefs.GetInt("IapGoldbarsCount"); } set { PlayerPrefs.SetInt("IapGoldbarsCount", value); } }
	public int IapGoldbarsPrice { get { return PlayerPrefs.GetInt("IapGoldbarsPrice"); } set { PlayerPrefs.SetInt("IapGoldbarsPrice", value); } }
	public int TotalIAPCount { get { return PlayerPrefs.GetInt("TotalIAPCount"); } set { PlayerPrefs.SetInt("TotalIAPCount", value); } }
	public bool PaidUserEventSent { get { return GetBool("PaidUserEventSent"); } set { SetBool("PaidUserEventSent", value); } }

	public string FallBackUrl { get { return PlayerPrefs.GetString("FallBackUrl"); } set { PlayerPrefs.SetString("FallBackUrl", value); } }
	public int SaleServerCheck { get { return PlayerPrefs.GetInt("SaleServerCheck"); } set { PlayerPrefs.SetInt("SaleServerCheck", value); } }
	/// <summary>
	/// The end of the running sale event, in seconds since 1970.
	/// </summary>
	public double EventSaleEndTime { get { return GetDouble("EventSaleEndTime"); } set { SetDouble("EventSaleEndTime", value); } }

	public bool ShowCrossPromoAds { get { return GetBool("ShowCrossPromoAds"); } set { SetBool("ShowCrossPromoAds", value); } }
	public string CrossPromoType { get { return PlayerPrefs.GetString("CrossPromoType"); } set { PlayerPrefs.SetString("CrossPromoType", value); } }
	public string TapdaqiOSAppID { get { return PlayerPrefs.GetString("TapdaqiOSAppID"); } set { PlayerPrefs.SetString("TapdaqiOSAppID", value); } }
	public string TapdaqiOSClientKey { get { return PlayerPrefs.GetString("TapdaqiOSClientKey"); } set { PlayerPrefs.SetString("TapdaqiOSClientKey", value); } }
	public int CrossPromoFrequency { get { return PlayerPrefs.GetInt("CrossPromoFrequency"); } set { PlayerPrefs.SetInt("CrossPromoFrequency", value); } }
	public int CrossPromoInterval { get { return PlayerPrefs.GetInt("CrossPromoInterval"); } set { PlayerPrefs.SetInt("CrossPromoInterval", value); } }
	public bool GiveTapdaqReward { get { return GetBool("GiveTapdaqReward"); } set { SetBool("GiveTapdaqReward", value); } }
	public bool UserClickedCrossPromoAds { get { return GetBool("UserClickedCrossPromoAds"); } set { SetBool("UserClickedCrossPromoAds", value); } }
	/// <summary>
	/// When the last potion video was watched, in seconds since 1970.
	/// </summary>
	public double VideoForPotionTimeStamp { get { return GetDouble("VideoForPotionTimeStamp"); } set { SetDouble("VideoForPotionTimeStamp", value); } }

	/// <summary>
	/// cFBStateManager writes the signed-in id here when it creates the user or compares XP with
	/// the server.
	/// </summary>
	public string UserFbId { get { return PlayerPrefs.GetString("UserFbId"); } set { PlayerPrefs.SetString("UserFbId", value); } }
	public string OldUserDeviceToken { get { return PlayerPrefs.GetString("OldUserDeviceToken"); } set { PlayerPrefs.SetString("OldUserDeviceToken", value); } }
	/// <summary>
	/// The XP that the server holds since the last save.
	/// </summary>
	public int ServerXp { get { return PlayerPrefs.GetInt("ServerXp"); } set { PlayerPrefs.SetInt("ServerXp", value); } }

	/// <summary>
	/// The only StateKeys value declared outside the group above. It also feeds the HUD's
	/// tournament label.
	/// </summary>
	public int TournamentScore { get { return PlayerPrefs.GetInt("TournamentScore"); } set { PlayerPrefs.SetInt("TournamentScore", value); } }
	/// <summary>
	/// The end of the running tournament, in seconds since 1970.
	/// </summary>
	public double TournamentEndTime { get { return GetDouble("TournamentEndTime"); } set { SetDouble("TournamentEndTime", value); } }
	public bool LeaderboardSyncOnFinish { get { return GetBool("LeaderboardSyncOnFinish"); } set { SetBool("LeaderboardSyncOnFinish", value); } }

	/// <summary>
	/// Decoded afresh on every read, so changing the returned list changes nothing saved; a missing
	/// key gives an empty list.
	/// </summary>
	public List<mTournamentLBPlayer> TournamentLBPlayers
	{
		get { return JsonConvert.DeserializeObject<List<mTournamentLBPlayer>>(PlayerPrefs.GetString("TournamentLBPlayers", "[]")); }
	}

	/// <summary>
	/// Keeps each player's fb_id and score.
	/// </summary>
	public void SaveTournamentLBPlayers(List<Dictionary<string, object>> players)
	{
		List<mTournamentLBPlayer> saved = new List<mTournamentLBPlayer>();
		foreach (Dictionary<string, object> player in players)
		{
			// fb_id becomes empty text when missing or null. score must be present and convertible
			// to int, so {"fb_id":"7","score":"120"} gives a score of 120.
			saved.Add(new mTournamentLBPlayer { fbId = cUtils.GetString(player, "fb_id"), score = Convert.ToInt32(player["score"]) });
		}
		// The whole list replaces whatever was saved before.
		PlayerPrefs.SetString("TournamentLBPlayers", JsonConvert.SerializeObject(saved));
	}

	public string GetStateJsonForServer()
	{
		// Every StateKeys name is written, with 0 for keys never set, as in
		// {"Coins":500,"Dollars":0,...}.
		Dictionary<string, int> state = new Dictionary<string, int>();
		foreach (string key in StateKeys)
		{
			state[key] = PlayerPrefs.GetInt(key);
		}
		return JsonConvert.SerializeObject(state);
	}

	/// <summary>
	/// Takes the values of a state that GetStateJsonForServer gave.
	/// </summary>
	public void SetStateFromJson(string json)
	{
		// JSON integers arrive as long values, which Convert.ToInt32 narrows; a value outside the
		// int range throws.
		Dictionary<string, object> state = JSONPlatformHelper.Deserialize<Dictionary<string, object>>(json);
		foreach (string key in StateKeys)
		{
			// Keys missing from the JSON keep their local values, and keys not in StateKeys are
			// ignored.
			if (state.ContainsKey(key))
			{
				PlayerPrefs.SetInt(key, Convert.ToInt32(state[key]));
			}
		}
	}

	public void WriteToDisk()
	{
		// Setters change PlayerPrefs in memory until this flush; cFBStateManager calls it after it
		// loads server state.
		PlayerPrefs.Save();
	}
}
