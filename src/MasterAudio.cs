/*
 * Plays game sounds by picking one of several AudioSource variations registered for each
 * SoundType, with all state static so any code can call the static methods. Awake builds the table
 * of variation counts for the current mode. Start then finds the matching child AudioSources and
 * fills the lookup and shuffle lists. Only after that do PlaySound and PlaySoundVariable go
 * through; earlier calls log an error and do nothing. Kill reports only bump counters, and
 * FixedUpdate turns each batch of kills into one sized death sound per category, while
 * AddDelayedSoundTrigger delays sounds and rate-limits RobotGloat.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This class centralizes the sounds of the game.
/// </summary>
public class MasterAudio : MonoBehaviour {
    /// <summary>
    /// Number of FixedUpdate steps over which kill counts are gathered before one death sound per
    /// category is chosen; with 3, kills are summed across three physics steps.
    /// </summary>
    private const int FRAMES_TO_CHECK_DEATHS = 3;

	/// <summary>
	/// Copied into the static statShowSoundLog during Awake, so toggling it later in the Inspector
	/// has no effect until the next Awake.
	/// </summary>
	public bool ShowSoundLog = false;
	
    /// <summary>
    /// Maps each registered SoundType to the number of numbered variation children that Start must
    /// find; a type absent here cannot be played, and requesting it logs an error.
    /// </summary>
    private static Dictionary<SoundType, int> elementsBySoundType = new Dictionary<SoundType, int>();
    // local storage place for Audiosources.
    private static Dictionary<SoundType, List<AudioSource>> audioSourcesBySoundType = new Dictionary<SoundType, List<AudioSource>>();
    // do randomization fewer times by storing it.
    private static Dictionary<SoundType, List<int>> randomizer = new Dictionary<SoundType, List<int>>();
	
	/// <summary>
	/// Sound types whose successful playback ducks the music; only TankCrush is listed.
	/// </summary>
	private static List<SoundType> duckingSounds = new List<SoundType>() { SoundType.TankCrush };
	
    /// <summary>
    /// Selects which sounds Awake registers: GameLevel gets the full gameplay set, MainMenu gets
    /// two menu-only sounds, and both also get the shared set added afterwards; Milkman registers
    /// none.
    /// </summary>
    public enum MasterAudioMode {
        MainMenu, GameLevel, Milkman
    }
    public MasterAudioMode mode = MasterAudioMode.GameLevel;
    /// <summary>
    /// Seconds that must separate two RobotGloat plays started through AddDelayedSoundTrigger;
    /// copied to the static minTauntDelay in Awake.
    /// </summary>
    public float minimumRobotTauntDelay = 2f;
    private static float minTauntDelay = 0f;
    /// <summary>
    /// Time of the last accepted RobotGloat; Awake sets it to the current time, so a gloat due
    /// within minTauntDelay seconds of load is dropped.
    /// </summary>
    private static float lastTauntTime = 0f;
    
	private static bool statShowSoundLog;
    
    public enum SoundType {
        None,
        Suit1Death,
        CopShooting, CopExitVehicle, Siren, RamboShooting,
        TankShooting, HeliShooting, LargeExplosion, GroundHit, TirePeelout, LevelUp, ShotgunCock,
        Slap, Earthquake = 15, CrateSmash = 17, TaxiScared, PlayerDamage, MoneyGrab,
        MenuButtonClick, HealthBoost, Fling, FailedFling, PintoScared, SmashAvailable, SupersmashAvailable,
        VehicleHitPavement, CopDeath, ArmyDeath, SuitEscaped = 33, SuperBoom, RobotGloat = 37, CarTink,
        GameOver, YouWin, MenuButtonClickRelease, EMP = 43, LootStolen, PepperSpray, ClockTick, StockMarketCrash,
        PowerUp, CashCow, BudgetCut, Drink = 53, CrowdAwww, CrowdYeah, CrowdWoo, MinusScore, CrowdScared, JuicyFruit, MunchMunch,
        ObjectiveComplete, PoliceIncoming, DamageCritical, SmashSuits, UpgradeFound, CopFood, EMPGrab, FeelingLucky, FrequentFlyer, 
        LikeItHot, Magnetron, Protect, Wallets, SpecialAttack, DefenseBoost, ScoreIncrease, Vacuutron, ScoreTally, StatsObjectiveComplete, 
        SilencerTriple, GrenadeLaunch, CivEscaped, SteelDoorClose, Reboot, PowerUpSlideIn, PowerUpSlideOut, RunHuman, 
        Suit2Death, Suit4Death, Suit8Death, TankFireWarning, TutorialSlideIn, TutorialSlideOut, TankCrush, TankCrushDebris,
        SafeSmash, Civ1Death, Civ2Death, Civ4Death, Civ8Death, StatsMidObjectiveComplete, StatsHardObjectiveComplete, StatsNewEasyObjective,
        StatsNewMedObjective, StatsNewHardObjective, ShieldCopBullet, ShieldRocketGrenade, ShieldTankShell, ShieldDeploy, ShieldRetreat, 
        Cylinder1Depletion, Cylinder2Depletion, Cylinder3Depletion, TreeExplosion, Hacker, TitanPowerUp, Steal, 
        Cop1Death, Cop2Death, Cop4Death, Cop8Death, Army1Death, Army2Death, Army4Death, Army8Death, Flyby
    }
	
	private Transform trans;
    /// <summary>
    /// Source of GlobalAudioLevel, which scales every played volume; it is looked up on the main
    /// camera in Awake, and while it is null volumes are not scaled by it.
    /// </summary>
    private static CameraScript myCameraScript = null;
    private static bool soundsLoaded = false;
    private int frames = 0;
    /// <summary>
    /// Kills reported since the last death-sound check, one counter per category; the static kill
    /// methods increment them and FixedUpdate reads and zeroes them.
    /// </summary>
    private static int suitsKilled, civsKilled, copsKilled, armyKilled = 0;
    /// <summary>
    /// Resets the static state, which outlives a scene load, then registers sounds for the current
    /// mode. Dictionary.Add throws on a duplicate key, so each SoundType may appear only once
    /// across the mode block and the shared block below.
    /// </summary>
    void Awake() {
		trans = transform;
		
        soundsLoaded = false;
        frames = 0;
        suitsKilled = 0;
        civsKilled = 0;
        copsKilled = 0;
        armyKilled = 0;
        statShowSoundLog = ShowSoundLog;
        if (Camera.main != null) {
            myCameraScript = Camera.main.GetComponent<CameraScript>();
        }

	    elementsBySoundType = new Dictionary<SoundType, int>();
		// ADD EACH SOUND/VARIATION ENUM SOUND HERE!!!!    

        if (mode == MasterAudioMode.GameLevel) {
            // Each number is how many children named <Name>Audio1 through <Name>AudioN Start
            // expects; RobotGloat, for example, needs sixteen.
            elementsBySoundType.Add(SoundType.Suit1Death, 4);
            elementsBySoundType.Add(SoundType.Siren, 2);
            elementsBySoundType.Add(SoundType.CopShooting, 4);
            elementsBySoundType.Add(SoundType.CopExitVehicle, 2);
            elementsBySoundType.Add(SoundType.RamboShooting, 4);
            elementsBySoundType.Add(SoundType.TankShooting, 3);
            elementsBySoundType.Add(SoundType.HeliShooting, 3);
            elementsBySoundType.Add(SoundType.LargeExplosion, 4);
            elementsBySoundType.Add(SoundType.Earthquake, 1);
            elementsBySoundType.Add(SoundType.GroundHit, 3);
            elementsBySoundType.Add(SoundType.LevelUp, 1);
            elementsBySoundType.Add(SoundType.ShotgunCock, 1);
            elementsBySoundType.Add(SoundType.Slap, 2);
            elementsBySoundType.Add(SoundType.CrateSmash, 2);
            elementsBySoundType.Add(SoundType.TaxiScared, 2);
            elementsBySoundType.Add(SoundType.PlayerDamage, 6);
            elementsBySoundType.Add(SoundType.MoneyGrab, 2);
            elementsBySoundType.Add(SoundType.HealthBoost, 1);
            elementsBySoundType.Add(SoundType.Fling, 1);
            elementsBySoundType.Add(SoundType.FailedFling, 1);
            elementsBySoundType.Add(SoundType.PintoScared, 2);
            elementsBySoundType.Add(SoundType.SmashAvailable, 1);
            elementsBySoundType.Add(SoundType.SupersmashAvailable, 1);
            elementsBySoundType.Add(SoundType.VehicleHitPavement, 2);
            elementsBySoundType.Add(SoundType.CopDeath, 2);
            elementsBySoundType.Add(SoundType.ArmyDeath, 2);
            elementsBySoundType.Add(SoundType.SuitEscaped, 2);
            elementsBySoundType.Add(SoundType.SuperBoom, 2);
            elementsBySoundType.Add(SoundType.RobotGloat, 16);
            elementsBySoundType.Add(SoundType.CarTink, 1);
            elementsBySoundType.Add(SoundType.GameOver, 1);
            elementsBySoundType.Add(SoundType.YouWin, 1);    
            elementsBySoundType.Add(SoundType.EMP, 1); 
            elementsBySoundType.Add(SoundType.LootStolen, 1);   
            elementsBySoundType.Add(SoundType.PepperSpray, 1);  
            elementsBySoundType.Add(SoundType.ClockTick, 1);   
            elementsBySoundType.Add(SoundType.StockMarketCrash, 1);   
            elementsBySoundType.Add(SoundType.PowerUp, 1);   
            elementsBySoundType.Add(SoundType.CashCow, 1);    
            elementsBySoundType.Add(SoundType.BudgetCut, 1);  
            elementsBySoundType.Add(SoundType.Drink, 1);     
            elementsBySoundType.Add(SoundType.CrowdAwww, 1);   
            elementsBySoundType.Add(SoundType.CrowdYeah, 1);  
            elementsBySoundType.Add(SoundType.CrowdWoo, 1);     
            elementsBySoundType.Add(SoundType.MinusScore, 1);  
            elementsBySoundType.Add(SoundType.JuicyFruit, 1);  
            elementsBySoundType.Add(SoundType.MunchMunch, 2);  
            elementsBySoundType.Add(SoundType.ObjectiveComplete, 1);   
            elementsBySoundType.Add(SoundType.PoliceIncoming, 1);  
            elementsBySoundType.Add(SoundType.DamageCritical, 1);  
            elementsBySoundType.Add(SoundType.SmashSuits, 1);    
            elementsBySoundType.Add(SoundType.UpgradeFound, 1);  
            elementsBySoundType.Add(SoundType.CopFood, 1);    
            elementsBySoundType.Add(SoundType.EMPGrab, 1);  
            elementsBySoundType.Add(SoundType.FeelingLucky, 1); 
            elementsBySoundType.Add(SoundType.FrequentFlyer, 1);   
            elementsBySoundType.Add(SoundType.LikeItHot, 1);  
            elementsBySoundType.Add(SoundType.Magnetron, 1);  
            elementsBySoundType.Add(SoundType.Wallets, 1); 
            elementsBySoundType.Add(SoundType.SpecialAttack, 1);  
            elementsBySoundType.Add(SoundType.DefenseBoost, 1);  
            elementsBySoundType.Add(SoundType.ScoreIncrease, 1); 
            elementsBySoundType.Add(SoundType.Vacuutron, 1);  
            elementsBySoundType.Add(SoundType.ScoreTally, 1);  
            elementsBySoundType.Add(SoundType.StatsObjectiveComplete, 1);  
            elementsBySoundType.Add(SoundType.SilencerTriple, 3);
            elementsBySoundType.Add(SoundType.GrenadeLaunch, 2);
            elementsBySoundType.Add(SoundType.CivEscaped, 1);
            elementsBySoundType.Add(SoundType.SteelDoorClose, 1);
            elementsBySoundType.Add(SoundType.Reboot, 1);   
            elementsBySoundType.Add(SoundType.PowerUpSlideIn, 1);   
            elementsBySoundType.Add(SoundType.PowerUpSlideOut, 1); 
            elementsBySoundType.Add(SoundType.Suit2Death, 4); 
            elementsBySoundType.Add(SoundType.Suit4Death, 3); 
            elementsBySoundType.Add(SoundType.Suit8Death, 2);
            elementsBySoundType.Add(SoundType.TankFireWarning, 2);
            elementsBySoundType.Add(SoundType.TutorialSlideIn, 1);      
            elementsBySoundType.Add(SoundType.TutorialSlideOut, 1);   
            elementsBySoundType.Add(SoundType.TankCrush, 3);   
            elementsBySoundType.Add(SoundType.TankCrushDebris, 2); 
            elementsBySoundType.Add(SoundType.SafeSmash, 2); 
            elementsBySoundType.Add(SoundType.Civ1Death, 4); 
            elementsBySoundType.Add(SoundType.Civ2Death, 4); 
            elementsBySoundType.Add(SoundType.Civ4Death, 3); 
            elementsBySoundType.Add(SoundType.Civ8Death, 2);
            elementsBySoundType.Add(SoundType.StatsMidObjectiveComplete, 1);  
            elementsBySoundType.Add(SoundType.StatsHardObjectiveComplete, 1);    
            elementsBySoundType.Add(SoundType.StatsNewEasyObjective, 1);    
            elementsBySoundType.Add(SoundType.StatsNewMedObjective, 1);    
            elementsBySoundType.Add(SoundType.StatsNewHardObjective, 1);           
            elementsBySoundType.Add(SoundType.ShieldCopBullet, 1);
            elementsBySoundType.Add(SoundType.ShieldRocketGrenade, 2);
            elementsBySoundType.Add(SoundType.ShieldTankShell, 1);
            elementsBySoundType.Add(SoundType.ShieldDeploy, 1);
            elementsBySoundType.Add(SoundType.ShieldRetreat, 1);
            elementsBySoundType.Add(SoundType.Cylinder1Depletion, 1);
            elementsBySoundType.Add(SoundType.Cylinder2Depletion, 1);
            elementsBySoundType.Add(SoundType.Cylinder3Depletion, 1);
            elementsBySoundType.Add(SoundType.TreeExplosion, 2);
            elementsBySoundType.Add(SoundType.Steal, 2);
            elementsBySoundType.Add(SoundType.Cop1Death, 4); 
            elementsBySoundType.Add(SoundType.Cop2Death, 4); 
            elementsBySoundType.Add(SoundType.Cop4Death, 3); 
            elementsBySoundType.Add(SoundType.Cop8Death, 2);
            elementsBySoundType.Add(SoundType.Army1Death, 4); 
            elementsBySoundType.Add(SoundType.Army2Death, 4); 
            elementsBySoundType.Add(SoundType.Army4Death, 3); 
            elementsBySoundType.Add(SoundType.Army8Death, 2);
            elementsBySoundType.Add(SoundType.Flyby, 1); 
        } else if (mode == MasterAudioMode.MainMenu) {
            elementsBySoundType.Add(SoundType.Hacker, 1);
            elementsBySoundType.Add(SoundType.TitanPowerUp, 1);
        } 

		// Added for every mode except Milkman, after the mode-specific entries.
		if (mode != MasterAudioMode.Milkman) {
			elementsBySoundType.Add(SoundType.MenuButtonClick, 1); 
            elementsBySoundType.Add(SoundType.MenuButtonClickRelease, 1);
            elementsBySoundType.Add(SoundType.Protect, 1);
            elementsBySoundType.Add(SoundType.RunHuman, 1);
            elementsBySoundType.Add(SoundType.TirePeelout, 2);
		    elementsBySoundType.Add(SoundType.CrowdScared, 1);
		}
		
		// The static source table would otherwise still hold the previous scene's entries, and
		// Start's Add would throw on the first repeated type.
		audioSourcesBySoundType.Clear();
		
		//assign minimum robot taunt delay
		minTauntDelay = minimumRobotTauntDelay;
		lastTauntTime = Time.time;
    }

    //Initialize all of our Sound child objects
    void Start() {
        Transform soundSource;
	    List<AudioSource> soundArray;
        string soundName;
        string soundChildName;
		List<int> intArray = new List<int>();
		
		randomizer = new Dictionary<SoundType, List<int>>();
        foreach (SoundType sType in elementsBySoundType.Keys) {
			intArray = new List<int>();
            soundName = Enum.GetName(typeof(SoundType), sType);
            soundSource = trans.FindChild(soundName + "Audio");
            soundArray = new List<AudioSource>();
            for (int i = 0; i < elementsBySoundType[sType]; i++) {
                soundChildName = soundName + "Audio" + (i + 1);
            	soundArray.Add(soundSource.FindChild(soundChildName).audio);
            }
            audioSourcesBySoundType.Add(sType, soundArray);
            // Only types with several variations get a shuffle list of their indices;
            // single-source types are played directly and never look one up. For three sources the
            // list starts as 0, 1, 2.
            if (soundArray.Count > 1) {
                for (int i = 0; i < soundArray.Count; i++) {
                    intArray.Add(i);
                }
                randomizer.Add(sType, intArray);
            }
        }
        // Set last, so PlaySound stays blocked until every source has been collected.
        soundsLoaded = true;
    }

    /// <summary>
    /// Every FRAMES_TO_CHECK_DEATHS physics steps, plays at most one death sound per category,
    /// choosing the tier from the kills gathered in that window. For example, 5 suits and 1 cop
    /// killed within the window play Suit4Death and Cop1Death.
    /// </summary>
    void FixedUpdate() {
        frames++;
        if (frames < FRAMES_TO_CHECK_DEATHS) {
            return;
        }
        if (suitsKilled >= 8) {
            PlaySound(SoundType.Suit8Death);
        } else if (suitsKilled >= 4) {
            PlaySound(SoundType.Suit4Death);
        } else if (suitsKilled >= 2) {
            PlaySound(SoundType.Suit2Death);
        } else if (suitsKilled >= 1) {
            PlaySound(SoundType.Suit1Death);
        }
        if (civsKilled >= 8) {
            PlaySound(SoundType.Civ8Death);
        } else if (civsKilled >= 4) {
            PlaySound(SoundType.Civ4Death);
        } else if (civsKilled >= 2) {
            PlaySound(SoundType.Civ2Death);
        } else if (civsKilled >= 1) {
            PlaySound(SoundType.Civ1Death);
        }
        if (copsKilled >= 8) {
            PlaySound(SoundType.Cop8Death);
        } else if (copsKilled >= 4) {
            PlaySound(SoundType.Cop4Death);
        } else if (copsKilled >= 2) {
            PlaySound(SoundType.Cop2Death);
        } else if (copsKilled >= 1) {
            PlaySound(SoundType.Cop1Death);
        }
        if (armyKilled >= 8) {
            PlaySound(SoundType.Army8Death);
        } else if (armyKilled >= 4) {
            PlaySound(SoundType.Army4Death);
        } else if (armyKilled >= 2) {
            PlaySound(SoundType.Army2Death);
        } else if (armyKilled >= 1) {
            PlaySound(SoundType.Army1Death);
        }
        // Counts are zeroed even when nothing played, so kills never carry over into the next
        // window.
        frames = 0;
        suitsKilled = 0;
        civsKilled = 0;
        copsKilled = 0;
        armyKilled = 0;
    }

    /// <summary>
    /// Plays a variation of sType with a requested volume of 1; before Start finishes it logs an
    /// error and returns.
    /// </summary>
    public static void PlaySound(SoundType sType) { 
        if (!soundsLoaded) {
            Debug.LogError("MasterAudio not finished initializing sounds. Cannot play: " + sType);
            return;
        }
        PlaySoundAtVolume(sType, 1f);
    }
    
    /// <summary>
    /// Same as PlaySound, but the caller's volume factor is multiplied by the global level and then
    /// by the source's own volume.
    /// </summary>
    public static void PlaySoundVariable(SoundType sType, float volumePercentage) {
        if (!soundsLoaded) {
            Debug.LogError("MasterAudio not finished initializing sounds. Cannot play: " + sType);
            return;
        }
        PlaySoundAtVolume(sType, volumePercentage);
    }

    /// <summary>
    /// Chooses one source for sType and plays it if that source is idle. Types with several
    /// variations draw without replacement from their shuffle list, so each variation plays once
    /// before any repeats; when the list empties it is refilled with every index.
    /// </summary>
    private static void PlaySoundAtVolume(SoundType sType, float volumePercentage) {
        if (!soundsLoaded || sType == SoundType.None) {
            return;
        }

        if (!audioSourcesBySoundType.ContainsKey(sType)) {
            Debug.LogError("MasterAudio could not play sound: " + sType);
            return;
        }

        // For example, a request of 0.5 with a GlobalAudioLevel of 0.8 becomes 0.4, and
        // PlaySoundIfAvailable then multiplies that by the source volume.
        if (myCameraScript != null) {
            volumePercentage *= myCameraScript.GlobalAudioLevel;
        }

        List<AudioSource> soundArray = audioSourcesBySoundType[sType];

        AudioSource chosenSource;
        if (soundArray.Count == 1) {
            LogIfLoggingEnabled("cueing only child of " + sType, sType);
            chosenSource = soundArray[0];
        } else {
            // get random one in storage
            List<int> randomIDs = randomizer[sType];

            // Random.Range with int arguments excludes its upper bound, so the index always falls
            // inside the remaining list.
            int randomIndex = UnityEngine.Random.Range(0, randomIDs.Count);
            chosenSource = soundArray[randomIDs[randomIndex]];
            LogIfLoggingEnabled("cueing child {" + randomIDs[randomIndex] + "} of " + sType, sType);
            // The drawn index is removed even if the source turns out to be busy below, so a
            // dropped play still uses up that variation for this round.
            randomIDs.RemoveAt(randomIndex);

            if (randomIDs.Count == 0) {
                LogIfLoggingEnabled("reloading sound: " + sType, sType);

                // Because the list is refilled right after the last draw, the variation just
                // played can be drawn first again in the next round.
                for (int i = 0; i < soundArray.Count; i++) {
                    randomIDs.Add(i);
                }
            }
        }

        if (PlaySoundIfAvailable(chosenSource, volumePercentage)) {
			// duck if needed
			if (duckingSounds.Contains(sType)) {
				// Ducks the music for two thirds of the clip's length; a 3-second clip ducks it
				// for about 2 seconds.
				CameraScript.DuckMusicForTime(chosenSource.audio.clip.length * 0.67f);
			}
            return;
        }
		
		// A busy source means the request is dropped rather than retried with another variation.
		LogIfLoggingEnabled("chosen child of " + sType + " was busy. Will not play this sound for this instance.", sType);
    }

    /// <summary>
    /// Logs through Debug.LogError with a timestamp, and only when ShowSoundLog was on at Awake;
    /// sType is not used.
    /// </summary>
    private static void LogIfLoggingEnabled(string message, SoundType sType) {
        if (!statShowSoundLog) {
            return;
        }
        Debug.LogError("T: " + Time.time + " - MasterAudio " + message);
    }

    // Checks to see if chosen audiosource is available. If so, plays it.
    private static bool PlaySoundIfAvailable(AudioSource source, float volumePercentage) {
        // Playing only when the source is idle limits each variation to one sound at a time.
        // PlayOneShot plays the source's own clip at its volume times the factor; for example, 0.6
        // times 0.4 gives 0.24.
        if (!source.audio.isPlaying) {
            // reset clip
            source.audio.Stop();
            float volume = source.audio.volume * volumePercentage;
            source.audio.PlayOneShot(source.audio.clip, volume);
            return true;
        }
        return false;
    }
	
	/// <summary>
	/// Stops every variation of sType at once. sType must be registered, since the dictionary
	/// indexer throws KeyNotFoundException for a missing key.
	/// </summary>
	public static void StopAllOfSound(SoundType sType) {
		List<AudioSource> soundArray = audioSourcesBySoundType[sType];
		foreach (AudioSource source in soundArray) {
			source.Stop();
		}
	}
	
	/// <summary>
	/// This is a coroutine, so it runs only when a MonoBehaviour starts it with StartCoroutine. The
	/// RobotGloat limit is checked after the wait: with a 2-second minimum and the last gloat at
	/// 10.0, one due at 11.5 is dropped, and one due at 12.1 plays and becomes the new last time.
	/// </summary>
	public static IEnumerator AddDelayedSoundTrigger(SoundType sType, float timeToDelay) {
		yield return new WaitForSeconds(timeToDelay);
		if (sType == SoundType.RobotGloat) {
			if ((Time.time - lastTauntTime) < minTauntDelay) {
				yield break;
			}
			// The time is recorded before PlaySound, so it counts even if the chosen source was
			// busy and nothing played.
			lastTauntTime = Time.time;
		}
		PlaySound(sType);
	}
	
	/// <summary>
	/// Kill reports only count here, and FixedUpdate later chooses the death sound, so many kills
	/// in one window give one larger sound instead of many overlapping ones.
	/// </summary>
	public static void SuitKilled() {
		suitsKilled++;
	}
	
	/// <summary>
	/// Also reports the kill to AchievementHelper, as CopKilled does with its flag.
	/// </summary>
	public static void CivKilled() {
		civsKilled++;
		AchievementHelper.CivKilled();
	}
	
	public static void CopKilled(bool isPeppered) {
		copsKilled++;
		AchievementHelper.CopKilled(isPeppered);
	}
	
	public static void ArmyKilled() {
		armyKilled++;
	}
    /// <summary>
    /// True once Start has loaded every source; callers can check it to avoid the error that
    /// PlaySound logs before then.
    /// </summary>
    public static bool SoundsReady {
        get { return soundsLoaded; }
    }
}
