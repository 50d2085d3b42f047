/*
 * Spawns specificPerson, or a random person of personClass when none is assigned.
 * ShouldAllSpawnScared answers with the level's all-people-scared setting.
 */
using UnityEngine;

public class PersonWaveSpawner : WavePrefabSpawner {	
    public DTUtility.PersonClass personClass;
    public Transform specificPerson;
	
	protected override Transform GetRandomSpawnable() {
		if (this.specificPerson == null) {
			return CameraScript.PeopleByClassInstance.GetRandomPersonOfClass(this.personClass).transform;
		}
		
		return this.specificPerson;
	}
	
	protected override bool ShouldAllSpawnScared() {
		return LevelSettings.ShouldAllPeopleSpawnScared;
	}
}
