/*
 * Keeps the player's Facebook identity, an online flag and a list of friend scores in PlayerPrefs.
 * GrabScoresFromJSON pulls name, id and score triples out of a Graph response by plain string
 * search and stores them through FriendScores. FriendScores writes them as "name=score=id" records
 * joined by '~', and reads them back by parsing that text into a new list on every get.
 * PersistCurrentPlayerFBScore updates or adds the current user's entry in that list, and
 * CurrentPlayerFBHighScore finds that entry by user id.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class FacebookHelper 
{
	public const string GRAPH_BASE_URL = "https://graph.facebook.com";
	
	private const string FACEBOOK_USER_ID_KEY = "facebookUserId";
	private const string FACEBOOK_USER_NAME_KEY = "facebookUserName";
	
	const string FB_FRIEND_SCORES_KEY = "fbFriendScores";
	
	const string PLAYING_ONLINE_KEY = "~playingOnline~";
	
	public static string FacebookUserID
	{
		get
		{
			return PlayerPrefs.GetString(FACEBOOK_USER_ID_KEY);
		}
		set
		{
			PlayerPrefs.SetString(FACEBOOK_USER_ID_KEY, value);
		}
	}
	
	public static string FacebookUserName
	{
		get
		{
			return PlayerPrefs.GetString(FACEBOOK_USER_NAME_KEY);
		}
		set
		{
			PlayerPrefs.SetString(FACEBOOK_USER_NAME_KEY, value);
		}
	}
	
	public static bool ThisGameOnline
	{
		get 
		{ 
			// A missing key reads as false, not as an error.
			if (PlayerPrefs.HasKey(PLAYING_ONLINE_KEY))
				return (PlayerPrefs.GetInt(PLAYING_ONLINE_KEY) == 1); 
			else
				return false;
		}
		set 
		{ 
			PlayerPrefs.SetInt(PLAYING_ONLINE_KEY, value ? 1 : 0); 
		}
	}
	
	public static bool IsPlayingLoggedIn()
	{
		return false;
	}
	
	private static void PostedToFriendWall(string error, object result)
	{
	    if (!string.IsNullOrEmpty(error)) 
		{
	        Debug.LogError("error: " + error);
	    }
	    Debug.LogError("result: " + result);
    }
		
	public static void FacebookPostScoreWithURLImage()
	{
	}
	
	private static void PostScoreWithImageCompleted(string error, object result)
	{		
	}
	
	public static void FacebookPostScore(int newScore)
	{		
	}
	
	private static void PostedToWall(string error, object result)
	{
		CameraScript.HideFacebookScores();
	}
	
	public static void PersistCurrentPlayerFBScore(int score)
	{
		List<PlayerScore> scores = FriendScores;
		bool scoreAltered = false;
		for (int i=0; i<scores.Count; i++)
		{
			PlayerScore playerScore = scores[i];
			// Entries are matched on the stored user id, and every matching entry is updated.
			if (playerScore.PlayerId != FacebookUserID)
				continue;
			playerScore.Score = score;
			scoreAltered = true;
		}
		if (!scoreAltered)
		{
			scores.Add(new PlayerScore(score, FacebookUserName, FacebookUserID));
		}
		// Entries are ordered by PlayerScore's own comparison.
		scores.Sort();
		// The getter builds a fresh list on each call, so changes reach PlayerPrefs only through
		// this assignment.
		FriendScores = scores;
	}
	
	public static void GrabScoresFromJSON(string scoresJSON)
	{	
		string userNameKey = "\"user\":{\"name\":\"";
		string nameEndDelimiter = "\"";
		string idKey = "\"id\":\"";
		string idEndDelimiter = "\"}";
		string scoreKey = "\"score\":";
		string scoreEndDelimiter = ",\"";
		List<PlayerScore> scores = new List<PlayerScore>();
		// For the fragment "user":{"name":"Ann","id":"42"},"score":100,"x" the loop yields name
		// Ann, id 42 and score 100. A missing delimiter or a non-integer score stops the loop, and
		// entries parsed so far are still stored.
		int nextNameKeyPos = scoresJSON.IndexOf(userNameKey);
		while (nextNameKeyPos > -1)
		{
			scoresJSON = scoresJSON.Substring(nextNameKeyPos + userNameKey.Length);
			int nameEndDelimiterPos = scoresJSON.IndexOf(nameEndDelimiter);
			if (nameEndDelimiterPos < 0)
				break;
			string playerName = scoresJSON.Substring(0, nameEndDelimiterPos);
			
			// The closing quote is kept so that the id search starts right after the name.
			scoresJSON = scoresJSON.Substring(nameEndDelimiterPos);
			int idKeyPos = scoresJSON.IndexOf(idKey);
			if (idKeyPos < 0)
				break;
			int idEndDelimiterPos = scoresJSON.IndexOf(idEndDelimiter, idKeyPos);
			if (idEndDelimiterPos < 0)
				break;
			string userId = scoresJSON.Substring(idKeyPos + idKey.Length, idEndDelimiterPos-(idKeyPos+idKey.Length));
			
			int nextScoreKeyPos = scoresJSON.IndexOf(scoreKey, idEndDelimiterPos);
			if (nextScoreKeyPos < 0)
				break;
			scoresJSON = scoresJSON.Substring(nextScoreKeyPos + scoreKey.Length);
			// The score must be followed directly by ," or the text before the next such pair
			// fails TryParse and ends parsing.
			int nextScoreEndDelimiterPos = scoresJSON.IndexOf(scoreEndDelimiter);
			if (nextScoreEndDelimiterPos < 0)
				break;
			string scoreStr = scoresJSON.Substring(0, nextScoreEndDelimiterPos);
			int score = 0;
			if (!int.TryParse(scoreStr, out score))
				break;
			scores.Add(new PlayerScore(score, playerName, userId));
			nextNameKeyPos = scoresJSON.IndexOf(userNameKey);
		}
		// The parsed list fully replaces the stored one.
		FriendScores = scores;
	}
		
	/// <summary>
	/// This is a coroutine, so it has to be run with StartCoroutine; fbid goes into the URL path as
	/// a decimal number.
	/// </summary>
	public static IEnumerator GetProfilePicture(int fbid)
	{
		WWW request = new UnityEngine.WWW(string.Format("{0}/{1}/picture", GRAPH_BASE_URL, fbid));
		yield return request;
		
		Texture2D texTmp = new Texture2D(50, 50, TextureFormat.RGB24, false);
		request.LoadImageIntoTexture(texTmp);
	}
	
	public static PlayerScore CurrentPlayerFBHighScore
	{
		get
		{
			foreach (PlayerScore playerScore in FriendScores)
			{
				if (playerScore.PlayerId == FacebookUserID)
					return playerScore;
			}
			return null;
		}
	}
	
	public static List<PlayerScore> FriendScores
	{
		get
		{
			List<PlayerScore> friendScores = new List<PlayerScore>();
			if (PlayerPrefs.HasKey(FB_FRIEND_SCORES_KEY))
			{
				string[] playerScoresArray = PlayerPrefs.GetString(FB_FRIEND_SCORES_KEY).Split('~');
				foreach (string playerInfoText in playerScoresArray)
				{
					if (string.IsNullOrEmpty(playerInfoText))
						continue;
					string[] playerInfo = playerInfoText.Split('=');
					// Each record is split into name, score and id, in that order; a malformed
					// score makes int.Parse throw.
					friendScores.Add(new PlayerScore(int.Parse(playerInfo[1]), 
																	playerInfo[0],
																	playerInfo[2]));
				}
			}
			return friendScores;
		}
		set
		{
			StringBuilder sb = new StringBuilder(string.Empty);
			foreach (PlayerScore playerScore in value)
			{
				if (sb.Length > 0)
					sb.Append("~");
				// '~' and '=' in names become spaces so that records split back into exactly three
				// fields; ids are written unchanged.
				sb.Append(playerScore.PlayerName.Replace('~', ' ').Replace('=', ' ') + "=" + playerScore.Score + "=" + playerScore.PlayerId);
			}			
			PlayerPrefs.SetString(FB_FRIEND_SCORES_KEY, sb.ToString());
		}
	}
}
