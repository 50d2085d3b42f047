/*
 * Serializable entry pairing a prefab with a weight and an inactive flag.
 */
using UnityEngine;
using System;

[Serializable]
public class SpawnChoiceWithWeight {
    public Transform prefabToSpawn;
    public int weight = 0;
    public bool Inactive = false;
}
