/*
 * Spawns one copy of a prefab, or its particle emitter, from the shared pool at this object's
 * position. It does this whenever this object wakes or is itself taken from the pool, optionally
 * adding a random yaw, and does nothing when no pool exists.
 */
using UnityEngine;

public class PrefabSpawner : MonoBehaviour {
    public GameObject PrefabToSpawn;
    public bool RandomY_Rotation = false;
    public bool IsParticle = false;

    private Transform trans;

    void Awake() {
		// Cached before AwakeOrSpawned, which reads it.
		trans = this.transform;
        AwakeOrSpawned();
    }

    void OnSpawned() {
        AwakeOrSpawned();
    }

    void AwakeOrSpawned() {
        if (!DTUtility.spawnPoolExists()) {
            return;
        }

        if (!IsParticle) {
            Transform newObj = DTUtility.SpawnFromPool(PrefabToSpawn.transform, trans.position, PrefabToSpawn.transform.rotation);
            if (newObj != null && RandomY_Rotation) {
                newObj.Rotate(Vector3.up * Random.Range(0, 359.99f)); // looks bad with upside down streets at 360
            }
        } else {
            DTUtility.SpawnParticlesFromPool(PrefabToSpawn.particleEmitter, trans.position, trans.rotation);
        }
    }
}
