/*
 * Flies a spinning tank shell toward the grenade target in fixed per-frame steps. After it rises
 * above the target's height or has flown 16 frames, it either hits the player and explodes into a
 * pooled effect or, with full repellent, is pushed back. Update handles flight, FixedUpdate drives
 * the repelled motion, and a repelled shell returns to the pool once it leaves view.
 */
using UnityEngine;

public class TankShell : MonoBehaviour {
	public GameObject ExplosionPrefab;
	
	private const float PROJECTILE_SPEED = 3f;
	
	private Vector3 cameraPositionAtTimeOfFire;
	
	private Vector3 projectileStepMoveDistance;
	
	private Vector3 repelSpeed;
	private Vector3 repelSpin;
	
	private int frames;
	
	private Transform trans;
    private Animation anim;
	
	private bool isRepelled = false;
	
	void Awake () {
		this.trans = this.transform;
        this.anim = animation;
	}
	
	void OnSpawned () {
		this.cameraPositionAtTimeOfFire = CameraScript.GetGrenadeTarget();
		// The step uses the frame time at spawn: 3 times deltaTime of the offset, so each frame
		// covers 6 percent with a deltaTime of 0.02.
		this.projectileStepMoveDistance = (this.cameraPositionAtTimeOfFire - this.trans.position) * PROJECTILE_SPEED * Time.deltaTime;
		this.frames = 0;
		
		this.isRepelled = false;
		this.repelSpin = Vector3.left * 6f;
		if(Random.Range(0, 2) > 0) {
			this.repelSpin *= -1f;
		}
	}
	
	void OnBecameInvisible() {
		if(isRepelled) {
			DTUtility.DespawnIntoPool(this.trans);
		}		
	}
	
	void OnDespawned() {
	   this.anim.Stop();
	}
	
	void FixedUpdate() {
		if(isRepelled) {
			this.trans.position += repelSpeed;
			this.repelSpeed.z *= 1.27f;
			this.trans.Rotate(repelSpin);
		}
	}
	
	void Update () {
		if(CameraScript.IsPaused()) {
			return;
		}
		
		this.trans.Rotate(Vector3.down * 100f * Time.deltaTime);
		
		if(isRepelled) {
			return;
		}
		
		this.trans.position += this.projectileStepMoveDistance;
		this.frames++;
		
		if(this.trans.position.y > this.cameraPositionAtTimeOfFire.y || frames >= 16) { // missile is within the camera's reach vertically
            if(PurchaseStorage.HasMissileFullMissileRepellent) {
				MasterAudio.PlaySound(MasterAudio.SoundType.ShieldTankShell);
                isRepelled = true;
                // The push starts at 5 times deltaTime toward negative Z, and FixedUpdate
                // multiplies it by 1.27 each physics step.
                repelSpeed = new Vector3(0, 0, -5f * Time.deltaTime);
            }
            else {
                CameraScript.HitByEnemy(DTUtility.TagType.tank, DTUtility.PersonType.Unknown);
                DTUtility.SpawnParticlesFromPool(ExplosionPrefab.particleEmitter, this.trans.position, Quaternion.identity);
                DTUtility.DespawnIntoPool(this.trans);
            }
		}
	}
}
