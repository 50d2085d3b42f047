/*
 * Moves a tumbling grenade toward the grenade target in fixed steps. Once it rises above that
 * target's height or reaches 45 steps, it either hits the player or, with full repellent, is
 * knocked into a spinning fall. A repelled grenade plays an explosion and returns to the pool when
 * it leaves view; leaving view does nothing to one that was not repelled.
 */
using UnityEngine;

public class LaunchedGrenade : Killable {

    private const float PROJECTILE_SPEED = 1.7f;
    private Vector3 cameraPositionAtTimeOfFire;
    private Vector3 projectileStepMoveDistance;
    private int frames;
    private Animation anim;
	
	private bool isReppeled = false;
	private Vector3 repelSpin;
	private float Repel_Gravity_step;
	
	protected override void AwakeOrSpawned(bool awake) {
        base.AwakeOrSpawned(awake);

				if(!awake) {
				  this.cameraPositionAtTimeOfFire = CameraScript.GetGrenadeTarget();
				}
        // The step uses the frame time at spawn and stays fixed for the flight: 1.7 times
        // deltaTime of the offset, which is 3.4 percent with a deltaTime of 0.02.
        this.projectileStepMoveDistance = (this.cameraPositionAtTimeOfFire - this.trans.position) * PROJECTILE_SPEED * Time.deltaTime;
        this.frames = 0;
			
				anim = animation;
			isReppeled = false;
		
			repelSpin = new Vector3(4f, 0, 3f);
		
			if(Random.Range(0, 2) > 0) {
				repelSpin *= -1f;
			}
    }

    public override void _OnBecameInvisible() {
        if(this.isReppeled) {
						MasterAudio.PlaySound(MasterAudio.SoundType.LargeExplosion);
            DTUtility.DespawnIntoPool(this.trans);
        }
    }
	
	protected override void _OnDespawned() {
	   base._OnDespawned();
	   this.anim.Stop();
	}

    protected override void _FixedUpdate() {
				base._FixedUpdate();
		
			if(CameraScript.IsPaused()) {
				return;
			}

        if(isReppeled) {
            Vector3 fall = this.trans.position;
            fall.z -= this.Repel_Gravity_step;
            this.trans.position = fall;
            // The fall starts at 0.5 per step toward negative Z and grows 10 percent each physics
            // step.
            this.Repel_Gravity_step *= 1.1f;

            trans.Rotate(repelSpin);
            return;
        }

        this.trans.position += this.projectileStepMoveDistance;
        this.trans.Rotate(Vector3.down * 100f * Time.deltaTime);
        this.trans.Rotate(Vector3.left * 200f * Time.deltaTime);

        this.frames++;

        // The repelled branch leaves HitPoints untouched, so the only exit for that grenade is
        // through _OnBecameInvisible.
        if(this.trans.position.y > this.cameraPositionAtTimeOfFire.y || frames >= 45) { // missile is within the camera's reach vertically
            if(PurchaseStorage.HasMissileFullMissileRepellent) {
				MasterAudio.PlaySound(MasterAudio.SoundType.ShieldRocketGrenade);
                isReppeled = true;
                this.Repel_Gravity_step = 0.5f;
            }
            else {
                CameraScript.HitByEnemy(DTUtility.TagType.launchedgrenade, DTUtility.PersonType.Unknown);
                this.HitPoints = 0;
            }
        }
    }
}
