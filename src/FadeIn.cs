/*
 * Fades an object's material in from transparent once a random show time has passed. It then
 * clears the alpha, hides this object's own renderer and, if DespawnAtEnd is set, returns the
 * object to the pool. The renderer faded is on this object or on the child named in
 * Child_Renderer_ObjName.
 */
using UnityEngine;

[AddComponentMenu("DarkTonic/Misc/FadeIn")]
public class FadeIn : MonoBehaviour {
    public float minShowTime;
    public float maxShowTime;
    public string Child_Renderer_ObjName;
    public bool DespawnAtEnd = false;
    public float FramesToFade = 100f;
    private float alphaLevel;
    private float spawnTime;
    private float showTime;
    private GameObject objChildGameObject;
    private float originalDrag;
    private float fadeSingleStep;
    private Transform trans;

    void Awake() {
        trans = this.transform;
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

        alphaLevel = 0f;
        // The step per frame is fixed from the frame time at spawn; e.g. 0.02 seconds and 100
        // frames give 0.02, so full alpha is reached in 50 frames.
        fadeSingleStep = 100 * Time.deltaTime / FramesToFade;

    }

    void Update() {
        if (Time.time - spawnTime > showTime) {
            alphaLevel += fadeSingleStep;

            Color newColor = objChildGameObject.renderer.material.color;
            newColor.a = alphaLevel;
            objChildGameObject.renderer.material.color = newColor;

            if (alphaLevel >= 1f) {
                DestroyObject();
            }
        }
    }

    void DestroyObject() {
        Color newColor = objChildGameObject.renderer.material.color;
        // Alpha goes back to 0 so the next fade-in starts unseen.
        newColor.a = 0f;

        objChildGameObject.renderer.material.color = newColor;
        if(renderer != null) {
            renderer.enabled = false;
        }

        if (DespawnAtEnd) {
            DTUtility.DespawnIntoPool(trans);
        }
    }
}
