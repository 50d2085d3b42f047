/*
 * Fills WavePrefabSpawner's hooks for vehicles. Each spawn is a random vehicle of vehicleClass and
 * is allowed only when CameraScript.CanSpawnVehicle agrees; all spawn scared when the level
 * setting says so, and yaw can be fixed.
 */
using UnityEngine;

public class VehicleWaveSpawner : WavePrefabSpawner {
    public DTUtility.VehicleClass vehicleClass;
    public bool useCustomRotation = false;
    public float Y_Spawn_Rotation = 225f;

    protected override Transform GetRandomSpawnable() {   
        return CameraScript.VehiclesByClassInstance.GetRandomVehicleOfClass(vehicleClass).transform;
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
            // Prefab x and z angles are kept and yaw is set to Y_Spawn_Rotation ±10.
            customRot.eulerAngles = new Vector3(customRot.eulerAngles.x, Y_Spawn_Rotation + Random.Range(-10f, 10f), customRot.eulerAngles.z);
            return customRot;
        }

        return prefabToSpawn.rotation;
    }
}
