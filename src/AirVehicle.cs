/*
 * Base of the aircraft (Helicopter, Corsair). It flies on its own (kinematic); while armed and on
 * screen it fires its projectile every timeBetweenShots seconds and keeps the last one in
 * projectile for the subclass to aim. CrashVehicle hands it to gravity, trailing smoke if asked,
 * and it dies where it hits the ground.
 */
using UnityEngine;

[AddComponentMenu("DarkTonic/Killables/AirVehicle")]
public class AirVehicle : Killable {
	public float timeBetweenShots = 4f;
	public ParticleEmitter crashSmoke;

	protected Object projectile;
	private bool isCrashing;
	private bool hasHitGround;

	protected override void AwakeOrSpawned(bool awake) {
		base.AwakeOrSpawned(awake);

		isCrashing = false;
		hasHitGround = false;
		body.isKinematic = true;

		if (crashSmoke != null) {
			crashSmoke.emit = false;
		}
	}

	#region Attacker stuff
	protected override void _Update() {
		base._Update();

		if (CameraScript.IsPaused() || isCrashing || !isArmed || !IsOnScreen()) {
			return;
		}

		// the first shot comes timeBetweenShots after it came on screen
		if (Time.time - System.Math.Max(fireTime, visibleTime) >= timeBetweenShots) {
			Fire();
		}
	}

	protected override void _FixedUpdate() {
		base._FixedUpdate();

		if (!isCrashing || hasHitGround || collider.bounds.min.y > 0) {
			return;
		}

		hasHitGround = true;
		StartCoroutine(DestroyGameObject(0, false));
	}

	protected override void Fire() {
		base.Fire();
		SpawnOrAnimateReticle();

		if (ProjectileParticlePrefab != null) {
			DTUtility.SpawnParticlesFromPool(ProjectileParticlePrefab.particleEmitter, trans.position + ProjectileParticleOffset, ProjectileParticlePrefab.transform.rotation);
		}

		projectile = DTUtility.SpawnFromPool(Projectile_Prefab.transform, trans.position + Projectile_PrefabOffset, Projectile_Prefab.transform.rotation);
		MasterAudio.PlaySound(ProjectileSoundType);
	}

	public virtual void CrashVehicle(bool showSmoke) {
		isCrashing = true;
		Disarm();
		DespawnReticle();

		body.isKinematic = false; // gravity takes it from here
		body.WakeUp();

		if (showSmoke && crashSmoke != null) {
			crashSmoke.emit = true;
		}
	}
	#endregion

	public bool IsCrashing {
		get {
			return isCrashing;
		}
	}
}
