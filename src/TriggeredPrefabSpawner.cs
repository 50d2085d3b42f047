/*
 * Spawns one prefab from the pool at this object's position each time SpawnOne is called. The
 * spawn happens with a percentage chance, can use a fixed yaw, and can pass a one-step path to the
 * spawned object's Pathable.
 */
using UnityEngine;

public class TriggeredPrefabSpawner : MonoBehaviour {
    public GameObject PrefabToSpawn;
    public int percentChanceToSpawn = 100;

    public bool useCustomRotation = false;
    public float Y_Spawn_Rotation = 225f;
    public Vector3 singleStepPath = Vector3.zero;
    private Transform trans;

    void Awake() {
		trans = this.transform;
    }

    public void SpawnOne() {
        if (!DTUtility.spawnPoolExists()) {
            return;
        }

        // Gives 0–99, so 100 always spawns and 25 spawns only for values 0–24.
        int randomValue = Random.Range(0, 100);
        if (randomValue >= percentChanceToSpawn) {
            return;
        }
        Transform newGuy = DTUtility.SpawnFromPool(PrefabToSpawn.transform, trans.position, GetSpawnRotation(PrefabToSpawn.transform));
        if (newGuy == null) {
            Debug.LogError("could not spawn: " + PrefabToSpawn.name + " from TriggeredPrefabSpawner.");
            return;
        }
        // A zero vector means no path is set.
        if (singleStepPath == Vector3.zero) {
            return;
        }
        Pathable newGuyPath = (Pathable)newGuy.GetComponent(typeof(Pathable));
        if (newGuyPath == null) {
            return;
        }
        newGuyPath.SetSingleStepPath(singleStepPath);
    }

    Quaternion GetSpawnRotation(Transform prefabToSpawn) {
        if (useCustomRotation) {
            Quaternion customRot = prefabToSpawn.rotation;
            // Keeps the prefab's x and z angles and sets yaw near Y_Spawn_Rotation, e.g. 225 gives
            // 215–235.
            customRot.eulerAngles = new Vector3(customRot.eulerAngles.x, Y_Spawn_Rotation + Random.Range(-10f, 10f), customRot.eulerAngles.z);
            return customRot;
        }

        return prefabToSpawn.rotation;
    }
}
