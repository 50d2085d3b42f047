/*
 * Serializable settings for one wave: when it runs, how many spawn and over what time, the scared
 * chance, and which person or vehicle class to draw from.
 */
using UnityEngine;
using System;

[Serializable]
public class WaveSpecifics {
    public bool disableWave = false;
    public int SpawnLevelNumber = 0;
    public int SpawnWaveNumber = 0; // with a level
    public int WaveDelaySeconds = 0; // within a wave
    public int spawnScaredPercentage = 15;
    public int MinToSpawn = 1;
    public int MaxToSpawn = 2;
    public int TimeToSpawnWholeWave = 3;
    public DTUtility.PersonClass personClass = DTUtility.PersonClass.Police;
    public DTUtility.VehicleClass vehicleClass = DTUtility.VehicleClass.CivilianGround;
    public Transform specificPrefab = null;


}
