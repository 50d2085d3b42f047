/*
 * Drops, aircraft and the synchronized wave spawner inside a level scene: a drop gives its effect
 * when it reaches its HUD spot (a power-up, loot raised by the cash cow, health), random drops and
 * pooled copies draw from their whole range, the stock market crash stops the rich cars, a crashing
 * helicopter falls and dies on the ground, and a spawner releases the wave of the current level
 * and wave number.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ObjectTests {
	static CameraScript Level() {
		Host.Reset(null, 1);
		Scenes.RegisterAll();
		Host.LoadScene("NYSE");
		Host.Step();
		return Camera.main.GetComponent<CameraScript>();
	}

	static Transform Spawn(GameObject prefab, Vector3 pos) {
		return DTUtility.SpawnFromPool(prefab.transform, pos, prefab.transform.rotation);
	}

	// Health as the HUD bar shows it (0..500 drawn as 0.15..0.93).
	static int Health(CameraScript cs) {
		return (int)System.Math.Round((cs.HealthBar.fillAmount - 0.15f) / 0.78f * 500);
	}

	static int Live(string prefabName) {
		return Host.Objects.Count(o => o.name.StartsWith(prefabName + "(") && o.active);
	}

	[Fact]
	public void ADropGivesItsEffectOnlyWhenItReachesItsHudSpot() {
		CameraScript cs = Level();
		DropsByClass drops = cs.GetComponent<DropsByClass>();

		// A power-up (taken before it is seen, so no tutorial panel stops the game).
		Drop cashCow = Spawn(drops.CashCowObject, new Vector3(0, 0, 20)).GetComponent<Drop>();
		cashCow.FlyToLocation();
		Assert.True(cashCow.HasBeenCollected);
		Assert.False(CameraScript.IsCashCow);
		Host.Run(0.6f);
		Assert.True(CameraScript.IsCashCow);
		Assert.False(cashCow.gameObject.active);

		// Loot: its points, raised by the cash cow.
		Drop bux = Spawn(drops.SuitDrops[1], new Vector3(-20, 0, 0)).GetComponent<Drop>();
		int score = CameraScript.CurrentScore;
		bux.FlyToLocation();
		Host.Step();
		Assert.Equal(score, CameraScript.CurrentScore);
		Host.Run(0.6f);
		Assert.Equal(score + (int)(bux.Points * PurchaseStorage.CashCowMultiplier), CameraScript.CurrentScore);
		Assert.False(bux.gameObject.active);

		// Food: its health (after 70 damage, so the 50 it gives are not capped).
		CameraScript.HitByEnemy(DTUtility.TagType.dolphmissile, DTUtility.PersonType.Unknown);
		CameraScript.HitByEnemy(DTUtility.TagType.dolphmissile, DTUtility.PersonType.Unknown);
		int health = Health(cs);
		Drop hotDog = Spawn(drops.HealthDrops[0], new Vector3(20, 0, 0)).GetComponent<Drop>();
		hotDog.FlyToLocation();
		Host.Run(0.6f);
		Assert.Equal(health + hotDog.HealthPoints, Health(cs));
		Assert.Equal(score + (int)(bux.Points * PurchaseStorage.CashCowMultiplier), CameraScript.CurrentScore);
	}

	[Fact]
	public void RandomChoicesReachTheirWholeRangeOnEachSpawn() {
		CameraScript cs = Level();
		DropsByClass drops = cs.GetComponent<DropsByClass>();
		// The last food and the last power-up of the saved pool are drawn too.
		bool lastPowerUp = false;
		for (int i = 0; i < 20; i++) {
			drops.SpawnRandomHealthDrop(new Vector3(20 * i - 200, 0, 0));
			DropsByClass.PowerUpPool = new System.Collections.Generic.List<string> { "Kevlon", "Nanobot" };
			drops.SpawnRandomDrop(Vector3.zero, DropsByClass.DropClass.PowerUp);
			lastPowerUp |= DropsByClass.PowerUpPool[0] == "Kevlon";
		}
		Assert.True(Live(drops.HealthDrops[drops.HealthDrops.Length - 1].name) > 0);
		Assert.True(lastPowerUp);

		// A pooled missile and a pooled timer choose afresh on each spawn, not from their last choice.
		Scenes.Find("Smash").GetComponent<TimedDestruction>().Optional_Life_Seconds_Max = 3;
		bool right = false, leftAfterRight = false, shorter = false;
		float life = 0;
		for (int i = 0; i < 10; i++) {
			HeliMissile missile = Spawn(Scenes.Find("HeliMissile"), new Vector3(0, 60, 0)).GetComponent<HeliMissile>();
			leftAfterRight |= right && !missile.ArcRight;
			right |= missile.ArcRight;
			DTUtility.DespawnIntoPool(missile.transform);
			TimedDestruction timer = Spawn(Scenes.Find("Smash"), Vector3.zero).GetComponent<TimedDestruction>();
			shorter |= timer.Life_Seconds < life;
			life = timer.Life_Seconds;
			DTUtility.DespawnIntoPool(timer.transform);
		}
		Assert.True(leftAfterRight);
		Assert.True(shorter);
	}

	[Fact]
	public void TheStockMarketCrashStopsTheRichCarsOnScreenWithNoSuitAbout() {
		Level();
		GroundVehicle mclaren = Spawn(Scenes.Find("McLaren"), Vector3.zero).GetComponent<GroundVehicle>();
		Host.Step();
		int people = Host.Objects.Count(o => o.active && PeopleByClass.IsPersonTag(o.tag));
		CameraScript.ActivateStockMarketCrash();
		Assert.True(mclaren.isStationary);
		Assert.Equal(people + 1, Host.Objects.Count(o => o.active && PeopleByClass.IsPersonTag(o.tag)));
	}

	[Fact]
	public void ACrashingHelicopterFallsAndDiesOnTheGround() {
		Level();
		Helicopter heli = Spawn(Scenes.Find("Helicopter"), new Vector3(0, 60, 0)).GetComponent<Helicopter>();
		Host.Run(1);
		Assert.Equal(60, heli.transform.position.y, 3); // it flies

		heli.CrashVehicle(true);
		Assert.True(heli.IsCrashing);
		Host.Run(0.2f);
		Assert.InRange(heli.transform.position.y, 0.01f, 59.9f);
		Assert.True(heli.gameObject.active);

		Host.Run(3);
		Assert.False(heli.gameObject.active);
		Assert.False(DTUtility.IsSpawned(heli.transform));
		Assert.Equal(1, Live("Wreck"));
	}

	[Fact]
	public void TheSynchronizedSpawnerReleasesTheWaveOfTheCurrentLevelAndWave() {
		Level();
		GameObject a = new GameObject("WaveA"), b = new GameObject("WaveB");
		a.active = b.active = false;
		PersonSyncroWaveSpawner spawner = new GameObject("Spawner").AddComponent<PersonSyncroWaveSpawner>();
		spawner.waveSpecifics = new[] {
			new WaveSpecifics { SpawnLevelNumber = 0, SpawnWaveNumber = 0, MinToSpawn = 2, MaxToSpawn = 2, TimeToSpawnWholeWave = 1, spawnScaredPercentage = 0, specificPrefab = a.transform },
			new WaveSpecifics { SpawnLevelNumber = 0, SpawnWaveNumber = 1, WaveDelaySeconds = 1, MinToSpawn = 3, MaxToSpawn = 3, TimeToSpawnWholeWave = 3, spawnScaredPercentage = 0, specificPrefab = b.transform } };

		LevelSettings.CurrentLevel = 0;
		LevelSettings.CurrentLevelWave = 0;
		spawner.WaveChange();
		Host.Run(2);
		Assert.Equal(2, Live("WaveA"));
		Assert.Equal(0, Live("WaveB"));

		// The next wave waits its delay, then spreads its members over its time.
		LevelSettings.CurrentLevelWave = 1;
		spawner.WaveChange();
		Host.Run(0.9f);
		Assert.Equal(0, Live("WaveB"));
		Host.Run(1.2f);
		Assert.InRange(Live("WaveB"), 1, 2);
		Host.Run(3);
		Assert.Equal(3, Live("WaveB"));

		// A wave the spawner has no entry for releases nothing.
		LevelSettings.CurrentLevel = 1;
		spawner.WaveChange();
		Host.Run(3);
		Assert.Equal(2, Live("WaveA"));
		Assert.Equal(3, Live("WaveB"));
	}
}
