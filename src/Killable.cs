/*
 * Base Unity component for the game's throwable, destructible objects: people, vehicles, props and
 * pickups. Unity message handlers forward to protected virtual underscore methods, which
 * subclasses may override. AwakeOrSpawned runs on both Awake and pool respawn: it resets state,
 * takes hit points from rigidbody mass, classifies the object from its tag and picks an occupant
 * count, and the first Update then calls FirstFrameCheck. Each Update compares rigidbody speed
 * with a safe limit, flagging terminal velocity so the next collision destroys the object, and
 * ends a throw once the object slows down. Destruction runs through the DestroyGameObject
 * coroutine, which shows effects, spawns the death prefab, score and ejected people, then despawns
 * into the pool.
 */
using System.Collections;
using System;
using UnityEngine;

[AddComponentMenu("DarkTonic/Killables/Killable")]
public class Killable : MonoBehaviour {
	public GameObject Projectile_Prefab;
	public Vector3 Projectile_PrefabOffset = Vector3.zero;
	public GameObject ProjectileParticlePrefab;
	public Vector3 ProjectileParticleOffset = new Vector3(0, 0, 0);
	public MasterAudio.SoundType ProjectileSoundType;

    public GameObject explosionPrefab;
    public Vector3 explosionRelativeLocation = Vector3.zero;
	public MasterAudio.SoundType ExplosionSoundType = MasterAudio.SoundType.LargeExplosion;
	public GameObject deathPrefab;
	public GameObject supersmashedDeathPrefab;
    /// <summary>
    /// Values of 100 or more always spawn the death prefab; below 100, a roll from Random.Range(0,
    /// 100) must be below this value, so 25 spawns on rolls 0 to 24.
    /// </summary>
    public int PercentChanceSpawnDeathPrefab = 100;
    public DTUtility.PersonClass innerPersonClass;
    public GameObject innerPersonSpecific;
    /// <summary>
    /// Multiplies PathWalker speed in Arm, truncated to int: an original speed of 10 with factor
    /// 1.5 gives 15.
    /// </summary>
    public float armedAccelerationFactor = 1;
    public bool ejectPeopleOnDeath = true;
    /// <summary>
    /// Makes IsOnScreen report true regardless of the visibility callbacks.
    /// </summary>
    public bool alwaysOnScreen;
    /// <summary>
    /// Index into the renderer's materials whose main texture offset the PaintOptionIndex setter
    /// changes.
    /// </summary>
    public int materialIndexToPaint; 

    protected bool deathPrefabSpawned;
    /// <summary>
    /// Time.time of the last OnBecameVisible; reset to -1 on each spawn until the object is seen.
    /// </summary>
    protected float visibleTime;
    /// <summary>
    /// Texture offsets indexed by PaintOptionIndex and PickRandomPaintOption, so it must hold
    /// entries before either runs.
    /// </summary>
    protected Vector2[] paintOptions;

	/// <summary>
	/// Once a thrown non-person's total velocity drops below this, _Update ends the throw.
	/// </summary>
	const int THROW_DONE_VELOCITY = 5;
	const float MAX_GROUND_VEHICLE_VELOCITY = 150.0f;
	const float MAX_PERSON_VELOCITY = 80.0f;
    /// <summary>
    /// Taken from rigidbody mass at each spawn; the HitPoints setter starts destruction at zero or
    /// below.
    /// </summary>
    int hitPoints;
    public int minOccupants;
	public int maxOccupants;
	public int numOccupants;

	/// <summary>
	/// Once set, the next collision schedules destruction in _OnCollisionEnter.
	/// </summary>
	bool terminalVelocityReached;
	public bool isStationary;
	public bool isArmed;
    protected float fireTime;
    /// <summary>
    /// Speed above which _Update sets terminalVelocityReached: 80 for person tags, 150 for all
    /// other tags.
    /// </summary>
    float maxSafeVelocity;
    public string identifier;
	protected bool isOnScreen;
	public bool isSuperSkin;
	protected bool isBeingThrown;
    protected bool isTossedByPlayer;
    protected Renderer objRenderer;
	/// <summary>
	/// True from each spawn until the first Update runs FirstFrameCheck.
	/// </summary>
	bool isFirstFrame;
	DTUtility.EnemyClass enemyClass;
	DTUtility.TagType tagType;

	/// <summary>
	/// -1 means no paint chosen; MaybeSpawnDeathPrefab copies a non-negative value onto a vehicle
	/// death spawn.
	/// </summary>
	int paintOptionIndex;
	/// <summary>
	/// Set when DestroyGameObject's delay ends; stops _OnBecameInvisible from despawning an object
	/// that is already dying.
	/// </summary>
	bool isMarkedForDeath;
	protected int timesThrown;
	/// <summary>
	/// Spawn-time isStationary, restored in PreKill because StartMoving and StopMoving change
	/// isStationary during a life.
	/// </summary>
	bool wasStationary;
	protected PathWalker pathWalker;
	/// <summary>
	/// PathWalker speed captured at spawn; Disarm and despawn restore it after Arm scales it.
	/// </summary>
	protected int originalSpeed;
	protected Reticle reticle;

	protected Transform trans;
    protected Rigidbody body;
    Transform throwTrail;
    /// <summary>
    /// Cached ParticleEmitter of explosionPrefab; when present, ShowExplosion spawns it from the
    /// particle pool.
    /// </summary>
    ParticleEmitter explosionPrefabParticle;

	/// <summary>
	/// Counts Awake plus every pool spawn of this instance.
	/// </summary>
	protected int timesSpawned;
	
	void Awake() {
		// Cached before AwakeOrSpawned, which needs trans to find a tank's Base child.
		trans = transform;
		AwakeOrSpawned(true);
	}

	void OnBecameVisible() {
		_OnBecameVisible();
	}
	
	void OnBecameInvisible() {
		_OnBecameInvisible();
	}
	
	void OnCollisionEnter(Collision collision) {
		_OnCollisionEnter(collision);
	}

    void OnTriggerEnter(Collider collider)
    {
		_OnTriggerEnter(collider);
    }

	void OnDespawned() {
		_OnDespawned();	
	}

	/// <summary>
	/// Undoes Arm's speed change, removes the reticle and lets the throw trail time out, so a
	/// pooled instance carries none of these into its next spawn.
	/// </summary>
	protected virtual void _OnDespawned() {
		isOnScreen = false;

		if (pathWalker != null) {
			pathWalker.speed = originalSpeed;
		}

		DespawnReticle();
		DetachThrowTrail();
	}

    void OnSpawned() {
		// A pooled respawn reruns the same initialization as Awake.
		AwakeOrSpawned(false);
	}

	void FixedUpdate() {
		_FixedUpdate();
	}

	protected virtual void _FixedUpdate() { 
	}

	protected virtual void AwakeOrSpawned(bool awake) {
		body = rigidbody;
        timesSpawned++;		
		
		visibleTime = -1f;
		useGUILayout = false;
		body.interpolation = RigidbodyInterpolation.Interpolate;
		// The body stays asleep until _OnBecameVisible wakes it.
		body.Sleep();
		
		// Mass is truncated: a body of mass 2.7 gets 2 hit points.
		hitPoints = (int)body.mass;
		
		tagType = DTUtility.GetTagTypeEnum(gameObject.tag);
		enemyClass = DTUtility.getEnemyClass(tagType);

		// Picks the renderer that painting and the reticle use; person tags also get the person
		// speed limit and exactly one occupant.
		switch (tagType)
		{
                case DTUtility.TagType.civperson:
                case DTUtility.TagType.armyperson:
                case DTUtility.TagType.policeperson:
                case DTUtility.TagType.suitperson:
                case DTUtility.TagType.owsperson:
                    maxSafeVelocity = MAX_PERSON_VELOCITY;
                    objRenderer = renderer;
                    numOccupants = 1;
                    break;
			
                case DTUtility.TagType.policecar:
                case DTUtility.TagType.armoredcar:
                case DTUtility.TagType.ambulance:
                case DTUtility.TagType.heli:
                case DTUtility.TagType.deadvehicle:
                case DTUtility.TagType.pinto:
                case DTUtility.TagType.sedan:
                case DTUtility.TagType.suv:
                case DTUtility.TagType.jeep:
                case DTUtility.TagType.transitbus:
                case DTUtility.TagType.mclaren:
                case DTUtility.TagType.swatcar:
                case DTUtility.TagType.limo:
                case DTUtility.TagType.taxi:
                case DTUtility.TagType.streetmeat:
                case DTUtility.TagType.streetmeatcart:
                case DTUtility.TagType.streetmeatumbrella:
                case DTUtility.TagType.crate:
                case DTUtility.TagType.deliverytruck:
                case DTUtility.TagType.orange:
                case DTUtility.TagType.watermelon:
                case DTUtility.TagType.stackobux:
                case DTUtility.TagType.rolex:
                case DTUtility.TagType.diamond:
                case DTUtility.TagType.deed:
                case DTUtility.TagType.haterade:
                case DTUtility.TagType.bullhorn:
                case DTUtility.TagType.tent:
                case DTUtility.TagType.moneybag:
                case DTUtility.TagType.tophat:
                case DTUtility.TagType.briefcase:
                case DTUtility.TagType.deadpinto:
                case DTUtility.TagType.goldbar:
                case DTUtility.TagType.coin:
                case DTUtility.TagType.safe:
                case DTUtility.TagType.hotdog:
                case DTUtility.TagType.pretzel:
                case DTUtility.TagType.firstaidkit:
                case DTUtility.TagType.missile:
                case DTUtility.TagType.empgrenade:
                case DTUtility.TagType.billboardtruck:
                case DTUtility.TagType.pepperspray:
                case DTUtility.TagType.corporatestandstill:
                case DTUtility.TagType.stockmarketcrash:
                case DTUtility.TagType.caltrops:
                case DTUtility.TagType.frequentflyer:
                case DTUtility.TagType.cashcow:
                case DTUtility.TagType.militarybudgetcut:
                case DTUtility.TagType.lotteryticket:
                case DTUtility.TagType.phishingscam:
                case DTUtility.TagType.magnetron:
                case DTUtility.TagType.retirementbonus:
                case DTUtility.TagType.darktonicdrink:
                case DTUtility.TagType.missilerepellent:
                case DTUtility.TagType.doughnut:
                case DTUtility.TagType.garagesale:
                case DTUtility.TagType.joggingsuit:
                case DTUtility.TagType.piggybank:
                case DTUtility.TagType.donutbox:
                case DTUtility.TagType.vacuutron:
                case DTUtility.TagType.dolphmissile:
                case DTUtility.TagType.launchedgrenade:
                case DTUtility.TagType.plastique:
                case DTUtility.TagType.treecanopy:
                case DTUtility.TagType.lectern:
                case DTUtility.TagType.speaker:
                case DTUtility.TagType.treetrunk:
                case DTUtility.TagType.truck:
                case DTUtility.TagType.tacotruck:
                case DTUtility.TagType.convoy:
                case DTUtility.TagType.burrito:
                case DTUtility.TagType.taco:
                case DTUtility.TagType.paracrate:
                case DTUtility.TagType.parachute:
                case DTUtility.TagType.kevlon:
                case DTUtility.TagType.nanobot:
                case DTUtility.TagType.shieldcog:
                    objRenderer = renderer;
                    break;
                case DTUtility.TagType.tank:
                case DTUtility.TagType.tanksmash1:
                case DTUtility.TagType.tanksmash2:
                    // Tanks are drawn by a child named Base, so its renderer is used.
                    objRenderer = trans.Find("Base").renderer;
				break;
			default:
					Debug.Log("no tagType code for: " + tagType + " in Killable:Awake");
				break;
		}

		// Float Random.Range includes its max, so adding 0.99 and truncating makes maxOccupants
		// reachable: min 0 and max 2 give 0 to 2.99, that is 0, 1 or 2. A moving object never ends
		// up with zero occupants.
		if (!PeopleByClass.IsPersonTag(tagType)) {
			maxSafeVelocity = MAX_GROUND_VEHICLE_VELOCITY;
			numOccupants = (int)UnityEngine.Random.Range(minOccupants, maxOccupants + 0.99f);
            if (!isStationary && numOccupants == 0)
            {
                numOccupants = 1;
            }
		}
		
		terminalVelocityReached = false;
		isFirstFrame = true;
        isBeingThrown = false;
		wasStationary = isStationary;
		// Objects with no occupants, or marked stationary, do not walk their path.
		if (numOccupants == 0 || isStationary) {
			StopMoving();
		}
		
		pathWalker = GetComponent<PathWalker>();
		
		if (pathWalker != null) {
			originalSpeed = pathWalker.speed;	
		}

		if (explosionPrefab != null)
		{
			explosionPrefabParticle = explosionPrefab.GetComponent<ParticleEmitter>();
		}

		deathPrefabSpawned = false;
		timesThrown = 0;
		isMarkedForDeath = false;
        reticle = null;

        AcquirePaintOption(); // get defaults set before anything else
    }

    void Update() {
        _Update();
    }
    
	/// <summary>
	/// The base class chooses no paint, so death spawns inherit none.
	/// </summary>
	public virtual void AcquirePaintOption() {
		paintOptionIndex = -1;
	}
	
	public virtual void AcquireMoveTarget() {
	}

    public virtual void TargetReached() {

	}

    public virtual void AfterDeathSpawn(Transform deadTransform, Transform deathSpawn) {
    }

	public virtual void ApplyThrow(Vector3 dragDistance) {
        timesThrown++;
		AchievementHelper.JuggleAchievements(timesThrown);

        // Integer Random.Range excludes its max, so each horizontal jitter is -15 to 14.
        dragDistance.x += UnityEngine.Random.Range(-15, 15);
        dragDistance.z += UnityEngine.Random.Range(-15, 15);
		float yVelocity = UnityEngine.Random.Range(20.0f, 40.0f);

		float currentVelocity = DTUtility.getTotalVelocity(dragDistance);
		// Shrinks the drag by a quarter per pass until its total velocity is at most
		// MAX_GROUND_VEHICLE_VELOCITY.
		while (currentVelocity > MAX_GROUND_VEHICLE_VELOCITY) {
			dragDistance *= .75f;
			currentVelocity = DTUtility.getTotalVelocity(dragDistance);
		}

		Throw(true);
		if (enemyClass == DTUtility.EnemyClass.Person) {
            Person p = (Person)gameObject.GetComponent(typeof(Person));
          
            // People get a throw direction for Person instead of a velocity: the drag is reversed
            // and scaled, so x = 100 becomes -2, and y becomes the fixed upward component.
            dragDistance = dragDistance * -.02f;
			dragDistance.y = Person.PERSON_THROW_UP_VECTOR;

			// Frequent-flyer mode triples horizontal distance and cuts the upward part to 30%.
			if (CameraScript.IsFrequentFlyer) {
				dragDistance.z *= 3;
				dragDistance.x *= 3;
				dragDistance.y *= .3f;
			}

			p.ThrowDirection = dragDistance;
		} else {
			// Other objects subtract the drag from their horizontal velocity and gain 20 to 40
			// upward; ground vehicles also tilt by velocity divided by 3.5 in degrees, so an x of
			// 35 rotates 10 degrees about x.
			float currentX = body.velocity.x - dragDistance.x;
			float currentZ = body.velocity.z - dragDistance.z;
			body.velocity = new Vector3(currentX, body.velocity.y + yVelocity, currentZ);
			if (IsGroundVehicle)  {
				trans.Rotate(new Vector3(currentX / 3.5f, 0, currentZ / 3.5f));
			}
		}
	}

    public virtual void Slapped() {
    }

	public virtual void Arm() {
		isArmed = true;
		// Only objects that can move start moving; immobile ones stay put.
		if (isStationary && !IsImmobile) {
			StartMoving();
		}
		
		if (pathWalker != null) {
			pathWalker.speed = (int) (originalSpeed * armedAccelerationFactor);
		}
	}
	
	public virtual bool CanSpawnScared() {
		return true;
	}

    protected virtual void PreKill(Transform deathSpawn) {
		// Restores the spawn-time value so the next pool spawn copies the original flag into
		// wasStationary.
		isStationary = wasStationary;
    }
 
	public virtual void Disarm() {
		isArmed = false;
		
		if (pathWalker != null) {
			pathWalker.speed = originalSpeed;
		}
	}
	
	protected virtual void Fire() {
		fireTime = Time.time;
	}
	
	protected virtual void FirstFrameCheck() {
		// Runs once from the first Update: occupied objects and people that are not stationary
		// pick a target, and an object already flagged armed gets Arm applied.
		if (numOccupants > 0 || PeopleByClass.IsPersonTag(tagType)) {
            if (!isStationary) {
				AcquireMoveTarget();
            }
        }

		isFirstFrame = false;

		if (isArmed) {
			Arm();
		}
	}

    public virtual int GetMultiplier() {
		return 1;
	}

	public virtual void Immobilize() {
	   StopMoving();
	}

	public virtual bool InvincibleToSmash() {
		return false;
	}

	/// <summary>
	/// Despawns some objects on leaving the screen: ground and dead vehicles always, air vehicles
	/// unless crashing, drops through their own pool, thrown ArmyDolph people and Grenadiers. Other
	/// ArmyDolph people refill ammo instead. Nothing happens while paused or once marked for death.
	/// </summary>
	public virtual void _OnBecameInvisible() {
        isOnScreen = false;
        bool respawn = false;

        if (!CameraScript.IsPaused() && !isMarkedForDeath)
        {
            switch (enemyClass)
            {
                case DTUtility.EnemyClass.GroundVehicle:
                case DTUtility.EnemyClass.DeadVehicle:
                    respawn = true;
                    break;
                case DTUtility.EnemyClass.AirVehicle:
                    AirVehicle air = (AirVehicle)GetComponent(typeof(AirVehicle));
                    if (!air.IsCrashing) {
                        respawn = true;
                    }
                    break;
                case DTUtility.EnemyClass.Drop:
                    Drop drop = (Drop)GetComponent(typeof(Drop));
					if (drop != null) {
                    	drop.DespawnIntoCorrectPool();
					}
                    break;
                case DTUtility.EnemyClass.Person:
                    Person p = (Person)GetComponent(typeof(Person));
                    switch (p.personType)
                    {
                        case DTUtility.PersonType.ArmyDolph:
                            if (isBeingThrown)
                            {
                                respawn = true;
                            }
                            else
                            {
                                p.RefillAmmo();
                            }
                            break;
                        case DTUtility.PersonType.Grenadier:
                            respawn = true;
                            break;
                        default:
                            break;
                    }
                    break;
            }
        }

        if (respawn) {
            DTUtility.DespawnIntoPool(trans);
        }
    }

    public virtual void _OnBecameVisible() {
		isOnScreen = true;
		visibleTime = Time.time;
		// Wakes the body that AwakeOrSpawned put to sleep.
		body.WakeUp();
	}

    protected virtual bool _OnCollisionEnter(Collision collision) {
        // Returns false once destruction is scheduled so overriding handlers can skip their own
        // handling; otherwise true.
        if (terminalVelocityReached) {
			StartCoroutine(DestroyGameObject(.05f, false));
			return false;
		}

		return true;
    }

    protected virtual void _OnTriggerEnter(Collider collider)
    {
    }
	
	protected virtual bool IsPersonDeployer() {
		return false;
	}

	public virtual int PointsToKill() {
		return 0;
	}

    public virtual int HealthPointsToKill() {
		return 0;
    }
    
	protected virtual void Remobilize() {
	}

    protected virtual bool ShouldSpawnFloater()
    {
        return true;
    }

	public virtual void SpawnPeopleOutside(int maxPeopleToSpawn, bool isFlyingSpawn, bool isLethalSpawn, Bounds bounds) {
        // Needs a person class or a specific prefab to spawn from.
        if ((innerPersonClass == DTUtility.PersonClass.None) && innerPersonSpecific == null)
        {
            return;
        }

		// Clamped to current occupants: asking for 5 with 3 aboard spawns at most 3 and leaves 0,
		// even if some pool spawns fail.
		maxPeopleToSpawn = Math.Min(maxPeopleToSpawn, numOccupants);

        if (maxPeopleToSpawn == 0) {
			return;
		}

        Transform person = null;
        int additionalXOffset = 0;
		Transform personIns;

		
        for (int i = 0; i < maxPeopleToSpawn; i++)
        {
            person = innerPersonSpecific == null ? CameraScript.PeopleByClassInstance.GetRandomPersonOfClass(innerPersonClass) : innerPersonSpecific.transform;

            Vector3 pos = trans.position;
            // People spread along x from the object: first at +2, then -2, -6 and so on down to
            // -22, then back to -2.
            pos.x -= (-2f) + additionalXOffset * 4;

            pos.y = 0;

            // Ground spawns move by the collider's depth in z: positive when
            // DTUtility.IsNorthOfMiddle holds, negative otherwise.
            if (!isFlyingSpawn) {
                if (DTUtility.IsNorthOfMiddle(pos)) {
                    pos.z += bounds.size.z;
                } else {
                    pos.z -= bounds.size.z;
                }
            }

			personIns = DTUtility.SpawnFromPool(person, pos, person.rotation); 
            if (personIns == null) {
                Debug.Log("couldn't spawn: " + person);
                continue;
            }

            Person per = personIns.GetComponent<Person>();
			// Flying spawns get a random throw with a fixed upward component; lethal ones are
			// preset past terminal velocity. Ground spawns are armed instead.
			if (isFlyingSpawn) {
				if (isLethalSpawn) {
					per.TerminalVelocityReached = true;
				}
				
                Vector3 throwVector = new Vector3(UnityEngine.Random.Range(-.6f, .6f), Person.PERSON_THROW_UP_VECTOR, UnityEngine.Random.Range(-.4f, .8f));
				per.ThrowDirection = throwVector;
				per.Throw(false);
			} else {
				per.Arm();
			}

            // Resets after reaching 6, so seven x offsets repeat: 0 to 6, then 1 to 6 again.
            if (additionalXOffset % 6 == 0)
            {
                additionalXOffset = 0;
            }

            additionalXOffset++;
        }

        numOccupants -= maxPeopleToSpawn;
    }

	public virtual void StartMoving() {
        // Ignored during a throw; _Update restarts movement when the throw ends.
        if (isBeingThrown)
        {
            return;
        }

        isStationary = false;

		if (pathWalker != null) {
			pathWalker.StartMoving();
		}
	}

    public virtual void StopMoving()
    {
        isStationary = true;

		if (pathWalker != null) {
			pathWalker.StopMoving();
		}
    }

    public virtual void SpawnLooseObjects() {
    }

    protected virtual void _Update() {

        if (isFirstFrame)
        {
            FirstFrameCheck();
        }

        float currentVelocity = DTUtility.getTotalVelocity(body);

        if (currentVelocity > maxSafeVelocity)
        {
            // Non-persons always flag terminal velocity when too fast; people only while being
            // thrown.
            if (!PeopleByClass.IsPersonTag(tagType) || (PeopleByClass.IsPersonTag(tagType) && isBeingThrown))
            {
                terminalVelocityReached = true;
            }
        }
        else if (isBeingThrown && enemyClass != DTUtility.EnemyClass.Person && currentVelocity < THROW_DONE_VELOCITY)
        {
            DetachThrowTrail();
			isBeingThrown = false;
            isTossedByPlayer = false; 

            SpawnLooseObjects();

            if (numOccupants > 0) {
                if (IsPersonDeployer()) {
                    TargetReached();
                } else if (!IsImmobile) {
                    AcquireMoveTarget();
					StartMoving();
				}
            } 

        }

		// Below y = -8 the object is treated as fallen through the ground and destroyed after 0.1
		// seconds.
		if (trans.position.y < -8) {
			if (enemyClass == DTUtility.EnemyClass.Person) {
				Debug.Log("fell through ground: " + gameObject.tag + " : " + trans.position + " : " + Time.time);
			}

			StartCoroutine(DestroyGameObject(.1f, false));
			return;
		}
    }

    protected void DespawnReticle() {
		if (reticle != null) {
			DTUtility.DespawnAndReparentIntoPool(reticle.transform);
		}

		reticle = null;
    }

	public void AttachThrowTrail(Transform trail) {
		// The first trail stays attached across repeated throws; later ones are ignored.
		if (throwTrail != null) {
			return; // already have one during multi throw
		}

		throwTrail = trail;
        throwTrail.parent = trans;
	}
	
	public void DetachThrowTrail() {
		if (throwTrail == null) {
			return;
		}

        // Unparented so the trail stays where it is and fades on its own timer.
        throwTrail.parent = null;

		TimedDestruction t = throwTrail.GetComponent<TimedDestruction>();
		t.StartTimer();
		throwTrail = null;
	}

    /// <summary>
    /// At game over the reticle is removed. An existing reticle animates its rings; otherwise a new
    /// one is spawned and parented under the renderer's transform, such as a tank's Base, so it
    /// follows the visible mesh.
    /// </summary>
    protected void SpawnOrAnimateReticle() {
		if (CameraScript.GameIsOver) {
			DespawnReticle();
			return;
		}

		if (reticle != null) {
			reticle.AnimateRings();
        } else {
			reticle = CameraScript.SpawnReticle(trans);
			if (reticle == null) {
				return;
			}
			
			reticle.transform.parent = objRenderer.transform;
        }
    }

    /// <summary>
    /// Uses supersmashedDeathPrefab only when it is set and a supersmash was requested, otherwise
    /// deathPrefab. Returns null when neither applies, the percent roll fails or the pool spawn
    /// fails.
    /// </summary>
    Transform MaybeSpawnDeathPrefab(bool isSupersmash)
    {
		bool useSupersmashPrefab = supersmashedDeathPrefab != null && isSupersmash;
        if (deathPrefab == null && !useSupersmashPrefab) {
            return null;
        }

        if (PercentChanceSpawnDeathPrefab < 100)
        {
            var rand = UnityEngine.Random.Range(0, 100);
            if (rand >= PercentChanceSpawnDeathPrefab)
            {
                return null;
            }
        }

        Vector3 pos = trans.position;
        if (pos.y < 2) {
            // no spawning inside ground...
            pos.y = 2;
        }

		GameObject dp = deathPrefab;
		if (useSupersmashPrefab) {
			dp = supersmashedDeathPrefab;
		}
        
		// People keep the prefab rotation; for other objects, power-up prefabs keep it and the
		// rest copy the dying object's rotation.
		Quaternion spawnRotation = dp.transform.rotation;
        if (!PeopleByClass.IsPersonTag(tagType)) {
			// vehicle
			if (DropsByClass.IsPowerUp(dp.tag)) {
				spawnRotation = dp.transform.rotation; // spawn upright
			} else {
				spawnRotation = trans.rotation; // spawn awkward
			}
        }

        Transform deathSpawn = null;

		// The lottery ticket roll for civilians happens whether or not the death prefab spawns.
		if (CameraScript.LotteryTicketActive && tagType == DTUtility.TagType.civperson) {
			CameraScript.MaybeSpawnLotteryTicket(trans.position);
		}

        deathSpawn = DTUtility.SpawnFromPool(dp.transform, pos, spawnRotation);

        if (deathSpawn == null) {
            return null;
        }

        AfterDeathSpawn(trans, deathSpawn);
        deathPrefabSpawned = true;

		// Paint carries over only when the death spawn has a vehicle tag, parked vehicles
		// included.
		if (paintOptionIndex >= 0) {
			Killable k = deathSpawn.gameObject.GetComponent<Killable>();
			if (VehiclesByClass.CheckIfVehicleTagIncludingParked(k.tag)) {
				k.PaintOptionIndex = paintOptionIndex;
			}
		}

        // A non-person's momentum carries into its death spawn when both bodies are non-kinematic.
        if (!PeopleByClass.IsPersonTag(tagType) &&
            deathSpawn != null && deathSpawn.rigidbody != null &&
            body != null && !deathSpawn.rigidbody.isKinematic && !body.isKinematic)
        {
            deathSpawn.rigidbody.velocity = body.velocity;
        }

        return deathSpawn;
    }

    public void SpawnScoreFloater(bool bOverride) {
        // Objects worth zero points show nothing; the shown value is PointsToKill times the score
        // multiplier, truncated. bOverride shows it even when ShouldSpawnFloater returns false.
        if (PointsToKill() != 0) {
            if (ShouldSpawnFloater() || bOverride) {
				CameraScript.SpawnScoreFloater(trans, (int)(PointsToKill() * CameraScript.GetScoreMultiplier), Color.clear, string.Empty);
            }
        }
    }

	public virtual void InitiateNonDeath() {
	}

    /// <summary>
    /// Waits the delay, then runs the death steps in order: explosion, death prefab, crate drop,
    /// kill-zone removal, PreKill, stop, score floater, then ejected occupants or a thrown person's
    /// score. Any exception is logged and the finally block still attempts the despawn, so a
    /// failing effect does not leave the object in the scene.
    /// </summary>
    public IEnumerator DestroyGameObject(float timeDelay, bool isSupersmash)
    {
        if (this != null && gameObject != null)
        {
            yield return new WaitForSeconds(timeDelay);

            isMarkedForDeath = true;
            try
            {
                ShowExplosion();
                Transform deathObject = MaybeSpawnDeathPrefab(isSupersmash);
                if (tagType == DTUtility.TagType.crate) {
                    CameraScript.SpawnRandomDrop(trans.position);
                }
                DeathCylinder.RemoveColliderFromKillZone(collider);

                PreKill(deathObject);
                if (body != null && !body.isKinematic)
                {
                    body.velocity = new Vector3(0, 0, 0);
                }
                SpawnScoreFloater(false);

                if (enemyClass != DTUtility.EnemyClass.Person)
                {
                    // vehicle
                    if (ejectPeopleOnDeath)
                    {
                        // All remaining occupants fly out as lethal spawns, placed using the
                        // collider's bounds.
                        SpawnPeopleOutside(numOccupants, true, true, collider.bounds);
                    }
                }
                else if (isBeingThrown)
                {
                    // person killed by vehicle
                    CameraScript.AddScore(PointsToKill());
                }
                    
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
            finally
            {
                try
                {
					DTUtility.DespawnIntoPool(trans);
                }
                catch (Exception ex2)
                {
                    Debug.Log("could not despawn: " + ex2);
                }
            }
        }
    }

    IEnumerator PauseRigidBody() {
        // Puts the body to sleep 0.3 seconds after the coroutine starts.
        yield return new WaitForSeconds(.3f);
        body.Sleep();
    }

    protected void PickRandomPaintOption() {
        // Integer Random.Range excludes its max, so the index is 0 to Length - 1; the setter
        // applies the offset.
        PaintOptionIndex = UnityEngine.Random.Range(0, paintOptions.Length);
    }

    protected void SetMoveTarget(Vector3 targetPosition) {
        // Objects without a PathWalker ignore move targets.
        if (pathWalker == null) {
            return;
        }
        
        pathWalker.SetMoveTarget(targetPosition);
    }

	public virtual ParticleEmitter GetExplosionPrefab()
	{
		return explosionPrefabParticle;
	}

	public void ShowExplosion()
	{
		// Returns early when the component or its object is already destroyed, as can happen
		// between a scheduled call and its run.
		if (this == null || gameObject == null)
		{
			return;
		}

		// The sound plays even when there is no explosion prefab.
		MasterAudio.PlaySound(GetExplosionSound());

		if (explosionPrefab == null)
		{
			return;
		}

		Vector3 pos = trans.position + explosionRelativeLocation;

		if (GetExplosionPrefab() != null)
		{
			ParticleEmitter par = DTUtility.SpawnParticlesFromPool(GetExplosionPrefab(), pos, Quaternion.identity);

			if (explosionPrefab.collider == null || par == null)
			{
				return;
			}
		}
		else
		{
			// Prefabs without their own ParticleEmitter are spawned whole, and every child's
			// emitter is fired once.
			Transform explosion = DTUtility.SpawnFromPool(explosionPrefab.transform, pos, Quaternion.identity);

			if (explosion == null)
			{
				return;
			}

			for (int j = 0; j < explosion.childCount; j++)
			{
				ParticleEmitter obj = explosion.GetChild(j).GetComponent<ParticleEmitter>();

				obj.Emit();
			}
		}
	}

	protected virtual MasterAudio.SoundType GetExplosionSound()
	{
		return ExplosionSoundType;
	}

	public void Throw(bool _wasTossed) {
		// Marks a throw; _Update clears both flags once a non-person slows below
		// THROW_DONE_VELOCITY.
		StopMoving();
		DespawnReticle();
        isTossedByPlayer = _wasTossed;
        isBeingThrown = true;
	}

	public DTUtility.TagType getTagType() {
		return tagType;
	}
	
	public int HitPoints {
		get {
			return hitPoints;
		}
		set 
		{
			hitPoints = value;
			// Any write of zero or less on an active object starts destruction with no delay, and
			// each such write starts another coroutine.
			if (hitPoints <= 0 && gameObject.active) {
				StartCoroutine(DestroyGameObject(0, false));
			}
		}
	}
	
    public bool IsGroundVehicle {
        get {
            // Dead vehicles count as ground vehicles.
            return enemyClass == DTUtility.EnemyClass.GroundVehicle ||
                enemyClass == DTUtility.EnemyClass.DeadVehicle;
        }
	}

    public virtual bool IsImmobile {
        get {
            return false;
        }
	}
	public bool IsMarkedForDeath {
		get {
			return isMarkedForDeath;
		}
	}
	public virtual bool IsOnScreen() {
		if (alwaysOnScreen) {
			return true;
		}

		return isOnScreen;
	}
	public int NumberOfOccupants {
		get {
			return numOccupants;
		}
	}
	/// <summary>
	/// The setter needs a valid index into paintOptions and an objRenderer with at least
	/// materialIndexToPaint + 1 materials.
	/// </summary>
	public int PaintOptionIndex {
		get { 
			return paintOptionIndex;
		}
		set {
			paintOptionIndex = value;

            objRenderer.materials[materialIndexToPaint].mainTextureOffset = paintOptions[value];
		}
	}
    
    public bool TerminalVelocityReached {
		get {
			return terminalVelocityReached;
		}
		set {
			terminalVelocityReached = value;
		}
	}
    /// <summary>
    /// Cuts the name at the first "(": "Taxi(Clone)" gives "Taxi", while "Taxi (Clone)" keeps the
    /// trailing space, giving "Taxi ".
    /// </summary>
    public string OriginalName
    {
        get
        {
            string name = this.name;
            int indexParen = name.IndexOf("(");
            return (indexParen >= 0) ? name.Substring(0, indexParen) : name;
        }
    }
    public bool IsBeingThrown { get { return isBeingThrown; } }
    public bool IsTossedByPlayer { get { return isTossedByPlayer; } }

	public Transform MyTrans { get { return trans; } }
}
