using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Used for objects that need to keep track of which NPCs are currently chasing them.
/// </summary>
public class ObjectWithChasers {
    private Transform chasedObject;
    private List<int> chaserIDs = new List<int>();

    public ObjectWithChasers(Transform _chasedObject) {
        chasedObject = _chasedObject;
    }

    public Transform ChasedObject {
        get { return chasedObject; }
    }

    public List<int> ChaserIDs {
        get { return chaserIDs; }
    }
}
