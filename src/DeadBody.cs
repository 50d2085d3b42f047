/*
 * Runs a dead-body sprite through a state machine each frame: it grows from small to full size,
 * waits, blinks off and on, then returns itself to the pool. A random sign on the x scale mirrors
 * some bodies, and in the NYSE level the body also slides toward negative z while waiting.
 */
using UnityEngine;

[AddComponentMenu("DarkTonic/Despawners/DeadBody")]
[RequireComponent(typeof(exSprite))]
public class DeadBody : MonoBehaviour {
    private const float BODY_STAY_MIN_TIME = 3f;
    private const float BODY_STAY_MAX_TIME = 4f;
    private const float NORMAL_SCALE = 0.6f;
    private const float START_SCALE = 0.2f;
    private const float SINGLE_BLINK_ON_TIME = 0.1f; // seconds
    private const float GROW_SPEED = 1.3f;
    private const int MAX_BLINKS = 5; // must blink on and off to count as 1

    enum BodyMode { Grow = 1, Wait, Flicker, Disappear };

    private float scale;
    private float spawnTime;
    private float showTime;
    private BodyMode bodyMode;
    private int randomMultiplier;
    private Transform trans;
    private float timeOfLastFlicker;
    private int timesFlickered = 0;
    private float fallSpeed;
    private exSprite sprite;

    void Awake() {
        trans = this.transform;
        sprite = GetComponent<exSprite>();
        AwakeOrSpawned();
    }

    void OnSpawned() {
        AwakeOrSpawned();
    }

    void AwakeOrSpawned() {
        spawnTime = Time.time;
        bodyMode = BodyMode.Grow;
        if (UnityEngine.Random.Range(0, 2) > 0) {
            randomMultiplier = 1;
        } else {
            randomMultiplier = -1;
        }
        timesFlickered = 0;
        renderer.enabled = true;

        fallSpeed = 15;
        scale = START_SCALE;
        sprite.scale = new Vector2(scale * randomMultiplier, scale);
    }

    void Update() {
        switch (bodyMode) {
            case BodyMode.Grow:
                if (scale < NORMAL_SCALE) {
                    sprite.scale = new Vector2(scale * randomMultiplier, scale);
                    // At 1.3 per second, the scale climbs from 0.2 to 0.6 in about 0.31 seconds.
                    scale += GROW_SPEED * Time.deltaTime;
                } else {
                    sprite.scale = new Vector2(NORMAL_SCALE * randomMultiplier, NORMAL_SCALE);
                    bodyMode = BodyMode.Wait;
                    showTime = Random.Range(BODY_STAY_MIN_TIME, BODY_STAY_MAX_TIME);
                }
                break;
            case BodyMode.Wait:
                // showTime counts from spawn, not from the end of growing, so the 3–4 seconds
                // include the growth.
                if (Time.time - spawnTime > showTime) {
                    timeOfLastFlicker = Time.time;
                    bodyMode = BodyMode.Flicker;
                } else if (LevelSettings.IsNYSE) {
                    if (trans.position.z > -110f) {
                        Vector3 pos = trans.position;
                        // Starts at 15 units per second and speeds up by 100 per second each
                        // second until z reaches -110.
                        pos.z -= fallSpeed * Time.deltaTime;

                        fallSpeed += 100f * Time.deltaTime;

                        trans.position = pos;
                    }
                }
                break;
            case BodyMode.Flicker:
                // for single blink
                if (Time.time - timeOfLastFlicker >= SINGLE_BLINK_ON_TIME) {
                    renderer.enabled = !renderer.enabled;
                    timeOfLastFlicker = Time.time;
                    if (renderer.enabled == false) {
                        // Only the off switch counts, so five blinks take nine toggles, about 0.9
                        // seconds from the first.
                        timesFlickered++;
                    }
                }
                if (timesFlickered >= MAX_BLINKS) {
                    bodyMode = BodyMode.Disappear;
                }
                break;
            case BodyMode.Disappear:
                // The renderer may still be off here; AwakeOrSpawned turns it back on at the next
                // spawn.
                DTUtility.DespawnIntoPool(trans);
                break;
        }
    }
}
