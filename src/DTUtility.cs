/*
 * Shared helpers of the game: the tags and the classes of people, enemies and vehicles, speeds and
 * collision damage, score formatting, the player's settings and records in PlayerPrefs, the level
 * the loader scene loads, and the object pools. The pools keep their copies under the scene's
 * "Pool" object (made on first use when the level has none), but for the Facebook score rows,
 * which stay beside their prefab in the scores panel; loading a level destroys them all.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class DTUtility {

	/// <summary>
	/// The loader scene: ReloadCurrentLevel goes through it, and its LevelLoader loads LevelToLoad.
	/// </summary>
	private const string LEVEL_LOADER_SCENE = "LevelLoader";
	private const string POOL_OBJECT_NAME = "Pool";

	#region enums

	/// <summary>
	/// The scene's tags, one member per tag with the same name, so ToString() gives the tag string
	/// and GetTagTypeEnum maps a tag string back.
	/// </summary>
	public enum TagType {
		ambulance, armoredcar, armyperson, billboardtruck, briefcase, bullhorn, burrito, caltrops,
		cashcow, civperson, coin, convoy, corporatestandstill, crate, darktonicdrink, deadperson,
		deadpinto, deadvehicle, deed, deliverytruck, diamond, dolphmissile, donutbox, doughnut,
		empgrenade, firstaidkit, frequentflyer, garagesale, goldbar, groundplane, haterade, heli,
		hotdog, ignore, jeep, joggingsuit, kevlon, launchedgrenade, lectern, limo, lotteryticket,
		magnetron, mclaren, militarybudgetcut, missile, missilerepellent, moneybag, nanobot, orange,
		owsperson, parachute, paracrate, pauseicon, pepperspray, phishingscam, piggybank, pinto,
		plastique, policecar, policeperson, pretzel, retirementbonus, rolex, safe, sedan, shieldcog,
		spawner, speaker, stackobux, stockmarketcrash, streetmeat, streetmeatcart,
		streetmeatumbrella, suitperson, suv, swatcar, taco, tacotruck, tank, tanksmash1, tanksmash2,
		taxi, tent, tophat, transitbus, treecanopy, treetrunk, truck, vacuutron, watermelon
	}

	/// <summary>
	/// None, the default, means a vehicle carries no people (Killable.SpawnPeopleOutside).
	/// </summary>
	public enum PersonClass {
		None, Civilian, Suit, Police, Military, OWS
	}

	public enum PersonType {
		Unknown, Civilian, Suit, OWS, BluePolice, SWAT, ArmyRambo, ArmyRedBeret, ArmyDolph, Grenadier
	}

	public enum EnemyClass {
		Person, GroundVehicle, DeadVehicle, AirVehicle, Drop
	}

	public enum VehicleClass {
		CivilianGround
	}

	#endregion enums

	#region tags

	/// <summary>
	/// A tag that names no TagType, such as Unity's "Untagged", reads as ignore.
	/// </summary>
	public static TagType GetTagTypeEnum(string tag) {
		TagType tagType;
		return Enum.TryParse(tag, out tagType) ? tagType : TagType.ignore;
	}

	/// <summary>
	/// Dead and smashed vehicles are DeadVehicle. Everything that is neither a person nor a vehicle
	/// (loot, power-ups, props, projectiles) is a Drop.
	/// </summary>
	public static EnemyClass getEnemyClass(TagType tagType) {
		switch (tagType) {
			case TagType.civperson:
			case TagType.armyperson:
			case TagType.policeperson:
			case TagType.suitperson:
			case TagType.owsperson:
				return EnemyClass.Person;
		}

		string tag = tagType.ToString();
		if (VehiclesByClass.CheckIfAirVehicleTag(tag)) {
			return EnemyClass.AirVehicle;
		}
		if (VehiclesByClass.CheckIfVehicleTag(tag)) {
			return EnemyClass.GroundVehicle;
		}
		if (VehiclesByClass.CheckIfVehicleTagIncludingParked(tag)) {
			return EnemyClass.DeadVehicle;
		}

		return EnemyClass.Drop;
	}

	/// <summary>
	/// A moving prop that can kill a person: anything with a rigidbody that is neither a person nor
	/// a vehicle (Person._OnCollisionEnter then tests its speed).
	/// </summary>
	public static bool IsNonVehicleKiller(GameObject obj) {
		return obj.rigidbody != null && getEnemyClass(GetTagTypeEnum(obj.tag)) == EnemyClass.Drop;
	}

	#endregion tags

	#region physics

	public static float getTotalVelocity(Vector3 velocity) {
		return velocity.magnitude;
	}

	public static float getTotalVelocity(Rigidbody body) {
		return body.velocity.magnitude;
	}

	/// <summary>
	/// Damage to a vehicle from a hit: one point per unit of relative speed above
	/// GroundVehicle.MAX_SAFE_VEHICLE_VEHICLE_VELOCITY, 0 for a softer hit. For example, 50 against
	/// a parked car does 15.
	/// </summary>
	public static int GetHitDamage(Rigidbody body, GroundVehicle vehicle, Rigidbody otherBody, Killable other) {
		float relativeSpeed = getTotalVelocity(body.velocity - otherBody.velocity);
		if (relativeSpeed <= GroundVehicle.MAX_SAFE_VEHICLE_VEHICLE_VELOCITY) {
			return 0;
		}

		return (int)(relativeSpeed - GroundVehicle.MAX_SAFE_VEHICLE_VEHICLE_VELOCITY);
	}

	/// <summary>
	/// North is +z. The middle is the ground point under the centre of the screen, found the way
	/// DeathCylinder finds the point under a touch.
	/// </summary>
	public static bool IsNorthOfMiddle(Vector3 pos) {
		Camera cam = Camera.main;
		Ray centreRay = cam.ScreenPointToRay(new Vector3(cam.pixelWidth / 2f, cam.pixelHeight / 2f, 0));
		float rayDistance;
		new Plane(Vector3.up, pos).Raycast(centreRay, out rayDistance);
		return pos.z > centreRay.GetPoint(rayDistance).z;
	}

	/// <summary>
	/// A device with more than one core (the dual-core iPhone 4S and iPad 2 onwards) is fast enough
	/// for the extra throw trail particles.
	/// </summary>
	public static bool isFastDevice {
		get {
			return Environment.ProcessorCount > 1;
		}
	}

	#endregion physics

	/// <summary>
	/// Groups thousands with commas, for example 1234567 gives "1,234,567" and -1234 gives "-1,234".
	/// </summary>
	public static string CommafyInt(int value) {
		return value.ToString("N0", CultureInfo.InvariantCulture);
	}

	#region settings_and_records

	private const string HIGH_SCORE_KEY = "~highScore~";
	/// <summary>
	/// 0 until a score is recorded.
	/// </summary>
	public static int HighScore {
		get {
			return PlayerPrefs.HasKey(HIGH_SCORE_KEY) ? PlayerPrefs.GetInt(HIGH_SCORE_KEY) : 0;
		}
		set {
			PlayerPrefs.SetInt(HIGH_SCORE_KEY, value);
		}
	}

	public static bool IsNewHighScore(int score) {
		return score > HighScore;
	}

	private const string HAS_RATED_KEY = "~hasRated~";
	public static bool HasRated {
		get {
			return GetBool(HAS_RATED_KEY, false);
		}
	}

	private const string LAST_RATE_PROMPT_KEY = "~lastRatePromptDate~";
	/// <summary>
	/// Stored as ticks. DateTime.MinValue until the rating prompt is first shown.
	/// </summary>
	public static DateTime LastRatePromptDate {
		get {
			return PlayerPrefs.HasKey(LAST_RATE_PROMPT_KEY) ? new DateTime(long.Parse(PlayerPrefs.GetString(LAST_RATE_PROMPT_KEY))) : DateTime.MinValue;
		}
		set {
			PlayerPrefs.SetString(LAST_RATE_PROMPT_KEY, value.Ticks.ToString());
		}
	}

	private const string MUSIC_ON_KEY = "~musicOn~";
	public static bool MusicOn {
		get {
			return GetBool(MUSIC_ON_KEY, true);
		}
	}

	private const string POWER_UP_INFO_ON_KEY = "~powerUpInfoOn~";
	/// <summary>
	/// Whether a power-up's fly-in panel explains it; on until switched off.
	/// </summary>
	public static bool PowerUpInfoOn {
		get {
			return GetBool(POWER_UP_INFO_ON_KEY, true);
		}
	}

	private const string SHOULD_SHOW_ADS_KEY = "~shouldShowAds~";
	public static bool ShouldShowAds {
		get {
			return GetBool(SHOULD_SHOW_ADS_KEY, true);
		}
	}

	/// <summary>
	/// Bools are kept as 1 or 0, as FacebookHelper does; an absent key reads as the default.
	/// </summary>
	private static bool GetBool(string key, bool defaultValue) {
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) == 1 : defaultValue;
	}

	#endregion settings_and_records

	#region levels

	/// <summary>
	/// The scene the loader scene loads: the first level (level scenes are named after
	/// LevelSettings.GameLevel) until ReloadCurrentLevel names another.
	/// </summary>
	public static string LevelToLoad = LevelSettings.GameLevel.OWS.ToString();

	/// <summary>
	/// Restarts the level through the loader scene, which loads it afresh.
	/// </summary>
	public static void ReloadCurrentLevel() {
		LevelToLoad = Application.loadedLevelName;
		Application.LoadLevel(LEVEL_LOADER_SCENE);
	}

	#endregion levels

	#region pools

	private static SpawnPool pool;

	/// <summary>
	/// The scene's pool, made on first use when the scene has none.
	/// </summary>
	private static SpawnPool Pool {
		get {
			if (pool == null) {
				pool = new GameObject(POOL_OBJECT_NAME).AddComponent<SpawnPool>();
			}
			return pool;
		}
	}

	public static bool spawnPoolExists() {
		return pool != null;
	}

	/// <summary>
	/// Returns a copy of the prefab at pos and rot, active, after it got OnSpawned.
	/// </summary>
	public static Transform SpawnFromPool(Transform prefab, Vector3 pos, Quaternion rot) {
		return Pool.main.Spawn(prefab, pos, rot, pool.transform);
	}

	/// <summary>
	/// Sends OnDespawned and deactivates the object where it is; a copy made by the pool is kept for
	/// reuse, anything else only leaves the game. Despawning it again does nothing.
	/// </summary>
	public static void DespawnIntoPool(Transform trans) {
		Pool.main.Despawn(trans, null);
	}

	/// <summary>
	/// As DespawnIntoPool, and the object goes back under the pool, away from whatever it was
	/// attached to (a reticle on a person, a trail on a thrown car), so that parent no longer moves,
	/// wakes or destroys it.
	/// </summary>
	public static void DespawnAndReparentIntoPool(Transform trans) {
		Pool.main.Despawn(trans, pool.transform);
	}

	/// <summary>
	/// False only for an object despawned into the main pool and not spawned again, so objects
	/// placed in the scene count as spawned.
	/// </summary>
	public static bool IsSpawned(Transform trans) {
		return pool == null || !pool.main.IsDespawned(trans);
	}

	/// <summary>
	/// The copy emits one burst of particles and goes back to the particle pool when they have died.
	/// </summary>
	public static ParticleEmitter SpawnParticlesFromPool(ParticleEmitter prefab, Vector3 pos, Quaternion rot) {
		ParticleEmitter emitter = Pool.particles.Spawn(prefab.transform, pos, rot, pool.transform).particleEmitter;
		emitter.emit = false;
		emitter.Emit();
		pool.StartCoroutine(pool.DespawnWhenDone(emitter));
		return emitter;
	}

	public static Transform SpawnFromPUPool(Transform prefab, Vector3 pos, Quaternion rot) {
		return Pool.powerUps.Spawn(prefab, pos, rot, pool.transform);
	}

	public static void DespawnIntoPUPool(Transform trans) {
		Pool.powerUps.Despawn(trans, null);
	}

	public static Transform SpawnFromFacebookScorePool(Transform prefab, Vector3 pos, Quaternion rot) {
		return Pool.facebookScores.Spawn(prefab, pos, rot, prefab.parent);
	}

	/// <summary>
	/// The scene's pool object. Woken in a scene without a pool, it becomes the pool DTUtility uses.
	/// </summary>
	public class SpawnPool : MonoBehaviour {
		internal readonly PoolGroup main = new PoolGroup();
		internal readonly PoolGroup particles = new PoolGroup();
		internal readonly PoolGroup powerUps = new PoolGroup();
		internal readonly PoolGroup facebookScores = new PoolGroup();

		void Awake() {
			if (pool == null) {
				pool = this;
			}
		}

		internal IEnumerator DespawnWhenDone(ParticleEmitter emitter) {
			do {
				yield return null;
			} while (emitter.particleCount > 0);

			particles.Despawn(emitter.transform, null);
		}
	}

	/// <summary>
	/// One group of copies: the prefab each copy was made from, the despawned copies of each prefab
	/// waiting for reuse, and every object despawned into the group and not spawned since.
	/// </summary>
	internal class PoolGroup {
		private readonly Dictionary<Transform, Transform> prefabOfCopy = new Dictionary<Transform, Transform>();
		private readonly Dictionary<Transform, Stack<Transform>> readyCopies = new Dictionary<Transform, Stack<Transform>>();
		private readonly HashSet<Transform> despawned = new HashSet<Transform>();

		/// <summary>
		/// Reuses a despawned copy where it is, or makes a new one under copyParent.
		/// </summary>
		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform copyParent) {
			Stack<Transform> ready;
			Transform copy;

			if (readyCopies.TryGetValue(prefab, out ready) && ready.Count > 0) {
				copy = ready.Pop();
				despawned.Remove(copy);
				copy.position = pos;
				copy.rotation = rot;
			} else {
				copy = ((GameObject)UnityEngine.Object.Instantiate(prefab.gameObject, pos, rot)).transform;
				copy.parent = copyParent;
				prefabOfCopy.Add(copy, prefab);
			}

			copy.gameObject.SetActiveRecursively(true);
			copy.BroadcastMessage("OnSpawned");
			return copy;
		}

		/// <summary>
		/// Messages go before deactivating, since an inactive object gets none. A null newParent
		/// leaves the object where it is.
		/// </summary>
		public void Despawn(Transform trans, Transform newParent) {
			if (!despawned.Add(trans)) {
				return;
			}

			trans.BroadcastMessage("OnDespawned");
			trans.gameObject.SetActiveRecursively(false);
			if (newParent != null) {
				trans.parent = newParent;
			}

			Transform prefab;
			if (!prefabOfCopy.TryGetValue(trans, out prefab)) {
				return;
			}

			Stack<Transform> ready;
			if (!readyCopies.TryGetValue(prefab, out ready)) {
				ready = new Stack<Transform>();
				readyCopies.Add(prefab, ready);
			}
			ready.Push(trans);
		}

		public bool IsDespawned(Transform trans) {
			return despawned.Contains(trans);
		}
	}

	#endregion pools
}
