/*
 * Drives a missile that homes on the camera in accelerating steps. It hits the player once it
 * rises above its target height or after 35 advancing steps. AwakeOrSpawned resets its state and
 * aims it, FirstFrameCheck attaches a pooled smoke trail, and PreKill detaches that trail and
 * starts its timer. An EMP or a repellent hit switches it into a sliding, optionally spinning
 * fall, and it despawns once it leaves view.
 */
using UnityEngine;

public class DolphMissile : Killable {
	public GameObject Smoke_Trail_Prefab;
	
	private const float MISSILE_ACCEL_SPEED = 1.09f;
	private const float MISSILE_SPEED = 0.005f;
	private const float TURN_SPEED = 0.05f;
	
	private Vector3 cameraPositionAtTimeOfFire;
	
	private Vector3 projectileStepMoveDistance;
	
	private Transform smokeTrail;
    private bool isEMPd;
	private float EMP_Gravity_step;
	
	private bool prekillFired;
	private int frames;

    private Animation anim;
	
	private bool isReppeled = false;
	private Vector3 repelSpin;
	
	protected override void AwakeOrSpawned(bool awake) {
		base.AwakeOrSpawned(awake);
        anim = animation;
		Fire();
        isEMPd = false;
		prekillFired = false;
		frames = 0;
		
		if(!awake) {
			// When awake is true the stored target is kept (zero on a fresh instance); only pooled
			// spawns fetch the grenade target.
			cameraPositionAtTimeOfFire = CameraScript.GetGrenadeTarget();
		}
		
		// Each step starts at 0.5 percent of the offset from start to target and grows 9 percent
		// per step. After 35 steps it is about 1.09^35, roughly 20 times the first step.
		projectileStepMoveDistance = (this.cameraPositionAtTimeOfFire - this.trans.position) * MISSILE_SPEED;
		
		isReppeled = false;
		
		repelSpin = new Vector3(4f, 0, 3f);
		
		if(Random.Range(0, 2) > 0) {
			repelSpin *= -1f;
		}
	}
	
	void OnDespawned() {
		anim.Stop();
	}
	
	public override void _OnBecameInvisible() {
        if(isEMPd) {
            DTUtility.DespawnIntoPool(trans);
			
			if(isReppeled) {
				MasterAudio.PlaySound(MasterAudio.SoundType.LargeExplosion);
			}
        }
        else {
            base._OnBecameInvisible();
		}
    }
	
	// must use because of order of execution
	protected override void FirstFrameCheck() {
			base.FirstFrameCheck();
			
			this.smokeTrail = DTUtility.SpawnFromPool(this.Smoke_Trail_Prefab.transform, this.trans.position, this.trans.rotation).transform; // better smoke trail
			this.smokeTrail.particleEmitter.emit = true;
			this.smokeTrail.parent = this.trans;
	}
	
	protected override void _FixedUpdate () {
		base._FixedUpdate();
		
		if(CameraScript.IsPaused()) {
			return;
		}

        // An active EMP brings the missile down only after it has been visible for one second.
        if(CameraScript.HasEMP &&
          Time.time - this.visibleTime >= 1f) {
			EMP();
			return;
		}

        if(isEMPd) {
            Vector3 slide = this.trans.position;
            slide.z -= EMP_Gravity_step;
            this.trans.position = slide;
            // The fall starts at 0.5 per step toward negative Z and grows 10 percent each physics
            // step.
            EMP_Gravity_step *= 1.1f;
			anim.Stop();

			if(isReppeled) {
				this.trans.Rotate(repelSpin);
			}
			return;
        }
		
		// Turns 5 percent of the way from its current forward toward the live camera position each
		// step. The move itself still follows the fixed offset computed at spawn.
		Vector3 rotDir = UnityEngine.Camera.mainCamera.transform.position - this.trans.position;
            rotDir = Vector3.Slerp(this.trans.forward, rotDir, DolphMissile.TURN_SPEED);
            rotDir = rotDir + this.trans.position;
            this.transform.LookAt(rotDir);

            this.trans.position += this.projectileStepMoveDistance;
		
		if(this.trans.position.y > this.cameraPositionAtTimeOfFire.y || this.frames > 35) { // missile is within the camera's reach vertically
            if(PurchaseStorage.HasMissileFullMissileRepellent) {
				MasterAudio.PlaySound(MasterAudio.SoundType.ShieldRocketGrenade);
                EMP(true);
            }
            else {
				MasterAudio.PlaySound(MasterAudio.SoundType.LargeExplosion);
                CameraScript.HitByEnemy(DTUtility.TagType.dolphmissile, DTUtility.PersonType.Unknown);
                this.HitPoints = 0;
            }
        }
		else {
			this.projectileStepMoveDistance *= MISSILE_ACCEL_SPEED;
			frames++;
		}
	}
	
	protected override void PreKill(Transform deathSpawn)
	{
		// Runs only once per flight, because EMP and the kill path can both arrive here and the
		// trail must be detached a single time.
		if(this.prekillFired) {
			return;
		}
		this.prekillFired = true;
		
		base.PreKill(deathSpawn);
		this.smokeTrail.parent = null;
		this.smokeTrail.particleEmitter.emit = false;
		TimedDestruction timer = (TimedDestruction)this.smokeTrail.GetComponent(typeof(TimedDestruction));
		timer.StartTimer();
	}
	
	public void EMP(bool _isReppeled = false) {
	   	isReppeled = _isReppeled;
		this.isEMPd = true;
		this.EMP_Gravity_step = 0.5f;
		
		this.PreKill(null);
	}
}
