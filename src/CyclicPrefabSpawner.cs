/*
 * Keeps at most one vehicle of the chosen class alive from this spawner while the current level is
 * in range, and respawns it after a random delay once it goes inactive. Update spawns whenever no
 * vehicle is tracked, and otherwise checks every 15th frame whether the tracked one has been
 * deactivated. The coroutine clears the reference after its wait, which lets the next Update spawn
 * again. waitTriggered keeps a second coroutine from starting during that wait, and SpawnOne
 * clears it.
 */
using UnityEngine;
using System.Collections;

public class CyclicPrefabSpawner : MonoBehaviour {
    private const int FRAMES_BETWEEN_CHECKS = 15;
    public DTUtility.VehicleClass vehicleClass;
    public int firstLevelToSpawn = 1;
	public int lastLevelToSpawn = 1; // if more levels end up created
	public float minTimeToWaitAfterDeath = 3;
	public float maxTimeToWaitAfterDeath = 5;
	
	public float XZ_RandomOffsetMax = 6;

    public float FixedXZOffeset = 0;
	
	public bool hasUpperLevelLimit = false;
	
	public int spawnScaredPercentage = 0;
	public float Y_Spawn_Rotation = 225;
	
	private int frames;
	private Transform spawnedPrefab;
	private bool waitTriggered;
	
	private Transform trans;

    void Awake() {
        this.trans = this.transform;

        this.spawnedPrefab = null;
        this.frames = 0;
        this.waitTriggered = false;
    }

    void Update() {
        if(CameraScript.GameIsOver) {
            return;
        }

        // With hasUpperLevelLimit false, lastLevelToSpawn is ignored and spawning goes on at every
        // level from firstLevelToSpawn up.
        if(CameraScript.CurrentLevel < this.firstLevelToSpawn ||
            (this.hasUpperLevelLimit && CameraScript.CurrentLevel > this.lastLevelToSpawn )) {
            return;
        }
        
        if(this.spawnedPrefab == null) {
            this.SpawnOne();
            return;
        }

        this.frames++;
        if(this.frames >= FRAMES_BETWEEN_CHECKS) {
            this.frames = 0;
            
            if(!this.spawnedPrefab.gameObject.active && !this.waitTriggered) {
                this.waitTriggered = true;
                StartCoroutine(this.WaitForRespawn());
            }
        }
    }
	
	private IEnumerator WaitForRespawn() {
		float timeToWait = Random.Range(this.minTimeToWaitAfterDeath, this.maxTimeToWaitAfterDeath);
		yield return new WaitForSeconds(timeToWait);
		this.spawnedPrefab = null;
	}
	
	private void SpawnOne() {        
		// X and Z both shift by the same amount, so spawns lie along a diagonal. With the default
		// max of 6, between 0 and 18 units are subtracted from each axis before FixedXZOffeset is
		// added.
		float xzOffset = Random.Range(0, this.XZ_RandomOffsetMax) * 3f;
		
		   Vector3 v = new Vector3(this.trans.position.x - xzOffset + this.FixedXZOffeset, this.trans.position.y, this.trans.position.z - xzOffset + this.FixedXZOffeset);

            Transform spawn = this.GetRandomSpawnable();
			Quaternion rot = spawn.rotation;
			rot.eulerAngles = new Vector3(rot.eulerAngles.x, this.Y_Spawn_Rotation + Random.Range(-10f, 10f), rot.eulerAngles.z);
            this.spawnedPrefab = DTUtility.SpawnFromPool(spawn, v, rot);

        // Integer Random.Range never returns 100, so a percentage of 0 never arms the vehicle and
        // 100 always does.
        if(Random.Range(0, 100) < this.spawnScaredPercentage) {
            Killable spawnedKillable = (Killable)this.spawnedPrefab.GetComponent(typeof(Killable));
            spawnedKillable.Arm();
        }

        waitTriggered = false;
	}
	
	protected virtual Transform GetRandomSpawnable() {
		return CameraScript.VehiclesByClassInstance.GetRandomVehicleOfClass(this.vehicleClass).transform;
	}	
}
