/*
 * Throws a tire in a bouncing arc from where it is spawned. Each fixed step pulls its upward speed
 * down by a growing amount, and each ground hit keeps 70% of the bounce height. After more than
 * seven bounces it stops moving and spinning.
 */
using UnityEngine;

public class CarTire : MonoBehaviour {
    private Transform trans;
    private Vector3 flyDirection;
    private float yChange;
    private const int MAX_BOUNCES = 7;
    private int bounces;
    private float xRotate;
    private float bounceHeight;

	void Awake () {
		trans = this.transform;
        AwakeOrSpawned();
	}

    void OnSpawned() {
        AwakeOrSpawned();
    }

    void AwakeOrSpawned() {
        bounceHeight = 3;
        flyDirection = new Vector3(Random.Range(-0.5f, 0.5f), bounceHeight, Random.Range(-0.5f, 0.5f));
        yChange = 0.1f;
        bounces = 0;
        xRotate = Random.Range(0.04f, 0.06f);
        if (UnityEngine.Random.Range(0, 2) == 0) {
            xRotate *= -1;
        }
    }

	void FixedUpdate () {
        if (bounces > MAX_BOUNCES) {
            return;
        }
        if (trans.position.y > 0f) {
            // Gravity grows each step: an upward speed of 3 drops to 2.885, then 2.755, and so on.
            yChange += 0.015f;

            flyDirection.y -= yChange;

            trans.position += flyDirection;
            if (trans.position.y < 0f) {
                Vector3 temp = trans.position;
                // Lifted just above 0 so the next step counts as airborne.
                temp.y = 0.1f;
                trans.position = temp;
                bounces++;
                bounceHeight *= 0.7f;
                flyDirection.y = bounceHeight;
                yChange = 0.1f;
            }
        }

        trans.RotateAround(Vector3.left, xRotate);
        trans.RotateAround(Vector3.forward, xRotate * 0.5f);
	}
}
