/*
 * Timed spawner whose every spawn is a random person of personClass, taken from CameraScript.
 */
using UnityEngine;

public class TimedPersonSpawner : TimedPrefabSpawner {
    public DTUtility.PersonClass personClass;

    protected override Transform GetRandomSpawnable() {
        return CameraScript.PeopleByClassInstance.GetRandomPersonOfClass(personClass).transform;
    }
}
