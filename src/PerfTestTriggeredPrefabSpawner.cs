/*
 * Lays out immobilized copies of a prefab in a grid beside this object, one for each SpawnOne call
 * that passes the chance roll. Each spawn moves Xdiff further along X. Every eighth spawn starts a
 * new row at X offset 20, Zdiff further along Z.
 */
using UnityEngine;

public class PerfTestTriggeredPrefabSpawner : MonoBehaviour {
	public GameObject PrefabToSpawn;
	
	public int Xdiff;
	public int Zdiff = 4;
	public int percentChanceToSpawn = 100;
	public float Y_Spawn_Rotation = 225;
	public bool useCustomRotation;

    private int currentX;
    private int currentZ;
    private int numSpawned;

    void Awake() {
        this.currentX = 20;
        this.currentZ = 0;
        this.numSpawned = 0;
    }
    public void SpawnOne() {
        if(!DTUtility.spawnPoolExists()) {
			return;
		}
		int rando = Random.Range(0, 100);
		if(rando >= this.percentChanceToSpawn) {
			return;
		}
		
		Vector3 pos = this.transform.position;
		pos.x += this.currentX;
		pos.z += this.currentZ;
		Transform spawn = DTUtility.SpawnFromPool(this.PrefabToSpawn.transform, pos, GetSpawnRotation(this.PrefabToSpawn.transform));

        if(spawn == null) {
            Debug.LogError("could not spawn: " + this.PrefabToSpawn.name + " from TriggeredPrefabSpawner.");
            return;
        }
		
		Killable killable = spawn.GetComponent<Killable>();
		killable.Immobilize();
		
		this.currentX += this.Xdiff;
		this.numSpawned++;
		
		// numSpawned is at least 1 here. With Xdiff 2, a row uses X offsets 20, 22 and so on up to
		// 34, and the next row starts again at 20.
		if(this.numSpawned > 0 && (this.numSpawned % 8) == 0) { // new line every 8 spawned.
			this.currentX = 20;
			this.currentZ += this.Zdiff;
		}
	}
	
	private Quaternion GetSpawnRotation(Transform prefabToSpawn) {
		if(useCustomRotation) {
			Quaternion rot = prefabToSpawn.rotation;
			rot.eulerAngles = new Vector3(rot.eulerAngles.x, Y_Spawn_Rotation + Random.Range(-10f, 10f), rot.eulerAngles.z);
			return rot;
		}
		return prefabToSpawn.rotation;
	}
}
