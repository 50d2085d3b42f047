/*
 * One line of the Facebook friends' scores: a player's best score, name and Facebook id. Sorting a
 * list of them puts the highest score first, the order the wrap-up screen lists them in.
 */
using System;

public class PlayerScore : IComparable<PlayerScore> {
	public int Score;
	public string PlayerName;
	public string PlayerId;

	public PlayerScore(int score, string name, string id) {
		Score = score;
		PlayerName = name;
		PlayerId = id;
	}

	public int CompareTo(PlayerScore other) {
		return other.Score.CompareTo(Score);
	}
}
