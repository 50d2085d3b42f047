/*
 * Spawns one pooled object after each random wait between minTimeToWait and maxTimeToWait, once
 * the current level reaches firstLevelToSpawn. It takes the prefab from a subclass and sometimes
 * arms it as scared.
 */
using UnityEngine;
using System;

public class TimedPrefabSpawner : MonoBehaviour {
    public float FixedXZOffeset = 0f;
    public float minTimeToWait = 3.0f;
    public float maxTimeToWait = 5.0f;
    public int firstLevelToSpawn = 1;
    public int spawnScaredPercentage = 15;
    public float XZ_RandomOffsetMax = 6f;

    private float timeOfLastSpawn;
    private float timeToWait;

    void Awake() {
        timeOfLastSpawn = Time.time;
        timeToWait = UnityEngine.Random.Range(minTimeToWait, maxTimeToWait);
    }

    void Update() {
        if (CameraScript.CurrentLevel < firstLevelToSpawn) {
            return;
        }
        if (Time.time - timeOfLastSpawn > timeToWait) {
            // The same offset is taken from both x and z, so spawns fall on a diagonal; e.g. a
            // roll of 2 moves the point back 6 on each.
            float randomOffset = UnityEngine.Random.Range(0, XZ_RandomOffsetMax) * 3f;

            Vector3 newSpawn = new Vector3(this.transform.position.x - randomOffset + FixedXZOffeset, this.transform.position.y, this.transform.position.z - randomOffset + FixedXZOffeset);

            Transform prefabToSpawn = GetRandomSpawnable();

            Transform newGuy = DTUtility.SpawnFromPool(prefabToSpawn, newSpawn, prefabToSpawn.rotation);

            if (newGuy == null) {
                Debug.Log("could not spawn: " + prefabToSpawn);
                // Leaving before the timer reset retries on the next frame.
                return;
            }

            // Values 0–99 against 15 arm about 15% of spawns.
            if (UnityEngine.Random.Range(0, 100) < spawnScaredPercentage) {
                Killable nKill = (Killable) newGuy.GetComponent(typeof(Killable));
                nKill.Arm();
            }

            timeToWait = UnityEngine.Random.Range(minTimeToWait, maxTimeToWait);

            timeOfLastSpawn = Time.time;
        }
    }

    virtual protected Transform GetRandomSpawnable() {
        return null;    
    }
}
