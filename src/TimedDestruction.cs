/*
 * Counts down a lifetime from when its timer starts, then kills or despawns the object once per
 * start. Awake and OnSpawned re-run setup, so pooled objects get a fresh, possibly random,
 * lifetime.
 */
using UnityEngine;

[AddComponentMenu("DarkTonic/Despawners/TimedDestruction")]
public class TimedDestruction : MonoBehaviour {
    public float Life_Seconds;
    public float Optional_Life_Seconds_Max = 0f;
    public bool Start_Timer_OnSpawn = false;
    private float startTime;
    private float minLifeSeconds;
    private bool isTimerStarted;
    private Killable killable;
	
	private Transform trans;
	
    void Awake() {
		trans = transform;
        AwakeOrSpawn();
    }

    void OnSpawned() {
        AwakeOrSpawn();
    }

    private void AwakeOrSpawn() {
        // A zero lifetime is treated as one second.
        if (Life_Seconds == 0f) {
            Life_Seconds = 1;
        }
        isTimerStarted = false;
        if (Start_Timer_OnSpawn) {
            StartTimer();
        }
        killable = gameObject.GetComponent("Killable") as Killable;

		if (Optional_Life_Seconds_Max != 0f) {
			// The first lifetime is kept as the minimum so each respawn rolls again from it:
			// Life_Seconds 2 and a max of 5 give a value between 2 and 5 on every spawn.
			if (minLifeSeconds == 0f) {
				minLifeSeconds = Life_Seconds;
			}
			Life_Seconds = Random.Range(minLifeSeconds, Optional_Life_Seconds_Max);
		}
    }

    void Update() {
        if (!isTimerStarted) {
            return;
        }

        if (Time.time - startTime > Life_Seconds) {
            // Cleared first so the kill or despawn runs only once per StartTimer.
            isTimerStarted = false;
            if (killable != null) {
                StartCoroutine(killable.DestroyGameObject(0.1f, false));
            } else {
                DTUtility.DespawnAndReparentIntoPool(trans);
            }
        }
    }

    public void StartTimer() {
        startTime = Time.time;
        isTimerStarted = true;
    }
}
