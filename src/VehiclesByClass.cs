/*
 * The level's vehicle prefabs by vehicle class, as PeopleByClass keeps people: each prefab appears
 * as many times as its weight, so a random pick favours the heavier ones. The static tag tests say
 * which tags are vehicles: the moving ground vehicles, the same plus parked ones (dead and smashed
 * vehicles, which stand still), and the air vehicles.
 */
using System.Collections.Generic;
using UnityEngine;

public class VehiclesByClass : MonoBehaviour {
	public SpawnChoiceWithWeight[] civilianGroundVehicles;

	Dictionary<DTUtility.VehicleClass, Transform[]> vehiclesByClassMap;

	void Awake() {
		vehiclesByClassMap = new Dictionary<DTUtility.VehicleClass, Transform[]>();
		AddVehiclesOfClass(DTUtility.VehicleClass.CivilianGround, civilianGroundVehicles);
	}

	/// <summary>
	/// Inactive choices are left out, and a weight of 0 adds no copy.
	/// </summary>
	void AddVehiclesOfClass(DTUtility.VehicleClass vClass, SpawnChoiceWithWeight[] vehicles) {
		List<Transform> transList = new List<Transform>();

		foreach (SpawnChoiceWithWeight vehicle in vehicles) {
			if (vehicle.Inactive) {
				continue;
			}

			for (int i = 0; i < vehicle.weight; i++) {
				transList.Add(vehicle.prefabToSpawn);
			}
		}

		vehiclesByClassMap.Add(vClass, transList.ToArray());
	}

	public Transform GetRandomVehicleOfClass(DTUtility.VehicleClass vClass) {
		Transform[] ts = vehiclesByClassMap[vClass];

		return ts[Random.Range(0, ts.Length)];
	}

	public static bool CheckIfVehicleTag(string tag) {
		switch (DTUtility.GetTagTypeEnum(tag)) {
			case DTUtility.TagType.ambulance:
			case DTUtility.TagType.armoredcar:
			case DTUtility.TagType.billboardtruck:
			case DTUtility.TagType.convoy:
			case DTUtility.TagType.deliverytruck:
			case DTUtility.TagType.jeep:
			case DTUtility.TagType.limo:
			case DTUtility.TagType.mclaren:
			case DTUtility.TagType.pinto:
			case DTUtility.TagType.policecar:
			case DTUtility.TagType.sedan:
			case DTUtility.TagType.suv:
			case DTUtility.TagType.swatcar:
			case DTUtility.TagType.tacotruck:
			case DTUtility.TagType.tank:
			case DTUtility.TagType.taxi:
			case DTUtility.TagType.transitbus:
			case DTUtility.TagType.truck:
				return true;
			default:
				return false;
		}
	}

	public static bool CheckIfVehicleTagIncludingParked(string tag) {
		switch (DTUtility.GetTagTypeEnum(tag)) {
			case DTUtility.TagType.deadvehicle:
			case DTUtility.TagType.deadpinto:
			case DTUtility.TagType.tanksmash1:
			case DTUtility.TagType.tanksmash2:
				return true;
			default:
				return CheckIfVehicleTag(tag);
		}
	}

	/// <summary>
	/// heli is the one air vehicle tag (AirVehicle: Helicopter and Corsair).
	/// </summary>
	public static bool CheckIfAirVehicleTag(string tag) {
		return DTUtility.GetTagTypeEnum(tag) == DTUtility.TagType.heli;
	}
}
