/*
 * Runs a level's HUD and game flow from the camera object. Awake resets the shared static game
 * state and copies inspector references into statics, so that static methods can update the health
 * bar, score and meters. Start then runs CoUpdate in an endless loop as a fixed-interval tick.
 * While the game is live, each tick drives shield drain and recharge, power-up spawning, reactor
 * gain and the heartbeat. After game over, each tick advances the wrap-up state machine in
 * HandleWrapUpScreen, whose coroutines move wrapUpMode from score tally through bonuses, high
 * score, objective stars, popups and new objectives to Complete. LevelUp, WaveUp, Win, Reboot and
 * PerformReboot are entry points that change the same static state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class CameraScript : MonoBehaviour, IRevMobListener {
	#region fields and start-up

	// Constants.
	private const int MAX_HEALTH = 500;
	private const int FREE_AMBULANCE_HEALTH_LEVEL = 100;
	/// <summary>
	/// UpdateHealth turns the heartbeat on once Health is at or below this value, which is 150 of
	/// the 500 maximum, or 30%.
	/// </summary>
	private const int HEARTBEAT_HEALTH_MAX = 150;
	private const int SQUISH_REACTOR_MISS_DECREASE = 10;
	private const int RETIREMENT_BONUS_PERCENTAGE = 75;
	private const int MIN_TIME_TO_SPAWN_POWER_UP = 30; // seconds
	/// <summary>
	/// The time scale factor that ONE_FRAME_SLOWED_DOWN is built from: 0.1 × 0.25 gives 0.025
	/// seconds.
	/// </summary>
	private const float BULLET_TIME_SPEED = 0.25f; // time scale
	/// <summary>
	/// The length of one CoUpdate tick while wrapUpMode is PreGameOver. WaitForSeconds counts
	/// scaled time, so the tick stretches or stops when Time.timeScale is lowered.
	/// </summary>
	private const float ONE_FRAME_OF_REACTOR_GAIN = 0.1f; // seconds
	/// <summary>
	/// The tick length CoUpdate uses once the wrap-up has begun: 0.025 seconds instead of 0.1.
	/// </summary>
	private const float ONE_FRAME_SLOWED_DOWN = ONE_FRAME_OF_REACTOR_GAIN * BULLET_TIME_SPEED;
	/// <summary>
	/// Added to ReactorLevel per tick, not per second. From 0 it takes ten 0.1-second ticks (2.5 ×
	/// 10) to reach 25, which is one second of game time.
	/// </summary>
	private const float REACTOR_GAIN_ONE_SECOND = 2.5f;
	private const float DOUBLE_SMASH_TIME_WINDOW = 1f; // seconds
	private const float FREAK_OUT_DISTANCE = 2500f; // squared distance
	private const string NEW_HIGH_SCORE = "NEW HIGH SCORE!";
	/// <summary>
	/// X positions for panels that slide on and off the screen. The wrap-up FacebookScores step
	/// moves the scores panel to FACEBOOK_SCORES_ONSCREEN_X.
	/// </summary>
	private const float POWER_UP_FLY_IN_ONSCREEN_X = 480f;
	private const float FACEBOOK_SCORES_ONSCREEN_X = 480f;
	private const float FACEBOOK_SCORES_OFFSCREEN_X = 1440f;
	private const float PAUSE_SCREEN_OBJECTIVE_ONSCREEN_X = 480f;
	private const float PAUSE_SCREEN_OBJECTIVE_OFFSCREEN_X = 1440f;
	private static readonly Vector3 OBJECTIVE_TEXT_POSITION = new Vector3(0f, 0f, -1f);
	private static readonly Vector3 COMPLETED_OBJECTIVE_TEXT_POSITION = new Vector3(0f, 0f, -1f);
	private static readonly Vector3 NEW_OBJECTIVE_PAUSE_SCREEN_TEXT_POSITION = new Vector3(0f, 0f, -1f);
	private static readonly Vector3 END_SCORE_TEXT_POSITION = new Vector3(0f, 0f, -1f);
	private static readonly Vector3 SCORE_SCROLLER_POSITION = new Vector3(0f, 0f, -1f);

	// Inspector references read by instance code.
	public AudioSource ambienceAudio;
	public AudioClip wrapUpIntroMusic;
	public AudioClip wrapUpLoopMusic;
	public Animation hudCameraIntro;
	public Animation[] eyesOpenAnims;
	public Transform titanEyesPrefab;
	public Heartbeat heartbeatScript;
	public Renderer heartbeatSprite;
	public Texture[] ShieldTextures;
	public Material[] cogMaterials;
	public UIFilledSprite[] cogIndicators;
	public Animation[] cogRechargedAnimation;
	public Transform pauseScreen;
	public ZeroAnimation[] pauseScreenAnims;
	/// <summary>
	/// Indexed [objective][star]. In the wrap-up, index 0 is the easy objective, 1 the medium one
	/// and 2 the hard one.
	/// </summary>
	public UISprite[][] pauseScreenObjectiveStars;
	public Transform waveCompParent;
	public Transform waveCompletedShadow;
	public Transform waveCompletedText;
	public exSpriteFont exWaveCompleted;
	public Transform youWinShadow;
	public Transform youWinText;
	public Transform gameOverScreen;
	public Transform gameOverNoRebootsScreen;
	public exSpriteFont exRebootsLeft;
	public Transform powerupFlyIn;
	public Transform powerUpArrow;
	public Transform tutorialArrow;
	public Transform objectivePopupHolder;
	public Transform fiveStarRatingPopup;
	public Transform facebookScoresPrefab;
	public exSpriteFont end_score_text;
	public GameObject StarParticlePrefab;
	/// <summary>
	/// The first index follows FillObjectiveStars: 0 easy, 1 medium, 2 hard. Each inner array holds
	/// the stars lit for that objective.
	/// </summary>
	public UISprite[][] objectiveStarToFill;
	/// <summary>
	/// The order is reversed against difficulty: FlyoutOldObjectives plays element 2 for the easy
	/// (top) row and element 0 for the hard (bottom) row.
	/// </summary>
	public ZeroAnimation[] wrapUpObjectiveFlyoutAnims;
	/// <summary>
	/// Same order as difficulty: element 0 is the top (easy) fly-in, and element 2 is the bottom
	/// (hard) one.
	/// </summary>
	public ZeroAnimation[] wrapUpNewObjectiveAnims;
	public UISprite[][] newObjectiveSprites;
	public exSpriteFont[] newObjectiveText;
	public UISprite[] wrapUpButtons;
	public Collider[] wrapUpButtonColliders;
	public UISprite[] playNextLevelButtons;
	public Renderer playNextLevelText;
	// Inspector references that Awake turns into static state.
	public UIFilledSprite[] powerUpBgSprites;
	public UIFilledSprite[] powerUpDepletionSprites;
	/// <summary>
	/// Awake pairs each entry with the name at the same index in powerupFlyInAnimNames. A duplicate
	/// animation makes Dictionary.Add throw.
	/// </summary>
	public ZeroAnimation[] powerupFlyInZeroAnims;
	public string[] powerupFlyInAnimNames;					// the clip each of powerupFlyInZeroAnims plays
	/// <summary>
	/// Awake reads the world positions of these three transforms once. Moving the transforms
	/// afterwards does not change the cached fly spots.
	/// </summary>
	public Transform healthFlySpotTrans;
	public Transform lootFlySpotTrans;
	public Transform powerupFlySpotTrans;
	// Inspector references that Awake copies to statics.
	public UIFilledSprite HealthBar;
	public Animation HealthHighlightAnim;
	public ParticleEmitter HealthEmitter;
	public AudioSource HeartbeatAudio;
	public Animation AnimLeftHit;
	public Animation AnimRightHit;
	public Animation CameraShakeAnim;
	public UIFilledSprite SlapMeter;
	public UIFilledSprite SmashMeter;
	public Renderer BaseFist;
	public Renderer WhiteFist;
	public Renderer Hud_fist_glow;
	public Renderer SupersmashGfx;
	public Animation FistShake;
	public Animation SupersmashShake;
	public exSpriteFont ScoreText;
	public Transform[] DropCurrent;
	public ParticleEmitter LootEmitter;
	public Animation BotArmAnims;
	public Renderer[] BotArmLights;
	public ParticleEmitter BotArmShield;
	public Renderer ArmShield;
	public ShieldArm ShieldArm;
	public TriggeredPrefabSpawner AmbulanceSpawner;
	public TriggeredPrefabSpawner[] SwatSpawner;
	public Transform GrenadeTarget;
	public Transform[] MissileTargets;
	public exSpriteFont Powerup_Name;
	public exSpriteFont Powerup_Description;
	public Transform[] PauseScreenObjectives;
	public exSpriteFont[] PauseScreenObjectiveTexts;
	public Animation NewObjectAnim;
	public exSpriteFont ObjectiveCompleteText;
	public UISprite[] ObjectiveComplete2ndStar;
	public UISprite[] ObjectiveComplete3rdStar;
	public Behaviour WrapUpHolder;
	public Transform WrapUpTop;
	public Transform WrapUpBottom;
	public ZeroAnimation[] WrapUpSlamAnims;
	public exSpriteFont[] ObjectiveText;
	public LocalHighScore HighScoreScroller;
	public Renderer Button_facebook;
	public Transform FacebookScorePrefab;
	// Tuning and test switches.
	public int rebootsRemaining = 1;
	/// <summary>
	/// When set, the ScoreBonuses wrap-up step adds 3% to the tallied score.
	/// </summary>
	public bool hasGoldenPiggyBank;
	public bool triggerSuddenDeath;
	private float lastSuddenDeathHit;
	public bool triggerYouWin;

	// Static copies of the inspector references.
	private static UIFilledSprite healthBar;
	private static Animation healthHighlightAnim;
	private static ParticleEmitter healthEmitter;
	private static AudioSource heartbeatAudio;
	private static Animation animLeftHit;
	private static Animation animRightHit;
	private static Animation cameraShakeAnim;
	private static UIFilledSprite slapMeter;
	private static UIFilledSprite smashMeter;
	private static Renderer baseFist;
	private static Renderer whiteFist;
	private static Renderer hud_fist_glow;
	private static Renderer supersmashGfx;
	private static Animation fistShake;
	private static Animation supersmashShake;
	private static exSpriteFont scoreText;
	private static Transform[] dropCurrent;
	private static ParticleEmitter lootEmitter;
	private static Animation botArmAnims;
	private static Renderer[] botArmLights;
	private static ParticleEmitter botArmShield;
	private static Renderer armShield;
	private static ShieldArm shieldArm;
	private static TriggeredPrefabSpawner ambulanceSpawner;
	private static TriggeredPrefabSpawner[] swatSpawner;
	private static Transform grenadeTarget;
	private static Transform[] missileTargets;
	private static exSpriteFont powerup_Name;
	private static exSpriteFont powerup_Description;
	private static Transform[] pauseScreenObjectives;
	private static exSpriteFont[] pauseScreenObjectiveTexts;
	private static Animation newObjectAnim;
	private static exSpriteFont objectiveCompleteText;
	private static UISprite[] objectiveComplete2ndStar;
	private static UISprite[] objectiveComplete3rdStar;
	private static Behaviour wrapUpHolder;
	private static Transform wrapUpTop;
	private static Transform wrapUpBottom;
	private static ZeroAnimation[] wrapUpSlamAnims;
	private static exSpriteFont[] objectiveText;
	private static LocalHighScore highScoreScroller;
	private static Renderer button_facebook;
	private static Transform facebookScorePrefab;
	private static GameObject statPauseScreen;
	private static Transform statPowerupFlyIn;
	private static Transform statPowerUpArrow;
	private static Transform statTutorialArrow;
	private static Transform statObjectivePopupHolder;
	private static Transform statFiveStarRatingPopup;
	private static Transform statFacebookScoresPrefab;
	private static Transform scoreScroller;
	private static Transform endScoreTextTrans;
	private static Vector3 fistOriginalScale;
	private static Vector3 cameraPosition;
	private static Vector3 healthFlySpot;
	private static Vector3 lootFlySpot;
	private static Vector3 powerupFlySpot;
	/// <summary>
	/// One display per power-up slot. The *DepletionIndex fields below hold indices into this
	/// array.
	/// </summary>
	private static PowerUpDisplay[] powerUpDisplays;
	private static Dictionary<ZeroAnimation, string> powerupFlyInAnims;
	private static DropsByClass dropsByClass;
	private static PeopleByClass peopleByClass;
	private static VehiclesByClass vehiclesByClass;
	private static MiscPrefabs miscPrefabs;
	private static RevMob revmob;
	private static RevMobBanner banner;

	// Level state.
	private static int Health;
	private static int Score;
	/// <summary>
	/// Ranges from 0 to 50. From 0 to 25 it fills the fist (slap) meter, from 25 to 50 the
	/// supersmash meter, and at 50 supersmash is enabled.
	/// </summary>
	private static float ReactorLevel;
	/// <summary>
	/// Each full 1000 points lights one cog indicator. Blocking drains 50 per tick, and after 4
	/// seconds unblocked it recharges 25 per tick, up to PurchaseStorage.MaxCogHealth.
	/// </summary>
	private static int ArmHealth;
	/// <summary>
	/// Starts at 1 and rises by one per LevelUp. UpdateDropLevel maps values 1 to 8 to a loot icon
	/// and ignores other values.
	/// </summary>
	private static int DropLevel;
	private static bool playerIsDead;
	private static bool youHaveWon;
	private static bool isRebooting;
	private static bool restartClicked;
	private static bool isSuperCharged;
	private static bool hasTriggeredAmbulance;
	private static bool isHeartbeatActive;
	private static bool isWaitingToBlock;
	private static bool isWaitingToUnblock;
	private static bool objectiveVisible;
	private static bool tutorialDismissed;
	private static bool waveUpDismissed;
	private static int rebootsUsed;
	private static int hitsBlocked;
	private static int tanksSmashed;
	private static int suitsEscaped;
	private static int swatSpawnerIndex;
	private static int smashesAtHalfInARow;
	private static int healthLostInOneSecond;
	private static int currentScoreTally;
	private static int currentShieldFrame;
	private static float deltaTime;
	private static float rebootTime;
	private static float restartClickTime;
	private static float gameOverStarted;
	private static float timePauseStarted;
	private static float tutorialPauseTime;
	private static float timeOfLastHit;
	private static float timeOfLastSmash;
	private static float timeOfLastTriggeredAmbulance;
	private static float timeOfLastSwatTruckSpawn;
	private static float timeUnblocked;
	private static float timeScoreTallyStarted;
	private static float duckTime;
	private static float totalDuckTime;
	private static float timeToStartUnducking;
	private static float timeToFinishUnducking;
	/// <summary>
	/// Holds the level time at which the next power-up is prepared, or null while no spawn is
	/// pending.
	/// </summary>
	private static float? timeToSpawnNextPowerUp;
	private static ArmBlockMode blockMode;
	private static AudioDuckingMode duckingMode;
	private static GameOverMode gameOverMode;
	private static PauseMode pauseMode;
	private static PowerUpFlyInMode puFlyInMode;
	private static WaveCompletedMode waveCompMode;
	private static WrapUpMode wrapUpMode;
	private static Tutorials.TutorialType lastTutorialIndex;
	private static Dictionary<int, Transform> currentVehicles;
	private static Dictionary<int, List<int>> lootBeingChased;
	private static Dictionary<int, ObjectWithChasers> donutBeingChased;
	private static List<int> orderedDonutIds;
	private static List<int> suitsOnscreen;
	private static List<GroundVehicle> sirenVehicles;
	// Power-ups: flags, start times and slots in powerUpDisplays (-1: none).
	private static bool hateradeActive;
	private static bool corporateStandstillActive;
	private static bool isFrequentFlyer;
	private static bool cashCowActive;
	private static bool isMilitaryBudgetCut;
	private static bool lotteryTicketActive;
	private static bool retirementBonusActive;
	private static bool magnetronActive;
	private static bool isBerzerker;
	private static bool missileRepellentActive;
	private static bool joggingSuitActive;
	private static bool hasPiggyBank;
	private static bool hasCaltrops;
	private static bool stockMarketCrashActive;
	private static bool hasGarageSale;
	private static bool hasEMP;
	private static bool hasPepper;
	private static bool hasMiniVacuum;
	private static bool hasKevlon;
	private static bool hasNanobot;
	private static bool hasVacuutron;
	private static float hateradeStartTime;
	private static float corporateStandstillStartTime;
	private static float frequentFlyerStartTime;
	private static float cashCowStartTime;
	private static float militaryBudgetCutStartTime;
	private static float lotteryTicketStartTime;
	private static float retirementBonusStartTime;
	private static float magnetronStartTime;
	private static float berzerkerStarted;
	private static float missileRepellentStartTime;
	private static float joggingSuitStartTime;
	private static float piggyBankStartTime;
	private static float caltropsStartTime;
	private static float stockMarketCrashStartTime;
	private static float garageSaleStartTime;
	private static float EMPStartTime;
	private static float PepperStartTime;
	private static float miniVacuumStartTime;
	private static float kevlonStartTime;
	private static float nanobotStartTime;
	/// <summary>
	/// -1 means the power-up holds no slot in powerUpDisplays. Awake sets every one of these to -1.
	/// </summary>
	private static int hateradeDepletionIndex;
	private static int standstillDepletionIndex;
	private static int freqFlyerDepletionIndex;
	private static int cashCowDepletionIndex;
	private static int budgetCutDepletionIndex;
	private static int lottoDepletionIndex;
	private static int retirementDepletionIndex;
	private static int magnetronDepletionIndex;
	private static int berzerkerDepletionIndex;
	private static int radarDepletionIndex;
	private static int joggingDepletionIndex;
	private static int piggyDepletionIndex;
	private static int caltropsDepletionIndex;
	private static int garageSaleDepletionIndex;
	private static int EMPDepletionIndex;
	private static int PepperDepletionIndex;
	private static int stockMarketCrashDepletionIndex;
	private static int vacuumDepletionIndex;
	private static int kevlonDepletionIndex;
	private static int nanobotDepletionIndex;
	private static Drop grabbedPowerUp;
	private static DTUtility.TagType powerupActivatedTag;
	private static DTUtility.TagType powerupFlyInTag;
	private static Transform powerupFlownInTrans;
	private static Vector3 magnetronPosition;
	private static Vector3 pepperLocation;

	// Instance state.
	private bool startupCompleted;
	private float currentFrameTime;
	private float lastFrameTime;
	/// <summary>
	/// Counts CoUpdate ticks since the last reactor gain above 25. Gains at that level happen only
	/// when it exceeds 1, which paces them to every other tick.
	/// </summary>
	private int cycles;
	/// <summary>
	/// Counts ticks so that haterade heals 1 health on every second tick.
	/// </summary>
	private int hateradeCycles;
	private int WaveNumber;
	/// <summary>
	/// The current sprite-sheet tile for each cog material, from 0 to 15. UpdateCogFrame advances
	/// it.
	/// </summary>
	private int[] cogTileCount;
	private float originalMusicVolume;
	private float audioLevel;
	private bool eyesOpenPanelHid;
	private float timeWaveCompStarted;
	private float powerUpFlyinFreezeTime;
	private Vector3 powerupFlyInInitialPosition;
	private AudioClip nextMusic;
	private bool isNewHighScore;
	private bool scoreTallyWaited;
	private bool zeroScoreWaitStarted;
	private bool goldenPiggyTimerStarted;
	private bool scoreObjectiveTimerStarted;
	private float timeOfLastHighScoreToggle;

	void Awake() {
		GameInit.InitGameIfNeverDone();

		// Every static level-state field is reset here because the previous level's values would
		// otherwise carry over.
		Health = MAX_HEALTH;
		Score = 0;
		ReactorLevel = 0;
		ArmHealth = PurchaseStorage.MaxCogHealth;
		DropLevel = 1;
		playerIsDead = false;
		youHaveWon = false;
		isRebooting = false;
		restartClicked = false;
		isSuperCharged = false;
		hasTriggeredAmbulance = false;
		isHeartbeatActive = false;
		isWaitingToBlock = false;
		isWaitingToUnblock = false;
		objectiveVisible = false;
		tutorialDismissed = false;
		waveUpDismissed = false;
		rebootsUsed = 0;
		hitsBlocked = 0;
		tanksSmashed = 0;
		suitsEscaped = 0;
		swatSpawnerIndex = 0;
		smashesAtHalfInARow = 0;
		healthLostInOneSecond = 0;
		currentScoreTally = 0;
		currentShieldFrame = 0;
		timeOfLastHit = 0;
		timeOfLastSmash = 0;
		timeOfLastSwatTruckSpawn = 0;
		tutorialPauseTime = -1;
		blockMode = ArmBlockMode.Idle;
		duckingMode = AudioDuckingMode.NotDucking;
		gameOverMode = GameOverMode.None;
		pauseMode = PauseMode.Unpaused;
		puFlyInMode = PowerUpFlyInMode.Offscreen;
		waveCompMode = WaveCompletedMode.Inactive;
		wrapUpMode = WrapUpMode.PreGameOver;
		lastTutorialIndex = Tutorials.TutorialType.None;
		hateradeActive = false;
		corporateStandstillActive = false;
		isFrequentFlyer = false;
		cashCowActive = false;
		isMilitaryBudgetCut = false;
		lotteryTicketActive = false;
		retirementBonusActive = false;
		magnetronActive = false;
		isBerzerker = false;
		missileRepellentActive = false;
		joggingSuitActive = false;
		hasPiggyBank = false;
		hasCaltrops = false;
		stockMarketCrashActive = false;
		hasGarageSale = false;
		hasEMP = false;
		hasPepper = false;
		hasMiniVacuum = false;
		hasKevlon = false;
		hasNanobot = false;
		hasVacuutron = false;
		// All slot indices start at -1, so no power-up claims a display slot.
		hateradeDepletionIndex = -1;
		standstillDepletionIndex = -1;
		freqFlyerDepletionIndex = -1;
		cashCowDepletionIndex = -1;
		budgetCutDepletionIndex = -1;
		lottoDepletionIndex = -1;
		retirementDepletionIndex = -1;
		magnetronDepletionIndex = -1;
		berzerkerDepletionIndex = -1;
		radarDepletionIndex = -1;
		joggingDepletionIndex = -1;
		piggyDepletionIndex = -1;
		caltropsDepletionIndex = -1;
		garageSaleDepletionIndex = -1;
		EMPDepletionIndex = -1;
		PepperDepletionIndex = -1;
		stockMarketCrashDepletionIndex = -1;
		vacuumDepletionIndex = -1;
		kevlonDepletionIndex = -1;
		nanobotDepletionIndex = -1;
		currentVehicles = new Dictionary<int, Transform>();
		lootBeingChased = new Dictionary<int, List<int>>();
		donutBeingChased = new Dictionary<int, ObjectWithChasers>();
		orderedDonutIds = new List<int>();
		suitsOnscreen = new List<int>();
		sirenVehicles = new List<GroundVehicle>();

		// These assignments publish the inspector references to the static methods. Nothing static
		// may run before this point.
		healthBar = HealthBar;
		healthHighlightAnim = HealthHighlightAnim;
		healthEmitter = HealthEmitter;
		heartbeatAudio = HeartbeatAudio;
		animLeftHit = AnimLeftHit;
		animRightHit = AnimRightHit;
		cameraShakeAnim = CameraShakeAnim;
		slapMeter = SlapMeter;
		smashMeter = SmashMeter;
		baseFist = BaseFist;
		whiteFist = WhiteFist;
		hud_fist_glow = Hud_fist_glow;
		supersmashGfx = SupersmashGfx;
		fistShake = FistShake;
		supersmashShake = SupersmashShake;
		scoreText = ScoreText;
		dropCurrent = DropCurrent;
		lootEmitter = LootEmitter;
		botArmAnims = BotArmAnims;
		botArmLights = BotArmLights;
		botArmShield = BotArmShield;
		armShield = ArmShield;
		shieldArm = ShieldArm;
		ambulanceSpawner = AmbulanceSpawner;
		swatSpawner = SwatSpawner;
		grenadeTarget = GrenadeTarget;
		missileTargets = MissileTargets;
		powerup_Name = Powerup_Name;
		powerup_Description = Powerup_Description;
		pauseScreenObjectives = PauseScreenObjectives;
		pauseScreenObjectiveTexts = PauseScreenObjectiveTexts;
		newObjectAnim = NewObjectAnim;
		objectiveCompleteText = ObjectiveCompleteText;
		objectiveComplete2ndStar = ObjectiveComplete2ndStar;
		objectiveComplete3rdStar = ObjectiveComplete3rdStar;
		wrapUpHolder = WrapUpHolder;
		wrapUpTop = WrapUpTop;
		wrapUpBottom = WrapUpBottom;
		wrapUpSlamAnims = WrapUpSlamAnims;
		objectiveText = ObjectiveText;
		highScoreScroller = HighScoreScroller;
		button_facebook = Button_facebook;
		facebookScorePrefab = FacebookScorePrefab;
		statPauseScreen = pauseScreen.gameObject;
		statPowerupFlyIn = powerupFlyIn;
		statPowerUpArrow = powerUpArrow;
		statTutorialArrow = tutorialArrow;
		statObjectivePopupHolder = objectivePopupHolder;
		statFiveStarRatingPopup = fiveStarRatingPopup;
		statFacebookScoresPrefab = facebookScoresPrefab;
		// Positions and scales are captured once. UpdateSmashMeter scales the fist relative to
		// fistOriginalScale, so it must be read before any scaling.
		scoreScroller = HighScoreScroller.transform;
		endScoreTextTrans = end_score_text.transform;
		fistOriginalScale = BaseFist.transform.localScale;
		cameraPosition = transform.position;
		healthFlySpot = healthFlySpotTrans.position;
		lootFlySpot = lootFlySpotTrans.position;
		powerupFlySpot = powerupFlySpotTrans.position;
		powerupFlyInInitialPosition = powerupFlyIn.position;
		// One tile counter per cog material, all starting at tile 0.
		cogTileCount = new int[cogMaterials.Length];
		// The baseline music volume. Ducking scales from it, and HidePauseScreen restores it.
		originalMusicVolume = audio.volume;
		audioLevel = originalMusicVolume;
		lastFrameTime = Time.realtimeSinceStartup;

		// Each display starts with the ignore tag, meaning it is not bound to a power-up.
		powerUpDisplays = new PowerUpDisplay[powerUpBgSprites.Length];
		for (int i = 0; i < powerUpDisplays.Length; i++) {
			powerUpDisplays[i] = new PowerUpDisplay(powerUpBgSprites[i], powerUpDepletionSprites[i], DTUtility.TagType.ignore);
		}
		powerupFlyInAnims = new Dictionary<ZeroAnimation, string>();
		// The two arrays must line up by index. powerupFlyInAnimNames needs at least as many
		// entries as powerupFlyInZeroAnims.
		for (int i = 0; i < powerupFlyInZeroAnims.Length; i++) {
			powerupFlyInAnims.Add(powerupFlyInZeroAnims[i], powerupFlyInAnimNames[i]);
		}

		dropsByClass = GetComponent<DropsByClass>();
		peopleByClass = GetComponent<PeopleByClass>();
		vehiclesByClass = GetComponent<VehiclesByClass>();
		miscPrefabs = GetComponent<MiscPrefabs>();
		revmob = new RevMob(this);
		// Schedules the first power-up between 30 and 49 seconds after the level loads.
		CalculateNextPowerUpTime();
	}

	/// <summary>
	/// Runs once after Awake. It refreshes the score, health and drop-icon HUD from the freshly
	/// reset state, then loops CoUpdate for the life of the object.
	/// </summary>
	IEnumerator Start() {
		startupCompleted = true;
		UpdateScore();
		UpdateHealth();
		UpdateDropLevel();
		while (true) {
			// Each iteration waits for the whole CoUpdate, including its trailing WaitForSeconds,
			// so ticks never overlap.
			yield return StartCoroutine(CoUpdate());
		}
	}

	#endregion

	/// <summary>
	/// One game tick. It is spaced 0.1 seconds apart while playing, or 0.025 seconds after game
	/// over, and both are measured in scaled time.
	/// </summary>
	IEnumerator CoUpdate() {
		// While a level loads, and after game over, the gameplay logic is skipped and only the
		// wrap-up screen advances.
		if (!Application.isLoadingLevel && !GameIsOver) {
			
			AudioDucking();
			
			ShowTutorials();
			
			// The objective popup stays visible until its animation ends, and is then hidden on
			// the next tick.
			if (objectiveVisible && !newObjectAnim.isPlaying)
			{
				objectiveVisible = false;
				NGUITools.SetActive(objectivePopupHolder.gameObject, false);
			}
			
			// Waits until both eye-opening animations have finished. The eyesOpenPanelHid flag
			// makes the hide run only once per level.
			if (!eyesOpenPanelHid && (!eyesOpenAnims[0].isPlaying && !eyesOpenAnims[1].isPlaying))
			{
				NGUITools.SetActive(titanEyesPrefab.gameObject, false);
				eyesOpenPanelHid = true;
			}
			
			//block drainage/filling
			if (blockMode == ArmBlockMode.Blocking)
			{
				// Drains 50 per tick, which is 500 per second at 0.1-second ticks. From 3000 the
				// shield is empty after 6 seconds, and it clamps at 0.
				ArmHealth -= 50;
				ArmHealth = Math.Max(ArmHealth, 0);
				// Cycles the shield texture through frames 0, 1 and 2 while blocking, so
				// ShieldTextures needs at least three entries.
				armShield.material.mainTexture = ShieldTextures[currentShieldFrame];
				currentShieldFrame++;
				if (currentShieldFrame > 2)
					currentShieldFrame = 0;
			}
			else if (Time.time - timeUnblocked > 4.0f)
			{
				ArmHealth += 25;
				ArmHealth = Math.Min(PurchaseStorage.MaxCogHealth, ArmHealth);
			}
			
			UpdateArmHealth();
			
			//power-ups
			if (timeToSpawnNextPowerUp != null && Time.timeSinceLevelLoad >= timeToSpawnNextPowerUp)
			{
				dropsByClass.PreparePowerUp();
				timeToSpawnNextPowerUp = null;
			}
			// A true result forces the reactor back to 25 further down, even when the level is
			// already at or above the cap.
			bool backToNormalReactor = DisplayPowerUpDepletion();
			
			//REACTOR/POWER-UP STORAGE
			if (hasTriggeredAmbulance && Time.time - timeOfLastTriggeredAmbulance > 15.0f) {
				hasTriggeredAmbulance = false;
			}
			// The reactor normally caps at 25, the fist. Berzerker, haterade or supercharge raise
			// the cap to 50, supersmash.
			int currentMax = (isBerzerker || hateradeActive || isSuperCharged) ? 50 : 25;
			
			// Heals 1 health every second tick, about 5 per second, but only with a purchased
			// haterade level above 0.
			if (hateradeActive && PurchaseStorage.HateradeLevel > 0)
			{
				hateradeCycles++;
				if (hateradeCycles >= 2)
				{
					AddHealth(1, DTUtility.TagType.ignore);
					hateradeCycles = 0;
				}
			}
			
			// Heals 1 health on every tick, about 10 per second.
			if (hasNanobot)
			{
				AddHealth(1, DTUtility.TagType.ignore);
			}
			
			// Berzerker leaves ReactorLevel untouched, so the meter keeps whatever value it had.
			if (isBerzerker)
			{
				//maintain 50
			}
			else if (ReactorLevel < currentMax || backToNormalReactor)
			{
				float oldReactorLevel = ReactorLevel;
				// Below 25 the reactor gains every tick: 2.5, or 2.7 with haterade.
				if (ReactorLevel < 25.0f)
				{
					if (hateradeActive) {
						ReactorLevel += 2.7f;
					}
					else {
						ReactorLevel += REACTOR_GAIN_ONE_SECOND;
					}	
				}
				else if (cycles > 1)
				{
					if (hateradeActive)
					{
						ReactorLevel += 2.7f;
					}
					else
					{
						ReactorLevel += REACTOR_GAIN_ONE_SECOND;
					}
					cycles = 0;
				}
				
				// Clamps to the current cap. For example, 23.5 + 2.5 = 26 becomes 25 when the cap
				// is 25.
				ReactorLevel = Math.Min(currentMax, ReactorLevel);
				
				// The reset overrides the gain and also passes 25 as the old level, so
				// UpdateSmashMeter sees no upward crossing.
				if (backToNormalReactor)
				{
					oldReactorLevel = 25;
					ReactorLevel =  25;
					DeathCylinder.DisableSupersmash();
				}
				
				// The meter is only refreshed in this branch. At the cap, with no reset, the HUD
				// is left as it was.
				UpdateSmashMeter(oldReactorLevel);
			}
			
			//HEARTBEAT
			if (isHeartbeatActive && !IsPaused()) {
				if (!heartbeatSprite.enabled) {
					heartbeatSprite.enabled = true;
				}
				
				if (!heartbeatScript.IsAnimating) {
					MasterAudio.PlaySound(MasterAudio.SoundType.DamageCritical);
					heartbeatScript.StartAnimating();					
				}
				
				if (!heartbeatAudio.isPlaying) {
					heartbeatAudio.Play();
				}
			}
			else {
				DisableHeartbeat();
			}
			
		} else {
			HandleWrapUpScreen();			
		}
		
		// Uses a shorter wait once the wrap-up has started, so the tally and its text toggles
		// update more often.
		if (wrapUpMode == WrapUpMode.PreGameOver) {
			yield return new WaitForSeconds(ONE_FRAME_OF_REACTOR_GAIN);
		} else {
			yield return new WaitForSeconds(ONE_FRAME_SLOWED_DOWN);
		}
		// Incremented after the wait, so the reactor pacing above counts whole ticks.
		cycles++;
	}
		
	/// <summary>
	/// Checked every tick. Each tutorial is requested again on every tick once its time in seconds
	/// since level load has passed and its Watched flag is still false. Levels other than these two
	/// have no timed tutorials.
	/// </summary>
	private void ShowTutorials()
	{
		switch (LevelSettings.statGameLevel) {
			case LevelSettings.GameLevel.OWS:
				if (Time.timeSinceLevelLoad >= 5 && !Tutorials.WatchedEscapeTutorial)
				{
					ShowTutorial(Tutorials.TutorialType.Escape);
				}
				if (Time.timeSinceLevelLoad >= 17 && !Tutorials.WatchedFistTutorial)
				{
					ShowTutorial(Tutorials.TutorialType.Fist);
				}
				break;
			case LevelSettings.GameLevel.Zucati:
				if (Time.timeSinceLevelLoad >= 3 && !Tutorials.WatchedBeatAdsTutorial)
				{
					// The score text is hidden when the beat-the-ads tutorial is shown.
					scoreText.enabled = false;
					ShowTutorial(Tutorials.TutorialType.BeatTheAds);
				}
				if (Time.timeSinceLevelLoad >= 12 && !Tutorials.WatchedZucFistTutorial)
				{
					ShowTutorial(Tutorials.TutorialType.ZuccottiFist);
				}
				if (Time.timeSinceLevelLoad >= 7 && !Tutorials.WatchedSuitsTutorial)
				{
					ShowTutorial(Tutorials.TutorialType.Suits);
				}
				if (Time.timeSinceLevelLoad >= 35 && !Tutorials.WatchedCratesTutorial)
				{
					ShowTutorial(Tutorials.TutorialType.Crates);
				}
				if (Time.timeSinceLevelLoad >= 20 && !Tutorials.WatchedCivilianTutorial)
				{
					ShowTutorial(Tutorials.TutorialType.Civilians);
				}
				if (Time.timeSinceLevelLoad >= 77 && !Tutorials.WatchedShieldTutorial)
				{
					ShowTutorial(Tutorials.TutorialType.Shield);
				}
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// A three-state music duck. SetToDuck halves the volume at once. Ducked holds it, and after
	/// timeToStartUnducking the volume ramps by (now − duckTime) / totalDuckTime. At
	/// timeToFinishUnducking it snaps back to full and returns to NotDucking.
	/// </summary>
	private void AudioDucking()
	{
		switch (duckingMode) {
			case AudioDuckingMode.NotDucking:
				break;
			case AudioDuckingMode.SetToDuck:
				audio.volume = 0.5f * originalMusicVolume;
				duckingMode = AudioDuckingMode.Ducked;
				break;
			case AudioDuckingMode.Ducked:
				if (Time.time >= timeToFinishUnducking) {
					audio.volume = 1f * originalMusicVolume;
					duckingMode = AudioDuckingMode.NotDucking;				
				}
				else if (Time.time >= timeToStartUnducking) {
					audio.volume = ((Time.time - duckTime) / totalDuckTime) * originalMusicVolume;
				}
				break;
			default:
				break;
		}
	}
	
	//BEGIN WRAP UP LOGIC!
	public void HandleWrapUpScreen()
	{
		
		// While a new high score stands, the end text alternates once per real second between the
		// high-score banner and the score. It uses real time because the tick runs at a slowed
		// time scale.
		if (isNewHighScore && Time.realtimeSinceStartup - timeOfLastHighScoreToggle > 1)
		{
			if (end_score_text.text == NEW_HIGH_SCORE)
			{
				UpdateTallyScore();
			}
			else
			{
				end_score_text.text = NEW_HIGH_SCORE;
			}
				
			timeOfLastHighScoreToggle = Time.realtimeSinceStartup;
		}
		
		// Each case either waits or moves wrapUpMode forward. The coroutines started here set the
		// next mode themselves when they finish.
		switch (wrapUpMode) {
			case WrapUpMode.PreGameOver:
			// These modes return early, which also skips the wrap-up music below.
			case WrapUpMode.ClosingGate:
				return;
			case WrapUpMode.PreScoreTally:
				//Wait for ad button press
				if (Application.isEditor) {
					TallyScore();				
				} else if (!scoreTallyWaited) {
					scoreTallyWaited = true;
					StartCoroutine(WaitForAdPress());				
				}
				break;
			case WrapUpMode.TallyingScore:
				// The tally counts up to Score over 5 real seconds. For Score 20000, after 2.5
				// seconds it shows 20000 × 2.5 / 5 = 10000, and at 5 seconds it clamps to 20000
				// and moves on to ScoreBonuses.
				currentScoreTally = (int)(Score * (Time.realtimeSinceStartup - timeScoreTallyStarted) / 5f);
				if (Score > 0)
				{
					if (currentScoreTally >= Score) {
						currentScoreTally = Score;
						wrapUpMode = WrapUpMode.ScoreBonuses;
					}
				}
				else if (Score < 0)
				{
					if (currentScoreTally <= Score)
					{
						currentScoreTally = Score;
						wrapUpMode = WrapUpMode.ScoreBonuses;
					}
				}
				else
				{
					// With a score of 0 the tally never moves. The coroutine advances the mode
					// after 0.5 seconds, and the flag keeps it from starting on every tick.
					if (!zeroScoreWaitStarted) {
						zeroScoreWaitStarted = true;
						StartCoroutine(WaitForZeroScore());
					}
				}
				UpdateTallyScore();
				break;
			case WrapUpMode.ScoreBonuses:
				// Without the golden piggy bank the bonus step is skipped on the same tick. With
				// it, ShowGoldenPiggy advances the mode after applying the bonus.
				if (!hasGoldenPiggyBank)
				{
					wrapUpMode = WrapUpMode.CheckForHighScore;
				}
				else
				{
					if (!goldenPiggyTimerStarted)
					{
						goldenPiggyTimerStarted = true;
						StartCoroutine(ShowGoldenPiggy());
					}
				}
				break;
			case WrapUpMode.CheckForHighScore:
				// Posts the running Score, which ShowGoldenPiggy has already set to the
				// bonus-adjusted tally.
				FacebookHelper.FacebookPostScore(Score);
				// The check uses the tallied value, so the golden-piggy bonus counts toward the
				// high score.
				if (DTUtility.IsNewHighScore(currentScoreTally)) {
					DTUtility.HighScore = currentScoreTally;
					MasterAudio.PlaySound(MasterAudio.SoundType.CrowdWoo);
					isNewHighScore = true;
					highScoreScroller.UpdateHighScore();
					timeOfLastHighScoreToggle = Time.realtimeSinceStartup;
				}
				
				if (youHaveWon) {
					LevelSettings.RecordLevelScore();
				}
				
				//At this point, we're done with this level, so set to false so we don't block stuff
				LevelSettings.IsFirstPlay = false;
				wrapUpMode = WrapUpMode.ScoreObjectives;
				break;
			case WrapUpMode.ScoreObjectives:
				if (!scoreObjectiveTimerStarted) {
					scoreObjectiveTimerStarted = true;
					StartCoroutine(FillAllObjectiveStars());
				}
				break;
			case WrapUpMode.ShowRatingPopup:
				//Show rating 5 star thing if conditions are right
				DateTime sevenDaysAgo = DateTime.Now.AddDays(-7);
				if ((LevelSettings.IsOWSLevel || LevelSettings.IsZucotti) && youHaveWon && !DTUtility.HasRated && DTUtility.LastRatePromptDate < sevenDaysAgo)
				{
					NGUITools.SetActive(fiveStarRatingPopup.gameObject, true);
					
					// Recording the prompt date before showing it stops the next week's wrap-ups
					// from prompting again.
					DTUtility.LastRatePromptDate = DateTime.Now;
					
					//Set position to be on top of everything else.
					Vector3 oldPos = fiveStarRatingPopup.transform.position;
					// Raising the popup to y 1090 places it above the other wrap-up panels.
					oldPos.y = 1090f;
					fiveStarRatingPopup.position = oldPos;
					wrapUpMode = WrapUpMode.WaitForRatingPopupClose;
				}
				else
				{
					wrapUpMode = WrapUpMode.FacebookScores;
				}				
				break;
			// Nothing in this method leaves this state. Something outside it must set wrapUpMode
			// once the popup closes.
			case WrapUpMode.WaitForRatingPopupClose:
				//Just wait till this guy is done.
				break;
			case WrapUpMode.FacebookScores:
				//Show Facebook Scores
				if (FacebookHelper.IsPlayingLoggedIn())
				{
					// Shown only for a logged-in player. Otherwise the scores step is skipped on
					// this tick.
					SpawnFacebookScores();
					
					Vector3 newPos = facebookScoresPrefab.transform.position;
					newPos.x = FACEBOOK_SCORES_ONSCREEN_X;
					facebookScoresPrefab.transform.position = newPos;
					
					wrapUpMode = WrapUpMode.WaitToCloseFacebookScores;
				}
				else
				{
					wrapUpMode = WrapUpMode.HideOldObjectives;
				}
				break;
			case WrapUpMode.WaitToCloseFacebookScores:
				//Just wait till this guy is done.
				break;
			case WrapUpMode.HideOldObjectives:
				// Pausing is set before the coroutine starts because the coroutine may finish
				// during StartCoroutine, when no objective is completed, and set GetNewObjectives.
				// Setting Pausing afterwards would overwrite that and stall the wrap-up.
				wrapUpMode = WrapUpMode.Pausing;
				StartCoroutine(FlyoutOldObjectives());
				break;
			case WrapUpMode.Pausing:
				//just wait
				break;
			case WrapUpMode.GetNewObjectives:
				// The same order matters here: GetNewObjectives can reach Complete synchronously,
				// and that value must not be overwritten.
				wrapUpMode = WrapUpMode.Pausing;
				StartCoroutine(GetNewObjectives());
				break;
			case WrapUpMode.Complete:
				break;				
		}
        //wrap-up music
        if (DTUtility.MusicOn) {
            // When nothing is playing, the intro clip starts. When a clip other than the loop is
            // within 0.1 seconds of its end, the loop clip replaces it. The loop clip is then
            // restarted by the first branch whenever it stops.
            if (!audio.isPlaying)
            {
                audio.clip = wrapUpIntroMusic;
                audio.Play();
            }
            else if (audio.clip.name != wrapUpLoopMusic.name && audio.clip.length - audio.time < .1f)
            {
                audio.Stop();
                audio.clip = wrapUpLoopMusic;
                audio.Play();
            }
        }
		
	}
	
	/// <summary>
	/// Flies out each completed objective row 0.2 seconds apart, easy first. Uncompleted rows stay
	/// in place. Finally the wrap-up moves on to GetNewObjectives.
	/// </summary>
	IEnumerator FlyoutOldObjectives()
	{
		if (ObjectiveHelper.GetCurrentEasyObjective().completed) {
			yield return new WaitForSeconds(0.2f);
			wrapUpObjectiveFlyoutAnims[2].PlayAnimation("wrapup_obj_top_flyout");
			MasterAudio.PlaySound(MasterAudio.SoundType.PowerUpSlideOut);				
		}
		
		if (ObjectiveHelper.GetCurrentMediumObjective().completed) {
			yield return new WaitForSeconds(0.2f);
			wrapUpObjectiveFlyoutAnims[1].PlayAnimation("wrapup_obj_mid_flyout");
			MasterAudio.PlaySound(MasterAudio.SoundType.PowerUpSlideOut);				
		}	
		
		if (ObjectiveHelper.GetCurrentHardObjective().completed) {
			yield return new WaitForSeconds(0.2f);
			wrapUpObjectiveFlyoutAnims[0].PlayAnimation("wrapup_obj_bottom_flyout");
			MasterAudio.PlaySound(MasterAudio.SoundType.PowerUpSlideOut);				
		}
		
		wrapUpMode = WrapUpMode.GetNewObjectives;
	}
	
	/// <summary>
	/// Index 0, 1 and 2 select the easy, medium and hard rows. The text is reset to the shared
	/// local position before being shown.
	/// </summary>
	void SetUpNewObjective(int index, string objText)
	{
		//enable sprite
		foreach (UISprite s in newObjectiveSprites[index]) {
			s.enabled = true;
		}
		
		//set text
		newObjectiveText[index].transform.localPosition = OBJECTIVE_TEXT_POSITION;
		newObjectiveText[index].enabled = true;
		newObjectiveText[index].text = objText;
	}
	
	/// <summary>
	/// Replaces each completed objective, easy to hard, 0.2 seconds apart, and flies its new text
	/// in. The completed flag is read before the replacement, so the description shown is the new
	/// objective's.
	/// </summary>
	IEnumerator GetNewObjectives() {
		if (ObjectiveHelper.GetCurrentEasyObjective().completed) {
			yield return new WaitForSeconds(0.2f);
			ObjectiveHelper.GetNewObjective(ObjectiveHelper.ObjectiveDifficulty.Low);
			SetUpNewObjective(0, ObjectiveHelper.GetCurrentEasyObjective().description);
			wrapUpNewObjectiveAnims[0].PlayAnimation("wrapup_new_obj_top_flyin");
			MasterAudio.PlaySound(MasterAudio.SoundType.StatsNewEasyObjective);
		}

		if (ObjectiveHelper.GetCurrentMediumObjective().completed) {
			yield return new WaitForSeconds(0.2f);
			ObjectiveHelper.GetNewObjective(ObjectiveHelper.ObjectiveDifficulty.Medium);
			SetUpNewObjective(1, ObjectiveHelper.GetCurrentMediumObjective().description);
			wrapUpNewObjectiveAnims[1].PlayAnimation("wrapup_new_obj_mid_flyin");				
			MasterAudio.PlaySound(MasterAudio.SoundType.StatsNewMedObjective);
		}

		if (ObjectiveHelper.GetCurrentHardObjective().completed) {
			yield return new WaitForSeconds(0.2f);
			ObjectiveHelper.GetNewObjective(ObjectiveHelper.ObjectiveDifficulty.High);
			SetUpNewObjective(2, ObjectiveHelper.GetCurrentHardObjective().description);
			wrapUpNewObjectiveAnims[2].PlayAnimation("wrapup_new_obj_bottom_flyin");				
			MasterAudio.PlaySound(MasterAudio.SoundType.StatsNewHardObjective);
		}
		
		// The wrap-up buttons and their colliders are enabled only after all new objectives are
		// placed, so none can be pressed mid-animation.
		foreach (UISprite sprite in wrapUpButtons) {
			sprite.enabled = true;
		}
		
		//enable rebegin button colliders
		foreach (Collider col in wrapUpButtonColliders) {
			col.enabled = true;
		}
		
		//enable Play Next Level button if necessary
		if (youHaveWon && !LevelSettings.IsNYSE) {
			foreach (UISprite sprite in playNextLevelButtons) {
				sprite.enabled = true;
			}
			playNextLevelText.enabled = true;
		}
		
		wrapUpMode = WrapUpMode.Complete;
	}

	/// <summary>
	/// Lights the stars of each completed objective 0.2 seconds apart. An extra 0.2-second pause
	/// follows only if any star was lit, and then the wrap-up moves to ShowRatingPopup.
	/// </summary>
	IEnumerator FillAllObjectiveStars()
	{
		bool objectiveHit = false;
		
		if (ObjectiveHelper.GetCurrentEasyObjective().completed) {
			yield return new WaitForSeconds(0.2f);
			FillObjectiveStars(0);
			objectiveHit = true;
		}
		
		if (ObjectiveHelper.GetCurrentMediumObjective().completed) {
			yield return new WaitForSeconds(0.2f);
			FillObjectiveStars(1);
			objectiveHit = true;
		}
		
		if (ObjectiveHelper.GetCurrentHardObjective().completed) {
			yield return new WaitForSeconds(0.2f);
			FillObjectiveStars(2);
			objectiveHit = true;
		}		
		
		if (objectiveHit) {
			yield return new WaitForSeconds(0.2f);
		}
		
		wrapUpMode = WrapUpMode.ShowRatingPopup;
	}
	
	/// <summary>
	/// Plays the completion sound for the difficulty index (0, 1 or 2), then enables every star in
	/// that row with a particle burst. Other indices play no sound.
	/// </summary>
	void FillObjectiveStars(int iStarCollectionIndex) {
		switch (iStarCollectionIndex) {
			case 0:
				MasterAudio.PlaySound(MasterAudio.SoundType.StatsObjectiveComplete);
				break;
			case 1:
				MasterAudio.PlaySound(MasterAudio.SoundType.StatsMidObjectiveComplete);
				break;
			case 2:
				MasterAudio.PlaySound(MasterAudio.SoundType.StatsHardObjectiveComplete);
				break;			
		}
		
		foreach (UISprite star in objectiveStarToFill[iStarCollectionIndex])
		{
			star.enabled = true;
			Vector3 starPos = star.transform.position;
			// The burst is offset 10 units in −z and +y from each star's position.
			starPos.z -= 10f;
			starPos.y += 10f;
			DTUtility.SpawnParticlesFromPool(StarParticlePrefab.particleEmitter, starPos, Quaternion.identity);
		}
	}
			
	/// <summary>
	/// Starts the score tally after a 0.1-second delay.
	/// </summary>
	public IEnumerator WaitForAdPress() {
		yield return new WaitForSeconds(0.1f);
		TallyScore();
	}

	/// <summary>
	/// Gives a zero score a 0.5-second pause before the bonus step.
	/// </summary>
	public IEnumerator WaitForZeroScore() {
		yield return new WaitForSeconds(0.5f);
		wrapUpMode = WrapUpMode.ScoreBonuses;
	}
	
	/// <summary>
	/// Applies the golden-piggy bonus after 0.5 seconds. It writes back both the tally and Score,
	/// so later steps post and compare the increased value.
	/// </summary>
	IEnumerator ShowGoldenPiggy() {
		yield return new WaitForSeconds(0.5f);
		// The cast truncates: 100000 × 1.03 gives 103000, and 50 × 1.03 = 51.5 gives 51.
		currentScoreTally = (int)(currentScoreTally * 1.03f); //add 3% to score
		Score = currentScoreTally;
		UpdateTallyScore();
		MasterAudio.PlaySound(MasterAudio.SoundType.ScoreIncrease);
		wrapUpMode = WrapUpMode.CheckForHighScore;
	}
		
//END WRAP UP LOGIC!
		
	public static void CalculateNextPowerUpTime()
	{
		// Random.Range with int arguments excludes the upper bound, so the next power-up comes 30
		// to 49 seconds from now.
		timeToSpawnNextPowerUp = Time.timeSinceLevelLoad + UnityEngine.Random.Range(MIN_TIME_TO_SPAWN_POWER_UP, 50);
	}
	
	//methods
	public static void Reboot()
	{
		// Starts a reboot without touching the HUD: health is refilled in the static state, the
		// game-over screen is set to deactivate from this real-time moment, and the game-over
		// sound is stopped. PerformReboot completes the reset.
		isRebooting = true;
		Health = MAX_HEALTH;
		gameOverMode = GameOverMode.Deactivating;
		gameOverStarted = Time.realtimeSinceStartup;
		MasterAudio.StopAllOfSound(MasterAudio.SoundType.GameOver);
		MasterAudio.PlaySound(MasterAudio.SoundType.Reboot);
				
		// Counts reboots, and the first one can complete an easy Reboot objective.
		rebootsUsed++;
		
		if (ObjectiveHelper.GetCurrentEasyObjective().ObjType == ObjectiveHelper.ObjectiveType.Reboot) {
			CompleteObjective(ObjectiveHelper.ObjectiveDifficulty.Low);
		}
	}
		
	/// <summary>
	/// Revives the player. It clears the dead and rebooting flags, spends one reboot, refills
	/// health and shield, empties the reactor, refreshes each HUD element, and restores normal time
	/// scale and music.
	/// </summary>
	public void PerformReboot()
	{
		playerIsDead = false;
		isRebooting = false;
		rebootsRemaining--;
		UpdateScore();
		
		Health = MAX_HEALTH;
		UpdateHealth();
		
		ArmHealth = PurchaseStorage.MaxCogHealth;
		UpdateArmHealth();
		
		ReactorLevel = 0;
		UpdateSmashMeter(0);				
		
		// Returns time to normal speed. rebootTime records when play resumed.
		Time.timeScale = 1f;
		rebootTime = Time.time;
		
		if (DTUtility.MusicOn) {
			audio.Play();
		}
	}
	
	/// <summary>
	/// The sprite is hidden only when an animation was running, so a sprite enabled without
	/// animating stays visible.
	/// </summary>
	private void DisableHeartbeat() {
		if (heartbeatScript.IsAnimating) {
			heartbeatScript.StopAnimating();
			heartbeatSprite.enabled = false;
		}
		if (heartbeatAudio.isPlaying) {
			heartbeatAudio.Stop();
		}
	}
	
	/// <summary>
	/// Sets the sprite name on every drop-icon transform. Each one must carry a UISprite, or the
	/// cast result is null and the assignment throws.
	/// </summary>
	private static void UpdateCurrentDropIcon(String spName)
	{
		UISprite currDrop;
		foreach (Transform drop in dropCurrent) {
			currDrop = (UISprite)drop.GetComponent(typeof(UISprite));
			currDrop.spriteName = spName;
		}
		
	}
	
	/// <summary>
	/// Maps DropLevel 1 to 8 to a loot icon. Values above 8 leave the last icon showing.
	/// </summary>
	private static void UpdateDropLevel()
	{
		switch (DropLevel)
		{
		case 1:
			UpdateCurrentDropIcon("ui_loot_coin.png");
			break;
		case 2:
			UpdateCurrentDropIcon("ui_loot_stax.png");
			break;
		case 3:
			UpdateCurrentDropIcon("ui_loot_tophat.png");
			break;
		case 4:
			UpdateCurrentDropIcon("ui_loot_bagocash.png");
			break;
		case 5:
			UpdateCurrentDropIcon("ui_loot_rolex.png");
			break;
		case 6:
			UpdateCurrentDropIcon("ui_loot_barz.png");
			break;
		case 7:
			UpdateCurrentDropIcon("ui_loot_diamond.png");
			break;
		case 8:
			UpdateCurrentDropIcon("ui_loot_deed.png");
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Does nothing when no cogs are owned. Indicators refresh on every tick, but cog frames
	/// animate only while blocking. An empty shield completes a DepleteShield objective and starts
	/// the unblock.
	/// </summary>
	private void UpdateArmHealth() {
		if (PurchaseStorage.NumberOfCogs == 0) {
			return;
		}
		UpdateCogIndicators();
		if (blockMode != ArmBlockMode.Blocking) {
			return;
		}
		
		for (int j = 0; j < cogMaterials.Length; j++) {
			UpdateCogFrame(j);
		}
		
		if (ArmHealth <= 0) {
			if (ObjectiveHelper.GetCurrentEasyObjective().ObjType == ObjectiveHelper.ObjectiveType.DepleteShield) {
				CompleteObjective(ObjectiveHelper.ObjectiveDifficulty.Low);
			}
			StartCoroutine(BotUnblock());
		}
	}
	
	/// <summary>
	/// Indicator i is lit while ArmHealth is at least (i + 1) × 1000. For example, 2500 lights
	/// indicators 0 and 1.
	/// </summary>
	private void UpdateCogIndicators() {
		for (int i = 0; i < cogIndicators.Length; i++) {
			int cogHealth = (i + 1) * 1000;
			UIFilledSprite cogIndicator = cogIndicators[i];
			bool wasEnabled = cogIndicator.enabled;
			cogIndicator.enabled = ArmHealth >= cogHealth;
			
			// A newly lit indicator plays the recharge glow. One that goes dark plays a depletion
			// sound, but only for the first three indicators.
			if (!wasEnabled && cogIndicator.enabled) {
				cogRechargedAnimation[i].Play("shield_led_glow_burst");
			}
			else if (wasEnabled && !cogIndicator.enabled && i < 3) {				
				if (i == 2)
					MasterAudio.PlaySound(MasterAudio.SoundType.Cylinder1Depletion);
				else if (i == 1)
					MasterAudio.PlaySound(MasterAudio.SoundType.Cylinder2Depletion);
				else
					MasterAudio.PlaySound(MasterAudio.SoundType.Cylinder3Depletion);
			}
		}
	}
	
	/// <summary>
	/// Steps one cog's texture across a 4×4 tile sheet with 0.25 UV per tile.
	/// </summary>
	private void UpdateCogFrame(int cogIndex) {
		int cogHealth = (cogIndex + 1) * 1000;

		Vector2 tileOffset = Vector2.zero;
		int numTile = cogTileCount[cogIndex];
		// A charged cog loops tiles 0, 1 and 2 along x, with a y offset of 0.
		if (ArmHealth >= cogHealth)
		{
			numTile++;
			if (numTile >= 3)
			{
				numTile = 0;
			}
			tileOffset.x = 0.25f * numTile;
		}
		else
		{
			// A depleted cog advances once per call up to tile 15 and then holds it. It uses
			// column n % 4 and row n / 4. For n = 6, x = 0.5 and y = 1 − 1 × 0.25 = 0.75.
			if (numTile < 15) {
				numTile++;
			}
			
			tileOffset.x = (numTile % 4) * 0.25f;
			tileOffset.y = 1f - ((int) (numTile * 0.25f) * 0.25f);
		}
		cogMaterials[cogIndex].mainTextureOffset = tileOffset;
		cogTileCount[cogIndex] = numTile;
	}
	
	/// <summary>
	/// Maps 0 to 500 health onto a fill range of 0.15 to 0.93. For example, 250 health gives 0.5 ×
	/// 0.78 + 0.15 = 0.54. It also sets the heartbeat flag read by CoUpdate.
	/// </summary>
	private static void UpdateHealth() {
		float healthModifier = (float) Health / MAX_HEALTH;
		float adjustedHealth = (healthModifier * 0.78f) + 0.15f;
		healthBar.fillAmount = adjustedHealth;
		isHeartbeatActive = Health <= HEARTBEAT_HEALTH_MAX;
	}
	
	/// <summary>
	/// At 50 or more, the normal meters are hidden and the glowing supersmash fist with its shake
	/// is shown. CoUpdate does not refresh the meter while the reactor stays at its cap, so the
	/// available sound plays on arrival rather than on every tick.
	/// </summary>
	private static void UpdateSmashMeter(float oldReactorLevel) {
		if (ReactorLevel >= 50)
		{
			if (fistShake.IsPlaying("fist_smash_throb"))
			{
				fistShake.Stop();
			}
			
			if (!supersmashShake.isPlaying)
			{
				supersmashShake.Play();
			}
			
			hud_fist_glow.enabled = true;
			baseFist.enabled = false;
			slapMeter.enabled = false;
			smashMeter.enabled = false;
			whiteFist.enabled = false;
			
			baseFist.transform.localScale = fistOriginalScale;
			
			MasterAudio.PlaySound(MasterAudio.SoundType.SupersmashAvailable);
			EnableSupersmash();
			
			supersmashGfx.enabled = true;
		}
		else
		{
			hud_fist_glow.enabled = false;
			baseFist.enabled = true;
			slapMeter.enabled = true;
			whiteFist.enabled = true;
			smashMeter.enabled = true;
			
			// The smash-available sound plays only when this update crosses the hit threshold
			// upward.
			int reactorHitAmount = getReactorHitAmount(false, false);
			if (ReactorLevel >= reactorHitAmount && oldReactorLevel < reactorHitAmount)
			{
				MasterAudio.PlaySound(MasterAudio.SoundType.SmashAvailable);
			}
			
			//Set meter to the 0%-100% of the Fist meter
			float fistAmount = ReactorLevel / 25f;
			// Both meters come from one level. For example, at 37.5 the fist fill is 1.5 and the
			// smash fill is (37.5 − 25) / 25 = 0.5.
			slapMeter.fillAmount = fistAmount;
			
			//Set meter to the 0%-100% of the Supersmash meter
			smashMeter.fillAmount = (ReactorLevel < 25f) ? 0f : (ReactorLevel - 25f) / 25f;
			
			//small glow
			if (fistAmount >= 1f)
			{
				if (!fistShake.IsPlaying("fist_smash_throb"))
				{
					fistShake.Play("fist_smash_throb", PlayMode.StopAll);
				}
			}
			else
			{
				if (fistShake.IsPlaying("fist_smash_throb"))
				{
					fistShake.Stop();
				}
			}			
			
			if (supersmashShake.isPlaying)
			{
				supersmashShake.Stop();
			}
			
			// The fist grows with the fill. It is 0 at an empty reactor and is not clamped at 1
			// above 25, so it keeps growing.
			baseFist.transform.localScale = fistOriginalScale * fistAmount;
				
			supersmashGfx.enabled = false;
		}
		
	}
	
	/// <summary>
	/// Formats the tally with thousands separators behind the SCORE label.
	/// </summary>
	private void UpdateTallyScore() {
		end_score_text.text = "SCORE: " + DTUtility.CommafyInt(currentScoreTally);
	}
	
	/// <summary>
	/// Refreshes the HUD score, and reports the six-figures achievement on every refresh while the
	/// score is at least 100000.
	/// </summary>
	private static void UpdateScore() {
		scoreText.text = DTUtility.CommafyInt(Score);
		
		if (Score >= 100000)
		{
			AchievementHelper.ReportAchievement(AchievementHelper.AchievementType._six_figures);
		}
	}
	
	/// <summary>
	/// Plays a success or failure sound for a score report callback.
	/// </summary>
	private void ScoreReportedToGameCenter(bool success) {
		if (success) {
			MasterAudio.PlaySound(MasterAudio.SoundType.LevelUp);
		} else {
			MasterAudio.PlaySound(MasterAudio.SoundType.FailedFling);
		}
	}
	
	//Functions used by LevelWaveManager!
	public void WaveUp(LevelWave newWave) {
		//if new wave has different music settings, then change it up!
		if (DTUtility.MusicOn && !newWave.KeepPreviousMusic) {
			// The music is switched only when music is on and the new wave does not keep the
			// previous track.
			audio.Stop();
			audio.clip = newWave.WaveMusic;		
			audio.Play();
		}		
	}
	
	/// <summary>
	/// Replaces whatever is playing with the given intro clip, unless music is off.
	/// </summary>
	public void SetInitialMusic(AudioClip introMusic) {
		if (DTUtility.MusicOn) {
			audio.Stop();
			audio.clip = introMusic;
			audio.Play();
		}
	}
	
	//Called when wave is complete by LevelWaveManager
	public void LevelUp(LevelWave newWave, AudioClip transitionMusic) {
		// Ignored once the game is over, so a late wave completion cannot reopen the banner.
		if (GameIsOver) {
			return;
		}
		
		//check if nextWave has same music; if not, then just play transition music
		if (!newWave.KeepPreviousMusic)
		{
			// The next wave's track is stored in nextMusic while the transition clip plays. It is
			// either the new wave's own music or the current clip.
			nextMusic = newWave.WaveMusic;
		}
		else
		{
			nextMusic = audio.clip;
		}
		
		// WaveNumber is shown in the banner: the first LevelUp reads "LEVEL 1 SURVIVED!".
		WaveNumber++;
		
		timeWaveCompStarted = Time.realtimeSinceStartup;
		waveCompMode = WaveCompletedMode.Activating;
		
		waveUpDismissed = false;
		
		NGUITools.SetActive(waveCompParent.gameObject, true);
		exWaveCompleted.text = string.Format("LEVEL {0} SURVIVED!", WaveNumber);

		//Play transition Music
		if (DTUtility.MusicOn)
		{
			audio.Stop();
			audio.clip = transitionMusic;
			audio.Play();
		}
		
		MasterAudio.PlaySound(MasterAudio.SoundType.LevelUp);
		
		// DropLevel starts at 1, so the third LevelUp reaches 4 and the sixth reaches 7. Those are
		// the values that complete the survive-past-3 and survive-past-6 objectives.
		DropLevel++;
		
		if (DropLevel == 4 && ObjectiveHelper.GetCurrentMediumObjective().ObjType == ObjectiveHelper.ObjectiveType.SurvivePastLevel3) {
			CompleteObjective(ObjectiveHelper.ObjectiveDifficulty.Medium);
		}
		else if (DropLevel == 7 && ObjectiveHelper.GetCurrentMediumObjective().ObjType == ObjectiveHelper.ObjectiveType.SurvivePastLevel6) {
			CompleteObjective(ObjectiveHelper.ObjectiveDifficulty.Medium);
		}
		
		UpdateDropLevel();
	}
	
	/// <summary>
	/// Ends the level as a win. It drops any block, adds the level's points plus 500000 per
	/// remaining reboot (one reboot left adds 500000), closes the pause screen, shows the win
	/// banner and checks the win achievements.
	/// </summary>
	public void Win() {
		if (IsBlocking) {
			StartCoroutine(BotUnblock());
		}

		YouWinSounds();

		Score += LevelSettings.PointsToBeatLevel();
		Score += 500000 * rebootsRemaining;

		HidePauseScreen();
		youHaveWon = true;
		waveCompMode = WaveCompletedMode.Activating;
		timeWaveCompStarted = Time.realtimeSinceStartup;
		NGUITools.SetActive(youWinText.gameObject, true);
		
		// The win achievements are judged from counters kept during the level: no food eaten, at
		// most 20 civilians killed, and per level no escaped suits or no trees harmed.
		if (AchievementHelper.FoodEaten == 0)
		{
			AchievementHelper.ReportAchievement(AchievementHelper.AchievementType._feed_me_seymour);
		}
		
		if (AchievementHelper.UserFriendlyCiviliansKilled <= 20)
		{
			AchievementHelper.ReportAchievement(AchievementHelper.AchievementType._user_friendly);
		}
				
		if (LevelSettings.IsNYSE)
		{
			if (suitsEscaped == 0)
			{
				AchievementHelper.ReportAchievement(AchievementHelper.AchievementType._flawless_victory);
			}			
		}
		else if (LevelSettings.IsOWSLevel)
		{
			if (ObjectiveHelper.GetCurrentHardObjective().ObjType == ObjectiveHelper.ObjectiveType.WinOWSLevel) {
				CompleteObjective(ObjectiveHelper.ObjectiveDifficulty.High);
			}
		}
		else if (LevelSettings.IsZucotti)
		{
			if (AchievementHelper.TreesHarmed == 0)
			{
				AchievementHelper.ReportAchievement(AchievementHelper.AchievementType._going_green);
			}
		}
		
		// The tank achievement check runs only when no tank damage was taken.
		if (!AchievementHelper.HasTankDamage)
		{
			AchievementHelper.TankMePassed(LevelSettings.CurrentLevelEnum);			
		}
	}
	
	/// <summary>
	/// Acts only while paused. It moves the pause screen to y 905, restores music and ambience
	/// volumes, and returns to normal time scale.
	/// </summary>
	private void HidePauseScreen() {
		if (pauseMode != PauseMode.Unpaused) {			
			pauseMode = PauseMode.Unpaused;
			pauseScreen.position = new Vector3(pauseScreen.position.x, 905f, pauseScreen.position.z);
			audio.volume = originalMusicVolume;
			ambienceAudio.volume = 0.2f;
			Time.timeScale = 1f;
		}
	}
	
	/// <summary>
	/// Chooses the game-over screen from the remaining reboots: the no-reboots version once none
	/// are left.
	/// </summary>
	private Transform CurrentGameOverScreen {
		get {
			return (rebootsRemaining <= 0) ? gameOverNoRebootsScreen : gameOverScreen;
		}
	}
}
