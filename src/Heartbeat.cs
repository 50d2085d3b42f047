/*
 * The HUD heart that beats while health is critical: CameraScript starts it and stops it, and in
 * between it plays its beat animation again each time the last beat ends.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class Heartbeat : MonoBehaviour {
	public bool IsAnimating { get; private set; }

	public void StartAnimating() {
		IsAnimating = true;
		animation.Play();
	}

	public void StopAnimating() {
		IsAnimating = false;
		animation.Stop();
	}

	void Update() {
		if (IsAnimating && !animation.isPlaying) {
			animation.Play();
		}
	}
}
