using UnityEngine;

[System.Serializable]
public class LevelSpecifics {
	public AudioClip TransitionMusic;
	public LevelWave[] WaveSettings;
}

[System.Serializable]
public class LevelWave {
	public bool KeepPreviousMusic = false;
	public int WaveDuration;
	public AudioClip WaveMusic;
}

/*
 * One per level scene: its statics describe the current level. It holds the level's points and
 * targets (pickup points named <X>PickupPoint, VIP pickup points with the VIP car spot of the same
 * index, SWAT targets, OWS tents, garage sale points, car exit targets, super plastique spots, the
 * reachable area), books VIP car spots for limos and keeps the limo waiting at each, the level's
 * score in PlayerPrefs and its tutorial tips, indexed by Tutorials.TutorialType.
 */
public class LevelSettings : MonoBehaviour {
	public enum GameLevel {
		OWS,
		Zucati,
		NYSE
	}

	// VIP, then the X of each "<X>PickupPoint" in the level scenes.
	public enum ExitPoint {
		VIP,
		North,
		South,
		East,
		West
	}

	private const int POINT_REACHED_SQR_DISTANCE = 16; // as Person's target reached distance

	public GameLevel gameLevel;
	public Transform[] pickupPoints;
	public Transform[] vipPickupPoints;
	public Transform[] vipCarTargets;
	public Transform[] swatTargets;
	public Tent[] tents;
	public Transform[] garageSalePoints;
	public Transform[] carTargets;
	public Transform[] superPlastiqueLocations;
	public Vector3 reachMin;
	public Vector3 reachMax;
	public bool allPeopleSpawnScared;
	public bool allVehiclesSpawnScared;
	public int pointsToBeatLevel;
	public Tutorials.TutorialTip[] tutorialTips;

	public static GameLevel statGameLevel;
	public static int CurrentLevel;
	public static int CurrentLevelWave;

	private static LevelSettings level;
	private Transform[] allPickupPoints;
	private bool[] vipSpotBooked;
	private LimoVIP[] vipCarsWaiting;

	void Awake() {
		level = this;
		statGameLevel = gameLevel;

		allPickupPoints = new Transform[pickupPoints.Length + vipPickupPoints.Length];
		pickupPoints.CopyTo(allPickupPoints, 0);
		vipPickupPoints.CopyTo(allPickupPoints, pickupPoints.Length);
		vipSpotBooked = new bool[vipCarTargets.Length];
		vipCarsWaiting = new LimoVIP[vipCarTargets.Length];
	}

	void Start() {
		AchievementHelper.LevelStarted();
		ObjectiveHelper.LevelStarted();
	}

	#region level
	public static bool IsNYSE {
		get { return statGameLevel == GameLevel.NYSE; }
	}

	public static bool IsOWSLevel {
		get { return statGameLevel == GameLevel.OWS; }
	}

	public static bool IsZucotti {
		get { return statGameLevel == GameLevel.Zucati; }
	}

	public static GameLevel CurrentLevelEnum {
		get { return statGameLevel; }
	}

	public static bool ShouldAllPeopleSpawnScared {
		get { return level.allPeopleSpawnScared; }
	}

	public static bool ShouldAllVehiclesSpawnScared {
		get { return level.allVehiclesSpawnScared; }
	}

	public static int PointsToBeatLevel() {
		return level.pointsToBeatLevel;
	}

	// Keeps the best winning score of this level.
	public static void RecordLevelScore() {
		string key = "~levelScore" + statGameLevel + "~";
		if (CameraScript.CurrentScore > PlayerPrefs.GetInt(key)) {
			PlayerPrefs.SetInt(key, CameraScript.CurrentScore);
		}
	}

	public static bool IsFirstPlay {
		get { return PlayerPrefs.GetInt("~hasPlayed" + statGameLevel + "~") == 0; }
		set { PlayerPrefs.SetInt("~hasPlayed" + statGameLevel + "~", value ? 0 : 1); }
	}

	public static Tutorials.TutorialTip GetTutorialByIndex(Tutorials.TutorialType tType) {
		return level.tutorialTips[(int)tType];
	}
	#endregion

	#region people
	// The VIP index is the VIP car spot of the chosen VIP pickup point, -1 for any other point.
	public static Transform getRandomPersonPickupPoint(Vector3 position, ref int vipPointIndex) {
		int index = RandomIndexAwayFrom(level.allPickupPoints, position);
		vipPointIndex = index >= level.pickupPoints.Length ? index - level.pickupPoints.Length : -1;
		return level.allPickupPoints[index];
	}

	public static Animation getExitPointByDirection(ExitPoint exitPoint) {
		foreach (Transform point in level.pickupPoints) {
			if (point.name == exitPoint + "PickupPoint") {
				return point.animation;
			}
		}
		return null;
	}

	public static Transform getRandomSWATPersonTarget() {
		return level.swatTargets[Random.Range(0, level.swatTargets.Length)];
	}

	public static Transform getRandomGarageSalePoint(Vector3 position) {
		return level.garageSalePoints[RandomIndexAwayFrom(level.garageSalePoints, position)];
	}

	public static Transform getRandomOWSTarget(ref int? tentIndex) {
		tentIndex = Random.Range(0, level.tents.Length);
		return level.tents[tentIndex.Value].transform;
	}

	// tentIndex is null for a protester that never had a tent to walk to.
	public static void AddPersonToTent(int? tentIndex) {
		if (tentIndex.HasValue) {
			level.tents[tentIndex.Value].AddPersonInside();
		}
	}

	public static bool IsOutOfReach(Transform trans) {
		Vector3 pos = trans.position;
		return pos.x < level.reachMin.x || pos.x > level.reachMax.x || pos.z < level.reachMin.z || pos.z > level.reachMax.z;
	}

	// A random point, but another one than the point at this position when there is another.
	private static int RandomIndexAwayFrom(Transform[] points, Vector3 position) {
		int index = Random.Range(0, points.Length);
		if (points.Length > 1 && (points[index].position - position).sqrMagnitude < POINT_REACHED_SQR_DISTANCE) {
			index = (index + Random.Range(1, points.Length)) % points.Length;
		}
		return index;
	}
	#endregion

	#region vehicles
	// The exit target whose z (lane) is nearest.
	public static Vector3 GetNearestCarTargetZ(Vector3 position) {
		Transform nearest = level.carTargets[0];
		foreach (Transform target in level.carTargets) {
			if (System.Math.Abs(target.position.z - position.z) < System.Math.Abs(nearest.position.z - position.z)) {
				nearest = target;
			}
		}
		return nearest.position;
	}

	// Books a free VIP car spot, starting from a random one; when all are booked the limo shares one.
	public static Vector3 GetVIPCarTarget(ref int vipLocationIndex) {
		int spots = level.vipCarTargets.Length;
		vipLocationIndex = Random.Range(0, spots);
		for (int i = 0; i < spots && level.vipSpotBooked[vipLocationIndex]; i++) {
			vipLocationIndex = (vipLocationIndex + 1) % spots;
		}
		level.vipSpotBooked[vipLocationIndex] = true;
		return level.vipCarTargets[vipLocationIndex].position;
	}

	public static void VIPTargetCarArrived(int vipLocationIndex, LimoVIP limo) {
		level.vipCarsWaiting[vipLocationIndex] = limo;
	}

	// A limo that has already left (or never had a spot) reports -1.
	public static void VIPTargetCarLeft(int vipLocationIndex, LimoVIP limo) {
		if (vipLocationIndex < 0) {
			return;
		}
		level.vipSpotBooked[vipLocationIndex] = false;
		if (level.vipCarsWaiting[vipLocationIndex] == limo) {
			level.vipCarsWaiting[vipLocationIndex] = null;
		}
	}

	// A suit at a VIP pickup point gets into the limo waiting at its spot, if one is there.
	public static bool AddPersonToVehicle(int vipPointIndex) {
		LimoVIP limo = vipPointIndex < 0 ? null : level.vipCarsWaiting[vipPointIndex];
		if (limo == null) {
			return false;
		}
		limo.AddPassenger();
		return true;
	}

	public static Vector3[] SuperPlastiqueLocations() {
		Vector3[] locations = new Vector3[level.superPlastiqueLocations.Length];
		for (int i = 0; i < locations.Length; i++) {
			locations[i] = level.superPlastiqueLocations[i].position;
		}
		return locations;
	}
	#endregion
}
