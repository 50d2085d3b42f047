/*
 * The HUD heart that beats while health is critical: CameraScript starts it and stops it, and in
 * between it plays its beat animation again each time the last beat ends.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class Heartbeat : MonoBehaviour {
	private bool isAnimating;

	public bool IsAnimating {
		get {
			return isAnimating;
		}
	}

	public void StartAnimating() {
		isAnimating = true;
		animation.Play();
	}

	public void StopAnimating() {
		isAnimating = false;
		animation.Stop();
	}

	void Update() {
		if (isAnimating && !animation.isPlaying) {
			animation.Play();
		}
	}
}
