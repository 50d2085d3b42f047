/*
 * Loot, food, cogs and power-ups on the ground. Collected (FlyToLocation) by a tap, a drag or the
 * vacuutron, a drop flies to its HUD spot and on arrival gives its points (raised by the cash cow),
 * health or power-up; the drag power-ups act where they lie. Suits run for loot and cops for
 * doughnuts (LootStolen). A drop nobody takes spins away after a while unless spinAway is cleared.
 */
using UnityEngine;

[AddComponentMenu("DarkTonic/Killables/Drop")]
public class Drop : Killable {
	private const float FLY_SECONDS = .5f;
	private const float ENLARGE_FACTOR = 1.5f;
	private const float SECONDS_BEFORE_SPIN_AWAY = 10f;
	private const float SPIN_AWAY_SECONDS = 1f;
	private const float SPIN_AWAY_DEGREES_PER_SECOND = 720f;

	public int Points;
	public int HealthPoints;
	public MasterAudio.SoundType GrabSoundType = MasterAudio.SoundType.MoneyGrab;
	public GameObject GrabParticlePrefab;

	public bool spinAway;
	public bool isFromPowerUpSpawnPool;

	private bool hasBeenCollected;
	private bool isFlying;
	private Vector3 flyStart;
	private Vector3 flyEnd;
	private float flyStartTime;
	private float lyingSince;
	private Vector3 originalSize;
	private Transform levelReticle;

	#region Event Handlers
	protected override void AwakeOrSpawned(bool awake) {
		base.AwakeOrSpawned(awake);

		hasBeenCollected = false;
		isFlying = false;
		spinAway = true;
		isFromPowerUpSpawnPool = false; // the power-up pool sets it again after the spawn
		lyingSince = Time.time;
		originalSize = trans.localScale;
		levelReticle = null;
	}

	protected override void _OnDespawned() {
		base._OnDespawned();

		StopBeingChased();
		DespawnLevelReticle();
		trans.localScale = originalSize;
	}

	// must use because of order of execution: the pool places the drop after it wakes
	protected override void FirstFrameCheck() {
		base.FirstFrameCheck();

		if (getTagType() == DTUtility.TagType.doughnut) {
			CameraScript.AddChaseDonut(trans);
		} else if (IsLoot) {
			CameraScript.AddChaseLoot(trans.GetInstanceID());
			CameraScript.AlertSuitsToLoot(trans);
		}
	}

	public override void _OnBecameVisible() {
		base._OnBecameVisible();

		if (isFromPowerUpSpawnPool || hasBeenCollected || !DropsByClass.IsPowerUp(gameObject.tag)) {
			return;
		}

		CameraScript.ShowPowerUpTutorial(getTagType());

		if (levelReticle == null) {
			Transform reticlePrefab = CameraScript.GetPowerUpReticle(getTagType());
			if (reticlePrefab != null) {
				levelReticle = DTUtility.SpawnFromPool(reticlePrefab, trans.position, reticlePrefab.rotation);
				levelReticle.parent = trans;
			}
		}
	}

	public override void _OnBecameInvisible() {
		if (isFlying) {
			isOnScreen = false; // the HUD spot may lie outside the view: keep flying to it
			return;
		}

		base._OnBecameInvisible();
	}

	protected override void _Update() {
		base._Update();

		if (isFlying) {
			Fly();
			return;
		}

		if (hasBeenCollected || isFromPowerUpSpawnPool) {
			return;
		}

		// the vacuutron gathers every drop on screen but those only a drag can use
		if (CameraScript.HasVacuutron && isOnScreen && !DropsByClass.IsDraggablePowerUp(gameObject.tag)) {
			FlyToLocation();
			if (!DropsByClass.IsPowerUp(gameObject.tag)) {
				ActivateSoundAndParticles(); // a power-up plays them when it is activated
			}
			return;
		}

		if (spinAway) {
			SpinAwayIfForgotten();
		}
	}
	#endregion

	#region Public Methods
	public override int PointsToKill() {
		return Points;
	}

	public override int HealthPointsToKill() {
		return HealthPoints;
	}

	// the donut box opens into as many doughnuts as its upgrade level gives, a step apart
	public override void AfterDeathSpawn(Transform deadTransform, Transform deathSpawn) {
		base.AfterDeathSpawn(deadTransform, deathSpawn);

		if (getTagType() != DTUtility.TagType.donutbox) {
			return;
		}

		for (int i = 1; i < PurchaseStorage.DonutsToSpawn; i++) {
			DTUtility.SpawnFromPool(deathPrefab.transform, deathSpawn.position + new Vector3(5 * i, 0, 5 * i), deathSpawn.rotation);
		}
	}

	public void FlyToLocation() {
		if (hasBeenCollected) {
			return;
		}

		hasBeenCollected = true;
		StopBeingChased();
		DespawnLevelReticle();

		if (IsUsedWhereItLies) {
			CameraScript.ActivatePowerUp(getTagType(), this);
			return;
		}

		if (DropsByClass.IsPowerUp(gameObject.tag)) {
			flyEnd = CameraScript.PowerUpFlySpot;
		} else if (HealthPoints > 0) {
			flyEnd = CameraScript.HealthFlySpot;
		} else {
			flyEnd = CameraScript.LootFlySpot;
		}

		flyStart = trans.position;
		flyStartTime = Time.time;
		isFlying = true;
	}

	public void ActivateSoundAndParticles() {
		MasterAudio.PlaySound(GrabSoundType);

		if (GrabParticlePrefab != null) {
			DTUtility.SpawnParticlesFromPool(GrabParticlePrefab.particleEmitter, trans.position, GrabParticlePrefab.transform.rotation);
		}
	}

	public void Enlarge() {
		trans.localScale = originalSize * ENLARGE_FACTOR;
		lyingSince = Time.time; // picked up by a drag: not forgotten
	}

	public void RestoreOriginalSize() {
		trans.localScale = originalSize;
	}

	public void LootStolen() {
		hasBeenCollected = true;
		DespawnIntoCorrectPool();
	}

	public void DespawnIntoCorrectPool() {
		if (isFromPowerUpSpawnPool) {
			DTUtility.DespawnIntoPUPool(trans);
		} else {
			DTUtility.DespawnIntoPool(trans);
		}
	}
	#endregion

	#region Private Methods
	private void Fly() {
		float flown = (Time.time - flyStartTime) / FLY_SECONDS;
		if (flown < 1f) {
			trans.position = flyStart + (flyEnd - flyStart) * flown;
			return;
		}

		trans.position = flyEnd;
		isFlying = false;
		GiveEffect();
		DespawnIntoCorrectPool();
	}

	private void GiveEffect() {
		if (DropsByClass.IsPowerUp(gameObject.tag)) {
			CameraScript.ActivatePowerUp(getTagType(), this);
			return;
		}

		if (HealthPoints > 0) {
			CameraScript.AddHealth(HealthPoints, getTagType());
		}

		if (Points > 0) {
			int points = Points;
			if (CameraScript.IsCashCow) {
				points = (int)(points * PurchaseStorage.CashCowMultiplier);
			}
			CameraScript.AddScore(points);
			CameraScript.LootGlow();
		}
	}

	private void SpinAwayIfForgotten() {
		float spun = (Time.time - lyingSince - SECONDS_BEFORE_SPIN_AWAY) / SPIN_AWAY_SECONDS;
		if (spun <= 0f) {
			return;
		}

		if (spun >= 1f) {
			DespawnIntoCorrectPool();
			return;
		}

		trans.Rotate(Vector3.up, SPIN_AWAY_DEGREES_PER_SECOND * Time.deltaTime);
		trans.localScale = originalSize * (1f - spun);
	}

	private void StopBeingChased() {
		if (getTagType() == DTUtility.TagType.doughnut) {
			CameraScript.RemoveChaseDonut(trans.GetInstanceID());
		} else if (IsLoot) {
			CameraScript.RemoveChaseLoot(trans.GetInstanceID());
		}
	}

	private void DespawnLevelReticle() {
		if (levelReticle != null) {
			DTUtility.DespawnAndReparentIntoPool(levelReticle);
		}

		levelReticle = null;
	}
	#endregion

	#region Properties
	public bool HasBeenCollected {
		get {
			return hasBeenCollected;
		}
	}

	private bool IsLoot {
		get {
			return Points > 0;
		}
	}

	// the drag power-ups (DeathCylinder's DragPowerUp priority) act where they are put down
	private bool IsUsedWhereItLies {
		get {
			switch (getTagType()) {
				case DTUtility.TagType.empgrenade:
				case DTUtility.TagType.pepperspray:
				case DTUtility.TagType.caltrops:
				case DTUtility.TagType.magnetron:
				case DTUtility.TagType.donutbox:
				case DTUtility.TagType.plastique:
					return true;
				default:
					return false;
			}
		}
	}
	#endregion
}
