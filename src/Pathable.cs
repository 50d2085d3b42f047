/*
 * Walks its object along a one-step path: SetSingleStepPath gives the step as an offset from where
 * the object stands, and each fixed step moves it speed units a second toward the end of the step
 * until it gets there.
 */
using UnityEngine;

public class Pathable : MonoBehaviour {
	public float speed = 15f;

	private Vector3 stepEnd;
	private bool isWalking;
	private Transform trans;

	void Awake() {
		trans = transform;
	}

	void OnSpawned() {
		isWalking = false; // a reused copy starts without a path
	}

	public void SetSingleStepPath(Vector3 singleStepPath) {
		stepEnd = trans.position + singleStepPath;
		isWalking = true;
	}

	void FixedUpdate() {
		if (!isWalking) {
			return;
		}

		Vector3 toEnd = stepEnd - trans.position;
		float stepLength = speed * Time.fixedDeltaTime;
		if (toEnd.magnitude <= stepLength) {
			trans.position = stepEnd;
			isWalking = false;
			return;
		}

		trans.position += toEnd.normalized * stepLength;
	}
}
