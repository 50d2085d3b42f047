/*
 * Shared behaviour for road vehicles: pooled spawn reset, path targets, despawn at the end, and
 * per-frame checks for caltrops, EMP coasting, magnetron pull, capsizing and occupants climbing
 * out. AwakeOrSpawned must reset every state flag because pooled instances are reused. _Update
 * runs its on-screen checks in a fixed order and returns early when a power-up takes over, while
 * _FixedUpdate pulls magnetronned vehicles until the timespan ends. Collisions are filtered down
 * to real vehicle or pavement hits before damage is applied.
 */
using UnityEngine;
using System;

[AddComponentMenu("DarkTonic/Killables/GroundVehicle")]
public class GroundVehicle : Killable {
    private	const	int		MAGNET_SPEED = 5;
    public const string BASE_RENDER_TEXTURE_NAME = "veh";
    public const float MAX_SAFE_HIT_PERSON_VELOCITY = 2.0f;
    public const float MAX_SAFE_VEHICLE_VEHICLE_VELOCITY = 35f;
    protected const float TIME_TO_WAIT_IN_CAPSIZED_VEHICLE = 4.0f;
    private const float EMP_TIME_TO_COAST = 1f;
    private	const	float	MIN_RE_COLLIDE_TIME = 0.6f;
    private const int SIDE_LEFT_ANGLE = 75;
    private const int SIDE_RIGHT_ANGLE = 285;

    public MasterAudio.SoundType armedVehicleSoundType = MasterAudio.SoundType.None;
    public MasterAudio.SoundType exitVehicleSoundType = MasterAudio.SoundType.None;
    private float timeOfLastCollision = 0.0f;
    private bool isCapsized = false;
    private bool isEMPd = false;
    private bool isEMPStopped = false;
    protected float timeImmobilized = 0f;

    public bool isMagnetronned = false;
    private Vector3 magnetPos;
    private float magnetStartTime;
    public bool isSmashed = true;

    private TimedDebris timedDebris;

    protected override void AwakeOrSpawned (bool awake) {
        base.AwakeOrSpawned (awake);

        // init
        isCapsized = false;
        isEMPd = false;
        isEMPStopped = false;
        timeImmobilized = 0f;
        // Starting this clock at spawn time means the 0.6 s re-collide filter in _OnCollisionEnter
        // also ignores vehicle hits during the first 0.6 s after spawning.
        timeOfLastCollision = Time.time;
        isMagnetronned = false;

        timedDebris = (TimedDebris)GetComponent(typeof(TimedDebris));  // null is OK
    }

    #region Attacker stuff

    public override void AcquireMoveTarget() {
        base.AcquireMoveTarget();

        SetMoveTarget(LevelSettings.GetNearestCarTargetZ(trans.position));
    }

    public override void TargetReached() {
        base.TargetReached();

        // boundary deactivated this car because boundaries don't trigger to keep things simple.
        DTUtility.DespawnIntoPool(trans);
    }

    public override void _OnBecameVisible() {
        base._OnBecameVisible();
        CameraScript.AddVehicle(GetInstanceID(), trans);

        // A vehicle that comes on screen while a magnetron is already running is pulled in too,
        // toward the same centre but with its own random offset.
        if (CameraScript.IsMagnetronActive) {
            Magnetron(CameraScript.MagnetronPosition);
        }
    }

    public override void _OnBecameInvisible() {
        base._OnBecameInvisible();
        CameraScript.SubtractVehicle(GetInstanceID());
    }

    protected override void _FixedUpdate() {
        base._FixedUpdate();

        if (isMagnetronned) {
            var elapsed = Time.time - magnetStartTime;
            // Each fixed step moves the vehicle a quarter of the remaining gap, divided by a
            // shrinking divisor. At 0 s it covers 1/20 of the gap; after 2 s the divisor is 3.2,
            // so it covers about 1/13, and the pull tightens over time.
            var vec = (magnetPos - trans.position) / (MAGNET_SPEED - (elapsed * .9f)) * .25f;

            trans.position += vec;

            // also apply this force until magnetron is over
            body.AddForceAtPosition(vec, trans.position);

            if (elapsed > PurchaseStorage.MagnetronTimespan) {
                DeactivateMagnet();
            }
        }
    }

    protected override void _Update() {
        base._Update();

        if (!isOnScreen) {
            return;
        }

        // Caltrops kill only vehicles not flagged isSmashed, and only after they have been visible
        // for 1.5 s.
        if (!isSmashed && CameraScript.HasCaltrops && Time.time - visibleTime > 1.5f) {
            HitPoints = 0;
            return;
        }

        // While EMP is active and the vehicle has been visible for 1 s, each frame calls EMP and
        // returns before the coasting, capsize and exit checks below.
        if (CameraScript.HasEMP && (Time.time - visibleTime) >= EMP_TIME_TO_COAST) {
            EMP();
            return;
        }

        if (isEMPd) {
            if ((Time.time - timeImmobilized) > EMP_TIME_TO_COAST) {
                if (!isEMPStopped) {
                    isEMPStopped = true;
                    Immobilize();
                    return;
                }
            } else if (pathWalker != null) {
                // Speed coasts linearly to zero over one second. With originalSpeed 10, 0.4 s
                // after the EMP it is (int)(10 × 0.6) = 6; Math.Max keeps it from going negative.
                pathWalker.speed = (int)Math.Max(0, originalSpeed * (1 - (Time.time - timeImmobilized)));
            }
        }

        // Euler angles run from 0 to 360, so an x or z tilt strictly between 75 and 285 means more
        // than 75° off level either way. For example, z = 90 counts as capsized, while z = 300
        // (tilted 60° the other way) does not.
        if (trans.rotation.eulerAngles.x > SIDE_LEFT_ANGLE && trans.rotation.eulerAngles.x < SIDE_RIGHT_ANGLE ||
            trans.rotation.eulerAngles.z > SIDE_LEFT_ANGLE && trans.rotation.eulerAngles.z < SIDE_RIGHT_ANGLE) {
            if (!IsImmobile) {
                Capsize();
            }
        } else if (numOccupants > 0 && isCapsized && DTUtility.getTotalVelocity(body.velocity) < 1f) {
            Remobilize();
        }

        // After 4 s immobile, the occupants climb out, and SpawnPeopleOutside then disarms the
        // vehicle.
        if ((IsImmobile) && Time.time - timeImmobilized > TIME_TO_WAIT_IN_CAPSIZED_VEHICLE && numOccupants > 0) {
            SpawnPeopleOutside(numOccupants, false, false, collider.bounds);
        }
    }

    public override void SpawnLooseObjects() {
        base.SpawnLooseObjects();

        if (timedDebris == null) {
            return;
        }

        // Drops one timed debris piece per call while any remain, and only when the vehicle is on
        // screen.
        if (timedDebris.NumberRemaining > 0 && isOnScreen) {
            timedDebris.SpawnOne();
        }
    }

    protected override bool _OnCollisionEnter(Collision collision) {
        if (!base._OnCollisionEnter(collision)) {
            return false;
        }

        if (!isOnScreen) {
            return true;
        }

        // Pavement counts only while the vehicle is being thrown; ordinary driving on the ground
        // plane is ignored.
        bool hittingPavement = isBeingThrown && collision.gameObject.tag == DTUtility.TagType.groundplane.ToString();

        if (!VehiclesByClass.CheckIfVehicleTagIncludingParked(collision.gameObject.tag) && !hittingPavement) {
            return true;
        }

        // Hits within 0.6 s of the last recorded one are ignored, except while magnetronned.
        if (!isMagnetronned && timeOfLastCollision > 0 && Time.time - timeOfLastCollision < MIN_RE_COLLIDE_TIME) {
            return true;
        }

        if (getTagType() == DTUtility.TagType.deadpinto) {
            HitPoints = -10;
            return false;
        }

        timeOfLastCollision = Time.time;

        if (hittingPavement) {
            MasterAudio.PlaySound(MasterAudio.SoundType.VehicleHitPavement);
            return true;
        }

        Killable vehicle = (Killable)collision.gameObject.GetComponent(typeof(Killable));

        if (!vehicle.IsOnScreen()) {
            return true;
        }

        if (vehicle.getTagType() == DTUtility.TagType.deadpinto) {
            vehicle.HitPoints = -10;
            return false;
        }

        // Magnetronned vehicles die on any contact with an on-screen vehicle, with no damage
        // calculation.
        if (isMagnetronned) {
            HitPoints = 0;
            return false;
        }

        // We hit a killable vehicle. Test for hitting hard enough to destroy
        int damage = DTUtility.GetHitDamage(body, this, vehicle.rigidbody, vehicle);
        if (damage > 0) {
            HitPoints -= damage;
        }

        return true;
    }

    protected override void _OnDespawned() {
        base._OnDespawned();
        Disarm();
    }

    #endregion

    #region "Getters/Setters"

    public override void Arm() {
        // An EMPd vehicle never arms; the arm sound plays at half volume when the vehicle is off
        // screen.
        if (isEMPd) {
            return;
        }

        base.Arm();

        MasterAudio.PlaySoundVariable(armedVehicleSoundType, isOnScreen ? 1f : .5f);
        SpawnLooseObjects();
    }

    public override void Disarm() {
        base.Disarm();
    }

    public virtual void Capsize() {
        Immobilize();
        isCapsized = true;
    }

    public override void Immobilize() {
        base.Immobilize();
        timeImmobilized = Time.time;
    }

    public void EMP() {
        isEMPd = true;
        timeImmobilized = Time.time;
        Disarm();
    }

    protected override void Remobilize() {
        base.Remobilize();
        isCapsized = false;
    }

    public override bool IsImmobile {
        get { return isCapsized || isEMPStopped; }
    }

    protected override void Fire() {
        base.Fire();
    }

    public override void SpawnPeopleOutside(int maxPeopleToSpawn, bool isFlyingSpawn, bool isLethalSpawn, Bounds bounds) {
        base.SpawnPeopleOutside(maxPeopleToSpawn, isFlyingSpawn, isLethalSpawn, bounds);

        // No exit sound plays for lethal spawns or when the type is None; the vehicle is disarmed
        // either way.
        if (exitVehicleSoundType != MasterAudio.SoundType.None && !isLethalSpawn) {
            MasterAudio.PlaySound(exitVehicleSoundType);
        }

        Disarm();
    }

    public bool IsEMPd {
        get { return isEMPd; }
        set { isEMPd = value; }
    }

    protected override void PreKill(Transform deathSpawn) {
        base.PreKill(deathSpawn);

        if (!isSmashed) {
            return;
        }

        AchievementHelper.CarSmashed();

        if (isMagnetronned) {
            AchievementHelper.MagnetronVehicleSmashed();
        }
    }

    public void Magnetron(Vector3 pos) {
        Vector3 temp = pos;
        temp.y = 0;
        // Random.Range with ints excludes the max, so z gets 12 plus −5..4 (7 to 16 units past the
        // centre) and x gets −5..4. The y value is flattened to 0.
        temp.z += 12 + UnityEngine.Random.Range(-5, 5);
        temp.x += UnityEngine.Random.Range(-5, 5);

        magnetPos = temp;

        Immobilize();
        isMagnetronned = true;
        magnetStartTime = Time.time;
    }

    public void DeactivateMagnet() {
        isMagnetronned = false;

        // clear path and find new one.
        if (pathWalker != null) {
            // The old path is dropped and a fresh target is chosen from the new position before
            // movement restarts.
            pathWalker.RemovePath();
            AcquireMoveTarget();
        }

        StartMoving();
    }

    #endregion
}
