/*
 * Waits TimeBeforeFlicker seconds after spawn, then toggles the renderer every SingleBlinkOnTime
 * seconds and returns the object to the pool after MaxBlinks blinks.
 */
using UnityEngine;
[AddComponentMenu("DarkTonic/Despawners/FlickerOut")]
public class FlickerOut : MonoBehaviour {
    public float SingleBlinkOnTime = 0.1f; // seconds

    public int MaxBlinks = 4; // must blink on and off to count as 1

    public float TimeBeforeFlicker = 3;

    private float timeOfLastFlicker;
    private int timesFlickered = 0;

    enum BodyMode { Wait = 1, Flicker };
    private BodyMode bodyMode;
    private Transform trans;

    void Awake() {
        trans = this.transform;
        AwakeOrSpawned();
    }

    void OnSpawned() {
        AwakeOrSpawned();
    }

    void AwakeOrSpawned() {
        timesFlickered = 0;
        // Re-enabled because the object may have been despawned while blinked off.
        renderer.enabled = true;
        timeOfLastFlicker = Time.time;
        bodyMode = BodyMode.Wait;
    }

    void Update() {
        switch (bodyMode) {
            case BodyMode.Wait:
                // timeOfLastFlicker holds the spawn time in this mode, so the wait counts from
                // spawn.
                if (Time.time - timeOfLastFlicker > TimeBeforeFlicker) {
                    bodyMode = BodyMode.Flicker;
                    timeOfLastFlicker = Time.time;
                }
                break;
            case BodyMode.Flicker:
                // for single blink
                if (Time.time - timeOfLastFlicker >= SingleBlinkOnTime) {
                    renderer.enabled = !renderer.enabled;
                    timeOfLastFlicker = Time.time;
                    if (renderer.enabled == false) {
                        timesFlickered++;
                    }
                }
                // Blinks count when the renderer turns off, so 4 blinks at 0.1 seconds take seven
                // toggles, about 0.7 seconds.
                if (timesFlickered >= MaxBlinks) {
                    DestroyObject();
                }
                break;
        }
    }

    void DestroyObject() {
        DTUtility.DespawnIntoPool(this.transform);
    }
}
