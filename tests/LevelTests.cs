/*
 * The level's own bookkeeping: the wave driver's calls over time (music, wave up, level up, win, the
 * spawners' waves), VIP car spots booked and released with the pickup points, tents filling, a
 * tutorial watched once, objectives completed once, replaced and kept, and an achievement reported
 * once when its count is reached.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LevelTests {
	// A level scene of the example, its PlayerPrefs in the file; one frame run so every Start has run.
	static void Level(string scene, string prefs) {
		Host.Reset(prefs, 1);
		Scenes.RegisterAll();
		Host.LoadScene(scene);
		Host.Step();
	}

	// Only LevelSettings and its points; tents and limos stay inactive (plain bookkeeping objects).
	static LevelSettings Points() {
		Host.Reset(null, 1);
		LevelSettings settings = null;
		Host.RegisterScene("LevelTests", () => {
			settings = new GameObject("LevelSettings").AddComponent<LevelSettings>();
			settings.pickupPoints = new[] { Point("NorthPickupPoint", 0, 100), Point("SouthPickupPoint", 0, -100) };
			settings.pickupPoints[0].gameObject.AddComponent<Animation>();
			settings.vipPickupPoints = new[] { Point("VIPPickupPoint", -50, 60), Point("VIPPickupPoint", 50, 60) };
			settings.vipCarTargets = new[] { Point("VIPCarSpot0", -50, 40), Point("VIPCarSpot1", 50, 40) };
			settings.tents = new[] { Inactive<Tent>("Tent0"), Inactive<Tent>("Tent1") };
		});
		Host.LoadScene("LevelTests");
		return settings;
	}

	static Transform Point(string name, float x, float z) {
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, 0, z);
		return go.transform;
	}

	static T Inactive<T>(string name) where T : Component {
		GameObject go = new GameObject(name);
		go.active = false;
		return go.AddComponent<T>();
	}

	static string Logged(Action run) {
		StringWriter log = new StringWriter();
		TextWriter stdout = Console.Out;
		Console.SetOut(log);
		try {
			run();
		} finally {
			Console.SetOut(stdout);
		}
		return log.ToString();
	}

	static bool Rambo() {
		return Play.Live.Any(o => o.GetComponent<Person>() != null && o.GetComponent<Person>().PersonType == DTUtility.PersonType.ArmyRambo);
	}

	[Fact]
	public void WavesRunInTime() {
		Play p = new Play("NYSE", returning: true);
		foreach (string quiet in new[] { "PeopleWest", "PeopleEast", "TrafficWest", "TrafficEast", "Helipad", "PowerUpDrops", "FoodDrops", "LootDrops" }) {
			Play.Find(quiet).active = false;
		}
		foreach (LevelSpecifics level in Play.Find("LevelWaveManager").GetComponent<LevelWaveManager>().levels) {
			foreach (LevelWave wave in level.WaveSettings) {
				wave.WaveDuration = 4;
			}
		}
		p.Run(0.1f);
		Assert.Equal("level1_music", Scenes.Music());
		Assert.Equal(0, LevelSettings.CurrentLevel);
		Assert.Equal(0, LevelSettings.CurrentLevelWave);

		// the second wave after 4 s keeps the music; the spawners got the first wave (a crate after 3 s)
		Assert.True(p.RunUntil(() => LevelSettings.CurrentLevelWave == 1, 5));
		Assert.InRange(Time.time, 4f, 4.1f);
		Assert.Equal("level1_music", Scenes.Music());
		Assert.Equal(1, Play.Count(o => o.tag == "crate"));

		// the level's waves are over: level up with the transition music
		Assert.True(p.RunUntil(() => LevelSettings.CurrentLevel == 1, 5));
		Assert.Equal(0, LevelSettings.CurrentLevelWave);
		Assert.Equal("level_transition", Scenes.Music());
		Assert.True(p.RunUntil(() => Scenes.Music() == "level2_music", 10));

		// the window sniper's wave is level 1, wave 1
		Assert.False(Rambo());
		Assert.True(p.RunUntil(() => LevelSettings.CurrentLevelWave == 1, 10));
		Assert.True(p.RunUntil(Rambo, 3));
		// the next level's first wave has no sniper: a despawned one does not come back
		Assert.True(p.RunUntil(() => LevelSettings.CurrentLevel == 2, 10));
		foreach (GameObject rambo in Play.Live.Where(o => o.GetComponent<Person>() != null && o.GetComponent<Person>().PersonType == DTUtility.PersonType.ArmyRambo).ToList()) {
			DTUtility.DespawnIntoPool(rambo.transform);
		}
		float despawned = Time.time;
		Assert.True(p.RunUntil(() => Time.time > despawned + 3.5f, 20));
		Assert.False(Rambo());

		// the last wave of the last level ends in the win, and nothing follows
		Assert.True(p.RunUntil(() => Play.Banner.Contains("YOU WIN"), 40));
		Assert.Equal(2, LevelSettings.CurrentLevel);
		Assert.Equal(1, LevelSettings.CurrentLevelWave);
		p.Run(6);
		Assert.Equal(2, LevelSettings.CurrentLevel);
		Assert.Equal(1, LevelSettings.CurrentLevelWave);
	}

	[Fact]
	public void VipSpotsAreBookedAndReleased() {
		LevelSettings settings = Points();
		int first = -1, second = -1, shared = -1;
		Vector3 target = LevelSettings.GetVIPCarTarget(ref first);
		LevelSettings.GetVIPCarTarget(ref second);
		Assert.NotEqual(first, second);
		Assert.Equal(settings.vipCarTargets[first].position, target);
		LevelSettings.GetVIPCarTarget(ref shared); // all booked: it shares one
		Assert.InRange(shared, 0, 1);

		LimoVIP limo = Inactive<LimoVIP>("Limo");
		Assert.False(LevelSettings.AddPersonToVehicle(first)); // no limo waiting yet
		LevelSettings.VIPTargetCarArrived(first, limo);
		Assert.True(LevelSettings.AddPersonToVehicle(first));
		Assert.True(LevelSettings.AddPersonToVehicle(first));
		Assert.Equal(2, limo.NumberOfOccupants);
		Assert.False(LevelSettings.AddPersonToVehicle(second));

		LevelSettings.VIPTargetCarLeft(first, limo);
		LevelSettings.VIPTargetCarLeft(-1, limo); // a limo that has already left
		Assert.False(LevelSettings.AddPersonToVehicle(first));
		int next = -1;
		LevelSettings.GetVIPCarTarget(ref next);
		Assert.Equal(first, next); // the only free spot

		// a pickup point other than the one the walker stands at; a VIP point gives its car spot
		for (int i = 0; i < 40; i++) {
			int vip = 7;
			Transform point = LevelSettings.getRandomPersonPickupPoint(new Vector3(0, 0, 100), ref vip);
			Assert.NotEqual("NorthPickupPoint", point.name);
			Assert.Equal(point.name == "VIPPickupPoint" ? point : null, vip >= 0 ? settings.vipPickupPoints[vip] : null);
		}
		Assert.Equal(settings.pickupPoints[0].animation, LevelSettings.getExitPointByDirection(LevelSettings.ExitPoint.North));
		Assert.Null(LevelSettings.getExitPointByDirection(LevelSettings.ExitPoint.South));
	}

	[Fact]
	public void ProtestersFillTheirTents() {
		LevelSettings settings = Points();
		int? tent = null;
		LevelSettings.AddPersonToTent(tent); // a protester that never had a tent
		Transform target = LevelSettings.getRandomOWSTarget(ref tent);
		Assert.Equal(settings.tents[tent.Value].transform, target);
		LevelSettings.AddPersonToTent(tent);
		LevelSettings.AddPersonToTent(tent);
		Assert.Equal(2, settings.tents[tent.Value].NumberOfOccupants);
		Assert.Equal(0, settings.tents[1 - tent.Value].NumberOfOccupants);
	}

	[Fact]
	public void TutorialIsWatchedOnce() {
		string prefs = Path.GetTempFileName();
		Host.Reset(prefs, 1);
		Assert.False(Tutorials.WatchedSuitsTutorial);
		Assert.True(Tutorials.SetTutorialToWatched(Tutorials.TutorialType.Suits));
		Assert.False(Tutorials.SetTutorialToWatched(Tutorials.TutorialType.Suits));
		Assert.True(Tutorials.WatchedSuitsTutorial);
		Assert.False(Tutorials.WatchedCratesTutorial);

		Host.Reset(prefs, 1); // the next launch
		Assert.True(Tutorials.WatchedSuitsTutorial);
		Assert.False(Tutorials.SetTutorialToWatched(Tutorials.TutorialType.Suits));
		File.Delete(prefs);
	}

	[Fact]
	public void ObjectiveCompletesOnceIsReplacedAndKept() {
		string prefs = Path.GetTempFileName();
		Level("NYSE", prefs);
		ObjectiveHelper.Objective easy = ObjectiveHelper.GetCurrentEasyObjective();
		Assert.Equal(ObjectiveHelper.ObjectiveType.UseShield, easy.ObjType);
		Assert.False(easy.completed);

		CameraScript.CompleteObjective(ObjectiveHelper.ObjectiveDifficulty.Low);
		Assert.Equal("Use your shield", Scenes.Text("ObjectiveCompleteText"));
		Play.Find("ObjectiveCompleteText").GetComponent<exSpriteFont>().text = "";
		CameraScript.CompleteObjective(ObjectiveHelper.ObjectiveDifficulty.Low); // already completed: not shown again
		Assert.Equal("", Scenes.Text("ObjectiveCompleteText"));

		// a counter completes its own objective at its goal
		while (ObjectiveHelper.GetCurrentMediumObjective().ObjType != ObjectiveHelper.ObjectiveType.MissSmashes) {
			ObjectiveHelper.GetNewObjective(ObjectiveHelper.ObjectiveDifficulty.Medium);
		}
		for (int i = 0; i < 9; i++) {
			ObjectiveHelper.SmashMissCount++;
		}
		Assert.False(ObjectiveHelper.GetCurrentMediumObjective().completed);
		ObjectiveHelper.SmashMissCount++;
		Assert.True(ObjectiveHelper.GetCurrentMediumObjective().completed);
		Assert.Equal("Miss 10 smashes in one game", Scenes.Text("ObjectiveCompleteText"));

		// the wrap-up replaces the completed one
		ObjectiveHelper.GetNewObjective(ObjectiveHelper.ObjectiveDifficulty.Low);
		easy = ObjectiveHelper.GetCurrentEasyObjective();
		Assert.NotEqual(ObjectiveHelper.ObjectiveType.UseShield, easy.ObjType);
		Assert.Equal(ObjectiveHelper.ObjectiveDifficulty.Low, easy.difficulty);
		Assert.False(easy.completed);

		// kept for the next launch; the counts start again with the level
		Level("NYSE", prefs);
		Assert.Equal(easy.ObjType, ObjectiveHelper.GetCurrentEasyObjective().ObjType);
		Assert.True(ObjectiveHelper.GetCurrentMediumObjective().completed);
		Assert.Equal(0, ObjectiveHelper.SmashMissCount);
		File.Delete(prefs);
	}

	[Fact]
	public void AchievementIsReportedOnceAtItsCount() {
		Level("Zucati", null);
		string log = Logged(() => {
			for (int i = 0; i < 9; i++) {
				AchievementHelper.HitByMissile();
			}
		});
		Assert.DoesNotContain("_missile_magnet", log);
		log = Logged(() => {
			for (int i = 0; i < 3; i++) {
				AchievementHelper.HitByMissile();
			}
		});
		Assert.Single(Regex.Matches(log, "Achievement _missile_magnet could not be reported\\."));

		// trees harmed, counted since the level started
		Assert.Equal(0, AchievementHelper.TreesHarmed);
		Killable tree = Play.Find("TreeCanopy").GetComponent<Killable>();
		tree.StartCoroutine(tree.DestroyGameObject(0, false));
		Host.Step();
		Assert.Equal(1, AchievementHelper.TreesHarmed);

		Level("Zucati", null);
		Assert.Equal(0, AchievementHelper.TreesHarmed);
	}
}
