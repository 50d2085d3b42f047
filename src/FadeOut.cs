/*
 * Removes an object once a random show time has passed. It either lowers its material alpha to
 * zero or, with Sink_Instead, turns off its child's collider, raises rigidbody drag and waits
 * until it is below -8 on y. DestroyObject then restores alpha, collider and drag for the next use
 * from the pool, hides this object's renderer and despawns it if DespawnAtEnd is set.
 */
using UnityEngine;

[AddComponentMenu("DarkTonic/Despawners/FadeOut")]
public class FadeOut : MonoBehaviour {
    private enum FadeMode { Fade = 1, Sink };

    public float minShowTime;
    public float maxShowTime;
    public string Child_Renderer_ObjName;
    public bool Sink_Instead = false; // for people
    public bool DespawnAtEnd = false;
    public float FramesToFade = 100f;
    private float alphaLevel;
    private float spawnTime;
    private float showTime;
    private FadeMode fadeMode;
    private GameObject objChildGameObject;
    private float originalDrag;
    private float fadeSingleStep;
    private Transform trans;
    private Rigidbody body;

    void Awake() {
        trans = this.transform;
        body = this.rigidbody;
        AwakeOrSpawned();
    }

    void OnSpawned() {
        AwakeOrSpawned();
    }

    void AwakeOrSpawned() {
        spawnTime = Time.time;
        showTime = Random.Range(minShowTime, maxShowTime);

        if (!DTUtility.spawnPoolExists()) {
            // Without a pool, only the timing is reset.
            return;
        }

        if(renderer != null) {
            renderer.enabled = true;
        }

        if (string.IsNullOrEmpty(Child_Renderer_ObjName)) {
            objChildGameObject = this.gameObject;
        } else {
            objChildGameObject = trans.Find(Child_Renderer_ObjName).gameObject;
        }
        if (Sink_Instead) {
            fadeMode = FadeMode.Sink;
            // Saved so DestroyObject can put the drag back after sinking.
            originalDrag = body.drag;
        } else {
            fadeMode = FadeMode.Fade;
            alphaLevel = 1f;
            // E.g. 0.02 seconds per frame and 100 frames give a step of 0.02, fading out in 50
            // frames.
            fadeSingleStep = 100 * Time.deltaTime / FramesToFade;


        }
    }

    void Update() {
        if (Time.time - spawnTime > showTime) {
            switch (fadeMode) {
                case FadeMode.Fade:
                    alphaLevel -= fadeSingleStep;

                    Color newColor = objChildGameObject.renderer.material.color;
                    newColor.a = alphaLevel;
                    objChildGameObject.renderer.material.color = newColor;
                    if (alphaLevel <= 0f) {
                        DestroyObject();
                    }
                    break;
                case FadeMode.Sink:
                    // Set every frame while sinking; the saved drag and the collider are restored
                    // only in DestroyObject.
                    objChildGameObject.transform.collider.enabled = false;
                    body.drag = 10;
                    if (trans.position.y < -8f) {
                        DestroyObject();
                    }
                    break;
            }
        }
    }

    void DestroyObject() {
        switch (fadeMode) {
            case FadeMode.Fade:
                Color newColor = objChildGameObject.renderer.material.color;
                // Alpha goes back to full so the object is visible again when reused.
                newColor.a = 1f;

                objChildGameObject.renderer.material.color = newColor;
                break;
            case FadeMode.Sink:
                objChildGameObject.transform.collider.enabled = true;
                body.drag = originalDrag;
                break;
        }

        if(renderer != null) {
            renderer.enabled = false;
        }

        if (DespawnAtEnd) {
            DTUtility.DespawnIntoPool(trans);
        }
    }
}
