/*
 * Which tutorials the player has watched, kept in PlayerPrefs so each shows once, and the pieces of
 * one tutorial tip (panel, sprites, text, animations) that a level's LevelSettings holds per
 * TutorialType.
 */
using UnityEngine;

public static class Tutorials {
	public enum TutorialType {
		None,
		Escape,
		Fist,
		BeatTheAds,
		ZuccottiFist,
		Suits,
		Crates,
		Civilians,
		Shield
	}

	[System.Serializable]
	public class TutorialAnimation {
		public ZeroAnimation zeroAnim;
		public string animationName;
	}

	[System.Serializable]
	public class TutorialTip {
		public Behaviour panel;
		public Transform altPanel;
		public exSprite[] sprites = new exSprite[0];
		public exSpriteFont font;
		public UISprite uiSprite;
		public TutorialAnimation[] animations = new TutorialAnimation[0];
	}

	private const string PEPPER_SPRAY_TUTORIAL_KEY = "~watchedPepperSprayTutorial~";
	private const string EMP_TUTORIAL_KEY = "~watchedEMPTutorial~";

	private static string WatchedKey(TutorialType tType) {
		return "~watched" + tType + "Tutorial~";
	}

	private static bool IsWatched(TutorialType tType) {
		return PlayerPrefs.GetInt(WatchedKey(tType)) == 1;
	}

	/// <summary>
	/// Marks the tutorial watched; false when it already was, so it is not shown again.
	/// </summary>
	public static bool SetTutorialToWatched(TutorialType tType) {
		if (IsWatched(tType)) {
			return false;
		}
		PlayerPrefs.SetInt(WatchedKey(tType), 1);
		return true;
	}

	public static bool WatchedEscapeTutorial {
		get { return IsWatched(TutorialType.Escape); }
	}

	public static bool WatchedFistTutorial {
		get { return IsWatched(TutorialType.Fist); }
	}

	public static bool WatchedBeatAdsTutorial {
		get { return IsWatched(TutorialType.BeatTheAds); }
	}

	public static bool WatchedZucFistTutorial {
		get { return IsWatched(TutorialType.ZuccottiFist); }
	}

	public static bool WatchedSuitsTutorial {
		get { return IsWatched(TutorialType.Suits); }
	}

	public static bool WatchedCratesTutorial {
		get { return IsWatched(TutorialType.Crates); }
	}

	public static bool WatchedCivilianTutorial {
		get { return IsWatched(TutorialType.Civilians); }
	}

	public static bool WatchedShieldTutorial {
		get { return IsWatched(TutorialType.Shield); }
	}

	// The power-up fly-in panels of pepper spray and EMP are their tutorials.
	public static bool WatchedPepperSprayTutorial {
		get { return PlayerPrefs.GetInt(PEPPER_SPRAY_TUTORIAL_KEY) == 1; }
		set { PlayerPrefs.SetInt(PEPPER_SPRAY_TUTORIAL_KEY, value ? 1 : 0); }
	}

	public static bool WatchedEMPTutorial {
		get { return PlayerPrefs.GetInt(EMP_TUTORIAL_KEY) == 1; }
		set { PlayerPrefs.SetInt(EMP_TUTORIAL_KEY, value ? 1 : 0); }
	}
}
