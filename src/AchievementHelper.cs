/*
 * Game Center achievements. ReportAchievement reports one through Social once (remembered in
 * PlayerPrefs). The game's events feed this game's counts; a count that reaches its goal reports its
 * achievement, and the counts CameraScript reads at a win (food eaten, civilians killed, tank
 * damage, trees harmed) decide the win achievements.
 */
using UnityEngine;

public static class AchievementHelper {
	public enum AchievementType {
		_six_figures,
		_so_good_it_hertz,
		__1337_skills,
		_feed_me_seymour,
		_user_friendly,
		_flawless_victory,
		_going_green,
		_tanks_you_are_welcome,
		_its_electric,
		_die_cast,
		_crude_noisemaker,
		_graphic_display,
		_pinto_bean,
		_car_crusher,
		_magnetic_personality,
		_midlife_crisis,
		_hostile_takeover,
		_pepper_spray_cop,
		_missile_magnet,
		_alley_oop,
		_super_smasher,
		_nerd_rage,
		_juggler,
		_power_nap,
		_rude_awakening,
		_punch_drunk,
		_energizer,
		_tank_me_ows,
		_tank_me_zucotti,
		_tank_me_nyse
	}

	private const int JUGGLE_THROWS = 3;

	// This game's counts, by AchievementType.
	private static int[] counts = new int[(int)AchievementType._tank_me_nyse + 1];
	private static int treesAtStart;

	private static int foodEaten;
	private static int userFriendlyCiviliansKilled;
	private static bool hasTankDamage;

	public static int FoodEaten {
		get {
			return foodEaten;
		}
	}

	public static int UserFriendlyCiviliansKilled {
		get {
			return userFriendlyCiviliansKilled;
		}
	}

	public static bool HasTankDamage {
		get {
			return hasTankDamage;
		}
	}

	// Trees of the level smashed away since it started.
	public static int TreesHarmed {
		get { return treesAtStart - CountTrees(); }
	}

	public static void LevelStarted() {
		counts = new int[counts.Length];
		foodEaten = 0;
		userFriendlyCiviliansKilled = 0;
		hasTankDamage = false;
		treesAtStart = CountTrees();
	}

	private static int CountTrees() {
		return GameObject.FindGameObjectsWithTag("treetrunk").Length + GameObject.FindGameObjectsWithTag("treecanopy").Length;
	}

	public static void ReportAchievement(AchievementType achievement) {
		string key = "~achievement" + achievement + "~";
		if (PlayerPrefs.HasKey(key)) {
			return;
		}
		PlayerPrefs.SetInt(key, 1);
		Social.ReportProgress(achievement.ToString(), 100.0, success => Debug.Log("Achievement " + achievement + (success ? " reported." : " could not be reported.")));
	}

	private static void Count(AchievementType achievement, int amount, int goal) {
		counts[(int)achievement] += amount;
		if (counts[(int)achievement] >= goal) {
			ReportAchievement(achievement);
		}
	}

	#region events
	public static void CivKilled() {
		userFriendlyCiviliansKilled++;
	}

	// Food (or any healing but a first-aid kit) filled the health bar.
	public static void FoodFullHeal() {
		foodEaten++;
	}

	public static void TakeTankDamage() {
		hasTankDamage = true;
	}

	// Won the level without tank damage.
	public static void TankMePassed(LevelSettings.GameLevel level) {
		switch (level) {
			case LevelSettings.GameLevel.OWS:
				ReportAchievement(AchievementType._tank_me_ows);
				break;
			case LevelSettings.GameLevel.Zucati:
				ReportAchievement(AchievementType._tank_me_zucotti);
				break;
			case LevelSettings.GameLevel.NYSE:
				ReportAchievement(AchievementType._tank_me_nyse);
				break;
		}
	}

	public static void CarSmashed() {
		Count(AchievementType._car_crusher, 1, 50);
	}

	public static void MagnetronVehicleSmashed() {
		ReportAchievement(AchievementType._magnetic_personality);
	}

	public static void SportsCarSmashed() {
		ReportAchievement(AchievementType._midlife_crisis);
	}

	public static void SuitKilled() {
		Count(AchievementType._hostile_takeover, 1, 50);
	}

	public static void CopKilled(bool isPeppered) {
		if (isPeppered) {
			Count(AchievementType._pepper_spray_cop, 1, 10);
		}
	}

	public static void HitByMissile() {
		Count(AchievementType._missile_magnet, 1, 10);
	}

	public static void PersonSmashedInAir() {
		ReportAchievement(AchievementType._alley_oop);
	}

	public static void UseSupersmash() {
		Count(AchievementType._super_smasher, 1, 10);
	}

	// A supersmash charged by smashing, not given by a power-up.
	public static void UseNerdSupersmash() {
		ReportAchievement(AchievementType._nerd_rage);
	}

	public static void JuggleAchievements(int timesThrown) {
		if (timesThrown >= JUGGLE_THROWS) {
			ReportAchievement(AchievementType._juggler);
		}
	}

	// Hits blocked by one raise of the shield.
	public static void PowerNapZero() {
		counts[(int)AchievementType._power_nap] = 0;
	}

	public static void PowerNapHit() {
		Count(AchievementType._power_nap, 1, 10);
	}

	public static void PowerNapSuperSmash() {
		ReportAchievement(AchievementType._rude_awakening);
	}

	// Smashes in a row that hit people.
	public static void PunchDrunkPersonSmashed() {
		Count(AchievementType._punch_drunk, 1, 25);
	}

	public static void PunchDrunkMissed() {
		counts[(int)AchievementType._punch_drunk] = 0;
	}

	// People killed during one dark tonic drink.
	public static void ZeroBattery() {
		counts[(int)AchievementType._energizer] = 0;
	}

	public static void AddBatteryPersonKill(int personCount) {
		Count(AchievementType._energizer, personCount, 25);
	}
	#endregion
}
