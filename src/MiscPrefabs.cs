/*
 * Prefabs of the level that belong to no other script. CameraScript finds it beside itself and asks
 * it for the reticle that marks a killable, taken from the pool.
 */
using UnityEngine;

public class MiscPrefabs : MonoBehaviour {
	public Transform reticlePrefab;

	public Reticle SpawnReticle(Transform myKillable) {
		Transform reticle = DTUtility.SpawnFromPool(reticlePrefab, myKillable.position, Quaternion.identity);
		return (Reticle)reticle.GetComponent(typeof(Reticle));
	}
}
