/*
 * Timed spawner whose every spawn is a random vehicle of vehicleClass, taken from CameraScript.
 */
using UnityEngine;

public class TimedVehicleSpawner : TimedPrefabSpawner {
    public DTUtility.VehicleClass vehicleClass;

    protected override Transform GetRandomSpawnable() {
        return CameraScript.VehiclesByClassInstance.GetRandomVehicleOfClass(vehicleClass).transform;
    }
}
