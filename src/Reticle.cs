/*
 * The target reticle over an enemy that is firing at the robot. Its rings play their animation
 * when it is spawned and again each time the enemy fires (AnimateRings).
 */
using UnityEngine;

public class Reticle : MonoBehaviour {
	public Animation[] rings;

	void OnSpawned() {
		AnimateRings();
	}

	public void AnimateRings() {
		foreach (Animation ring in rings) {
			ring.Stop(); // so a ring still playing starts over
			ring.Play();
		}
	}
}
