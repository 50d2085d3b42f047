/*
 * Spawns waves of pooled objects. Each entry in waveStartSpawnSeconds starts one wave that many
 * seconds after level load, and Update releases its members one at a time, spaced evenly over the
 * wave's time, moving the spawn point by a random step each time. Subclasses choose the prefab,
 * rotation, position tweak and whether a spawn is allowed, and some spawns are armed as scared.
 * After each wave, SetupNextWave grows the size and duration for the next one.
 */
using UnityEngine;
using System;

public class WavePrefabSpawner : MonoBehaviour {

    #region fields unique to class
    public int WaveMinSize = 1;
    public int WaveMaxSize = 2;
    public float TimeToSpawnWholeWave = 3f;
    public int waveSizeIncreasePerPhase;
    public int waveSpawnTimeIncreasePerPhase;
    public bool spawnAtStreetLevel = true;
    public int[] waveStartSpawnSeconds = new int[] { 1 };
    public int wavesPerPhase = 3;
    
    public float X_RandomOffsetMax;
    public float Z_RandomOffsetMax;

    public int spawnScaredPercentage = 15;
    #endregion

    private int currentWaveSize = 0;
    private bool waveFinishedSpawning = false;
    private int countSpawned = 0;
    private float singleSpawnTime = 0;
    private float lastSpawnTime = 0;
    private Vector3 spawnPosition;
    private Vector3 randomSpawnPosAddition;
    private int wavesSpawned = 0;
    private Transform trans;

    void Awake() {
        trans = this.transform;
        // trans is set first because SetupNextWave reads its position.
        SetupNextWave();
    }

    void Update() {
        if (CameraScript.GameIsOver) {
            return;
        }
        // no more waves to spawn
        if (wavesSpawned >= waveStartSpawnSeconds.Length) {
            return;
        }
        // not time yet
        if (Time.timeSinceLevelLoad < waveStartSpawnSeconds[wavesSpawned]) {
            return;
        }

        if (waveFinishedSpawning) {
            return;
        }
        if (Time.time - lastSpawnTime > singleSpawnTime) {
            Transform prefabToSpawn = GetRandomSpawnable();
            // The step is added before the first spawn too, so the first member is already offset
            // from this object.
            spawnPosition += randomSpawnPosAddition;

            spawnPosition = GetSpawnPosition(spawnPosition);

            if (CanSpawnOne()) {
                Transform newObj = DTUtility.SpawnFromPool(prefabToSpawn, spawnPosition, GetSpawnRotation(prefabToSpawn));
                if (newObj == null) {
                    // Returning here skips the count and timer update, so the same slot is tried
                    // again next frame.
                    spawnPosition -= randomSpawnPosAddition;
                    return;
                }
                AfterSpawn(newObj);

                if (ShouldAllSpawnScared() || (UnityEngine.Random.Range(0, 100) < spawnScaredPercentage)) {
                    Killable nKill = (Killable)newObj.GetComponent(typeof(Killable));
                    if (nKill.CanSpawnScared()) {
                        nKill.Arm();
                    }
                }
            }

            // A slot refused by CanSpawnOne still counts toward the wave size.
            countSpawned++;
            if (countSpawned >= currentWaveSize) {
                waveFinishedSpawning = true;
                wavesSpawned++;
                SetupNextWave();
            }

            lastSpawnTime = Time.time;
        }
    }

    protected virtual bool ShouldAllSpawnScared() {
        return false;
    }

    protected virtual Vector3 GetSpawnPosition(Vector3 pos) {
        return pos;
    }

    protected virtual Quaternion GetSpawnRotation(Transform prefabToSpawn) {
        return prefabToSpawn.rotation;
    }

    protected virtual void AfterSpawn(Transform spawnedTrans) {

    }

    protected virtual bool CanSpawnOne() {
        return true;
    }

    void SetupNextWave() {
		// Example: WaveMinSize 1, increase 3, wavesPerPhase 3 and wavesSpawned 2 give 1 + (int)(1
		// × 2) = 3 members.
		currentWaveSize = WaveMinSize + (int)(((float)waveSizeIncreasePerPhase/this.wavesPerPhase) * wavesSpawned);
        waveFinishedSpawning = false;
        countSpawned = 0;

        // Whole-wave time split by member count, e.g. 3 seconds over 3 members spawns one per
        // second.
        singleSpawnTime = (TimeToSpawnWholeWave + (((float)waveSpawnTimeIncreasePerPhase / this.wavesPerPhase) * wavesSpawned)) / currentWaveSize;

        float xOffset = UnityEngine.Random.Range(0, X_RandomOffsetMax);
        float zOffset = UnityEngine.Random.Range(0, Z_RandomOffsetMax);
        randomSpawnPosAddition = new Vector3(xOffset, 0, zOffset);
        spawnPosition = trans.position;

        if (spawnAtStreetLevel) {
            spawnPosition.y = 0.77f; // always corrected to the final spot, so no need for variable offsets.
        }
    }

    virtual protected Transform GetRandomSpawnable() {
        throw new Exception("base class does not implement!");    
    }
}
