/*
 * The player's current easy, medium and hard objectives, kept in PlayerPrefs with whether each is
 * completed. CompleteMyObjective completes one once and shows it in game; at the wrap-up a completed
 * objective is replaced by GetNewObjective with another of its difficulty. The counters count within
 * one game and complete their own objective when they reach its goal.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ObjectiveHelper {
	/// <summary>
	/// Each value's name goes into the PlayerPrefs keys and its number indexes FIRST_OBJECTIVES, so
	/// renaming a value orphans its saved objective and reordering changes which first objective it
	/// gets.
	/// </summary>
	public enum ObjectiveDifficulty {
		Low,
		Medium,
		High
	}

	/// <summary>
	/// The numbers index OBJECTIVES and counts and are what PlayerPrefs stores, so inserting or
	/// reordering values shifts saved objectives onto other entries.
	/// </summary>
	public enum ObjectiveType {
		UseShield,
		BlockTankShell,
		DepleteShield,
		Reboot,
		DeactivateTitan,
		UseEMP,
		SwatMissile,
		SwatGrenade,
		UsePepperSpray,
		SurvivePastLevel3,
		Block20Hits,
		CounterWithBlockedSuper,
		SurvivePastLevel6,
		SmashMcLaren,
		MissSmashes,
		WinOWSLevel,
		SmashSuits,
		LetCiviliansEscape
	}

	/// <summary>
	/// Lookups here hand back the shared entry from OBJECTIVES, not a copy, and GetCurrentObjective
	/// rewrites its completed field on each call.
	/// </summary>
	public class Objective {
		public ObjectiveType ObjType;
		public ObjectiveDifficulty difficulty;
		public string description;
		public bool completed;
		public int goal; // what its counter must reach; 0 when CameraScript completes it

		public Objective(ObjectiveType objType, ObjectiveDifficulty difficulty, int goal, string description) {
			ObjType = objType;
			this.difficulty = difficulty;
			this.goal = goal;
			this.description = description;
		}
	}

	// In ObjectiveType order.
	private static readonly Objective[] OBJECTIVES = {
		new Objective(ObjectiveType.UseShield, ObjectiveDifficulty.Low, 0, "Use your shield"),
		new Objective(ObjectiveType.BlockTankShell, ObjectiveDifficulty.Low, 0, "Block a tank shell"),
		new Objective(ObjectiveType.DepleteShield, ObjectiveDifficulty.Low, 0, "Drain your shield completely"),
		new Objective(ObjectiveType.Reboot, ObjectiveDifficulty.Low, 0, "Reboot the Titan"),
		new Objective(ObjectiveType.DeactivateTitan, ObjectiveDifficulty.Low, 0, "Get the Titan deactivated"),
		new Objective(ObjectiveType.UseEMP, ObjectiveDifficulty.Low, 1, "Use an EMP grenade"),
		new Objective(ObjectiveType.SwatMissile, ObjectiveDifficulty.Low, 1, "Swat a missile"),
		new Objective(ObjectiveType.SwatGrenade, ObjectiveDifficulty.Low, 1, "Swat a grenade"),
		new Objective(ObjectiveType.UsePepperSpray, ObjectiveDifficulty.Medium, 0, "Use pepper spray"),
		new Objective(ObjectiveType.SurvivePastLevel3, ObjectiveDifficulty.Medium, 0, "Survive past level 3"),
		new Objective(ObjectiveType.Block20Hits, ObjectiveDifficulty.Medium, 0, "Block 20 hits in one game"),
		new Objective(ObjectiveType.CounterWithBlockedSuper, ObjectiveDifficulty.Medium, 0, "Smash with a supersmash won by blocking"),
		new Objective(ObjectiveType.SurvivePastLevel6, ObjectiveDifficulty.Medium, 0, "Survive past level 6"),
		new Objective(ObjectiveType.SmashMcLaren, ObjectiveDifficulty.Medium, 1, "Smash a McLaren"),
		new Objective(ObjectiveType.MissSmashes, ObjectiveDifficulty.Medium, 10, "Miss 10 smashes in one game"),
		new Objective(ObjectiveType.WinOWSLevel, ObjectiveDifficulty.High, 0, "Win the OWS level"),
		new Objective(ObjectiveType.SmashSuits, ObjectiveDifficulty.High, 50, "Smash 50 suits in one game"),
		new Objective(ObjectiveType.LetCiviliansEscape, ObjectiveDifficulty.High, 20, "Let 20 civilians escape in one game")
	};

	// A new player's objectives, by difficulty.
	private static readonly ObjectiveType[] FIRST_OBJECTIVES = { ObjectiveType.UseShield, ObjectiveType.UsePepperSpray, ObjectiveType.WinOWSLevel };

	// This game's counts, by ObjectiveType.
	private static int[] counts = new int[OBJECTIVES.Length];

	#region objectives
	/// <summary>
	/// Built from the enum name, e.g. Low gives "~objectiveLow~", which holds the chosen
	/// ObjectiveType as an int.
	/// </summary>
	private static string TypeKey(ObjectiveDifficulty diff) {
		return "~objective" + diff + "~";
	}

	/// <summary>
	/// E.g. "~objectiveMediumCompleted~"; only the value 1 counts as completed.
	/// </summary>
	private static string CompletedKey(ObjectiveDifficulty diff) {
		return "~objective" + diff + "Completed~";
	}

	public static Objective GetCurrentEasyObjective() {
		return GetCurrentObjective(ObjectiveDifficulty.Low);
	}

	public static Objective GetCurrentMediumObjective() {
		return GetCurrentObjective(ObjectiveDifficulty.Medium);
	}

	public static Objective GetCurrentHardObjective() {
		return GetCurrentObjective(ObjectiveDifficulty.High);
	}

	private static Objective GetCurrentObjective(ObjectiveDifficulty diff) {
		// With no saved choice the difficulty picks its first objective: Medium is 1,
		// FIRST_OBJECTIVES[1] is UsePepperSpray, whose number 8 indexes its OBJECTIVES entry.
		Objective objective = OBJECTIVES[PlayerPrefs.HasKey(TypeKey(diff)) ? PlayerPrefs.GetInt(TypeKey(diff)) : (int)FIRST_OBJECTIVES[(int)diff]];
		// PlayerPrefs reads a missing key as 0, so a new player's objective starts not completed.
		objective.completed = PlayerPrefs.GetInt(CompletedKey(diff)) == 1;
		return objective;
	}

	public static void CompleteMyObjective(ObjectiveDifficulty diff) {
		Objective objective = GetCurrentObjective(diff);
		// The saved flag stops this from running again in this game or later ones until
		// GetNewObjective clears it, so the sound and the in-game notice play once per objective.
		if (objective.completed) {
			return;
		}
		objective.completed = true;
		PlayerPrefs.SetInt(CompletedKey(diff), 1);
		MasterAudio.PlaySound(MasterAudio.SoundType.ObjectiveComplete);
		CameraScript.ObjectiveCompletedInGame(objective);
	}

	// Replaces the objective of this difficulty with a random other one, not completed.
	public static void GetNewObjective(ObjectiveDifficulty diff) {
		ObjectiveType current = GetCurrentObjective(diff).ObjType;
		List<ObjectiveType> choices = new List<ObjectiveType>();
		// Choices are the other objectives of the same difficulty: Low leaves seven, Medium six
		// and High two, so the list is not empty and the current objective cannot be picked again.
		foreach (Objective objective in OBJECTIVES) {
			if (objective.difficulty == diff && objective.ObjType != current) {
				choices.Add(objective.ObjType);
			}
		}
		// Random.Range with ints excludes the upper bound, so the index stays within the list; the
		// completed flag is cleared because it is stored per difficulty, not per objective.
		PlayerPrefs.SetInt(TypeKey(diff), (int)choices[Random.Range(0, choices.Count)]);
		PlayerPrefs.SetInt(CompletedKey(diff), 0);
	}
	#endregion

	#region counters
	public static void LevelStarted() {
		// Every counter starts again at zero, so the per-game goals count only from this call on.
		counts = new int[OBJECTIVES.Length];
	}

	public static int SmashMissCount {
		// Writes go through SetCount, so an increment that brings misses to 10 can complete the
		// objective.
		get { return counts[(int)ObjectiveType.MissSmashes]; }
		set { SetCount(ObjectiveType.MissSmashes, value); }
	}

	public static int CiviliansEscaped {
		get { return counts[(int)ObjectiveType.LetCiviliansEscape]; }
		set { SetCount(ObjectiveType.LetCiviliansEscape, value); }
	}

	public static void SuitSmashed() {
		// SetCount completes on the exact goal, e.g. the 50th suit.
		SetCount(ObjectiveType.SmashSuits, counts[(int)ObjectiveType.SmashSuits] + 1);
	}

	public static void McLarenSmashed() {
		// Goal 1, so the first McLaren smashed completes it when it is the current medium
		// objective.
		SetCount(ObjectiveType.SmashMcLaren, counts[(int)ObjectiveType.SmashMcLaren] + 1);
	}

	public static void MissileSwatted() {
		SetCount(ObjectiveType.SwatMissile, counts[(int)ObjectiveType.SwatMissile] + 1);
	}

	public static void GrenadeSwatted() {
		SetCount(ObjectiveType.SwatGrenade, counts[(int)ObjectiveType.SwatGrenade] + 1);
	}

	public static void EmpUsed() {
		SetCount(ObjectiveType.UseEMP, counts[(int)ObjectiveType.UseEMP] + 1);
	}

	// Reaching the goal completes the objective if it is the current one of its difficulty.
	private static void SetCount(ObjectiveType type, int count) {
		counts[(int)type] = count;
		Objective objective = OBJECTIVES[(int)type];
		// The check passes at the step where the count equals the goal, e.g. the 20th escaped
		// civilian; a count for an objective that isn't the current one of its difficulty just
		// accumulates without completing anything.
		if (count == objective.goal && GetCurrentObjective(objective.difficulty).ObjType == type) {
			CameraScript.CompleteObjective(objective.difficulty);
		}
	}
	#endregion
}
