/*
 * Supplies vehicle choices to the synchronized wave spawner: which prefab a wave uses, whether a
 * vehicle may spawn now, whether all spawn scared, and an optional yaw near Y_Spawn_Rotation.
 */
using UnityEngine;

public class VehicleSyncroWaveSpawner : WaveSyncroPrefabSpawner {
    public bool useCustomRotation = false;
    public float Y_Spawn_Rotation = 225f;

    protected override Transform GetRandomSpawnable(WaveSpecifics wave) {
        // A wave's specificPrefab, when set, wins over a random vehicle of the wave's class.
        return wave.specificPrefab == null ? CameraScript.VehiclesByClassInstance.GetRandomVehicleOfClass(wave.vehicleClass).transform : wave.specificPrefab;
    }

    protected override bool CanSpawnOne() {
        return CameraScript.CanSpawnVehicle();
    }

    protected override bool ShouldAllSpawnScared() {
        return LevelSettings.ShouldAllVehiclesSpawnScared;
    }

    protected override Quaternion GetSpawnRotation(Transform prefabToSpawn) {
        if (useCustomRotation) {
            Quaternion customRot = prefabToSpawn.rotation;
            customRot.eulerAngles = new Vector3(customRot.eulerAngles.x, Y_Spawn_Rotation + Random.Range(-10f, 10f), customRot.eulerAngles.z);
            return customRot;
        }

        return prefabToSpawn.rotation;
    }
}
