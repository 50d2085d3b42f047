/*
 * Spawns one prefab at a time for each wave set up in the inspector, at this object's starting
 * position. WaveChange picks the entry that matches LevelSettings' current level and wave.
 * FixedUpdate then waits out that wave's delay and spawns each time CanSpawnOne reports that the
 * previous spawn is gone and its respawn wait has passed. Each spawn may be armed and, unless the
 * path mode is UseWaypoints, is given an attack window.
 */
using UnityEngine;

/// <summary>
/// One wave entry. It is matched on level and wave number, its SpawnDelaySeconds counts from the
/// start of the wave, and it carries its own prefab and its own chance of arming.
/// </summary>
[System.Serializable]
public class CyclicSpawnerSpecifics {
    public bool disableWave;
    public int SpawnLevelNumber;
    public int SpawnWaveNumber;
    public int SpawnDelaySeconds;
    public Transform specificPrefab;
    public int spawnScaredPercentage = 100;
}
	
public class CyclicSyncroPrefabSpawner : MonoBehaviour {
    public bool spawnAtStreetLevel = true;
    public Person.PathMode personPathMode = Person.PathMode.WindowLeftAttack;
    public float distanceToWindow = 5;
	
	public int minTimeToRespawn = 2, maxTimeToRespawn = 4;

	public CyclicSpawnerSpecifics[] waveSpecifics;
	
	private bool waveReady;
	private Vector3 spawnPosition;

	private CyclicSpawnerSpecifics currentWave;
	
	private GameObject spawnedObject;
	private float timeDespawned;
	
	private float timeToWaitToRespawn;
    private int qtySpawned;
    private float waveReadyTime;
	
	private Transform trans;

    void Awake() {
        this.trans = this.transform;
		this.spawnPosition = this.trans.position;

        this.waveReady = false;
        this.currentWave = null;
        this.spawnedObject = null;
		// -1 means no despawn time has been recorded since the last spawn.
		this.timeDespawned = -1;
        this.qtySpawned = 0;
    }
	
	public void WaveChange() {
		this.SetupNextWave();
	}
	
	void FixedUpdate() {
		if(CameraScript.GameIsOver || !this.waveReady) {
			return;
		}
        if (Time.time - this.waveReadyTime < this.currentWave.SpawnDelaySeconds ) {
			return;
		}

		Transform spawn = currentWave.specificPrefab;
        Vector3 spawnPos = this.GetSpawnPosition(this.spawnPosition);
		
		if(this.CanSpawnOne()) {
			Transform spawned = DTUtility.SpawnFromPool(spawn, spawnPos, spawn.rotation);
            if (spawned == null) {
                Debug.Log("Could not spawn: " + spawn + " : " + Time.time);
                return;
            }
			// Reset so that CanSpawnOne stamps a fresh despawn time for this spawn.
			this.timeDespawned = -1;
            this.qtySpawned++;
			this.spawnedObject = spawned.gameObject;
            this.AfterSpawn(spawned);

            if (this.ShouldAllSpawnScared() || Random.Range(0, 100) < this.currentWave.spawnScaredPercentage) {
                Killable spawnedKillable = (Killable)spawned.GetComponent(typeof(Killable));
                if (spawnedKillable.CanSpawnScared()) {
                    spawnedKillable.Arm();
                }
            }
		}
	}
	
	private void SetupNextWave() {
		this.waveReady = false;
		this.currentWave = null;

		// The first matching entry wins, and later entries for the same level and wave are
		// ignored.
		foreach(CyclicSpawnerSpecifics possibleWave in this.waveSpecifics) {
			if (possibleWave.SpawnLevelNumber == LevelSettings.CurrentLevel && possibleWave.SpawnWaveNumber == LevelSettings.CurrentLevelWave) {
				this.currentWave = possibleWave;
				break;
			}
		}
		// A missing or disabled wave leaves waveReady false, so FixedUpdate stays idle until the
		// next WaveChange.
		if(this.currentWave == null || currentWave.disableWave) {
			return;
		}
		
		if (this.currentWave.specificPrefab == null) {
			Debug.Log("no prefab assigned to spawner (" + this.trans.name + ") in this wave. Please disable the wave in the spawner.");
            return;
        }
		
		this.waveReady = true;
        this.waveReadyTime = Time.time;
    }
	
	protected bool ShouldAllSpawnScared() {
		return false;
	}

    protected Vector3 GetSpawnPosition(Vector3 pos) {
        return pos;
    }
    protected void AfterSpawn(Transform spawnedTrans) {
        if (this.personPathMode != Person.PathMode.UseWaypoints) {
            Person p = spawnedTrans.GetComponent<Person>();
            p.SetAttackWindow(this.personPathMode, this.distanceToWindow);
        }
    }

    protected bool CanSpawnOne() {
		bool spawnObjectIsNull = this.spawnedObject == null || !this.spawnedObject.gameObject.active; 
		
		if(spawnObjectIsNull) {
			// On the first spawn qtySpawned is 0 and timeDespawned is -1, so Time.time + 1 is
			// compared against the unset wait of 0 and the spawn happens at once. Later, the first
			// check that finds the object gone stamps the time once and draws the wait. Integer
			// Random.Range(2, 4) yields 2 or 3 seconds.
			if(this.qtySpawned > 0 && this.timeDespawned < 0) {
				this.timeDespawned = Time.time;
				this.timeToWaitToRespawn = Random.Range(this.minTimeToRespawn, this.maxTimeToRespawn);
			}
			
			return (Time.time - this.timeDespawned) >= this.timeToWaitToRespawn;
		}
		return false;
	}
}
