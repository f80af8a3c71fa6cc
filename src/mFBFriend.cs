/*
 * Holds one friend's id, names, picture URL and score. These are set directly or parsed from a
 * friend record dictionary. The dictionary constructor reads the flat keys through
 * cUtils.getDataValueForKey. For the nested "scores" and "picture" values, it turns each back into
 * text and parses it again as JSON to reach the matching score and the image URL.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
public class mFBFriend
{
	string id;
	public string Id
	{
		get { return id; }
		set { id = value; }
	}
	string name;
	public string Name
	{
		get { return name; }
		set { name = value; }
	}
	string firstName;
	public string FirstName
	{
		get { return firstName; }
		set { firstName = value; }
	}
	string imageUrl;
	public string ImageUrl
	{
		get { return imageUrl; }
		set { imageUrl = value; }
	}

	int score;
	public int Score
	{
		get { return score; }
		set { score = value; }
	}
	public mFBFriend() {
		id = string.Empty;
		name = string.Empty;
		firstName = string.Empty;
		imageUrl = string.Empty;
		score = 0;
	}
	/// <summary>
	/// Callers may leave out the picture URL and score, which then default to an empty string and
	/// zero.
	/// </summary>
	public mFBFriend(string _id, string _name, string _firstName, string _imageUrl = "",int _score = 0) {
		name = _name;
		id = _id;
		firstName = _firstName;
		imageUrl = _imageUrl;
		score = _score;
	}
	/// <summary>
	/// A field changes only when its key is present. Missing keys, or a null dictionary, leave the
	/// strings null rather than empty, and the score zero.
	/// </summary>
	public mFBFriend(Dictionary<string, object> friendDict)
	{ 
		if (friendDict != null) {
			if (friendDict.ContainsKey ("id")) {
				id = cUtils.getDataValueForKey (friendDict, "id");
			}
			if (friendDict.ContainsKey ("name")) {
				name = cUtils.getDataValueForKey (friendDict, "name");
			}
			if (friendDict.ContainsKey ("first_name")) {
				firstName = cUtils.getDataValueForKey (friendDict, "first_name");
			}
			Debug.Log ("Got name " + name + string.Empty + firstName +string.Empty+ id);  

			if (friendDict.ContainsKey ("scores")) {
				// The list under "data" is scanned in order. Each entry is parsed again to read
				// its application object.
				Dictionary<string, System.Object> scoresDict = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, System.Object>> (friendDict ["scores"].ToString ());
				List<System.Object> dataArray = Newtonsoft.Json.JsonConvert.DeserializeObject<List<System.Object>> (scoresDict ["data"].ToString ());
				foreach (System.Object obj in dataArray) {
					Dictionary<string, System.Object> dataDict = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, System.Object>> (obj.ToString ());
					if (dataDict != null && dataDict.ContainsKey ("application")) {
						Dictionary<string, System.Object> appDict = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, System.Object>> (dataDict ["application"].ToString ());
						if (appDict.ContainsKey ("id")) {
							string appId = appDict ["id"].ToString ();
							// Only the first entry with a matching application id and a "score"
							// key sets the score, and the loop stops there. For example, "score":
							// 42 gives 42. int.Parse throws on text that is not an integer.
							if (appId.Equals ("YOUR_FACEBOOK_APP_ID") && dataDict.ContainsKey ("score")) {
								score = int.Parse (dataDict ["score"].ToString ());
								break;
							}
						}
					}
				}
			}
			// Expects picture.data.url. If "data" or "url" is missing, the lookup throws instead
			// of leaving the URL unset.
			if (friendDict.ContainsKey ("picture")) {
				Dictionary<string, System.Object> pictureDict = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, System.Object>> (friendDict ["picture"].ToString ());
				Dictionary<string, System.Object> pictureDataDict = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, System.Object>> (pictureDict ["data"].ToString ());
				imageUrl = pictureDataDict ["url"].ToString ();
				Debug.Log ("Got picture data " + imageUrl);
			}
		}
	}
}
