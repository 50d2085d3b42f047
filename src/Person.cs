/*
 * A pooled Killable person that either runs between level targets or walks sideways to a window,
 * waits there, and walks back to despawn. _Update makes the per-frame choices. It starts the
 * running animation, counts down a random run time, then calls Fire. Fire pauses the person and
 * spends ammo. FixedUpdate moves a thrown person along a falling arc and jitters a peppered one.
 * Flags read from CameraScript can take over the normal run: standstill, pepper, garage sale,
 * stock crash, donuts and jogging suit. Every per-life field is reset in AwakeOrSpawned because
 * despawned instances are reused.
 */
using UnityEngine;
using System;

[AddComponentMenu("DarkTonic/Killables/Person")]
public class Person : Killable {
	#region Fields
	public DTUtility.PersonType personType = DTUtility.PersonType.Unknown;
	public const int PERSON_THROW_UP_VECTOR = 2;
	public const int MAX_WAIT_AFTER_FIRE = 2;
	private const int RUNNING_ANIM_INDEX = 0;
	private const int FIRING_ANIM_INDEX = 1;
	private const float THROW_SPEED = 3f;
	private const int TARGET_REACHED_MAX_DISTANCE = 16; // 4 squared
	/// <summary>
	/// Speed, as measured by getTotalVelocity, below which a stationary vehicle leaves the person
	/// unharmed; a prop moving at this speed or faster kills.
	/// </summary>
	private const int SAFE_COLLIDE_PARKED_VEHICLE_SPEED = 5;
	/// <summary>
	/// X step per update in WalkToWindow; it is negated while walking back from the window.
	/// </summary>
	private const float WINDOW_MOVE_DISTANCE = 0.2f;

	public int Points = 100;
	public int maxAmmo = 1000;
	public float minRunTimeBeforeFire = 1.5f;
	public float maxRunTimeBeforeFire = 2.6f;

	private bool chasingLoot = false;
	public bool canShowUnarmedScaredAnim = false;

	public enum PathMode {
		UseWaypoints,
		WindowLeftAttack,
		WindowRightAttack,
	}
	
	public enum WindowStatus {
		WalkingToWindow,
		WaitingToAttack,
		WalkingBackFromWindow
	}

	private PathMode pathMode;
	private Vector3 windowTarget;
	private Vector3 windowDespawnTarget;
	private WindowStatus windowStatus;
	private float windowArriveTime;

	private exSpriteAnimation charAnim;
	private bool isAnimating = false;
	private Vector3 throwDirection;
	private float runStartTime;
	private float runTimeBeforeFire;
	private bool isPausing = false;
	private bool hasFireAnimation;
	private Transform lootToChase;
	
	private bool isPeppered;
	private float pepperTime;
	private Vector3 origPepperPos;
	private Vector3 pepperAltPos;
	private int pepperFrameCount;
	private float pepperTimeToLive;
	private bool isStandstill;
	private bool isChasingDonut;
	private Transform donutToChase;
	/// <summary>
	/// -1 means no VIP slot; getRandomPersonPickupPoint fills it by ref, and TargetReached passes
	/// it to AddPersonToVehicle.
	/// </summary>
	private int vipPointIndex = -1;
	
	private Vector3 originalSize;
	private int ammoRemaining;
	/// <summary>
	/// Counts RefillAmmo calls, so the spawn-time fill makes it 1; values above 1 mean a real
	/// reload, which IsOnScreen checks.
	/// </summary>
	private int timesReloaded;
	private float lastReloadTime;
	private LevelSettings.ExitPoint personExitPoint;
	/// <summary>
	/// Filled by ref from getRandomOWSTarget and handed back to AddPersonToTent on despawn.
	/// </summary>
	private int? tentIndex;
	private bool isGarageSaling = false;

	/// <summary>
	/// Frame counter that limits the pepper proximity test to every 15th update.
	/// </summary>
	private int frames = 0;

	#endregion

	#region Event Handlers
	protected override void _OnDespawned() {
		base._OnDespawned();

		// Undoes per-class bookkeeping: suits added in FirstFrameCheck are subtracted, and OWS
		// people are returned to their tent.
		switch (innerPersonClass) {
			case DTUtility.PersonClass.Suit:
				CameraScript.SubtractOnscreenSuit(trans);
				break;

			case DTUtility.PersonClass.OWS:
				LevelSettings.AddPersonToTent(tentIndex);
				break;
		}

		// The throw arc enlarges the person, so the spawn-time scale is restored before the pooled
		// instance is reused.
		trans.localScale = originalSize;
	}

	protected override void AwakeOrSpawned(bool awake) {
		base.AwakeOrSpawned(awake);
		charAnim = (exSpriteAnimation)gameObject.GetComponent(typeof(exSpriteAnimation));
		hasFireAnimation = charAnim != null && charAnim.animations.Count > 1;
		isAnimating = false;
		isPausing = false;
		isStationary = false;
		chasingLoot = false;
		lootToChase = null;
		isPeppered = false;
		isStandstill = false;
		isChasingDonut = false;
		// Captured on every spawn; the throw code clamps to it and despawn restores it.
		originalSize = trans.localScale;
		timesReloaded = 0;
        vipPointIndex = -1;
		windowTarget = Vector3.zero;
		windowArriveTime = -1f;
		isGarageSaling = false;
		frames = 0;

		// Called last, with timesReloaded just reset to 0, so this fill only raises the counter to
		// 1 and does not trigger the reload pause.
		RefillAmmo();
	}

	protected override void FirstFrameCheck() {
		base.FirstFrameCheck();
		if (innerPersonClass == DTUtility.PersonClass.Suit) {
			CameraScript.AddOnscreenSuit(trans);
		}
	}

	void FixedUpdate() {
		if (isStandstill) {
			// Standstill ends CorporateStandstillTimespan seconds after the global start time.
			// Setting isPausing lets _Update's stationary branch restart movement once
			// MAX_WAIT_AFTER_FIRE seconds have passed since fireTime.
			if (Time.time - CameraScript.StandstillStartTime > PurchaseStorage.CorporateStandstillTimespan) {
				isStandstill = false;
				isPausing = true;
			}
		}

		if (isPeppered) {
			MovePepper();
		} else if (isBeingThrown) {
			// Each fixed step takes 0.15 off vertical speed. Scale is multiplied by 1 + y·0.035,
			// so y = 1 grows it by 3.5% while rising; while falling it shrinks, but never below
			// originalSize on x.
			throwDirection.y -= 0.15f;
			trans.position += throwDirection;
			Vector3 newScale = trans.localScale * (1f + throwDirection.y * 0.035f);
			
			if (newScale.x < originalSize.x) {
				newScale = originalSize;
			} 
			
			trans.localScale = newScale;

			if (trans.position.y < 0f) {
				// Landing is fatal when the ThrowDirection setter flagged terminal velocity or the
				// person landed out of reach, unless a civilian has the jogging suit.
				if (TerminalVelocityReached || LevelSettings.IsOutOfReach(trans)) {
					if (getTagType() == DTUtility.TagType.civperson && CameraScript.HasJoggingSuit) {
						// jogging suit keeps civilians alive on landing
					} else {
						StartCoroutine(DestroyGameObject(0f, false));
						return;
					}
				}

				isBeingThrown = false;
				isTossedByPlayer = false;
				DetachThrowTrail();
				// A survivor resumes running to a fresh target, unless a standstill froze it
				// mid-flight.
				if (!isStandstill) {
					SetMoveTarget(GetMoveTarget().position);
					StartMoving();
				}
			}
		}
	}

	protected override void PreKill(Transform deathSpawn) {
		base.PreKill(deathSpawn);
		switch (innerPersonClass) {
			case DTUtility.PersonClass.Suit:
				CameraScript.AddDeadSuit(trans.position);
				break;

			case DTUtility.PersonClass.Civilian:
			case DTUtility.PersonClass.OWS:
				MasterAudio.CivKilled();
				break;

			case DTUtility.PersonClass.Police:
				MasterAudio.CopKilled(isPeppered);
				break;

			case DTUtility.PersonClass.Military:
				MasterAudio.ArmyKilled();
				break;
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Always restores full ammo. On calls after the first, it also picks a new target, stops and
	/// pauses with fireTime set to now, so the same post-fire wait applies. lastReloadTime makes
	/// IsOnScreen report false for 2 seconds.
	/// </summary>
	public void RefillAmmo() {
		ammoRemaining = maxAmmo;
		if (timesReloaded > 0) {
			SetMoveTarget(GetMoveTarget().position);
			fireTime = Time.time;
			isAnimating = false;
			StopMoving();
			isPausing = true;
			DespawnReticle();
			lastReloadTime = Time.time;
		}
		timesReloaded++;
	}
	#endregion

	#region Private Methods

	/// <summary>
	/// Alternates between the original and an offset position each fixed step to jitter; destroys
	/// the person once pepperTimeToLive has passed since pepperTime.
	/// </summary>
	private void MovePepper() {
		pepperFrameCount++;
		trans.position = (pepperFrameCount % 2 == 0) ? origPepperPos : pepperAltPos;

		if (Time.time - pepperTime > pepperTimeToLive) {
			StartCoroutine(DestroyGameObject(0f, false));
		}
	}

	public void CivilianLeavesForPoints() {
		// Example: Points 100, level 2, multiplier 1 gives PointsToKill 200, so the penalty is
		// -3·200·2 = -1200.
		var penalty = -3 * PointsToKill() * CameraScript.CurrentLevel;
		CameraScript.CivilianLeavesForPoints(penalty, trans);
	}

	protected override void _Update() {
		base._Update();

		// The order of checks matters. Frozen people do nothing. A paused person may resume.
		// Off-screen people stop here. Then power-up takeovers, pepper, the run animation, the
		// window walk and firing follow in turn.
		if (isPeppered || isStandstill) {
			return;
		}

		if (isStationary) {
			// Only a person pausing after a shot or reload resumes, after more than 2 seconds; any
			// other stationary person returns here.
			if (isPausing && Time.time - fireTime > MAX_WAIT_AFTER_FIRE) {
				isPausing = false;
				StartMoving();
			} else {
				return;
			}
		}

		// remaining methods only apply when person is a moving target
		if (!isOnScreen) {
			return;
		}

		// Suits visible at least 2 seconds freeze under standstill; civilians visible 1.5 seconds
		// join the garage sale.
		if (CameraScript.HasStandstill && getTagType() == DTUtility.TagType.suitperson && (Time.time - visibleTime) >= 2f) {
			CorporateStandstill();
			return;
		}

		if (CameraScript.HasGarageSale && getTagType() == DTUtility.TagType.civperson && (Time.time - visibleTime) >= 1.5f) {
			GarageSale();
			return;
		}

		// Stock market crash kills suits visible for a second by zeroing HitPoints.
		if (getTagType() == DTUtility.TagType.suitperson && CameraScript.StockMarketCrashActive && (Time.time - visibleTime) >= 1) {
			HitPoints = 0;
			return;
		}

		frames++;

		if (frames % 15 == 0) { // save some cycles by only running once every 15 frames
			if (!isPeppered && CameraScript.HasPepper) {
				// test for close enough to pepper
				if ((trans.position - CameraScript.PepperPosition).sqrMagnitude < PurchaseStorage.PepperDistance) {
					Pepper(1.5f);
					return;
				}
			}
		}

		// chase loot, donuts
		if (charAnim != null && !isAnimating) {
			// Starting the run animation also starts the fire countdown with a fresh random
			// duration; this is not restarted while waiting at a window.
			if (pathMode == PathMode.UseWaypoints || windowStatus != WindowStatus.WaitingToAttack) {
				charAnim.Play(charAnim.animations[RUNNING_ANIM_INDEX].name);
				isAnimating = true;
				runStartTime = Time.time;
				runTimeBeforeFire = UnityEngine.Random.Range(minRunTimeBeforeFire, maxRunTimeBeforeFire);
			}
		}

		if (isChasingDonut) {
			return; // no fires or window walks here
		}

		WalkToWindow();

		// fire weapon randomly, if out of ammo: go to garage sale
		if (hasFireAnimation && isAnimating && ammoRemaining > 0 && (Time.time - runStartTime) > runTimeBeforeFire) {
			if (getTagType() == DTUtility.TagType.civperson || getTagType() == DTUtility.TagType.suitperson) {
				if (!isArmed || canShowUnarmedScaredAnim) {
					if (isOnScreen) {
						Fire();
					} else if (charAnim != null) {
						charAnim.Stop();
					}
					isAnimating = false;
					StopMoving();
				}
			} else {
				if (isOnScreen) {
					Fire();
				} else if (charAnim != null) {
					charAnim.Stop();
				}
				isAnimating = false;
				StopMoving();
			}
		}
	}

	private void WalkToWindow() {
		// Waypoint walkers never use the window path.
		if (pathMode == PathMode.UseWaypoints) {
			return;
		}

		var newPos = trans.position;

		// Example: SetAttackWindow from x = 10 with distance 1 toward the left gives a target of
		// 9, reached in five 0.2 steps.
		var movSpeed = WINDOW_MOVE_DISTANCE;
		switch (windowStatus) {
			case WindowStatus.WalkingBackFromWindow:
				movSpeed *= -1f;
				break;

			case WindowStatus.WaitingToAttack:
				// The person stays at the window for 4 seconds after arriving, then turns back;
				// nothing moves this update.
				if (Time.time - windowArriveTime > 4f) {
					//resume madness
					windowStatus = WindowStatus.WalkingBackFromWindow;
				}
				return;
		}

		switch (pathMode) {
			case PathMode.WindowLeftAttack:
				newPos.x -= movSpeed;
				if (windowStatus == WindowStatus.WalkingToWindow && newPos.x <= windowTarget.x) {
					// Snapping to the target keeps the person from overshooting the window.
					newPos.x = windowTarget.x;
					windowStatus = WindowStatus.WaitingToAttack;
					windowArriveTime = Time.time;
					charAnim.Stop();
				} else if (windowStatus == WindowStatus.WalkingBackFromWindow && newPos.x >= windowDespawnTarget.x) {
					// Walking back ends at the spawn x stored in windowDespawnTarget, where the
					// person is pooled.
					DTUtility.DespawnIntoPool(trans);
					return;
				}
				break;

			case PathMode.WindowRightAttack:
				newPos.x += movSpeed;
				if (windowStatus == WindowStatus.WalkingToWindow && newPos.x >= windowTarget.x) {
					newPos.x = windowTarget.x;
					windowStatus = WindowStatus.WaitingToAttack;
					windowArriveTime = Time.time;
					charAnim.Stop();
				} else if (windowStatus == WindowStatus.WalkingBackFromWindow && newPos.x <= windowDespawnTarget.x) {
					DTUtility.DespawnIntoPool(trans);
					return;
				}
				break;
		}

		trans.position = newPos;
	}

	protected override void Fire() {
		base.Fire();
		// Pausing is set even when no shot is fired, so _Update's stationary branch can restart
		// movement after MAX_WAIT_AFTER_FIRE.
		isPausing = true;

		// spawn projectile and launch it
		if (isArmed && (innerPersonClass != DTUtility.PersonClass.Military || !CameraScript.IsNonFireMilitaryBudgetCut)) {
			// update animation
            if (charAnim.animations.Count > 1) {
				charAnim.Play(charAnim.animations[FIRING_ANIM_INDEX].name);
			} else {
				charAnim.Stop();
			}

			// if has a particle emitter for the firing gun, this SHOULD be it
			if (ProjectileParticlePrefab != null || ProjectileSoundType != MasterAudio.SoundType.None) {
				SpawnOrAnimateReticle();

				if (ProjectileParticlePrefab != null) {
					// emit background fire
					DTUtility.SpawnParticlesFromPool(ProjectileParticlePrefab.particleEmitter, trans.position + ProjectileParticleOffset, ProjectileParticlePrefab.transform.rotation);						
				}

				// shoot projectile
				var hasFiftyCal = CameraScript.TestFor50Backfire();
				Transform projectile = null;
				if (Projectile_Prefab != null) {
					projectile = DTUtility.SpawnFromPool(Projectile_Prefab.transform, trans.position + Projectile_PrefabOffset, Projectile_Prefab.transform.rotation);
				} else if (!hasFiftyCal) {
					CameraScript.HitByEnemy(getTagType(), personType);
				}

				if (hasFiftyCal) {
					HitPoints = 0; // kill ourselves for 0.50 cal part
					if (projectile != null) {
						var projKillable = projectile.GetComponent<Killable>();
						projKillable.HitPoints = 0; // kill the sub-projectile for 0.50 cal part
					}
				}

				// out of ammo?
				ammoRemaining--;
				if (ammoRemaining <= 0 && pathMode == PathMode.UseWaypoints) {
					SetMoveTarget(LevelSettings.getRandomGarageSalePoint(trans.position).position);
				}

				// play firing sound
				MasterAudio.PlaySound(ProjectileSoundType);
			}
		} else {
			charAnim.Stop();
		}
	}

	public override void AcquireMoveTarget() {
		base.AcquireMoveTarget();
		// Window walkers keep their fixed path and ignore target names.
		if (pathMode != PathMode.UseWaypoints) {
			return;
		}
		var nextTarget = GetMoveTarget();

		// store pickup point for later knowledge for vip cars
		var objName = nextTarget.gameObject.name;
		// The target's name, minus "PickupPoint", picks the exit. "vip" in any case means VIP; for
		// suits, the rest is parsed as an ExitPoint name. If parsing fails, the failure is logged
		// and the previous exit is kept.
		var pickupPointName = objName.Replace("PickupPoint", string.Empty);
		if (pickupPointName.ToLower() == "vip") {
			personExitPoint = LevelSettings.ExitPoint.VIP;
		} else {
			try {
				if (innerPersonClass == DTUtility.PersonClass.Suit) {
					personExitPoint = (LevelSettings.ExitPoint)Enum.Parse(typeof(LevelSettings.ExitPoint), pickupPointName);
				}
			} catch (Exception ex) {
				Debug.Log("could not find exit point: " + ex);
			}
		}

		SetMoveTarget(nextTarget.position);

		// Police may be sent after a donut at once, replacing the target just set.
		if (innerPersonClass == DTUtility.PersonClass.Police && CameraScript.HasDonuts) {
			CameraScript.ChaseRandomDonut(this);
		}
	}

	public override void TargetReached() {
		base.TargetReached();
		// Priority is donut, then loot, then despawn at the exit, then a new target for armed
		// types; otherwise the person stops.
		if (isChasingDonut) {
			CameraScript.DonutStolen(donutToChase);
		} else if (chasingLoot) {
			CameraScript.LootStolen(lootToChase);
		} else if (ShouldDespawnFromTarget) {
			if (innerPersonClass == DTUtility.PersonClass.Suit) {
				if (personExitPoint == LevelSettings.ExitPoint.VIP) {
					// attempt charge up to VIP vehicle
					if (!LevelSettings.AddPersonToVehicle(vipPointIndex)) {
						AcquireMoveTarget();
						return; // spot taken, go to a random different point
					}
				} else {
					var exitAnim = LevelSettings.getExitPointByDirection(personExitPoint);
					if (exitAnim != null) {
						// Stopping first makes the exit animation restart from the beginning.
						if (exitAnim.isPlaying) {
							exitAnim.Stop();
						}

						exitAnim.Play();
					}
					CameraScript.SuitEscaped();
				}
			} else if (innerPersonClass == DTUtility.PersonClass.Civilian) {
				CivilianLeavesForPoints();
			}
			DTUtility.DespawnIntoPool(trans);
		} else if (ShouldPickNewTargets) {
			SetMoveTarget(GetMoveTarget().position);
		} else {
			StopMoving();
		}
	}
	#endregion

	#region Properties, Mutators

    public override bool InvincibleToSmash() {
		return getTagType() == DTUtility.TagType.civperson && CameraScript.HasJoggingSuit;
	}

	/// <summary>
	/// Ignored during standstill. The target is offset from the loot: y is set to 0, z gets 12 plus
	/// a random integer from -5 to 4, and x gets a random integer from -5 to 4. So loot at z 0
	/// gives a target z from 7 to 16.
	/// </summary>
	public void ChaseLoot(Transform lootTransform) {
		if (isStandstill) {
			return;
		}
		chasingLoot = true;
		lootToChase = lootTransform;
		var lootPos = lootTransform.position;
		lootPos.y = 0f;
		lootPos.z += 12f + (UnityEngine.Random.Range(-5, 5));
		lootPos.x += UnityEngine.Random.Range(-5, 5);
		SetMoveTarget(lootPos);

		// arm this person
		Arm();
	}

	public void StopChasingLoot() {
		chasingLoot = false;

		// go back to what you were doing, run to last target
		AcquireMoveTarget();
	}

	/// <summary>
	/// Armed types roam between SWAT targets, OWS people pick tents, and suits and civilians use
	/// pickup points. Unknown types are logged and treated as pickup-point walkers.
	/// </summary>
	private Transform GetMoveTarget() {
		switch (personType) {
			case DTUtility.PersonType.ArmyRambo:
			case DTUtility.PersonType.ArmyRedBeret:
			case DTUtility.PersonType.BluePolice:
			case DTUtility.PersonType.ArmyDolph:
			case DTUtility.PersonType.SWAT:
			case DTUtility.PersonType.Grenadier:
				return LevelSettings.getRandomSWATPersonTarget();

			case DTUtility.PersonType.OWS:
				return LevelSettings.getRandomOWSTarget(ref tentIndex);

			case DTUtility.PersonType.Suit:
			case DTUtility.PersonType.Civilian:
				return LevelSettings.getRandomPersonPickupPoint(trans.position, ref vipPointIndex);

			default:
				Debug.Log("no move target for: " + personType);
				return LevelSettings.getRandomPersonPickupPoint(trans.position, ref vipPointIndex);
		}
	}

	/// <summary>
	/// Returning true lets the base collision continue with the part smash; false cancels it after
	/// scheduling destruction. Parked, slow vehicles are harmless. With Frequent Flyer, a thrown
	/// person also kills the ground vehicle it hits.
	/// </summary>
	protected override bool _OnCollisionEnter(Collision collision) {
		if (getTagType() == DTUtility.TagType.civperson && CameraScript.HasJoggingSuit) {
			return true;
		}

		var needToDestroy = false;
		if (VehiclesByClass.CheckIfAirVehicleTag(collision.gameObject.tag)) {
			var parkedAirVeh = (AirVehicle)collision.gameObject.GetComponent(typeof(AirVehicle));
			if (parkedAirVeh.isStationary && DTUtility.getTotalVelocity(parkedAirVeh.rigidbody.velocity) < SAFE_COLLIDE_PARKED_VEHICLE_SPEED) {
				return true; // unharmed
			}
			
			needToDestroy = true;
		} else if (CameraScript.IsFrequentFlyer && isBeingThrown && isTossedByPlayer && VehiclesByClass.CheckIfVehicleTagIncludingParked(collision.gameObject.tag)) {
			needToDestroy = true;
			var vehicle = (GroundVehicle)collision.gameObject.GetComponent(typeof(GroundVehicle));
			vehicle.HitPoints = 0; // kill the vehicle as well
		} else if (VehiclesByClass.CheckIfVehicleTag(collision.gameObject.tag)) {
			var parkedVeh = (GroundVehicle)collision.gameObject.GetComponent(typeof(GroundVehicle));
			if (parkedVeh.isStationary || parkedVeh.IsImmobile) {
				if (DTUtility.getTotalVelocity(parkedVeh.rigidbody.velocity) < SAFE_COLLIDE_PARKED_VEHICLE_SPEED) {
					return true; // unharmed
				}
			}
			
			needToDestroy = true;
		}

		if (DTUtility.IsNonVehicleKiller(collision.gameObject)) { // not a vehicle, 
			if (DTUtility.getTotalVelocity(collision.gameObject.rigidbody.velocity) >= SAFE_COLLIDE_PARKED_VEHICLE_SPEED) { // test for moving props (balls, bricks, etc.)
				needToDestroy = true;
			}
		}

		if (needToDestroy) {
			StartCoroutine(DestroyGameObject(0.1f, false));
			return false; // cancel parent collision
		}
		return true; // proceed with part-smash
	}

	/// <summary>
	/// Example: 100 points, level 3, multiplier 2 gives 600.
	/// </summary>
	public override int PointsToKill() {
		return Points * CameraScript.CurrentLevel * GetMultiplier();
	}

	protected override bool ShouldSpawnFloater() {
		if (innerPersonClass == DTUtility.PersonClass.Civilian && CameraScript.IsFrequentFlyer) {
			return false; // this applies to both paper lantern and carnival hat :)
		}

		return base.ShouldSpawnFloater();
	}

	/// <summary>
	/// Only the armed types loop between targets; every other type despawns on reaching its target,
	/// as ShouldDespawnFromTarget shows.
	/// </summary>
	bool ShouldPickNewTargets {
		get {
			switch (personType) {
				case DTUtility.PersonType.ArmyRambo:
				case DTUtility.PersonType.ArmyRedBeret:
				case DTUtility.PersonType.BluePolice:
				case DTUtility.PersonType.ArmyDolph:
				case DTUtility.PersonType.SWAT:
				case DTUtility.PersonType.Grenadier:
					return true;

				case DTUtility.PersonType.Civilian:
					return false;
				default:
					return false;
			}
		}
	}

	bool ShouldDespawnFromTarget {
		get {
			switch (personType) {
				case DTUtility.PersonType.ArmyRambo:
				case DTUtility.PersonType.ArmyRedBeret:
				case DTUtility.PersonType.BluePolice:
				case DTUtility.PersonType.ArmyDolph:
				case DTUtility.PersonType.SWAT:
				case DTUtility.PersonType.Grenadier:
					return false;

				case DTUtility.PersonType.Civilian:
					return true;
			}

			return true;
		}
	}

    public Vector3 ThrowDirection {
        set {
            // Speeds above 3.3 flag terminal velocity, which makes the landing fatal in
            // FixedUpdate.
            if (DTUtility.getTotalVelocity(value) > 3.3) {
                TerminalVelocityReached = true;
            }
            throwDirection = value;
        }
    }

	public DTUtility.PersonType PersonType {
		get { return personType; }
	}

    public override bool IsImmobile {
        get { return isPeppered || isStandstill; }
    }

    /// <summary>
    /// Example: thrown twice and peppered gives 1 + 2 + 1 = 4. Negative Points always give 1.
    /// </summary>
    public override int GetMultiplier() {
        if (Points < 0) {
            return 1; // don't multiply a penalty
        }

        int mult = 1;
        mult += timesThrown;
        if (isPeppered) {
            mult++;
        }

        return mult;
    }

	public void CorporateStandstill() {
		isStandstill = true;
		Immobilize();
	}

	public override void Immobilize() {
		base.Immobilize();
		if (charAnim != null) {
			charAnim.Stop();
			isAnimating = false;
		}
	}

	public void Pepper(float distRatio) {
		// Repeat calls are ignored. Lifetime is min(1, 2.5·distRatio), so 0.2 gives 0.5 seconds.
		// The jitter offset is 0.2–0.3 on x and 0.1–0.2 on z.
		if (isPeppered) {
			return;
		}

		isPeppered = true;
		pepperTime = Time.time;
		pepperFrameCount = 0;
		origPepperPos = trans.position;
		pepperAltPos = origPepperPos + new Vector3(UnityEngine.Random.Range(0.2f, 0.3f), 0f, UnityEngine.Random.Range(0.1f, 0.2f));
		pepperTimeToLive = Math.Min(1f, 2.5f * distRatio);
		Immobilize();

		if (charAnim != null) {
			// The running animation plays in place while the person is immobilized.
			charAnim.Play(charAnim.animations[RUNNING_ANIM_INDEX].name);
		}
	}

	public void ChaseDonut(Transform donutTrans) {
		isChasingDonut = true;
		donutToChase = donutTrans;
		Arm();

		var donutPos = donutTrans.position;
		donutPos.y = 0f;
		donutPos.z += 12f + (UnityEngine.Random.Range(-5, 5));
		donutPos.x += UnityEngine.Random.Range(-5, 5);
		SetMoveTarget(donutPos);
	}

	public void StopChasingDonut() {
		isChasingDonut = false;
		AcquireMoveTarget();
		// Backdating runStartTime by up to a second brings the next shot sooner while the run
		// animation continues.
		runStartTime = Time.time + UnityEngine.Random.Range(-1f, 0f);
	}

	/// <summary>
	/// Runs once per life; AwakeOrSpawned clears the flag.
	/// </summary>
	public void GarageSale() {
		if (isGarageSaling) {
			return;
		}
		
		Arm();
		SetMoveTarget(LevelSettings.getRandomGarageSalePoint(trans.position).position);
		isGarageSaling = true;
	}

	public bool IsChasingDonut {
		get { return isChasingDonut; }
	}

	public override bool IsOnScreen() {
		if (!isOnScreen) {
			return false;
		}

		// Reports off-screen for 2 seconds after any reload but the spawn-time fill.
		if (timesReloaded > 1 && (Time.time - lastReloadTime) < 2f) {
			return false;
		}

		return true;
	}

    /// <summary>
    /// The target is the current position plus the distance along x, negated for a left attack; the
    /// current position becomes the despawn point. Example: left, 3, from x 10 gives a target of 7
    /// and a return to 10.
    /// </summary>
    public void SetAttackWindow(PathMode _pathMode, float distanceXtoWindow) {
        pathMode = _pathMode;
        Vector3 xDistance = new Vector3(distanceXtoWindow, 0f, 0f);
        if (_pathMode == PathMode.WindowLeftAttack) {
            xDistance.x *= -1f;
        }
        windowTarget = this.trans.position + xDistance;
        windowDespawnTarget = this.trans.position;
        windowStatus = WindowStatus.WalkingToWindow;
    }
	#endregion
}
