/*
 * Spawner whose waves follow the level's waves. WaveChange (sent when the level's wave changes)
 * picks the waveSpecifics entry for LevelSettings.CurrentLevel and CurrentLevelWave; after its
 * WaveDelaySeconds that wave releases between MinToSpawn and MaxToSpawn members, spaced evenly over
 * TimeToSpawnWholeWave and each a random step further on, as WavePrefabSpawner does. Subclasses
 * choose the prefab, and may refuse a spawn, arm all of them as scared, turn them or act on each one.
 */
using UnityEngine;

public abstract class WaveSyncroPrefabSpawner : MonoBehaviour {
	public bool spawnAtStreetLevel = true;
	public float X_RandomOffsetMax;
	public float Z_RandomOffsetMax;
	public WaveSpecifics[] waveSpecifics;

	private WaveSpecifics currentWave;
	private bool waveReady;
	private int currentWaveSize;
	private int countSpawned;
	private float singleSpawnTime;
	private float nextSpawnTime;
	private Vector3 spawnPosition;
	private Vector3 randomSpawnPosAddition;
	private Transform trans;

	void Awake() {
		trans = transform;
	}

	public void WaveChange() {
		SetupNextWave();
	}

	void Update() {
		if (CameraScript.GameIsOver || !waveReady || Time.time < nextSpawnTime) {
			return;
		}

		Transform prefabToSpawn = GetRandomSpawnable(currentWave);
		spawnPosition += randomSpawnPosAddition;

		if (CanSpawnOne()) {
			Transform newObj = DTUtility.SpawnFromPool(prefabToSpawn, spawnPosition, GetSpawnRotation(prefabToSpawn));
			AfterSpawn(newObj);

			if (ShouldAllSpawnScared() || Random.Range(0, 100) < currentWave.spawnScaredPercentage) {
				Killable nKill = (Killable)newObj.GetComponent(typeof(Killable));
				if (nKill.CanSpawnScared()) {
					nKill.Arm();
				}
			}
		}

		// a slot refused by CanSpawnOne still counts toward the wave size.
		countSpawned++;
		if (countSpawned >= currentWaveSize) {
			waveReady = false;
		}

		nextSpawnTime = Time.time + singleSpawnTime;
	}

	private void SetupNextWave() {
		waveReady = false;
		currentWave = null;

		foreach (WaveSpecifics possibleWave in waveSpecifics) {
			if (possibleWave.SpawnLevelNumber == LevelSettings.CurrentLevel && possibleWave.SpawnWaveNumber == LevelSettings.CurrentLevelWave) {
				currentWave = possibleWave;
				break;
			}
		}
		if (currentWave == null || currentWave.disableWave) {
			return;
		}

		currentWaveSize = Random.Range(currentWave.MinToSpawn, currentWave.MaxToSpawn + 1);
		countSpawned = 0;
		singleSpawnTime = (float)currentWave.TimeToSpawnWholeWave / currentWaveSize;
		nextSpawnTime = Time.time + currentWave.WaveDelaySeconds;

		randomSpawnPosAddition = new Vector3(Random.Range(0, X_RandomOffsetMax), 0, Random.Range(0, Z_RandomOffsetMax));
		spawnPosition = trans.position;
		if (spawnAtStreetLevel) {
			spawnPosition.y = 0.77f; // as WavePrefabSpawner: always corrected to the final spot
		}

		waveReady = currentWaveSize > 0;
	}

	protected abstract Transform GetRandomSpawnable(WaveSpecifics wave);

	protected virtual bool CanSpawnOne() {
		return true;
	}

	protected virtual bool ShouldAllSpawnScared() {
		return false;
	}

	protected virtual Quaternion GetSpawnRotation(Transform prefabToSpawn) {
		return prefabToSpawn.rotation;
	}

	protected virtual void AfterSpawn(Transform spawnedTrans) {
		// nothing more for a plain member; HateradeSpawner plays its sound here
	}
}
