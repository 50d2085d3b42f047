/*
 * Spawns one pooled copy of a prefab on demand at the position this object had when it woke or was
 * last taken from the pool, and arms some of the copies. SpawnOne does nothing while CameraScript
 * refuses vehicle spawns, and the rotation is the prefab's own, with its Y angle optionally
 * replaced.
 */
using UnityEngine;

public class ClickSpawner : MonoBehaviour {
	public GameObject PrefabToSpawn;
	
	public float spawnScaredPercentage = 1;
	public bool useCustomRotation;
	public float Y_Spawn_Rotation = 225;
	
	/// <summary>
	/// Captured in Awake and OnSpawned only, so moving this object afterwards does not move the
	/// spawn point until it is spawned again.
	/// </summary>
	private Vector3 spawnPos;
	private Transform trans;

    void Awake() {
        this.trans = this.transform;
		this.AwakeOrSpawned();
    }
	
	void OnSpawned() {
		this.AwakeOrSpawned();
	}
	
	private void AwakeOrSpawned() {
		this.spawnPos = this.trans.position;
	}
	
	public void SpawnOne() {
		if(!CameraScript.CanSpawnVehicle()) {
			return;
		}
		Transform spawn = DTUtility.SpawnFromPool(this.PrefabToSpawn.transform, this.spawnPos, this.GetSpawnRotation(this.PrefabToSpawn.transform));

        // Float Random.Range includes both ends, so with the default percentage of 1 a spawn is
        // armed unless the roll is exactly 1.
        float chanceRange = Random.Range(0, 1.0f);
        if(spawn != null && chanceRange < this.spawnScaredPercentage) {
            Killable clickedKillable = (Killable)spawn.GetComponent(typeof(Killable));
            clickedKillable.Arm();
        }
	}
	
	private Quaternion GetSpawnRotation(Transform prefabToSpawn) {
		if(useCustomRotation) {
			Quaternion rot = prefabToSpawn.rotation;
			rot.eulerAngles = new Vector3(rot.eulerAngles.x, Y_Spawn_Rotation, rot.eulerAngles.z);
			return rot;
		}
		return prefabToSpawn.rotation;
	}
}
