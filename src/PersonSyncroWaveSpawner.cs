/*
 * Wave spawner for people: a wave without its own prefab gets a random person of the wave's class.
 * ShouldAllSpawnScared reports the level's all-people-scared setting.
 */
using UnityEngine;

public class PersonSyncroWaveSpawner : WaveSyncroPrefabSpawner {
    protected override Transform GetRandomSpawnable(WaveSpecifics wave) {
		if (wave.specificPrefab == null) {
			return CameraScript.PeopleByClassInstance.GetRandomPersonOfClass(wave.personClass).transform;
		}
		
        return wave.specificPrefab;
    }
	
	protected override bool ShouldAllSpawnScared() {
		return LevelSettings.ShouldAllPeopleSpawnScared;
	}
}
