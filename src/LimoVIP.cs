/*
 * Limo that drives to a VIP pickup point from LevelSettings, waits there while passengers are
 * added, then arms and leaves for the nearest exit target. LevelSettings is told when the limo
 * arrives and when it leaves or is destroyed, keyed by the pickup index it was given. A smashed
 * instance skips the pickup and starts leaving at once.
 */
using UnityEngine;

public class LimoVIP : Limo, VIPVehicle {
    private const int TIME_TO_PICKUP_SUITS = 6; // seconds
    private const int MAX_PUSHED_DISTANCE = 50;
    
    private bool targetIsPickupPoint;
    private bool isPickingUp;
    private float pickupStartTime;
    private int vipLocationIndex;
    private Vector3 pickupLocation;

    public override void AfterDeathSpawn(Transform deadTransform, Transform deathSpawn) {
        base.AfterDeathSpawn(deadTransform, deathSpawn);

        var deadVehicle = deadTransform.GetComponent<GroundVehicle>();
        var spawnVehicle = deathSpawn.GetComponent<GroundVehicle>();

        // don't change the people count if they are random.
        if (spawnVehicle.isSmashed) {
            return;
        }

        // Otherwise the wreck keeps the same passenger count as the dead limo.
        spawnVehicle.numOccupants = deadVehicle.NumberOfOccupants;
    }

    protected override void AwakeOrSpawned(bool awake) {	
		base.AwakeOrSpawned(awake);

        isPickingUp = false;
        targetIsPickupPoint = false;
        pickupStartTime = -1f;
        // Starts with the minimum number of occupants; AddPassenger raises the count toward
        // maxOccupants.
        numOccupants = minOccupants;
        vipLocationIndex = -1;
        pickupLocation = Vector3.zero;
	}

    #region Attacker stuff
	protected override void _Update() {
        base._Update();
        LeaveWithVIPs();
    }

    
    public override void AcquireMoveTarget() {
        if (isSmashed) {
            isPickingUp = true;
            LeaveWithVIPs(); // we're fake spawning a car to give death to the VIP.
        } else {
            // LevelSettings fills vipLocationIndex through the ref, and that index is used for
            // both the arrival and departure reports.
            SetMoveTarget(LevelSettings.GetVIPCarTarget(ref vipLocationIndex));
            AfterMoveTargetAcquired();
        }
    }
    
    public override void TargetReached() {
        VIPTargetReached();
    }

    public void AfterMoveTargetAcquired() {
        targetIsPickupPoint = true;
    }

    public void VIPTargetReached() {
        if (targetIsPickupPoint) {
            StopMoving(); // wait for suit pickup
            pickupStartTime = Time.time;
            isPickingUp = true;
            pickupLocation = trans.position;
            LevelSettings.VIPTargetCarArrived(vipLocationIndex, this);
        } else {
            base.TargetReached();
        }
    }

    public void LeaveWithVIPs() {
        if (!isPickingUp) {
            return;
        }

        // The squared distance is compared, so 50 means the limo has been shoved roughly 7.1 units
        // from the pickup spot.
        var sqrDistance = (trans.position - pickupLocation).sqrMagnitude;
        bool pushedTooFar = sqrDistance >= MAX_PUSHED_DISTANCE;

        // Any of three conditions ends the wait: pushed too far, full, or 6 s elapsed. The exit
        // target is then chosen and targetIsPickupPoint is cleared, so the next TargetReached
        // despawns through the base.
        if (pushedTooFar || numOccupants >= maxOccupants || (Time.time - pickupStartTime) >= TIME_TO_PICKUP_SUITS) {
            isPickingUp = false;
            LevelSettings.VIPTargetCarLeft(vipLocationIndex, this);
            vipLocationIndex = -1;
            SetMoveTarget(LevelSettings.GetNearestCarTargetZ(trans.position));
            targetIsPickupPoint = false;

            Arm();
            StartMoving();
        }
    }
	#endregion

    public void AddPassenger() {
        numOccupants++;
    }

    protected override void PreKill(Transform deathSpawn) {
        VehicleDestroyed();
    }

    public void VehicleDestroyed() {
        LevelSettings.VIPTargetCarLeft(vipLocationIndex, this);
    }
}
