/*
 * Drives a helicopter missile in two phases. For 1.5 seconds after firing it drops and drifts
 * sideways in an accelerating arc. It then picks a random target once, starts its animation and
 * homes toward that fixed point in growing steps, until it rises above the target's height and
 * hits. FirstFrameCheck attaches the smoke trail, PreKill releases it once, and EMP starts a
 * sliding fall that ends with a despawn when the missile leaves view.
 */
using UnityEngine;

public class HeliMissile : Killable {
	public GameObject Smoke_Trail_Prefab;
	
	private const float MAX_TURN_SPEED = 3;
	private const float DROP_TIME = 1.5f;
	/// <summary>
	/// Restored on every spawn, because a pooled instance keeps whatever scale it last had.
	/// </summary>
	private Vector3 ORIGINAL_SIZE = new Vector3(20, 20, 20);
	private Vector3 cameraPositionAtTimeOfFire;
	private Vector3 projectileStepMoveDistance;
	
	private Transform smokeTrail;
	
	private float gravityMove = 0.4f;
	private bool positionStored = false;
	
	private bool arcRight = false;
	
	private float currentTurnSpeed;
    private bool isEMPd;
	private float EMP_Gravity_step;
	
	private bool prekillFired;
    private Animation anim;

    private bool isReppeled = false;
    private Vector3 repelSpin;
	
	public bool ArcRight {
		get {
			return arcRight;
		}
		set {
			this.arcRight = value;
		}
	}
	
	protected override void AwakeOrSpawned(bool awake) {
		base.AwakeOrSpawned(awake);
        anim = animation;
		this.trans.localScale = ORIGINAL_SIZE;
		this.Fire();
		this.gravityMove = 0.4f;
		// Left or right drift with equal odds.
		arcRight = Random.Range(0, 2) >= 1;
		this.currentTurnSpeed = 0.05f;
        this.isEMPd = false;
		this.prekillFired = false;
		this.isReppeled = false;
        this.repelSpin = new Vector3(4f, 0, 3f);
        if(Random.Range(0, 2) > 0) {
            this.repelSpin *= -1f;
        }
	}
	
	void OnDespawned() {
	   this.anim.Stop();
	}
	
	public override void _OnBecameInvisible() {
        if(isEMPd) {
			if(isReppeled) {
				MasterAudio.PlaySound(MasterAudio.SoundType.LargeExplosion); // to make this sound exactly once
			}
            DTUtility.DespawnIntoPool(trans);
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
		
		// Placed before the EMP test, so a missile that is already falling skips it. Otherwise EMP
		// would reset the fall speed to 0.5 on every step.
		if(this.isEMPd) {
            // create a slow fall effect
            Vector3 slide = this.trans.position;
            slide.z -= EMP_Gravity_step;
            this.trans.position = slide;
            this.EMP_Gravity_step *= 1.1f;

            if(isReppeled) {
				this.trans.Rotate(repelSpin);
			}
			return;
        }

        if(CameraScript.HasEMP &&
          Time.time - this.visibleTime >= 1f) {
			EMP();
			return;
		}

        if(Time.time - fireTime < HeliMissile.DROP_TIME) {
            // create a roller-coaster effect
            Vector3 slide = this.trans.position;
            slide.y -= gravityMove;
            if(arcRight) {
                slide.x += gravityMove;
            }
            else {
                slide.x -= gravityMove;
            }
            this.trans.position = slide;
            // gravityMove starts at 0.4 and grows 1 percent per step, so the missile moves down
            // and sideways by equal, slowly growing amounts.
            this.gravityMove *= 1.01f;
        }
        else {
			// The target is chosen once, when the drop ends, so the homing leg starts from
			// wherever the arc left the missile.
			if(!this.positionStored) {
				this.cameraPositionAtTimeOfFire = CameraScript.GetRandomMissileTarget();
                this.projectileStepMoveDistance = (this.cameraPositionAtTimeOfFire - this.trans.position) * 0.005f;
				this.positionStored = true;
                this.anim.Play();
            }
			Vector3 rotDir = this.cameraPositionAtTimeOfFire - this.trans.position; // missile tracks to the stored target point
			// The turn rate rises by 0.03 per step from 0.05 until it reaches 3. Slerp clamps its
			// fraction at 1, so after about 32 steps the missile turns fully onto the target each
			// step.
			if(this.currentTurnSpeed < HeliMissile.MAX_TURN_SPEED) {
				this.currentTurnSpeed += 0.03f;
			}
            rotDir = Vector3.Slerp(this.trans.forward, rotDir, this.currentTurnSpeed);
            rotDir = rotDir + this.trans.position;

            this.transform.LookAt(rotDir);

            this.trans.position += this.projectileStepMoveDistance;
            if(this.trans.position.y > this.cameraPositionAtTimeOfFire.y) { // missile is within the camera's reach vertically
                if(PurchaseStorage.HasMissileFullMissileRepellent) {
					MasterAudio.PlaySound(MasterAudio.SoundType.ShieldRocketGrenade);
                    EMP(true);
                }
                else {
					MasterAudio.PlaySound(MasterAudio.SoundType.LargeExplosion);
                    CameraScript.HitByEnemy(DTUtility.TagType.heli, DTUtility.PersonType.Unknown);
                    this.HitPoints = 0;
                }
            }
            else {
                // Steps grow 8 percent per physics step until the hit.
                this.projectileStepMoveDistance *= 1.08f;
            }
        }
	}
	
	protected override void PreKill(Transform deathSpawn)
	{
		if(this.prekillFired) {
			return;
		}
		this.prekillFired = true;
		
		base.PreKill(deathSpawn);
		this.smokeTrail.parent = null;
		this.smokeTrail.particleEmitter.emit = false;
		TimedDestruction timer = (TimedDestruction)this.smokeTrail.GetComponent(typeof(TimedDestruction));
		timer.StartTimer();
		// Cleared because AwakeOrSpawned does not reset it, so a reused missile picks a new target
		// after its next drop.
		this.positionStored = false;
	}
	
	public void EMP(bool _isReppeled = false) {
        isReppeled = _isReppeled;
		this.isEMPd = true;
		this.EMP_Gravity_step = 0.5f;
        this.anim.Stop();
		
		this.PreKill(null);
	}
}
