/*
 * Drops, aircraft and the synchronized wave spawner inside a level scene: a drop gives its effect
 * when it reaches its HUD spot (a power-up, loot raised by the cash cow, health), a crashing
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
