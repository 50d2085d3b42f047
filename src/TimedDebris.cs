/*
 * Drops debris from the pool near this object once it has been seen on screen. Becoming visible
 * starts a random timer, and each fixed step while the Killable is on screen spawns one piece when
 * the timer passes, until numberToSpawn pieces exist. If the object is despawned after being seen
 * but before any debris fell, one piece is dropped then.
 */
using UnityEngine;

[AddComponentMenu("DarkTonic/Spawners/TimedDebris")]
[RequireComponent(typeof(Killable))]
public class TimedDebris : MonoBehaviour {
    public GameObject debrisPrefab;

    public float minWaitToSpawn = 1.0f;
    public float maxWaitToSpawn = 4.0f;
    public Vector3 spawnDistance = Vector3.zero;
    public int numberToSpawn = 1;
    public int totalNumberAvailable = 1;

    private int numberSpawned = 0;
    private float timeOfNextSpawn = 0;
    private Killable myKillable = null;
    private Transform trans;
    void Awake() {
        AwakeOrSpawned();
    }

    void OnSpawned() {
        AwakeOrSpawned();
    }

    void OnDespawned() {
        if (numberSpawned == 0 && timeOfNextSpawn > 0 && myKillable != null && myKillable.IsOnScreen()) {
            SpawnOne();
        }
    }

    void AwakeOrSpawned() {
		trans = this.transform;
        numberSpawned = 0;
        myKillable = null; // will get set in On Become Visible
        // -1 keeps FixedUpdate idle until OnBecameVisible picks a real time.
        timeOfNextSpawn = -1;
    }

    void OnBecameVisible() {
        if (myKillable == null) {
            myKillable = (Killable)GetComponent(typeof(Killable));
        }

        PickNextSpawnTime();
    }

    void FixedUpdate() {
        if (myKillable == null || !myKillable.IsOnScreen()) {
            return;
        }

        if (numberSpawned >= numberToSpawn) {
            return; // all spawned!
        }

        // first spawn will be -1
        if (Time.timeSinceLevelLoad < timeOfNextSpawn || timeOfNextSpawn < 0) {
            return;
        }

        SpawnOne();
    }

    public void SpawnOne() {
		Vector3 thePos = trans.position + this.spawnDistance;

        // Scatters each piece within ±3 on x and ±8 on z around the offset point.
        thePos.x += Random.Range(-3f, 3f);
        thePos.z += Random.Range(-8f, 8f);

        Transform newObj = DTUtility.SpawnFromPool(debrisPrefab.transform, thePos, Quaternion.identity);
        if (newObj == null) {
            Debug.LogError("could not spawn prefab: " + debrisPrefab.name + " from TimedDebris.");
        }

        // Counts even when the pool returned nothing, so a failed spawn still uses up one.
        numberSpawned++;

        PickNextSpawnTime();
    }

    void PickNextSpawnTime() {
        timeOfNextSpawn = Time.timeSinceLevelLoad + Random.Range(minWaitToSpawn, maxWaitToSpawn);
    }
    public int NumberRemaining {
        get {
            return totalNumberAvailable - numberSpawned;
        }
    }
}
