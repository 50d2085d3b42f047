/*
 * Drives a unit along a route from the Seeker. SetMoveTarget requests a route, OnPathComplete
 * stores it and resets the waypoint index, and FixedUpdate steps toward each waypoint in turn
 * until the last one is passed and the Killable is told the target was reached. StopMoving and
 * StartMoving only toggle a pause flag that FixedUpdate checks, so the route and waypoint index
 * survive a pause.
 */
using UnityEngine;

[AddComponentMenu("DarkTonic/AI/PathWalker")]
[RequireComponent(typeof(Seeker), typeof(Killable))]
public class PathWalker : MonoBehaviour {
    /// <summary>
    /// This is compared against a squared distance, so 9 means the unit moves on to the next
    /// waypoint once it is within 3 units.
    /// </summary>
    private const int nextWaypointDistance = 9;
    private const int rotationSpeed = 5;
    private const int MAX_ROTATION_PER_SECOND = 120;
    public int speed = 15;

    public void Start() {
        AwakeOrSpawned();
        myKillable = GetComponent<Killable>();
    }

    /// <summary>
    /// This is called by PoolBoss when a new instance of this prefab is created
    /// </summary>
    void OnSpawned() {
        AwakeOrSpawned();
    }

    public void AwakeOrSpawned() {
        isPausing = false;
        trans = transform;
        seeker = GetComponent<Seeker>();
        path = null;
    }

    public Vector3 target;
    private Seeker seeker;
    private Transform trans;

    public bool alwaysFaceTarget;
    private int currentWaypoint;
    private bool isPausing;

    private Pathfinding.Path path;

    private Killable myKillable;

    public void SetMoveTarget(Vector3 moveTarget) {
        target = moveTarget;
        // The route arrives later through OnPathComplete; until then FixedUpdate keeps following
        // any earlier path.
        seeker.StartPath(trans.position, target, OnPathComplete);
    }

    public void OnPathComplete(Pathfinding.Path p) {
        if (!p.error) {
            path = p;
            //Reset the waypoint counter
            currentWaypoint = 0;
        } else {
            Debug.Log("Path has error: " + p.error);
        }
    }

    public void FixedUpdate() {
        if (path == null || isPausing) {
            return;
        }

        Vector3 wayPointPos = Vector3.zero;

        try {
            wayPointPos = path.vectorPath[currentWaypoint];
        } catch (System.Exception e) {
            Debug.LogError(trans.name + " : " + e);
        }

        Vector3 dir = wayPointPos;
        dir.y = 0;
        dir = (dir - trans.position).normalized;

        if (alwaysFaceTarget) {
            Vector3 currentFacing = trans.forward;

            // use an algorithm to ensure consistent rotation for all frame rates
            Vector3 desiredFacing = Vector3.Slerp(currentFacing, dir, Time.deltaTime * rotationSpeed);
            // Slerp moves a fraction deltaTime*5 of the way, so at a 0.02 s step that is 10
            // percent; if that turn exceeds the 2.4 degree cap, it is scaled down to cap/dif of
            // itself.
            float dif = Vector3.Angle(currentFacing, desiredFacing);
            float maxAngleAllowed = MAX_ROTATION_PER_SECOND * Time.deltaTime;
            if (dif > maxAngleAllowed)
                desiredFacing = Vector3.Slerp(currentFacing, desiredFacing, maxAngleAllowed / dif);

            trans.forward = desiredFacing;
        }

        // At speed 15 and a 0.02 s step, the unit moves 0.3 units per call.
        dir *= speed * Time.fixedDeltaTime;
        trans.position += dir;

        //Check if we are close enough to the next waypoint
        //If we are, proceed to follow the next waypoint
        float sqrDist = (wayPointPos - trans.position).sqrMagnitude;
        if (sqrDist < nextWaypointDistance) {
            currentWaypoint++;
            if (currentWaypoint >= path.vectorPath.Length) {
                //End Of Path Reached
                path = null;
                CheckForNewTarget();
            }
        }
    }

    void CheckForNewTarget() {
        myKillable.TargetReached();
    }

    public void StopMoving() {
        isPausing = true;
    }

    public void RemovePath() {
        path = null;
    }

    public void StartMoving() {
        isPausing = false;
    }
}
