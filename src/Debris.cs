/*
 * When taken from the pool, rolls the spawn chance and then spawns Number_To_Spawn pooled debris
 * pieces. Each piece goes either at this object's position or at one of four points taken from its
 * renderer bounds. Every spawned piece that has a non-kinematic rigidbody gets its velocity
 * zeroed, so it starts at rest.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script spawns one or more debris pieces at the location of the attached object. By default, they spawn
/// at the object's center. If you check "SpawnInFourCorners", they spawn at four corners of the object's bounds.
/// </summary>
[AddComponentMenu("DarkTonic/Spawners/Debris")]
public class Debris : MonoBehaviour {
	public GameObject Debris_Prefab;
	
	public int Number_To_Spawn = 1;
	public bool SpawnInFourCorners = false;
	
	public bool ForceSpawnAtLeastOnce = true;
    public int percentChanceToSpawn = 100;

	void Awake() {
		if(this.Debris_Prefab == null) {
			Debug.Log("debris prefab of: " + this.name + " is empty! Please remove or fix");
		}
	}
	
	void OnSpawned() {
		// Integer roll of 0 to 99: a chance of 100 always spawns and 0 never does.
		if(Random.Range(0,100) >= this.percentChanceToSpawn) {
			return;
		}
		
		// This writes the field itself, so once forced to 1 it stays 1 for later spawns of this
		// pooled object.
		if(this.Number_To_Spawn == 0 && this.ForceSpawnAtLeastOnce) {
			this.Number_To_Spawn = 1;
		}
		
		List<Vector3> cornerList = new List<Vector3>();
		
		if(this.SpawnInFourCorners) {
			Bounds bounds = this.renderer.bounds;
			// Each point lies halfway between the object's centre and a bounds edge on X and Z, at
			// the bottom of the bounds, so the points sit inside the footprint rather than at its
			// corners.
			float maxXpos = (this.transform.position.x + bounds.max.x) / 2f;
			float minXpos = (this.transform.position.x + bounds.min.x) / 2f;
			float maxZpos = (this.transform.position.z + bounds.max.z) / 2f;
			float minZpos = (this.transform.position.z + bounds.min.z) / 2f;

			cornerList.Add(new Vector3(maxXpos, bounds.min.y, maxZpos));
			cornerList.Add(new Vector3(maxXpos, bounds.min.y, minZpos));
			cornerList.Add(new Vector3(minXpos, bounds.min.y, maxZpos));
			cornerList.Add(new Vector3(minXpos, bounds.min.y, minZpos));
		}
		
		for(int i = 0; i < this.Number_To_Spawn; i++) {
			Transform spawnedDrop;

			if(this.SpawnInFourCorners) {
				// The index wraps through the four points: with 6 pieces, points 0, 1, 2, 3, 0, 1
				// are used.
				spawnedDrop = DTUtility.SpawnFromPool(this.Debris_Prefab.transform, cornerList[i % cornerList.Count], this.transform.rotation);
			}
			else {
				spawnedDrop = DTUtility.SpawnFromPool(this.Debris_Prefab.transform, this.transform.position, this.transform.rotation);
			}			
			if(spawnedDrop == null) {
				continue;
			}
			
			Rigidbody rbd = spawnedDrop.rigidbody;
			 
			if(rbd == null) {
				continue;
			}

            if (!rbd.isKinematic) {
                rbd.velocity = new Vector3(0, 0, 0);
            }
		}
	}
}
