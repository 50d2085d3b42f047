/*
 * After a random delay, shrinks an object by a fixed step each frame until it is smaller than one
 * step, then optionally returns it to the spawn pool. Timing and scale reset on Awake and on each
 * OnSpawned, so pooled reuse restarts the effect.
 */
using UnityEngine;

[AddComponentMenu("DarkTonic/Despawners/ScaleOut")]
public class ScaleOut : MonoBehaviour {
    public float minShowTime;
    public float maxShowTime;
    public Vector3 InitialScale;
    public string Child_Renderer_ObjName;
    public bool DespawnAtEnd = false;
	private int framesToShrink = 20;
    private float alphaLevel = 0;
    private float spawnTime;
    private float showTime;

    private Vector3 sizeToShrinkOneFrame = Vector3.zero;

    private Transform trans;
    private void Awake() {
        trans = transform;
        AwakeOrSpawned();
    }
    void OnSpawned() {
        AwakeOrSpawned();
    }
    private void AwakeOrSpawned() {
        spawnTime = Time.time;
        showTime = Random.Range(minShowTime, maxShowTime);

        // Returning here leaves the scale and step unset; with a zero step, Update never shrinks
        // the object.
        if (!DTUtility.spawnPoolExists()) {
            return;
        }
		
        trans.localScale = InitialScale;
        // Example: InitialScale (1,1,1) / 20 gives 0.05 per frame, so shrinking takes about 20
        // frames and its duration depends on frame rate.
        sizeToShrinkOneFrame = InitialScale / framesToShrink;
    }
    void Update() {
		if (!gameObject.active) {
 			return;
		}
		
        if (Time.time - spawnTime > showTime && trans.localScale.x >= sizeToShrinkOneFrame.x) {
            var scale = trans.localScale;
            scale -= sizeToShrinkOneFrame;
			
            trans.localScale = scale;
			
            if (scale.x < sizeToShrinkOneFrame.x) {
                DestroyObject();
            }
        }
    }
    private void DestroyObject() {
        if (DespawnAtEnd) {
            DTUtility.DespawnIntoPool(trans);          
        }
    }
}
