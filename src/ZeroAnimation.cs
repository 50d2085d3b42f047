/*
 * Plays an Animation clip by setting its normalized time by hand from CameraScript.FakeDeltaTime,
 * rather than letting the clip advance on its own. PlayAnimation must run first: it resets the
 * clock, starts the clip and caches its state. Update then advances the clip each frame until
 * StopAnimation clears the flag.
 */
using UnityEngine;

[AddComponentMenu("DarkTonic/Animation/ZeroAnimation")]
[RequireComponent(typeof(Animation))]
public class ZeroAnimation : MonoBehaviour {
    AnimationState currState;
    Animation anim;
    bool isPlaying = false;
    float _accumTime = 0f;

    // Use this for initialization
    void Start() {
        AwakeOrSpawned();
    }
    void Awake() {
        AwakeOrSpawned();
    }

    protected void AwakeOrSpawned() {
        anim = (Animation) GetComponent(typeof (Animation));
    }

    void OnDespawned() {
        if (anim.isPlaying) {
            anim.Stop();
        }
    }

    // Update is called once per frame
    void Update() {
        if (isPlaying) {
            AnimationUpdate();
        }
    }

    void AnimationUpdate() {
        _accumTime += CameraScript.FakeDeltaTime;
        // Example: after 0.5 accumulated seconds on a 2-second clip, normalizedTime is 0.25.
        // Values above 1 are not clamped here.
        currState.normalizedTime = _accumTime / currState.length;
    }

    public void PlayAnimation(string animName) {
        _accumTime = 0;
        if (anim.isPlaying) {
            anim.Stop();
        }
        anim.Play(animName);
        currState = anim[animName];
        currState.normalizedTime = 0;
        isPlaying = true;
    }

    public void StopAnimation() {
        isPlaying = false;
        if (anim.isPlaying) {
            anim.Stop();
        }
    }
}
