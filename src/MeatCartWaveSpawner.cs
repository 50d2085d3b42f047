/*
 * Drops a random drop from height 10 above the spawner and throws it toward negative X and Z.
 */
using UnityEngine;

public class MeatCartWaveSpawner : DropWaveSpawner {	
    protected override Vector3 GetSpawnPosition(Vector3 pos) {
        pos.y = 10; // From sky
        return pos;
    }
	
	protected override void AfterSpawn(Transform spawnedTrans) {
        spawnedTrans.rigidbody.velocity = new Vector3(Random.Range(-50, -20), 0, Random.Range(-15f, -50f));
		
	}
}
