/*
 * Picks and spawns enemy drops from object pools. Callers ask SpawnRandomDrop, or one of the
 * fixed-kind helpers, for a class of drop, and every path ends in SpawnDropTransformByIndex, which
 * maps the class to a prefab, picks a position and hands both to a DTUtility pool. Power-ups come
 * from a weighted list kept in PlayerPrefs as one joined string: each upgrade level adds one copy
 * of that power-up's name, a successful spawn removes the drawn copy, and an emptied list is
 * rebuilt from the current levels. PreparePowerUp sets a one-shot flag that turns the next
 * non-suit random drop into a power-up. Awake fills two static tag lists that the static IsPowerUp
 * and IsDraggablePowerUp checks read, so those checks return false for every tag until an instance
 * has woken.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;

public class DropsByClass : MonoBehaviour 
{
    /// <summary>
    /// Joins the power-up names in the saved pool string; RebindPowerUpPool also writes it after
    /// the last name, so the getter must drop empty entries when splitting.
    /// </summary>
    private const string SEPARATOR = ";";
    /// <summary>
    /// PlayerPrefs key under which the serialized power-up pool persists between sessions.
    /// </summary>
    private const string POWER_UP_POOL_KEY = @"~powerUpPool~";
    /// <summary>
    /// The power-up members are written to and read back from the saved pool by name with ToString
    /// and Enum.Parse, so renaming one leaves stale saved entries that no longer parse.
    /// </summary>
    public enum DropClass
    {
        None,
        Suit,
        PowerUp,
        Health,
        BoxCommando,
        Haterade,
        Stopwatch,
        StockMarketCrash,
        Caltrops,
        FrequentFlyer,
        CashCow,
        MilitaryBudgetCut,
        LotteryTicket,
        PhishingScam,
        Magnetron,
        RetirementBonus,
        MissileRepellent,
        DarkTonicDrink,
        DoughnutBox,
        GarageSale,
        PiggyBank,
        JoggingSuit,
        PepperSpray,
        EMP,
        Vacuutron,
        Plastique,
        Kevlon,
        Nanobot
    }
	
    public GameObject[] SuitDrops;
    public GameObject[] HealthDrops;
    public Transform floaterParent;
    public GameObject BoxCommando;
    public GameObject ScoreFloater;
    public GameObject HateradeObject;
    public GameObject StopwatchObject;
    public GameObject StockMarketCrashObject;
    public GameObject CaltropsObject;
    public GameObject FrequentFlyerObject;
    public GameObject CashCowObject;
    public GameObject MilitaryBudgetCutObject;
    public GameObject LotteryTicketObject;
    public GameObject PhishingScamObject;
    public GameObject MagnetronObject;
    public GameObject PepperObject;
    public GameObject RetirementBonusObject;
    public GameObject MissileRepellentObject;
    public GameObject DarkTonicDrinkObject;
    public GameObject DoughnutBoxObject;
    public GameObject GarageSaleObject;
    public GameObject PiggyBankObject;
    public GameObject JoggingSuitObject;
    public GameObject EMPObject;
    public GameObject VacuutronObject;
    public GameObject PlastiqueObject;
    public Transform PintoExplosionObject;
    public GameObject KevlonObject;
    public GameObject NanobotObject;
    public Transform tankReticle;
    public Transform level1PowerUpReticle;
    public Transform level2PowerUpReticle;
    public Transform level3PowerUpReticle;
    /// <summary>
    /// One-shot flag set by PreparePowerUp and cleared by the next SpawnRandomDrop call that is not
    /// for a suit, which then draws a power-up whatever class was asked for.
    /// </summary>
    bool nextDropIsPowerUp = false;
    
    
    /// <summary>
    /// Static, so the lists are shared by every instance and filled by whichever instance ran Awake
    /// last; the static IsPowerUp and IsDraggablePowerUp checks depend on them.
    /// </summary>
    static List<string> allPowerUpTags = new List<string>();
    static List<string> draggablePowerUpTags = new List<string>();
    void Awake() 
    {
        // Clearing first keeps the list from growing a duplicate set each time a scene with this
        // component loads again.
        allPowerUpTags.Clear();
        allPowerUpTags.Add(HateradeObject.tag);
        allPowerUpTags.Add(StopwatchObject.tag);
        allPowerUpTags.Add(StockMarketCrashObject.tag);
        allPowerUpTags.Add(CaltropsObject.tag);
        allPowerUpTags.Add(FrequentFlyerObject.tag);
        allPowerUpTags.Add(CashCowObject.tag);
        allPowerUpTags.Add(MilitaryBudgetCutObject.tag);
        allPowerUpTags.Add(LotteryTicketObject.tag);
        allPowerUpTags.Add(PhishingScamObject.tag);
        allPowerUpTags.Add(MagnetronObject.tag);
        allPowerUpTags.Add(PepperObject.tag);
        allPowerUpTags.Add(RetirementBonusObject.tag);
        allPowerUpTags.Add(MissileRepellentObject.tag);
        allPowerUpTags.Add(DarkTonicDrinkObject.tag);
        allPowerUpTags.Add(DoughnutBoxObject.tag);
        allPowerUpTags.Add(GarageSaleObject.tag);
        allPowerUpTags.Add(PiggyBankObject.tag);
        allPowerUpTags.Add(JoggingSuitObject.tag);
        allPowerUpTags.Add(EMPObject.tag);
        allPowerUpTags.Add(VacuutronObject.tag);
        allPowerUpTags.Add(PlastiqueObject.tag);
        allPowerUpTags.Add(KevlonObject.tag);
        allPowerUpTags.Add(NanobotObject.tag);

        // These entries are TagType names turned into strings, while the checks compare against
        // GameObject tags, so a match needs the tag text to equal the enum name exactly.
        draggablePowerUpTags.Clear();
        draggablePowerUpTags.Add(DTUtility.TagType.pepperspray + String.Empty);
        draggablePowerUpTags.Add(DTUtility.TagType.magnetron + String.Empty);
        draggablePowerUpTags.Add(DTUtility.TagType.donutbox + String.Empty);
        draggablePowerUpTags.Add(DTUtility.TagType.plastique + String.Empty);
    }
    
    
    /// <summary>
    /// Shortcut for the normal world-position spawn through the regular pool.
    /// </summary>
    private Transform SpawnDropTransformByIndex(int dropIndex, DropClass dClass, Vector3 position)
    {
        return SpawnDropTransformByIndex(dropIndex, dClass, position, false);
    }
    
    /// <summary>
    /// Returns null when the class has no prefab here or the pool call returns null, and callers
    /// treat null as a failed spawn. dropIndex is read only for Suit and Health, where it indexes
    /// SuitDrops or HealthDrops. When usePUSpawnPool is true the position argument is ignored.
    /// </summary>
    private Transform SpawnDropTransformByIndex(int dropIndex, DropClass dClass, Vector3 position, bool usePUSpawnPool)
    {
        Transform transDrop = null;
        Vector3 spawnPosition;
        if (usePUSpawnPool)
        {
            // these get set to 0,0,0, so each pickup needs to have it's own
            spawnPosition = new Vector3(481.0f, 1038.0f, -1329.0f);
            switch(dClass)
            {
                case DropClass.StockMarketCrash:
                    spawnPosition.z -= 8;
                    break;
                case DropClass.Caltrops:
                    spawnPosition.z -= 2;
                    break;
                case DropClass.FrequentFlyer:
                    spawnPosition.z -= 5;
                    break;
                case DropClass.CashCow:
                    spawnPosition.z -= 4;
                    break;
                case DropClass.MilitaryBudgetCut:
                    spawnPosition.z -= 4;
                    break;
                case DropClass.PhishingScam:
                    spawnPosition.z -= 6;
                    break;
                case DropClass.Magnetron:
                    break;
                case DropClass.RetirementBonus:
                    spawnPosition.z += 1;
                    break;
                case DropClass.MissileRepellent:
                    spawnPosition.z -= 5;
                    break;
                case DropClass.DoughnutBox:
                    break;
                case DropClass.GarageSale:
                    spawnPosition.z -= 2;
                    break;
                case DropClass.PiggyBank:
                    spawnPosition.z -= 3;
                    break;
                case DropClass.JoggingSuit:
                    spawnPosition.z -= 4;
                    break;
                case DropClass.DarkTonicDrink:
                    spawnPosition.z -= 6;
                    break;
                case DropClass.Haterade:
                    spawnPosition.z += -1;
                    break;
                case DropClass.PepperSpray:
                    spawnPosition.z += -1;
                    break;
                case DropClass.Vacuutron:
                    spawnPosition.z -= 7;
                    break;
                case DropClass.Plastique:
                    spawnPosition.z -= 1;
                    break;
                case DropClass.Kevlon:
                    spawnPosition.z -= 7;
                    break;
                case DropClass.Nanobot:
                    spawnPosition.z -= 3;
                    break;
                case DropClass.Stopwatch:
                case DropClass.LotteryTicket:
                case DropClass.EMP:
                    // these are all the bottom two rows, and don't need extra offset
                    break;
                // Only a class with no case above reaches here. The base position is still used,
                // and the second switch decides whether anything spawns.
                default:
                    Debug.LogError("unidentified drop: " + dClass);
                    break;
            }
        }
        else
        {
            // Outside the power-up pool the drop appears exactly at the caller's position.
            spawnPosition = position;
        }
        
        Transform prefab = null;
        switch(dClass)
        {
        case DropClass.Suit:
            prefab = SuitDrops[dropIndex].transform;			
            break;
        case DropClass.Health:
            prefab = HealthDrops[dropIndex].transform;			
            break;
        case DropClass.BoxCommando:
            prefab = BoxCommando.transform;
			
            // Box commandos are always placed at ground height, whatever y the caller gave.
            spawnPosition.y= 0;
            break;
        case DropClass.Haterade:
            prefab = HateradeObject.transform;
            break;
        case DropClass.Stopwatch:
            prefab = StopwatchObject.transform;
            break;
        case DropClass.StockMarketCrash:
            prefab = StockMarketCrashObject.transform;
            break;
        case DropClass.Caltrops:
            prefab = CaltropsObject.transform;
            break;
        case DropClass.FrequentFlyer:
            prefab = FrequentFlyerObject.transform;
            break;
        case DropClass.CashCow:
            prefab = CashCowObject.transform;
            break;
        case DropClass.MilitaryBudgetCut:
            prefab = MilitaryBudgetCutObject.transform;
            break;
        case DropClass.LotteryTicket:
            prefab = LotteryTicketObject.transform;
            break;
        case DropClass.PhishingScam:
            prefab = PhishingScamObject.transform;
            break;
        case DropClass.Magnetron:
            prefab = MagnetronObject.transform;
            break;
        case DropClass.PepperSpray:
            prefab = PepperObject.transform;
            break;
        case DropClass.EMP:
            prefab = EMPObject.transform;
            break;
        case DropClass.RetirementBonus:
            prefab = RetirementBonusObject.transform;
            break;
        case DropClass.MissileRepellent:
            prefab = MissileRepellentObject.transform;
            break;
        case DropClass.DarkTonicDrink:
            prefab = DarkTonicDrinkObject.transform;
            break;
        case DropClass.DoughnutBox:
            prefab = DoughnutBoxObject.transform;
            break;
        case DropClass.GarageSale:
            prefab = GarageSaleObject.transform;
            break;
        case DropClass.PiggyBank:
            prefab = PiggyBankObject.transform;
            break;
        case DropClass.JoggingSuit:
            prefab = JoggingSuitObject.transform;
            break;
        case DropClass.Vacuutron:
            prefab = VacuutronObject.transform;
            break;
        case DropClass.Plastique:
            prefab = PlastiqueObject.transform;
            break;
        case DropClass.Kevlon:
            prefab = KevlonObject.transform;
            break;
        case DropClass.Nanobot:
            prefab = NanobotObject.transform;
            break;
        default:
            Debug.LogError("what is drop: " + dClass);
            break;
        }
        
        if (prefab != null)
        {
            // Power-up pool spawns use identity rotation, while ordinary drops keep the rotation
            // stored on the prefab.
            if (usePUSpawnPool)
            {
                transDrop = DTUtility.SpawnFromPUPool(prefab, spawnPosition, Quaternion.identity);
            }
            else
            {
                transDrop = DTUtility.SpawnFromPool(prefab, spawnPosition, prefab.rotation);
            }
        }
        
        return transDrop;
    }
    
    /// <summary>
    /// Makes up to three attempts and stops at the first one that returns a transform.
    /// PurchaseStorage.GetPhishingLootIndex is read again on each attempt, so a failed attempt can
    /// retry with a different suit index.
    /// </summary>
    public void SpawnPhishingLoot(Vector3 position)
    {
        int lootIndex = 0;
        Transform dropTransform = null;
        for (int i = 0; i < 3; i++)
        {
            lootIndex = PurchaseStorage.GetPhishingLootIndex;
            dropTransform = SpawnDropTransformByIndex(lootIndex, DropClass.Suit, position);
            if (dropTransform != null)
            {
                // holy break batman
                break;
            }
        }
    }

    /// <summary>
    /// Suit index follows the current level, so level 1 draws SuitDrops[0] and level 3 draws
    /// SuitDrops[2]. The returned Transform converts to bool through Unity's object-to-bool
    /// conversion, which gives true only for a live spawned object.
    /// </summary>
    public bool SpawnLootDrop(Vector3 position)
    {
        int lootIndex = CameraScript.CurrentLevel - 1;
        return SpawnDropTransformByIndex(lootIndex, DropClass.Suit, position);
    }

    public bool SpawnRandomHealthDrop(Vector3 position)
    {
        // Unity's integer Random.Range never returns its upper bound.
        int healthIndex = UnityEngine.Random.Range(0,HealthDrops.Length);
        return SpawnDropTransformByIndex(healthIndex, DropClass.Health, position);
    }

    /// <summary>
    /// Keeps retrying the same request until one spawn succeeds. numTries of zero or less returns
    /// false without trying.
    /// </summary>
    public bool SpawnRandomDropMultipleAttempts(Vector3 position, int numTries, DropClass dClass)
    {
        for (int i = 0; i < numTries; i++)
        {
            if (SpawnRandomDrop(position, dClass))
            {
                // holy break batman
                return true;
            }
        }
        
        return false;
    }

    /// <summary>
    /// Suit requests return before the power-up flag is read, so a pending PreparePowerUp survives
    /// them and applies to the next request of any other class.
    /// </summary>
    public bool SpawnRandomDrop(Vector3 position, DropClass dClass)
    {
        if (dClass == DropClass.Suit)
        {
            return SpawnLootDrop(position);
        }

        if (dClass == DropClass.PowerUp || nextDropIsPowerUp)
        {
            nextDropIsPowerUp = false;
            
            // The next power-up time is recalculated as soon as a power-up is chosen, before
            // knowing whether it will actually spawn.
            CameraScript.CalculateNextPowerUpTime();
            
            List<string> powerUpPool = PowerUpPool;
            int powerUpIndex = UnityEngine.Random.Range(0, powerUpPool.Count);
            // The pool property reads and parses PlayerPrefs on every access, so this is a fresh
            // copy with the same contents as powerUpPool.
            string powerUp = PowerUpPool[powerUpIndex];
            DropClass powerUpClass = (DropClass)Enum.Parse(typeof(DropClass), powerUp);
            
            int rand = UnityEngine.Random.Range(0, 33);
            // With the double-plastique upgrade, a second plastique is placed offset by 5 on x and
            // z. Its result is not checked, and the pool loses only one entry for the pair.
            if (powerUpClass == DropClass.Plastique && PurchaseStorage.IsDoublePlastique)
            {
                SpawnDropTransformByIndex(0, powerUpClass, position + new Vector3(5, 0, 5));
            }
            Transform powerUpTransform = SpawnDropTransformByIndex(0, powerUpClass, position);
            
            if (powerUpTransform != null)
            {
                // remove power up from pool only if it successfully spawns
                powerUpPool = PowerUpPool;
                powerUpPool.RemoveAt(powerUpIndex);
                
                // set the new powerup pool
                PowerUpPool = powerUpPool;
            }

            return powerUpTransform;
        }
        else
        {
            // Splits 300 equally likely values into three bands. At level 1, 294 to 299 (6 of 300)
            // give a box commando, 100 to 293 give level loot, and 0 to 99 (a third) give health.
            // Each level lowers the box threshold by one, so level 5 gives 10 box values.
            int rand = UnityEngine.Random.Range(0, 300);

            if (rand >= 295 - CameraScript.CurrentLevel)
            {
                return SpawnDropTransformByIndex(0, DropClass.BoxCommando, position);
            }
            else if (rand >= 100)
            {
                return SpawnLootDrop(position);
            }
            else
            {
                return SpawnRandomHealthDrop(position);
            }
        }
    }
	
    
    /// <summary>
    /// Spawns the pooled tank reticle at the tank's position with no rotation. The result is
    /// checked only to log a failure and is not returned or parented.
    /// </summary>
    public void SpawnTankReticle(Transform transTank)
    {
        Transform transReticle = DTUtility.SpawnFromPool(tankReticle.transform, transTank.position, Quaternion.identity);
        if (transReticle == null)
        {
            Debug.Log("could not tank reticle");
            return;
        }
    }
    
    public void SpawnFloater(Transform srcTransform, int points, Color color, string text = "")
    {
        // The floater is lifted to a fixed height of 20. Sources below y 5 are also moved 20 back
        // on z, so a source at (10, 2, 30) gets a floater at (10, 20, 10).
        Vector3 floaterSpawnPoint = srcTransform.position;
        if (floaterSpawnPoint.y < 5)
        {
            floaterSpawnPoint.z -= 20;
        }
        floaterSpawnPoint.y = 20;

        Transform floaterTransform = DTUtility.SpawnFromPool(ScoreFloater.transform, floaterSpawnPoint, Quaternion.identity);

        if (floaterTransform == null)
        {
            Debug.Log("could not spawn floater");
            return;
        }

        // Parenting after the spawn keeps the pooled floater's world position while grouping it
        // under floaterParent.
        floaterTransform.parent = floaterParent;
        ScoreFloater sf = (ScoreFloater)floaterTransform.GetComponent(typeof(ScoreFloater));
        // Non-empty text takes priority over the points, and Color.clear means keep the floater's
        // default text color.
        if (String.IsNullOrEmpty(text))
        {
            sf.Points = points;
        }
        else
        {
            sf.Text = text;
        }
        if (color != Color.clear)
        {
            sf.TextColor = color;
        }
    }

    /// <summary>
    /// Maps an inventory tag to its drop class and spawns it from the separate power-up pool at the
    /// fixed base position. Unknown tags log an error and return null. The initial BoxCommando
    /// value is never used, because every case either overwrites it or returns.
    /// </summary>
    public Transform SpawnPowerUpFlyInPowerUp(DTUtility.TagType tagType, Vector3 parentPosition)
    {
        DropClass dCls = DropClass.BoxCommando;
        switch (tagType)
        {
            case DTUtility.TagType.corporatestandstill:
                dCls = DropClass.Stopwatch;
                break;
            case DTUtility.TagType.stockmarketcrash:
                dCls = DropClass.StockMarketCrash;
                break;
            case DTUtility.TagType.caltrops:
                dCls = DropClass.Caltrops;
                break;
            case DTUtility.TagType.frequentflyer:
                dCls = DropClass.FrequentFlyer;
                break;
            case DTUtility.TagType.cashcow:
                dCls = DropClass.CashCow;
                break;
            case DTUtility.TagType.militarybudgetcut:
                dCls = DropClass.MilitaryBudgetCut;
                break;
            case DTUtility.TagType.lotteryticket:
                dCls = DropClass.LotteryTicket;
                break;
            case DTUtility.TagType.phishingscam:
                dCls = DropClass.PhishingScam;
                break;
            case DTUtility.TagType.magnetron:
                dCls = DropClass.Magnetron;
                break;
            case DTUtility.TagType.retirementbonus:
                dCls = DropClass.RetirementBonus;
                break;
            case DTUtility.TagType.missilerepellent:
                dCls = DropClass.MissileRepellent;
                break;
            case DTUtility.TagType.donutbox:
                dCls = DropClass.DoughnutBox;
                break;
            case DTUtility.TagType.garagesale:
                dCls = DropClass.GarageSale;
                break;
            case DTUtility.TagType.piggybank:
                dCls = DropClass.PiggyBank;
                break;
            case DTUtility.TagType.joggingsuit:
                dCls = DropClass.JoggingSuit;
                break;
            case DTUtility.TagType.darktonicdrink:
                dCls = DropClass.DarkTonicDrink;
                break;
            case DTUtility.TagType.haterade:
                dCls = DropClass.Haterade;
                break;
            case DTUtility.TagType.pepperspray:
                dCls = DropClass.PepperSpray;
                break;
            case DTUtility.TagType.empgrenade:
                dCls = DropClass.EMP;
                break;
            case DTUtility.TagType.vacuutron:
                dCls = DropClass.Vacuutron;
                break;
            case DTUtility.TagType.plastique:
                dCls = DropClass.Plastique;
                break;
            case DTUtility.TagType.kevlon:
                dCls = DropClass.Kevlon;
                break;
            case DTUtility.TagType.nanobot:
                dCls = DropClass.Nanobot;
                break;
            default:
                Debug.LogError("could not spawn power up: " + tagType);
                return null;
        }

        Transform powerUpTransform = SpawnDropTransformByIndex(0, dCls, Vector3.zero, true);
        if (powerUpTransform == null)
        {
            Debug.LogError("Could not spawn power up! " + dCls);
            return null;
        }
        else
        {
            // Marks the pickup as coming from the power-up spawn pool, as opposed to one dropped
            // in the world.
            powerUpTransform.GetComponent<Drop>().isFromPowerUpSpawnPool = true;
            Transform animatedTransform = powerUpTransform;
            // Draggable power-ups keep their animated model in the first child, so the spin
            // animation is played there instead of on the root.
            if (IsDraggablePowerUp(powerUpTransform.tag))
            {
                animatedTransform = powerUpTransform.GetChild(0);
            }

            ZeroAnimation za = animatedTransform.GetComponent<ZeroAnimation>();
            za.PlayAnimation("DropSpin");
        }

        return powerUpTransform;
    }

    /// <summary>
    /// Sets the one-shot flag that turns the next random non-suit drop into a power-up.
    /// </summary>
    public void PreparePowerUp()
    {
        nextDropIsPowerUp = true;
    }

    /// <summary>
    /// Returns false for every tag until some instance has run Awake.
    /// </summary>
    public static bool IsPowerUp(string tag)
    {
        return allPowerUpTags.Contains(tag);
    }
    public static bool IsDraggablePowerUp(string tag)
    {
        return draggablePowerUpTags.Contains(tag);
    }
    
    /// <summary>
    /// Runs through LevelSettings.SuperPlastiqueLocations as a coroutine on this component, so
    /// disabling or destroying this object stops the sequence.
    /// </summary>
    public void ActivateSuperPlastique()
    {
        StartCoroutine(PlastiqueLoop());
    }
    
    private IEnumerator PlastiqueLoop()
    {
        // Each explosion waits 0.7 seconds first, so four locations explode at 0.7, 1.4, 2.1 and
        // 2.8 seconds. The game-over check follows each wait, and once the game has ended no later
        // explosion spawns.
        foreach(Vector3 position in LevelSettings.SuperPlastiqueLocations())
        {
            yield return new WaitForSeconds(0.7f);
            if (CameraScript.GameIsOver)
            {
                break;
            }
            DTUtility.SpawnParticlesFromPool(PintoExplosionObject.particleEmitter, position, Quaternion.identity);
        }
    }

    /// <summary>
    /// Returns the reticle assigned for power-up levels 1 to 3 as is, without spawning a copy. Any
    /// other level logs an error and returns null.
    /// </summary>
    public Transform GetPowerUpReticle(int puLevel)
    {
        Transform transReticle = null;
        switch (puLevel)
        {
            case 1:
                transReticle = level1PowerUpReticle;
                break;
            case 2:
                transReticle = level2PowerUpReticle;
                break;
            case 3:
                transReticle = level3PowerUpReticle;
                break;
            default:
                Debug.LogError("illegal powerup level: " + puLevel);
                return null;
        }
        return transReticle;
    }

    /// <summary>
    /// Each get builds a new list from PlayerPrefs, so editing the returned list changes nothing
    /// until it is assigned back through the setter.
    /// </summary>
    public static List<string> PowerUpPool
    {
        get
        {
            // The first read ever creates the saved pool from the current upgrade levels.
            if (!PlayerPrefs.HasKey(POWER_UP_POOL_KEY))
            {
                PlayerPrefs.SetString(POWER_UP_POOL_KEY, RebindPowerUpPool());
            }

            string serializedPool = PlayerPrefs.GetString(POWER_UP_POOL_KEY);
            // Splitting with RemoveEmptyEntries drops the empty piece after the trailing
            // separator. For example, "Nanobot;Nanobot;Kevlon;" gives Nanobot, Nanobot, Kevlon.
            string[] poolAsArray = serializedPool.Split(new []{SEPARATOR}, StringSplitOptions.RemoveEmptyEntries);
            return new List<string>(poolAsArray);
        }
        set
        {
            string serializedPool = String.Empty;
            // An empty list is never saved as is. It is replaced by a freshly built full pool,
            // which starts the next round of draws.
            if (value.Count > 0)
            {
                serializedPool = String.Join(SEPARATOR, value.ToArray());
            }
            else
            {
                serializedPool = RebindPowerUpPool();
            }
            
            PlayerPrefs.SetString(POWER_UP_POOL_KEY, serializedPool);
        }
    }

    /// <summary>
    /// Builds the pool string with one copy of each power-up per purchased level, so each draw's
    /// chance is proportional to the level. For example, Nanobot at level 2 and Kevlon at level 1
    /// give "Nanobot;Nanobot;Kevlon;", where Nanobot is twice as likely. If every level is zero,
    /// the result is an empty string.
    /// </summary>
    private static string RebindPowerUpPool()
    {
        List<DropClass> drops = new List<DropClass>();
        AddWeightedDropsToList(drops, PurchaseStorage.NanobotLevel, DropClass.Nanobot);
        AddWeightedDropsToList(drops, PurchaseStorage.KevlonLevel, DropClass.Kevlon);
        AddWeightedDropsToList(drops, PurchaseStorage.PlastiqueLevel, DropClass.Plastique);
        AddWeightedDropsToList(drops, PurchaseStorage.StandstillLevel, DropClass.Stopwatch);
        AddWeightedDropsToList(drops, PurchaseStorage.StockMarketCrashLevel, DropClass.StockMarketCrash);
        AddWeightedDropsToList(drops, PurchaseStorage.CaltropsLevel, DropClass.Caltrops);
        AddWeightedDropsToList(drops, PurchaseStorage.FrequentFlyerLevel, DropClass.FrequentFlyer);
        AddWeightedDropsToList(drops, PurchaseStorage.CashCowLevel, DropClass.CashCow);
        AddWeightedDropsToList(drops, PurchaseStorage.MilitaryBudgetCutLevel, DropClass.MilitaryBudgetCut);
        AddWeightedDropsToList(drops, PurchaseStorage.LotteryTicketLevel, DropClass.LotteryTicket);
        AddWeightedDropsToList(drops, PurchaseStorage.PhishingScamLevel, DropClass.PhishingScam);
        AddWeightedDropsToList(drops, PurchaseStorage.MagnetronLevel, DropClass.Magnetron);
        AddWeightedDropsToList(drops, PurchaseStorage.RetirementBonusLevel, DropClass.RetirementBonus);
        AddWeightedDropsToList(drops, PurchaseStorage.MissileRepellentLevel, DropClass.MissileRepellent);
        AddWeightedDropsToList(drops, PurchaseStorage.DonutBoxLevel, DropClass.DoughnutBox);
        AddWeightedDropsToList(drops, PurchaseStorage.GarageSaleLevel, DropClass.GarageSale);
        AddWeightedDropsToList(drops, PurchaseStorage.PiggyBankLevel, DropClass.PiggyBank);
        AddWeightedDropsToList(drops, PurchaseStorage.JoggingSuitLevel, DropClass.JoggingSuit);
        AddWeightedDropsToList(drops, PurchaseStorage.VacuutronLevel, DropClass.Vacuutron);
        AddWeightedDropsToList(drops, PurchaseStorage.DarkTonicDrinkLevel, DropClass.DarkTonicDrink);
        AddWeightedDropsToList(drops, PurchaseStorage.HateradeLevel, DropClass.Haterade);
        AddWeightedDropsToList(drops, PurchaseStorage.PepperSprayLevel, DropClass.PepperSpray);
        
        StringBuilder sb = new StringBuilder(String.Empty);
        foreach (DropClass drop in drops)
        {
            sb.Append(drop.ToString() + SEPARATOR);
        }
        
        // and we have our new powerup pool!
        return sb.ToString();
    }

    /// <summary>
    /// Adds levelOfDrop copies of dClass. A level of zero or below adds nothing, which leaves that
    /// power-up out of the pool.
    /// </summary>
    private static void AddWeightedDropsToList(List<DropClass> dropList, int levelOfDrop, DropClass dClass)
    {
        for (int i = 0; i < levelOfDrop; i++)
        {
            dropList.Add(dClass);
        }
    }
}
