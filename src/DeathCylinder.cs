/*
 * Turns mouse or touch input into smashes and flings against the objects inside a trigger volume
 * that follows the cursor. Trigger callbacks keep a static list of colliders, each tagged with a
 * priority. Update tracks the cursor on a horizontal plane and tells taps from drags by distance
 * and time. On release it calls ScreenTouched_DeathCode, which uses GetHighestPriorityItem to
 * choose which objects are hit, then plays effects, adds score and reports achievements. Holding
 * the press over a drag power-up enlarges it and carries it with the cursor until release flings
 * it. Super smash state is static, and EnableSupersmash relies on Awake having stored the shared
 * transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TagType = DTUtility.TagType;

public class DeathCylinder : MonoBehaviour
{
    /// <summary>
    /// Normal cylinder width on x and z; DisableSupersmash restores it when the scale is wider.
    /// </summary>
    private const int NORMAL_CYLINDER_WIDTH = 20;
    /// <summary>
    /// Width on x and z while super smash is active, twice the normal width.
    /// </summary>
    private const int SUPER_SMASH_WIDTH = 40;
    /// <summary>
    /// Scales the drag vector into the throw velocity given to thrown objects.
    /// </summary>
    private const float DRAG_MULTIPLIER = 1.5f;
    /// <summary>
    /// Fixed world height where smash effects spawn, whatever the cylinder's height.
    /// </summary>
    private const float SMASH_Y = -49.5f;
    /// <summary>
    /// Added to the renderer bounds' max x and z to place a normal smash effect.
    /// </summary>
    private const float SMASH_X_OFFSET = -10f;
    private const float SMASH_Z_OFFSET = 33f;
    /// <summary>
    /// Larger offsets used with the wider super smash cylinder.
    /// </summary>
    private const float SUPERSMASH_X_OFFSET = -21f;
    private const float SUPERSMASH_Z_OFFSET = 27f;

    /// <summary>
    /// Added to the smash position to place the loot spawned when three or more suit people are hit
    /// in one smash.
    /// </summary>
    public static readonly Vector3 smashOffset = new Vector3(0, 50, -63);
	
	// throw particle position is converted to world position
	public Transform throwParticle;

	/// <summary>
	/// Smash effect prefabs. The crack variants are used when the top target ranks below
	/// AirVehicle, the NoCrack variants when an air target or power-up ranks highest, and the small
	/// one on low reactor levels.
	/// </summary>
	public Transform superSmashPrefab;
	
	public Transform superSmashPrefabNoCrack;
	
	public Transform normalSmashPrefab;

	public Transform normalSmashPrefabNoCrack;

	public Transform smallSmashPrefab;

    /// <summary>
    /// Seconds before the robot gloat sound plays after five or more suit people are hit in one
    /// smash.
    /// </summary>
    public float robotTauntDelay = 0.8f;

    /// <summary>
    /// Static, so every instance and the static helpers share one kill zone. OnTriggerEnter adds
    /// entries, exits remove them, and each smash rebuilds the list.
    /// </summary>
    private static List<PriKillZoneItem> killZoneObjects = new List<PriKillZoneItem>(); //colliders for things we want to destroy

    /// <summary>
    /// Compared against a squared distance, so a drag must move more than about 8.06 units, the
    /// square root of 65.
    /// </summary>
    private int MIN_DRAG_DISTANCE = 65;
    private float MAX_DRAG_TIME = 1.0f;  // length of time it may take in sec to complete drag 

    /// <summary>
    /// Static input state read by the static helpers. cylinderPosition is updated every frame even
    /// while dragging, and timeDragStarted is 0 when no press is being timed.
    /// </summary>
    private static Vector3 cylinderPosition;
    private static Vector3 dragStartPos;
    private static Vector3 dragEndPos;
    private static bool isDragging = false;
    private static float timeDragStarted = 0;
    private Transform trans;
    private static Transform statTrans;
    private static bool isSuperSmashActive = false;

    /// <summary>
    /// Drag power-up currently held and enlarged under the cursor, or null. CancelDrag restores its
    /// size and clears it.
    /// </summary>
    private static Drop draggableWeapon = null;

    /// <summary>
    /// Reset in Start so the level start sound plays once per level, as soon as MasterAudio reports
    /// its sounds ready.
    /// </summary>
    private static bool playedLevelStartSounds;
    
    /// <summary>
    /// Both the instance and the static transform point at this object, so the static supersmash
    /// methods can rescale it.
    /// </summary>
    void Awake() {
        trans = transform;
        statTrans = transform;
    }
	
	// Use this for initialization
	void Start () {
        draggableWeapon = null;
        playedLevelStartSounds = false;
    }

    /// <summary>
    /// Ends any drag in progress. A held power-up shrinks back to size but is not flung.
    /// </summary>
    public static void CancelDrag()
    {
        isDragging = false;
        timeDragStarted = 0;
        if (draggableWeapon != null) {
            draggableWeapon.RestoreOriginalSize();
            draggableWeapon = null;
        }
    }

    /// <summary>
    /// Screens the touched_ death code.
    /// TOUCH CODE 
    /// </summary>
    /// <param name='wasDragged'>
    /// Was dragged.
    /// </param>
    private void ScreenTouched_DeathCode(bool wasDragged) {
        // Low reactor levels exclude vehicles only when wasDragged is false; with an empty kill
        // zone this returns the Unknown sentinel.
        PriKillZoneItem maxItem = GetHighestPriorityItem(wasDragged);
        int maxPriority = (int)maxItem.priority;
        Vector3 throwVelocity = Vector3.zero;

        if (wasDragged) {
            // Points from the release point back toward the start, scaled by 1.5; a drag from
            // (0,0,0) to (10,0,0) gives (-15,0,0).
            throwVelocity = (dragStartPos - dragEndPos) * DRAG_MULTIPLIER;
        }

        List<PriKillZoneItem> removeList = new List<PriKillZoneItem>();
        DTUtility.TagType tagTypeEnum;
        int numSmashedObjects = 0;
        int nonKillHits = 0;
        int dropsSmashed = 0;
        int powerUpsSmashed = 0;
        int totalPointsFromKill = 0;
        int suitPersonCount = 0;
        int personCount = 0;

        bool isSuperSmash = isSuperSmashActive;
        // At full power every item in the zone is processed; otherwise only items at the top
        // priority, plus drops.
        bool isMaxSmash = isSuperSmash || (!CameraScript.ReactorLevelIsLowLevel(wasDragged));
        bool isLooseTrash = false;
        Transform trashTransform = null;
        bool willDestroyVehicle = true;
        bool isDarkTonicDrink = false;

        // A held power-up is flung instead of a smash, so this return skips every target, sound,
        // score and miss step below.
        if (draggableWeapon != null) {
            draggableWeapon.RestoreOriginalSize();
            draggableWeapon.FlyToLocation();
            draggableWeapon = null;
            return; // no need to find targets if one was flung
        }

        for (int i = 0; i < killZoneObjects.Count; i++) {
            PriKillZoneItem item = killZoneObjects[i];

            // Reset per item, because only the vehicle and person branch changes it.
            willDestroyVehicle = true;
            Collider collid = item.collider;
            try {

            tagTypeEnum = DTUtility.GetTagTypeEnum(collid.gameObject.tag);
            Killable killable = (Killable) collid.gameObject.GetComponent(typeof(Killable));

            // Items that miss this test fall through to the low-power branch below.
            if (isMaxSmash || item.priority == maxItem.priority || item.priority == KillPriority.Drop) {
                // When an air target ranks highest, ground items are skipped for this smash but
                // stay in the kill zone.
                if ((maxPriority == (int) KillPriority.AirVehicle || maxPriority == (int) KillPriority.AirProjectile) && 
                    item.priority != KillPriority.AirVehicle &&
                    item.priority != KillPriority.AirProjectile) {
                    removeList.Add(item);
                    continue; // let air targets take priority over others, but don't stop the others from staying in the kill zone
                }

                // Off-screen items skip the add at the end of the loop, so they drop out of the
                // kill zone.
                if (!killable.IsOnScreen()) {
                    continue;
                }

                switch (tagTypeEnum) {
                    case TagType.tent:   //for level 3 points given
                        killable.InitiateNonDeath();
                        nonKillHits++;
                        break;

                    case TagType.orange: //level2
                    case TagType.watermelon: //level2 
                    case TagType.stackobux:  //level2
                    case TagType.rolex: //level1
                    case TagType.diamond: //level1
                    case TagType.deed: // level1
                    case TagType.moneybag: // level1
                    case TagType.tophat: //level1
                    case TagType.goldbar: //level1
                    case TagType.coin: //level1
                    case TagType.hotdog: //level1
                    case TagType.pretzel: //level1
                    case TagType.firstaidkit: //level1
                    case TagType.doughnut: //level1
                    case TagType.burrito: //level1
                    case TagType.taco: //level1
                    case TagType.shieldcog: // untiered
                        // Shield cogs raise the stored cog count, then fly away like any other
                        // loot drop.
                        if (tagTypeEnum == TagType.shieldcog) {
                            PurchaseStorage.NumberOfCogs++;
                        }
                        // Each tag in this group is assumed to sit on a Drop, since the cast is
                        // not checked.
                        Drop lootDrop = (Drop) killable;
                        lootDrop.FlyToLocation();
                        lootDrop.ActivateSoundAndParticles();

                        dropsSmashed++;
                        break;

                    case TagType.haterade:
                    case TagType.empgrenade:
                    case TagType.corporatestandstill:
                    case TagType.stockmarketcrash:
                    case TagType.caltrops:
                    case TagType.frequentflyer:
                    case TagType.cashcow:
                    case TagType.militarybudgetcut:
                    case TagType.lotteryticket:
                    case TagType.phishingscam:
                    case TagType.retirementbonus:
                    case TagType.darktonicdrink:
                    case TagType.missilerepellent:
                    case TagType.garagesale:
                    case TagType.joggingsuit:
                    case TagType.piggybank:
                    case TagType.vacuutron:
                    case TagType.kevlon:
                    case TagType.nanobot:
                        // This flag is set before the one-power-up check, so a second dark tonic
                        // drink still keeps super smash alive at the end.
                        if (tagTypeEnum == TagType.darktonicdrink) {
                            isDarkTonicDrink = true;
                        }
                        // Only the first power-up in a smash is collected; any later ones remain
                        // in the kill zone for a later smash.
                        if (powerUpsSmashed > 0) {
                            removeList.Add(item); // don't allow powerups and cyclinders to be dropped at once
                            continue;
                        }

                        Drop powerUpDrop = (Drop) killable;
                        powerUpDrop.FlyToLocation();
                        powerUpsSmashed++;
                        break;

                    case TagType.paracrate:
                    case TagType.parachute:
                        StartCoroutine(killable.DestroyGameObject(0, isSuperSmash));
                        numSmashedObjects++;
                        break;

                    case TagType.magnetron: // can only be used by dragging
                         break;

                    case TagType.policecar://1
                    case TagType.tank://1
                    case TagType.armoredcar://1
                    case TagType.ambulance://1
                    case TagType.deadvehicle: // dead cars
                    case TagType.pinto://1
                    case TagType.sedan://1
                    case TagType.suv://1
                    case TagType.jeep://1
                    case TagType.transitbus://1
                    case TagType.mclaren://1
                    case TagType.swatcar://1
                    case TagType.limo://1
                    case TagType.taxi://1
                    case TagType.tanksmash1://1
                    case TagType.tanksmash2://1

                    case TagType.civperson://1
                    case TagType.armyperson://1
                    case TagType.policeperson://1
                    case TagType.suitperson://1
                    case TagType.streetmeat://1
                    case TagType.streetmeatcart://1
                    case TagType.streetmeatumbrella://1
                    case TagType.crate://1
                    case TagType.deliverytruck:
                    case TagType.owsperson:
                    case TagType.briefcase:
                    case TagType.deadpinto:
                    case TagType.safe:
                    case TagType.billboardtruck:
                    case TagType.truck:
                    case TagType.tacotruck:
                    case TagType.convoy:
                        // Suit people are counted before the invincibility check and on drags too,
                        // so they always count toward the loot and gloat thresholds.
                        if (killable.getTagType() == TagType.suitperson) {
                            suitPersonCount++;
                        }
                        // Invincible targets are neither destroyed nor counted as smashed.
                        willDestroyVehicle = !killable.InvincibleToSmash();

                        // A drag throws the target rather than destroying it, yet it still counts
                        // toward numSmashedObjects below.
                        if (wasDragged) {
                            killable.ApplyThrow(throwVelocity);
                            AttachThrowParticle(killable);

                            if (VehiclesByClass.CheckIfVehicleTagIncludingParked(collid.tag)) {
                                AchievementHelper.ReportAchievement(AchievementHelper.AchievementType._die_cast);
                            }
                        }
                        else {  
                            if (willDestroyVehicle) {
                                StartCoroutine(killable.DestroyGameObject(0, isSuperSmash)); 

                                // Only people give score points; vehicles count as smashed but add
                                // nothing to totalPointsFromKill.
                                if (PeopleByClass.IsPersonTag(collid.tag)) {
                                    personCount++;
                                    totalPointsFromKill += killable.PointsToKill();  
                                    if (killable.IsTossedByPlayer && killable.IsBeingThrown) {
                                        AchievementHelper.PersonSmashedInAir();
                                    }
                                }
                                else if (killable.getTagType() == TagType.mclaren) { // if the car will be removed, then we count it as a hit
                                    ObjectiveHelper.McLarenSmashed();
                                }
                            }
                        } 

                        if (willDestroyVehicle) {
                            numSmashedObjects++;
                        }
                            
                        break;

                    case TagType.heli://
                        // Parked helicopters are destroyed outright; flying ones are told to crash
                        // through their AirVehicle component.
                        if (killable.isStationary) {
                            StartCoroutine(killable.DestroyGameObject(0, isSuperSmash)); 
                        }
                        else {
                            AirVehicle anAV = (AirVehicle)collid.gameObject.GetComponent("AirVehicle");
                            anAV.CrashVehicle(true);
                        }
                        numSmashedObjects++;
                        break;

                    case TagType.missile://1
                    case TagType.dolphmissile://1
                        StartCoroutine(killable.DestroyGameObject(0, isSuperSmash)); 
                        ObjectiveHelper.MissileSwatted();
                        numSmashedObjects++;
                        break;

                    case TagType.launchedgrenade://1
                        StartCoroutine(killable.DestroyGameObject(0, isSuperSmash)); 
                        ObjectiveHelper.GrenadeSwatted();
                        numSmashedObjects++;
                        break;

                    // Spawners only spawn a prefab and do not count as a smash.
                    case TagType.spawner:
                        PerfTestTriggeredPrefabSpawner spawner = collid.GetComponent<PerfTestTriggeredPrefabSpawner>();
                        spawner.SpawnOne();
                        break;   

                    case TagType.treecanopy:
                    case TagType.treetrunk:
                        // Trees fall only to a tap; a drag leaves them alone and counts nothing.
                        if(!wasDragged) {
                            StartCoroutine(killable.DestroyGameObject(0, isSuperSmash));
                            numSmashedObjects++;
                        }
                        break;

                    case TagType.lectern:
                    case TagType.speaker:
                        if (wasDragged) {
                            killable.ApplyThrow(throwVelocity);
                            AttachThrowParticle(killable);
                        }
                        else {
                            StartCoroutine(killable.DestroyGameObject(0, isSuperSmash));
                        }
                        numSmashedObjects++;
                        break;

                    case TagType.groundplane:
                        break;

                    default:
                        Debug.Log("No kill action for: " + tagTypeEnum + " defined.");
                        break;
                }
            }
            else {
                // Kill code for low levels of power
                if (!isMaxSmash) {

                // Low-power hits kill nothing; a tree canopy is only slapped and counted as a
                // non-kill hit.
                switch (tagTypeEnum) {
                    case TagType.treecanopy:
                    killable.Slapped();
                    nonKillHits++;
                        break;
                    default:
                        break;
                }

                // Vehicles shed loose objects; the last vehicle seen supplies the transform for
                // the weak hit floater.
                if (VehiclesByClass.CheckIfVehicleTagIncludingParked(tagTypeEnum.ToString())) {
                    killable.SpawnLooseObjects();
                    isLooseTrash = true;
                    trashTransform = killable.MyTrans;
                }
                }

            }
            } 
            catch (Exception e) {
                // caused by tag no longer after asset is deleted
            }
            // Items reaching here are re-added to the kill zone once the loop ends.
            removeList.Add(item);
        }

        // loop through removals - this was a hack to avoid a skip farther down in the loop
        killZoneObjects.Clear();
        // After the loop the kill zone holds exactly the items added to removeList, so it is
        // rebuilt rather than edited during iteration.
        foreach (PriKillZoneItem item in removeList) {
            killZoneObjects.Add(item);
        }

        // Uses the max corner of the renderer bounds for x and z and the fixed smash height for y.
        Vector3 cylPos = rigidbody.renderer.bounds.max;
        Vector3 smashPosition = new Vector3(cylPos.x, SMASH_Y, cylPos.z);
        if (!isSuperSmash) {
            smashPosition.x += SMASH_X_OFFSET;
            smashPosition.z += SMASH_Z_OFFSET;
        }
        else{
            smashPosition.x += SUPERSMASH_X_OFFSET;
            smashPosition.z += SUPERSMASH_Z_OFFSET;

            AchievementHelper.UseSupersmash();

            // A super smash that hit, collected or slapped nothing at all reports its own
            // achievement.
            if (dropsSmashed + powerUpsSmashed + nonKillHits + numSmashedObjects == 0) {
                AchievementHelper.ReportAchievement(AchievementHelper.AchievementType._crude_noisemaker);
            }
        }

        StartCoroutine(CameraScript.ScareOtherNearObjects(smashPosition, .3f));

        // don't play sound if only drops were smashed

        bool onlyDropsWerePicked = ((dropsSmashed + powerUpsSmashed) > 0 && numSmashedObjects == 0);
        // Drags play only the fling or failed fling sound; taps also spawn a smash effect.
        if (!onlyDropsWerePicked) {
            if (wasDragged) {
                if (numSmashedObjects > 0) {
                    MasterAudio.PlaySound(MasterAudio.SoundType.Fling);
                }
                else {
                    MasterAudio.PlaySound(MasterAudio.SoundType.FailedFling);
                }
            }
            else {
                // Instantiate Smash Object
                Transform mySmash;
                if (isSuperSmash) {
                    MasterAudio.PlaySound(MasterAudio.SoundType.Earthquake);

                    // An empty zone gives Unknown, which ranks above AirVehicle, so the crack
                    // prefab is also used then.
                    if (maxPriority > (int) KillPriority.AirVehicle) {
                        mySmash = superSmashPrefab;
                    }
                    else {
                        mySmash = superSmashPrefabNoCrack;
                    }
                    CameraScript.ShakeCamera();
                }
                else if (CameraScript.ReactorLevelIsLowLevel(wasDragged)) {
                    MasterAudio.PlaySound(MasterAudio.SoundType.Slap);
                    mySmash = smallSmashPrefab;

                    // Shows the weak hit floater only when a vehicle shed loose objects during
                    // this low-power smash.
                    if (isLooseTrash) {
                        MasterAudio.PlaySound(MasterAudio.SoundType.CarTink);
                        CameraScript.SpawnScoreFloater(trashTransform, 0, Color.yellow, "WEAK HIT!");
                    }
                }
                else {
                        MasterAudio.PlaySound(MasterAudio.SoundType.GroundHit);
                        
                    if (maxPriority > (int) KillPriority.AirVehicle) {
                        mySmash = normalSmashPrefab;
                    }
                    else {
                        mySmash = normalSmashPrefabNoCrack;
                    }
                }

                // The prefab's own rotation is kept; only its position comes from the smash.
                DTUtility.SpawnFromPool(mySmash, smashPosition, mySmash.rotation); 
            }
        }

        if (isSuperSmash && !CameraScript.isPowerupSupersmash) {
            AchievementHelper.UseNerdSupersmash();
        }

        // don't show SQUISH for drops!
        if (numSmashedObjects > 0) { 
		    // Any smashed object gives a squish. Otherwise it is a miss unless only drops or
		    // power-ups were collected, though a non-kill hit still makes it a miss.
		    CameraScript.ReactorSquish(wasDragged, isSuperSmash);
        }
        else if (!onlyDropsWerePicked || nonKillHits > 0) { // was not a drop for a score purposes to be marked as a miss
			CameraScript.ReactorMiss(wasDragged, isSuperSmash);

            // Only misses with no drop or power-up collected raise the objective miss count.
            if (dropsSmashed + powerUpsSmashed == 0) {
                ObjectiveHelper.SmashMissCount++;
            }
		}

        // if anything was smashed, add the points 
        if( totalPointsFromKill != 0 ){
            CameraScript.AddScore(totalPointsFromKill);
        }

        // Each smash feeds the punch drunk streak: a hit if any person was killed, a miss
        // otherwise.
        if (personCount > 0) {
            AchievementHelper.PunchDrunkPersonSmashed();
            if (personCount >= 20) {
                AchievementHelper.ReportAchievement(AchievementHelper.AchievementType._graphic_display);
            }
        } else {
            AchievementHelper.PunchDrunkMissed();
        }

        // Both thresholds can fire at once; five suit people spawn loot and also trigger the
        // delayed gloat.
        if (suitPersonCount >= 3) {
            CameraScript.SpawnLootInLocation(smashPosition + smashOffset);
        }

        if (suitPersonCount >= 5) {
            StartCoroutine(MasterAudio.AddDelayedSoundTrigger(MasterAudio.SoundType.RobotGloat, robotTauntDelay));
        }

        // disable berzerker
        if (!CameraScript.IsBerzerker && !isDarkTonicDrink) {
            // Super smash lasts one smash unless berserker mode is on or a dark tonic drink was
            // collected in this smash.
            DisableSupersmash();
        }
        else {
            AchievementHelper.AddBatteryPersonKill(personCount);
        }
    }

    private void AttachThrowParticle(Killable myKillable) {
        // Trails are attached only on fast devices, and only when the pool returns an instance.
        if (DTUtility.isFastDevice) {
            // locate the existing killable and attach the trail to it
            Transform throwTrail = DTUtility.SpawnFromPool(throwParticle, myKillable.gameObject.transform.position, Quaternion.identity);
            if (throwTrail != null) {
                myKillable.AttachThrowTrail(throwTrail);
            }
        }
    }
    
	// Update is called once per frame
	void Update () {
        if (!playedLevelStartSounds && MasterAudio.SoundsReady) {
            MasterAudio.PlaySound(MasterAudio.SoundType.SteelDoorClose);
            playedLevelStartSounds = true;
        }

        // update to mouse position whether dragging or not
        Plane objPlane = new Plane(Vector3.up, trans.position);//Plane(normal, position)
        Ray mRay = Camera.main.ScreenPointToRay(Input.mousePosition);//hit ray from a mouse position on screen to plane     
        float rayDistance = 0;
        if (objPlane.Raycast(mRay, out rayDistance)) {
            Vector3 cylinderPos = mRay.GetPoint(rayDistance);
            if (!isDragging) {
                trans.position = cylinderPos;
            }
            cylinderPosition = cylinderPos;
        }

        // Runs after the cursor tracking, so the cylinder keeps following the cursor while paused,
        // frozen or after game over, but takes no input.
        if( PauseIcon.InsidePauseIcon || CameraScript.GameIsOver || CameraScript.IsFrozen ){
            return;
        }
           
        // In the editor the right mouse button holds and releases a block. On a device a block
        // starts only when two touches begin in the same frame.
        if (Application.isEditor) {
            if (Input.GetMouseButtonDown(1)) {
                StartCoroutine(CameraScript.BotBlock());
            }
            else if (Input.GetMouseButtonUp(1)) {
                StartCoroutine(CameraScript.BotUnblock());
            }
        } 
        else if (Input.touches.Length == 2 && InputHelper.NumberOfTouchesBegan() == 2) { //double tap check on touch device
            StartCoroutine(CameraScript.BotBlock());
        }

        // While blocking, the end of any touch lifts the block, and smash input is skipped.
        if (CameraScript.IsBlocking) {
            if (InputHelper.AnyTouchHasEnded()) {
                StartCoroutine(CameraScript.BotUnblock());
            }
            return;
        }

        if (Input.GetMouseButtonUp(0) || (Input.touches.Length >= 1 && InputHelper.AnyTouchHasEnded())) {
            dragEndPos = cylinderPosition;
            bool wasDragged = false;

            if (isDragging) {
                // Squared distance between start and release, compared with MIN_DRAG_DISTANCE to
                // tell a drag from a tap.
                float dragDistance = (dragStartPos - dragEndPos).sqrMagnitude;
                if (dragDistance > MIN_DRAG_DISTANCE) {
                    wasDragged = true;
                }
            }

            // Releases later than one second after the press do nothing, unless a power-up is
            // held. Because CancelDrag sets timeDragStarted to 0, a release with no recorded press
            // is timed from game start.
            if ((Time.time - timeDragStarted) < MAX_DRAG_TIME || draggableWeapon != null) {
                ScreenTouched_DeathCode(wasDragged);
            }
            
            CancelDrag();
        } 
        else if (Input.GetMouseButton(0) || (Input.touches.Length >= 1 && InputHelper.AnyTouchHasStayed())) {
            // The first held frame records the drag start and its time; later frames move a held
            // power-up or look for one.
            if (!isDragging) {
                dragStartPos = trans.position;
                isDragging = true;
                timeDragStarted = Time.time;
            }
            else {
                // if we're dragging a Vaccuutron, then update its position over objects
                if (draggableWeapon != null) {
                    // Places the held power-up at a fixed offset from the cursor point.
                    draggableWeapon.gameObject.transform.position = cylinderPosition + new Vector3(0, -513.5f, 613);
                }
                else {
                    // cancel drag if user never tapped up
                    if ((Time.time - timeDragStarted) > MAX_DRAG_TIME) {
                        // Holding past one second cancels the drag, so the next held frame starts
                        // a new one from the current position.
                        CancelDrag();
                    }

                    // Picks with throw rules, so vehicles are not excluded at low levels; only a
                    // DragPowerUp at the top of the zone can be picked up.
                    PriKillZoneItem item = GetHighestPriorityItem(true);
                    if (item.priority == KillPriority.DragPowerUp) {
                        Drop dragDrop = item.collider.GetComponent<Drop>();

                        // An already collected power-up ends this frame's input handling without
                        // being picked up.
                        if (dragDrop.HasBeenCollected) {
                            return;
                        }

                        draggableWeapon = dragDrop;
                        draggableWeapon.Enlarge();
                    }
                }
            }
        }
	}

    /// <summary>
    /// Resets only when the cylinder is wider than normal. The null check covers calls made before
    /// Awake has run.
    /// </summary>
    public static void DisableSupersmash() {
        isSuperSmashActive = false;
        if (statTrans != null && statTrans.localScale.x > NORMAL_CYLINDER_WIDTH) {
            statTrans.localScale = new Vector3(NORMAL_CYLINDER_WIDTH, 850, NORMAL_CYLINDER_WIDTH); 
        }
    }

    /// <summary>
    /// Sets the scale through statTrans with no null check, so Awake must have run.
    /// </summary>
    public static void EnableSupersmash() {
        statTrans.localScale = new Vector3(SUPER_SMASH_WIDTH, 850, SUPER_SMASH_WIDTH);
        isSuperSmashActive = true;
    }

    // loop through kill zone array and return the item with the lowest priority value
    private PriKillZoneItem GetHighestPriorityItem(bool isThrow){
        bool isLowLevel = CameraScript.ReactorLevelIsLowLevel(isThrow);

        PriKillZoneItem maxItem = new PriKillZoneItem(null);

        for( int i = 0; i < killZoneObjects.Count; i++){
            PriKillZoneItem item = killZoneObjects[i];

            if (item.collider == null) { // safeguard against errors
                continue;
            }
            // vehicles can't be hit at low levels
            if (isLowLevel) {
                switch (item.priority) {
                    case KillPriority.AirVehicle:
                    case KillPriority.GroundVehicle:
                        continue;

                    default:
                        break;
                }
            }

            // Replaces the Unknown sentinel with the first eligible item, even one of Unknown
            // priority.
            if( maxItem.priority == KillPriority.Unknown){
                maxItem = item;
            }

            //ignore the max item if this item is greater than it.
            if (maxItem.priority > item.priority) {
                maxItem = item;
            }
        }

        return maxItem;
    }

    /// <summary>
    /// Ordered so that a smaller value wins in GetHighestPriorityItem; Unknown doubles as the empty
    /// result and the reject value for OnTriggerEnter.
    /// </summary>
    public enum KillPriority {
        DragPowerUp = 1,
        PowerUp = 2,       
        AirProjectile = 3,
        AirVehicle = 4,
        GroundVehicle = 5,
        Person = 6,
        Drop = 7,
        DTTerrain = 8,      // speaker, lectern, tree canopy and trunk
        Spawner = 9,        // level prefab spawner
        Unknown = 10,
    }

    /// <summary>
    /// Maps a collider's tag to its priority each time it is called, so the result follows the
    /// collider's current tag. Null colliders and unlisted tags give Unknown.
    /// </summary>
    private static KillPriority getColliderPriority(Collider collider) {
        if (collider == null) {
            return KillPriority.Unknown;
        }
        TagType tagType = DTUtility.GetTagTypeEnum(collider.gameObject.tag);
        switch (tagType) {
            // PRIORITY 1 - DRAG POWERUPS - can only be triggered when dragging
            case TagType.empgrenade:       
            case TagType.pepperspray:
            case TagType.caltrops:
            case TagType.magnetron:
            case TagType.donutbox:
            case TagType.plastique:
            case TagType.pauseicon:
                {
                    return KillPriority.DragPowerUp;
                }

            // PRIORITY 2: COMPETEING POWER UPS - only one powerup will be selected
            case TagType.haterade:       
            case TagType.corporatestandstill:
            case TagType.stockmarketcrash:
            case TagType.frequentflyer:
            case TagType.cashcow:
            case TagType.militarybudgetcut:
            case TagType.lotteryticket:
            case TagType.phishingscam:
            case TagType.retirementbonus:
            case TagType.darktonicdrink:
            case TagType.missilerepellent:
            case TagType.doughnut:
            case TagType.garagesale:
            case TagType.joggingsuit:
            case TagType.piggybank:
            case TagType.vacuutron:
            case TagType.kevlon:
            case TagType.nanobot:
                {
                    return KillPriority.PowerUp;
                }

            // PRIORITY 6 - PERSON
            case TagType.civperson:
            case TagType.armyperson:
            case TagType.policeperson:
            case TagType.suitperson:
            case TagType.owsperson:
                {
                    return KillPriority.Person;
                }

            // PRIORITY 4: AIR VEHICLES
            case TagType.heli:          //pulled from drops
            case TagType.parachute:     //pulled from drops
                {
                    return KillPriority.AirVehicle;
                }

            // PRIORITY 3: AIR PROJECTILES
            case TagType.missile:  //pulled from vehicles
            case TagType.dolphmissile:  //pulled from vehicles
            case TagType.launchedgrenade:  //pulled from vehicles
                {
                    return KillPriority.AirProjectile;
                }

            // PRIORITY 5 - GROUND VEHICLES
            case TagType.policecar:     //pulled from drops
            case TagType.tank://1     //pulled from drops
            case TagType.armoredcar:    //pulled from drops
            case TagType.ambulance:     //pulled from drops
            case TagType.deadvehicle: // for dead cars     //pulled from drops
            case TagType.pinto://1     //pulled from drops
            case TagType.sedan://1     //pulled from drops
            case TagType.suv://1     //pulled from drops
            case TagType.jeep://1     //pulled from drops
            case TagType.transitbus://1 //pulled from drops
            case TagType.mclaren://1 //pulled from drops
            case TagType.swatcar://1     //pulled from drops
            case TagType.limo://1   //pulled from drops
            case TagType.taxi://1  //pulled from drops
            case TagType.tanksmash1://1  //pulled from drops
            case TagType.tanksmash2: //1   //pulled from drops
            case TagType.streetmeat://1
            case TagType.streetmeatcart://1
            case TagType.streetmeatumbrella://1
            case TagType.deliverytruck:
            case TagType.deadpinto:
            case TagType.billboardtruck:
            case TagType.truck:
            case TagType.tacotruck:
            case TagType.convoy:
                {
                    return KillPriority.GroundVehicle;
                }  

            // PRIORITY 7 - DROPS
            case TagType.crate:                     //pulled from ground vehicles
            case TagType.orange:                    //pulled from ground vehicles
            case TagType.watermelon:                //pulled from ground vehicles
            case TagType.stackobux:                 //pulled from ground vehicles
            case TagType.rolex:                     //pulled from ground vehicles
            case TagType.diamond:                   //pulled from ground vehicles
            case TagType.deed:                      //pulled from ground vehicles
            case TagType.tent:                      //pulled from ground vehicles
            case TagType.moneybag:                  //pulled from ground vehicles
            case TagType.tophat:                    //pulled from ground vehicles
            case TagType.briefcase:
            case TagType.goldbar:                   //pulled from ground vehicles
            case TagType.coin:                      //pulled from ground vehicles
            case TagType.safe:
            case TagType.hotdog:
            case TagType.pretzel: 
            case TagType.firstaidkit:
            case TagType.burrito:
            case TagType.taco:
            case TagType.paracrate:
            case TagType.shieldcog:
                {
                    return KillPriority.Drop;
                }

            case TagType.ignore:
            case TagType.groundplane:
                case TagType.deadperson:
                {
                    return KillPriority.Unknown;
                }

            case TagType.spawner: {
                    return KillPriority.Spawner;
                }

            case TagType.treecanopy: // to allow spawn loose to still work, allow canopy to take priority over trunk
            case TagType.lectern:
            case TagType.speaker:
            case TagType.treetrunk:
                return KillPriority.DTTerrain;

            default:
                Debug.Log("unknown priority: " + collider.gameObject);
                return KillPriority.Unknown;
        }
    }

    /// <summary>
    /// A value type, so Contains and Remove match entries by equal priority and collider.
    /// </summary>
    public struct PriKillZoneItem {
        public KillPriority priority;
        public Collider collider;

        public PriKillZoneItem(Collider collider) {
            priority = getColliderPriority(collider);
            this.collider = collider;
        }
    }


    // This gets called when a collider enters the trigger.
    private void OnTriggerEnter (Collider otherObject){
        
        // Skips colliders already in the zone with the same priority, and any with Unknown
        // priority.
        PriKillZoneItem item = new PriKillZoneItem(otherObject);

        if (killZoneObjects.Contains(item) || item.priority == KillPriority.Unknown){
            return;
        }

            
        killZoneObjects.Add(item);
    }

    /// <summary>
    /// The priority is recomputed from the current tag, so an entry is removed only if its
    /// collider's tag still maps to the stored priority.
    /// </summary>
    public static void RemoveColliderFromKillZone(Collider otherObject) {
        PriKillZoneItem item = new PriKillZoneItem(otherObject);
        killZoneObjects.Remove(item);
    }

    // This gets called when a collider leaves the trigger.
    private void OnTriggerExit(Collider otherObject) {
        RemoveColliderFromKillZone(otherObject);
    }

    /// <summary>
    /// Last cursor point on the cylinder's plane, updated every frame even while dragging.
    /// </summary>
    public static Vector3 getCylinderPosition() {
        return cylinderPosition;
    }

    public static bool IsSuperSmashActive {
        get {
            return isSuperSmashActive;
        }
    }


}
