/*
 * Wave spawner whose spawnable is a uniformly random entry of drops.
 */
using UnityEngine;

public class DropWaveSpawner : WavePrefabSpawner {

	public GameObject[] drops;
	
	protected override Transform GetRandomSpawnable() {
        int rando = Random.Range(0, this.drops.Length);
        return this.drops[rando].transform;
    }
}
