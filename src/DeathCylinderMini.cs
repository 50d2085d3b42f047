using UnityEngine;

public class DeathCylinderMini : MonoBehaviour {

    private Transform trans;

	// Use this for initialization
	void Awake () {
        trans = transform;
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 cursorPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        cursorPoint.z = 712;
        trans.position = cursorPoint;
	}
}
