/*
 * A level scene (OWS, Zucati, NYSE): the ground around the origin (the camera sees x -120..120, z -124..124), the camera
 * with CameraScript, its HUD, buttons and the level's prefab lists, the fist, MasterAudio, the pool, LevelSettings with
 * its points, the wave manager and the spawners its waves drive (people from the west and east, traffic on a south
 * lane going east and a north lane going west, a helicopter, crates), the loot, food and power-ups that come down at
 * set times, and the prefabs (inactive under "Prefabs", as prefabs are not in a scene) that the pool copies.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Tag = DTUtility.TagType;
using PC = DTUtility.PersonClass;
using PT = DTUtility.PersonType;
using SoundType = MasterAudio.SoundType;
using Type = System.Type;

public static partial class Scenes {
	/// <summary>
	/// The parent of every template below. Level sets it before calling Prefab, Effect or
	/// Particles, because those helpers hang their objects under it. It sits 1000 below the ground
	/// and is made inactive, so the copies the pool makes are the objects that act in the scene.
	/// </summary>
	static Transform prefabs;

	// A prefab: an inactive template the pool copies.
	static GameObject Prefab(string name, Tag tag, Vector3 size, float mass, params Type[] components) {
		// The tag goes in as the enum member's name, so a template's tag string always spells its
		// TagType. Every template starts at the parent's origin; the pool places the copies.
		return Box(name, prefabs, tag.ToString(), Vector3.zero, size, mass, components);
	}

	static GameObject Effect(string name, float life, params Type[] components) {
		GameObject go = Make(name, prefabs, null, Vector3.zero, components);
		// Only a positive life sets up a timer that starts on spawn. DeadPerson, ScoreFloater and
		// the reticles pass 0, so no timer is configured for them here.
		if (life > 0) {
			Set<TimedDestruction>(go, t => { t.Life_Seconds = life; t.Start_Timer_OnSpawn = true; });
		}
		return go;
	}

	static GameObject Particles(string name, float energy) {
		GameObject go = Make(name, prefabs, null, Vector3.zero);
		// Both energy bounds are the same, so every particle lives exactly `energy` seconds.
		// Emission is fixed at 20 so that the only difference between effects is how long their
		// particles last.
		Set<ParticleEmitter>(go, p => { p.minEnergy = p.maxEnergy = energy; p.minEmission = p.maxEmission = 20; });
		return go;
	}

	static GameObject Person(string name, Tag tag, PC cls, PT type, int points, SoundType shot, GameObject projectile, GameObject body) {
		// Every person is a 4x8x4 box of mass 1 that walks paths. Armed classes give a shooting
		// sound; only Dolph and the Grenadier also get a projectile.
		GameObject go = Prefab(name, tag, new Vector3(4, 8, 4), 1, typeof(Person), typeof(PathWalker));
		Set<Person>(go, p => {
			p.innerPersonClass = cls;
			p.personType = type;
			p.Points = points;
			p.ProjectileSoundType = shot;
			p.Projectile_Prefab = projectile;
			p.Projectile_PrefabOffset = new Vector3(0, 6, 0);
			p.deathPrefab = body;
			// Only the Civilian and Suit classes may show the unarmed scared animation. Police,
			// Military and OWS people get false.
			p.canShowUnarmedScaredAnim = cls == PC.Civilian || cls == PC.Suit;
		});
		// Only the clip names "run" and "shoot" are given; no frames are set here.
		Set<exSpriteAnimation>(go, a => a.animations = new List<exSpriteAnimClip> { new exSpriteAnimClip { name = "run" }, new exSpriteAnimClip { name = "shoot" } });
		return go;
	}

	static GameObject Vehicle(string name, Tag tag, Type type, PC people, int minPeople, int maxPeople, GameObject wreck, GameObject explosion) {
		// `type` is the vehicle's own component class (GroundVehicle, Pinto, Ambulance, LimoVIP
		// and so on). Every ground vehicle is a 20x6x10 box of mass 3 that follows paths.
		GameObject go = Prefab(name, tag, new Vector3(20, 6, 10), 3, type, typeof(PathWalker));
		go.rigidbody.drag = 1.5f; // a thrown car comes down within the street
		Set<GroundVehicle>(go, v => {
			v.innerPersonClass = people;
			v.minOccupants = minPeople;
			v.maxOccupants = maxPeople;
			v.deathPrefab = wreck;
			v.explosionPrefab = explosion;
			v.isSmashed = false;
		});
		return go;
	}

	// A vehicle's wreck: a smashed one of its own class (isSmashed stays true) that stands still, fades and sheds tires.
	static GameObject Wreck(string name, Type type, GameObject explosion, GameObject tire) {
		// A wreck is 1 lower than the live vehicle (20x5x10). It keeps its vehicle's class so that
		// the paint fields Paint looks for exist on it too.
		GameObject go = Prefab(name, Tag.deadvehicle, new Vector3(20, 5, 10), 3, type, typeof(FadeOut), typeof(Debris));
		Set<Killable>(go, k => { k.isStationary = true; k.explosionPrefab = explosion; });
		// Shown for 4 to 5 seconds, then faded over 25 frames and handed back to the pool.
		Set<FadeOut>(go, f => { f.minShowTime = 4; f.maxShowTime = 5; f.DespawnAtEnd = true; f.FramesToFade = 25; });
		// Two tires come off each wreck. The tire template passed in from Level lasts 3 seconds.
		Set<Debris>(go, d => { d.Debris_Prefab = tire; d.Number_To_Spawn = 2; d.SpawnInFourCorners = true; });
		return go;
	}

	// The same paint tiles on painted vehicles and their wrecks: tile i is the i-th quarter of the sheet.
	static void Paint(params GameObject[] vehicles) {
		// Seven tile offsets: four across the bottom row in steps of 0.25, then three on the row
		// above. A field named paintTextureTile3 gets Substring(16) = "3", which is index 2, which
		// is (0.5, 0). A number above 7 would throw IndexOutOfRangeException, and a non-numeric
		// suffix would make int.Parse throw.
		Vector2[] tiles = { new Vector2(0, 0), new Vector2(0.25f, 0), new Vector2(0.5f, 0), new Vector2(0.75f, 0), new Vector2(0, 0.25f), new Vector2(0.25f, 0.25f), new Vector2(0.5f, 0.25f) };
		foreach (GameObject go in vehicles) {
			Killable k = go.GetComponent<Killable>();
			// GetFields returns the public fields, inherited ones included. Every field whose name
			// starts with "paintTextureTile" is set by reflection on the Killable found on the
			// object.
			foreach (System.Reflection.FieldInfo f in k.GetType().GetFields().Where(f => f.Name.StartsWith("paintTextureTile"))) {
				f.SetValue(k, tiles[int.Parse(f.Name.Substring(16)) - 1]);
			}
			// Billboard trucks and their wrecks also get their ad choices: the first three tiles,
			// (0,0), (0.25,0) and (0.5,0).
			if (k is BillboardTruck) {
				((BillboardTruck)k).adPaintOptions = tiles.Take(3).ToArray();
			}
		}
	}

	static GameObject Drop(string name, Tag tag, int points, int health, SoundType grab, GameObject grabParticles) {
		// Every drop is a 4x4x4 box of mass 1 that carries points, health, a grab sound and grab
		// particles, and stays where it lands.
		GameObject go = Prefab(name, tag, new Vector3(4, 4, 4), 1, typeof(Drop));
		Set<Drop>(go, d => { d.Points = points; d.HealthPoints = health; d.GrabSoundType = grab; d.GrabParticlePrefab = grabParticles; d.isStationary = true; });
		return go;
	}

	// A power-up drop spins in the power-up panel; the ones used by dragging spin their first child.
	static GameObject PowerUp(string name, Tag tag, GameObject grabParticles) {
		// A power-up drop gives 0 points and 0 health, and plays the PowerUp sound.
		GameObject go = Drop(name, tag, 0, 0, SoundType.PowerUp, grabParticles);
		// For pepper spray, magnetron, doughnut box and plastique, a child named "<name>Model"
		// carries the spin. Every other power-up spins the drop itself.
		GameObject spinner = (tag == Tag.pepperspray || tag == Tag.magnetron || tag == Tag.donutbox || tag == Tag.plastique) ? Make(name + "Model", go.transform, null, Vector3.zero) : go;
		Clips(spinner, 1, "DropSpin");
		spinner.AddComponent<ZeroAnimation>();
		if (tag == Tag.magnetron) {
			// No life is set on this timer here, so the component's own values apply.
			go.AddComponent<TimedDestruction>(); // it pulls for its time, then goes
		}
		return go;
	}

	static GameObject Point(string name, Transform parent, float x, float z) {
		// A bare marker on the ground plane (y 0).
		return Make(name, parent, null, new Vector3(x, 0, z));
	}

	static Transform[] Points(string name, Transform parent, params float[] xz) {
		// The values are read as x,z pairs, and a trailing odd value is dropped by the integer
		// division. Points("VIPCarSpot", p, -60, 45) gives one marker, VIPCarSpot0, at (-60, 0,
		// 45).
		Transform[] points = new Transform[xz.Length / 2];
		for (int i = 0; i < points.Length; i++) {
			points[i] = Point(name + i, parent, xz[2 * i], xz[2 * i + 1]).transform;
		}
		return points;
	}

	static WaveSpecifics Wave(int level, int wave, int delay, int min, int max, int seconds, int scared, PC people, GameObject prefab) {
		// A null prefab leaves specificPrefab null, so the row names only a class. Otherwise the
		// prefab's transform is stored.
		return new WaveSpecifics { SpawnLevelNumber = level, SpawnWaveNumber = wave, WaveDelaySeconds = delay, MinToSpawn = min,
			MaxToSpawn = max, TimeToSpawnWholeWave = seconds, spawnScaredPercentage = scared, personClass = people,
			specificPrefab = prefab == null ? null : prefab.transform };
	}

	/// <summary>
	/// The order of steps matters. The pool and the inactive Prefabs parent come first. Each
	/// template is built after the templates it refers to (effects, then projectiles, people and
	/// vehicles). The camera components are filled before the spawners. The power-up fields must be
	/// set before the drop waves read them back.
	/// </summary>
	public static void Level(LevelSettings.GameLevel gameLevel) {
		Make("Pool", null, null, Vector3.zero, typeof(DTUtility.SpawnPool));
		prefabs = Make("Prefabs", null, null, new Vector3(0, -1000, 0)).transform;
		prefabs.gameObject.active = false;

		// Effects.
		GameObject explosion = Particles("Explosion", 1), sparks = Particles("GrabSparks", 0.5f), stars = Particles("Stars", 0.5f);
		GameObject smoke = Particles("SmokeTrail", 1);
		// The timer matches the particle energy, so the trail object goes when its last particles
		// do. The throw trail below pairs 0.5 with 0.5 the same way.
		Set<TimedDestruction>(smoke, t => t.Life_Seconds = 1);
		GameObject trail = Particles("ThrowTrail", 0.5f);
		Set<TimedDestruction>(trail, t => t.Life_Seconds = 0.5f);
		GameObject tire = Effect("Tire", 3, typeof(MeshRenderer), typeof(CarTire));
		GameObject deadPerson = Effect("DeadPerson", 0, typeof(MeshRenderer), typeof(DeadBody));
		// Effect tags nothing, so the body gets its deadperson tag here.
		deadPerson.tag = Tag.deadperson.ToString();
		// Each painted vehicle gets a wreck of its own class. The sedan, taxi and police car share
		// the plain GroundVehicle wreck.
		GameObject wreck = Wreck("Wreck", typeof(GroundVehicle), explosion, tire), limoWreck = Wreck("LimoWreck", typeof(LimoVIP), explosion, tire);
		GameObject jeepWreck = Wreck("JeepWreck", typeof(Jeep), explosion, tire), mclarenWreck = Wreck("McLarenWreck", typeof(Mclaren), explosion, tire);
		GameObject billboardWreck = Wreck("BillboardTruckWreck", typeof(BillboardTruck), explosion, tire);
		Set<LimoVIP>(limoWreck, v => { v.innerPersonClass = PC.Suit; v.minOccupants = 1; v.maxOccupants = 3; }); // the VIPs stay inside
		// The Pinto wreck is built by hand, not through Wreck. It has a sphere collider and
		// flickers out instead of fading, and it gets no tires.
		GameObject pintoWreck = Make("PintoWreck", prefabs, Tag.deadpinto.ToString(), Vector3.zero, typeof(MeshRenderer), typeof(SphereCollider), typeof(Rigidbody), typeof(Pinto), typeof(ExplosionThrowCaller), typeof(FlickerOut));
		pintoWreck.transform.localScale = new Vector3(20, 5, 10);
		// A sphere collider's radius scales with the largest axis of the object, so 1.5 × 20 gives
		// 30 world units, reaching beyond the 20-long body.
		Set<SphereCollider>(pintoWreck, s => s.radius = 1.5f);
		Set<Killable>(pintoWreck, k => k.isStationary = true);
		GameObject blast = Effect("Blast", 1, typeof(MeshRenderer), typeof(SphereCollider), typeof(ExplosionThrowCaller)); // throws the people near it
		blast.transform.localScale = new Vector3(30, 30, 30);
		// Smash lasts 1 second and SuperSmash 1.5 seconds. SmallSmash lasts 0.5 seconds and has no
		// scale-out.
		GameObject smash = Effect("Smash", 1, typeof(ScaleOut)), superSmash = Effect("SuperSmash", 1.5f, typeof(ScaleOut)), smallSmash = Effect("SmallSmash", 0.5f);
		foreach (GameObject s in new[] { smash, superSmash }) {
			// Both smashes start 40 wide and flat and scale out over 0.5 seconds. Here they differ
			// only in their lifetime.
			Set<ScaleOut>(s, o => { o.InitialScale = new Vector3(40, 1, 40); o.minShowTime = o.maxShowTime = 0.5f; o.DespawnAtEnd = true; });
		}
		GameObject floater = Effect("ScoreFloater", 0, typeof(exSpriteFont), typeof(MeshRenderer), typeof(ScoreFloater), typeof(FadeIn));
		// The floater has no timer. It shows for exactly 1 second, fading over 10 frames.
		Set<FadeIn>(floater, f => { f.minShowTime = f.maxShowTime = 1; f.FramesToFade = 10; });
		GameObject reticle = Effect("Reticle", 0, typeof(Reticle));
		reticle.GetComponent<Reticle>().rings = new[] { Clips(Make("Ring0", reticle.transform, null, Vector3.zero), 0.5f, "spin"), Clips(Make("Ring1", reticle.transform, null, Vector3.zero), 0.5f, "spin") };
		// One reticle per level. They are wired to level1PowerUpReticle through
		// level3PowerUpReticle below.
		GameObject[] puReticles = { Effect("PowerUpReticle1", 0), Effect("PowerUpReticle2", 0), Effect("PowerUpReticle3", 0) };
		// The tank reticle goes after 2 seconds.
		GameObject tankReticle = Effect("TankReticle", 2);

		// Projectiles, people, vehicles, helicopter.
		GameObject heliMissile = Prefab("HeliMissile", Tag.missile, new Vector3(3, 3, 3), 1, typeof(HeliMissile));
		GameObject dolphMissile = Prefab("DolphMissile", Tag.dolphmissile, new Vector3(3, 3, 3), 1, typeof(DolphMissile));
		GameObject grenade = Prefab("Grenade", Tag.launchedgrenade, new Vector3(3, 3, 3), 1, typeof(LaunchedGrenade));
		foreach (GameObject p in new[] { heliMissile, dolphMissile, grenade }) {
			Clips(p, 1, "fly");
			// Kinematic, so that physics never pushes the projectiles; they move only by their own
			// scripts.
			p.rigidbody.isKinematic = true;
			Set<Killable>(p, k => { k.explosionPrefab = explosion; k.isStationary = true; });
		}
		// Only the two missiles leave smoke trails; the grenade has none.
		heliMissile.GetComponent<HeliMissile>().Smoke_Trail_Prefab = smoke;
		dolphMissile.GetComponent<DolphMissile>().Smoke_Trail_Prefab = smoke;

		// Civilians and protesters carry -50, the only negative values among people. Cops carry
		// 50, SWAT and Rambo 75, and Suits, Dolph and the Grenadier 100.
		GameObject civ = Person("Civilian", Tag.civperson, PC.Civilian, PT.Civilian, -50, SoundType.None, null, deadPerson);
		GameObject suit = Person("Suit", Tag.suitperson, PC.Suit, PT.Suit, 100, SoundType.None, null, deadPerson);
		GameObject cop = Person("Cop", Tag.policeperson, PC.Police, PT.BluePolice, 50, SoundType.CopShooting, null, deadPerson);
		GameObject swat = Person("Swat", Tag.policeperson, PC.Police, PT.SWAT, 75, SoundType.CopShooting, null, deadPerson);
		GameObject rambo = Person("Rambo", Tag.armyperson, PC.Military, PT.ArmyRambo, 75, SoundType.RamboShooting, null, deadPerson);
		GameObject dolph = Person("Dolph", Tag.armyperson, PC.Military, PT.ArmyDolph, 100, SoundType.RamboShooting, dolphMissile, deadPerson);
		GameObject grenadier = Person("Grenadier", Tag.armyperson, PC.Military, PT.Grenadier, 100, SoundType.GrenadeLaunch, grenade, deadPerson);
		GameObject protester = Person("Protester", Tag.owsperson, PC.OWS, PT.OWS, -50, SoundType.None, null, deadPerson);

		GameObject firstAid = Drop("FirstAidKit", Tag.firstaidkit, 0, 200, SoundType.HealthBoost, sparks);
		GameObject sedan = Vehicle("Sedan", Tag.sedan, typeof(GroundVehicle), PC.Civilian, 1, 2, wreck, explosion);
		// The sedan alone sheds a single tire while driving, after 2 to 4 seconds.
		Set<TimedDebris>(sedan, d => { d.debrisPrefab = tire; d.totalNumberAvailable = 1; d.minWaitToSpawn = 2; d.maxWaitToSpawn = 4; });
		GameObject taxi = Vehicle("Taxi", Tag.taxi, typeof(GroundVehicle), PC.Civilian, 1, 1, wreck, explosion);
		GameObject pinto = Vehicle("Pinto", Tag.pinto, typeof(Pinto), PC.Civilian, 1, 1, pintoWreck, explosion);
		GameObject policeCar = Vehicle("PoliceCar", Tag.policecar, typeof(GroundVehicle), PC.Police, 1, 2, wreck, explosion);
		Set<GroundVehicle>(policeCar, v => { v.armedVehicleSoundType = SoundType.Siren; v.exitVehicleSoundType = SoundType.CopExitVehicle; });
		GameObject swatCar = Vehicle("SwatTruck", Tag.swatcar, typeof(GroundVehicle), PC.Police, 2, 3, wreck, explosion);
		// The SWAT truck carries 2 to 3 occupants and names the Swat prefab as its specific
		// occupant.
		Set<GroundVehicle>(swatCar, v => { v.innerPersonSpecific = swat; v.exitVehicleSoundType = SoundType.CopExitVehicle; });
		// Its death prefab is the FirstAidKit drop rather than a wreck.
		GameObject ambulance = Vehicle("Ambulance", Tag.ambulance, typeof(Ambulance), PC.Civilian, 1, 1, firstAid, explosion);
		Make("AmbulanceLights", ambulance.transform, null, Vector3.zero, typeof(MeshRenderer));
		Sound(ambulance, "siren", 2);
		GameObject limo = Vehicle("Limo", Tag.limo, typeof(LimoVIP), PC.Suit, 1, 3, limoWreck, explosion);
		GameObject jeep = Vehicle("Jeep", Tag.jeep, typeof(Jeep), PC.Civilian, 1, 2, jeepWreck, explosion);
		GameObject mclaren = Vehicle("McLaren", Tag.mclaren, typeof(Mclaren), PC.Civilian, 1, 1, mclarenWreck, explosion);
		GameObject billboard = Vehicle("BillboardTruck", Tag.billboardtruck, typeof(BillboardTruck), PC.Civilian, 1, 1, billboardWreck, explosion);
		// This runs only after both the vehicles and their wrecks exist. The sedan, taxi, police
		// car, SWAT truck, ambulance and Pinto are not painted.
		Paint(limo, limoWreck, jeep, jeepWreck, mclaren, mclarenWreck, billboard, billboardWreck);
		// Both air vehicles share the heli tag and a 16x6x16 box. They differ in component class,
		// and only the helicopter gets a rotor.
		GameObject heli = Prefab("Helicopter", Tag.heli, new Vector3(16, 6, 16), 3, typeof(Helicopter)), corsair = Prefab("Corsair", Tag.heli, new Vector3(16, 6, 16), 3, typeof(Corsair));
		foreach (GameObject air in new[] { heli, corsair }) {
			// Downed air vehicles leave the plain ground wreck.
			Set<AirVehicle>(air, h => { h.Projectile_Prefab = heliMissile; h.ProjectileSoundType = SoundType.HeliShooting; h.explosionPrefab = explosion; h.deathPrefab = wreck; h.isStationary = true; });
		}
		Set<exSpriteAnimation>(Make("rotor", heli.transform, null, Vector3.zero), a => a.animations = new List<exSpriteAnimClip> { new exSpriteAnimClip { name = "spin" } });

		// Drops and power-ups.
		string[] lootNames = { "Coin", "StackOBux", "TopHat", "MoneyBag", "Rolex", "GoldBar", "Diamond", "Deed" };
		Tag[] lootTags = { Tag.coin, Tag.stackobux, Tag.tophat, Tag.moneybag, Tag.rolex, Tag.goldbar, Tag.diamond, Tag.deed };
		GameObject[] loot = new GameObject[lootNames.Length];
		for (int i = 0; i < loot.Length; i++) {
			// Loot points rise by 100 per kind: Coin 100, StackOBux 200, and so on up to Deed 800.
			loot[i] = Drop(lootNames[i], lootTags[i], 100 * (i + 1), 0, SoundType.MoneyGrab, sparks);
		}
		// The doughnut is not in the health list. It reaches play only as the doughnut box's death
		// prefab and through the food drops.
		GameObject doughnut = Drop("Doughnut", Tag.doughnut, 0, 50, SoundType.MunchMunch, sparks);
		// The health values are 50, 50, 75, 75 and 200. The food waves use the first four entries;
		// the first-aid kit comes from the ambulance.
		GameObject[] health = { Drop("HotDog", Tag.hotdog, 0, 50, SoundType.MunchMunch, sparks), Drop("Pretzel", Tag.pretzel, 0, 50, SoundType.MunchMunch, sparks),
			Drop("Burrito", Tag.burrito, 0, 75, SoundType.MunchMunch, sparks), Drop("Taco", Tag.taco, 0, 75, SoundType.MunchMunch, sparks), firstAid };
		GameObject cog = Drop("ShieldCog", Tag.shieldcog, 0, 0, SoundType.UpgradeFound, sparks);
		GameObject crate = Prefab("Crate", Tag.crate, new Vector3(6, 6, 6), 1, typeof(Killable));
		// A smashed crate leaves a ShieldCog drop and plays the crate-smash sound.
		Set<Killable>(crate, k => { k.deathPrefab = cog; k.isStationary = true; k.explosionPrefab = explosion; k.ExplosionSoundType = SoundType.CrateSmash; });

		// The camera stands CameraDistance back along the fist-to-ground direction, so the origin
		// lies straight ahead of it.
		GameObject cam = Make("Main Camera", null, "MainCamera", -FistToGround.normalized * CameraDistance, typeof(Camera), typeof(AudioSource),
			typeof(CameraScript), typeof(DropsByClass), typeof(PeopleByClass), typeof(VehiclesByClass), typeof(MiscPrefabs));
		cam.transform.forward = FistToGround;
		cam.GetComponent<Camera>().orthographicSize = ViewHalfHeight;
		// Set hands back the component, which the power-up loop and the drop waves use below.
		DropsByClass drops = Set<DropsByClass>(cam, d => {
			d.SuitDrops = loot;
			d.HealthDrops = health;
			d.BoxCommando = crate;
			d.ScoreFloater = floater;
			d.floaterParent = Make("Floaters", null, null, Vector3.zero).transform;
			d.PintoExplosionObject = explosion.transform;
			d.tankReticle = tankReticle.transform;
			d.level1PowerUpReticle = puReticles[0].transform;
			d.level2PowerUpReticle = puReticles[1].transform;
			d.level3PowerUpReticle = puReticles[2].transform;
		});
		// Each public GameObject field ending in "Object" must be a key of PowerUpTags, or the
		// lookup throws KeyNotFoundException. "EMPObject" becomes a drop named "EMP" tagged
		// empgrenade.
		foreach (System.Reflection.FieldInfo f in typeof(DropsByClass).GetFields()) { // each "<X>Object" power-up, tagged with its TagType
			if (f.Name.EndsWith("Object") && f.FieldType == typeof(GameObject)) {
				GameObject pu = PowerUp(f.Name.Replace("Object", ""), PowerUpTags[f.Name], sparks);
				f.SetValue(drops, pu);
				// Only the doughnut box and plastique leave something behind: doughnuts and the
				// blast.
				if (f.Name == "DoughnutBoxObject") {
					pu.GetComponent<Drop>().deathPrefab = doughnut;
				} else if (f.Name == "PlastiqueObject") {
					pu.GetComponent<Drop>().deathPrefab = blast;
				}
			}
		}
		Set<PeopleByClass>(cam, p => {
			p.civPeople = Choices(civ, 1);
			p.suitPeople = Choices(suit, 1);
			// Each prefab is paired with a number. Police give cop 3 to SWAT 1, and military give
			// Rambo 2, Dolph 1 and the Grenadier 1.
			p.policePeople = Choices(cop, 3, swat, 1);
			p.militaryPeople = Choices(rambo, 2, dolph, 1, grenadier, 1);
			p.owsPeople = Choices(protester, 1);
		});
		// Eight kinds of traffic, with sedan 3, taxi 2 and 1 each for the rest. The ambulance and
		// SWAT truck are absent; they come only from the triggered spawners below.
		Set<VehiclesByClass>(cam, v => v.civilianGroundVehicles = Choices(sedan, 3, taxi, 2, pinto, 1, policeCar, 1, limo, 1,
			jeep, 1, mclaren, 1, billboard, 1));
		cam.GetComponent<MiscPrefabs>().reticlePrefab = reticle.transform;
		CameraScript script = cam.GetComponent<CameraScript>();
		Transform hud = Make("HUD", null, null, HudOrigin).transform;
		// Set returns the spawner component, which is stored straight into the script. The
		// ambulance starts where west traffic does, at (-150, 0, -40).
		script.AmbulanceSpawner = Set<TriggeredPrefabSpawner>(Make("AmbulanceSpawner", null, null, new Vector3(-150, 0, -40)), t => t.PrefabToSpawn = ambulance);
		script.SwatSpawner = new[] { Set<TriggeredPrefabSpawner>(Make("SwatSpawnerWest", null, null, new Vector3(-150, 0, -40)), t => t.PrefabToSpawn = swatCar),
			Set<TriggeredPrefabSpawner>(Make("SwatSpawnerEast", null, null, new Vector3(150, 0, 40)), t => t.PrefabToSpawn = swatCar) };
		script.StarParticlePrefab = stars;
		// Eight targets at z -60, every 20 from x -70 to 70. The loop below lifts each to y 60.
		script.MissileTargets = Points("MissileTarget", null, -70, -60, -50, -60, -30, -60, -10, -60, 10, -60, 30, -60, 50, -60, 70, -60);
		foreach (Transform t in script.MissileTargets) {
			t.position += new Vector3(0, 60, 0);
		}
		script.GrenadeTarget = Make("GrenadeTarget", null, null, new Vector3(0, 40, -60)).transform;
		// Loot flies to the north-west corner, health to the north-east and power-ups to the north
		// center, all 20 up.
		script.lootFlySpotTrans = Make("LootFlySpot", null, null, new Vector3(-100, 20, 100)).transform;
		script.healthFlySpotTrans = Make("HealthFlySpot", null, null, new Vector3(100, 20, 100)).transform;
		script.powerupFlySpotTrans = Make("PowerUpFlySpot", null, null, new Vector3(0, 20, 110)).transform;
		GameObject fbScore = Make("FacebookScorePrefab", hud, null, HudOrigin, typeof(UISprite));
		// The score row's three labels are children of its sprite, all placed at HudOrigin.
		foreach (string part in new[] { "topscore1_rank", "topscore1_name", "topscore1_score" }) {
			Make(part, fbScore.transform, null, HudOrigin, typeof(UILabel));
		}
		script.FacebookScorePrefab = fbScore.transform;
		script.wrapUpIntroMusic = new AudioClip("wrapup_intro", 4);
		script.wrapUpLoopMusic = new AudioClip("wrapup_loop", 8);
		// Hud and the Button calls below read the script's panel fields (pauseScreen,
		// gameOverScreen and the rest), so they follow this call.
		Blanks(script, hud);
		Hud(script);
		Button(typeof(PauseIcon), hud);
		Button(typeof(Unpause), script.pauseScreen);
		// This must come after Hud, which turned every wrap-up collider off. The first collider's
		// object is renamed and moved under the wrap-up holder.
		GameObject restart = script.wrapUpButtonColliders[0].gameObject; // Restart takes a touch once the game turns its collider on
		restart.name = "Restart";
		restart.transform.parent = script.WrapUpHolder.transform;
		restart.AddComponent<RestartButton>();
		Button(typeof(RebootButton), script.gameOverScreen);
		// Button makes one copy per panel, so HideGameOver exists on both game-over screens.
		Button(typeof(HideGameOverButton), script.gameOverScreen, script.gameOverNoRebootsScreen);
		Button(typeof(DismissWaveUpButton), script.waveCompParent);
		Button(typeof(DismissPowerupFlyinPanelButton), script.powerupFlyIn);
		Button(typeof(HideRatingPopupButton), script.fiveStarRatingPopup);
		Button(typeof(HideFacebookScoresButton), script.facebookScoresPrefab);

		// The fist: it follows the finger on its plane, 513.5 above the ground, and kills what stands on the ground
		// where the finger points (its collider is a column from below the ground to 500 up, 613 ahead of it).
		GameObject fist = Box("DeathCylinder", null, "ignore", new Vector3(0, -FistToGround.y, 0), new Vector3(20, 850, 20), 1, typeof(DeathCylinder));
		fist.rigidbody.isKinematic = true;
		// Collider values are local, so world offsets are divided by the box's scale (850 tall, 20
		// deep). The world center's y is the fist's height plus 240 plus FistToGround.y, which
		// equals 240. It spans ±260, from -20 to 500, whatever FistToGround is. Changing the box
		// size means changing these divisors.
		Set<BoxCollider>(fist, c => { c.isTrigger = true; c.center = new Vector3(0, (240 + FistToGround.y) / 850, FistToGround.z / 20); c.size = new Vector3(1, 520f / 850, 1); });
		Set<DeathCylinder>(fist, d => {
			d.throwParticle = trail.transform;
			// The no-crack variants use the same smash templates as the cracking ones.
			d.superSmashPrefab = d.superSmashPrefabNoCrack = superSmash.transform;
			d.normalSmashPrefab = d.normalSmashPrefabNoCrack = smash.transform;
			d.smallSmashPrefab = smallSmash.transform;
		});

		// Audio is set up in game-level mode before the spawners that play sounds exist.
		MasterAudioOf(MasterAudio.MasterAudioMode.GameLevel);
		// Only the prefabs that waves or props name directly are passed on; every other prefab is
		// reached through the camera's class lists.
		LevelAndSpawners(gameLevel, rambo, grenadier, heli, corsair, crate, limo);

		// Loot, food and power-ups come down at set times of the level; the ground stops what falls or is thrown.
		List<GameObject> powerUps = new List<GameObject>();
		// The power-ups are read back from the fields the reflection loop filled, one per key, 23
		// in all. A key with no matching field would make GetField return null.
		foreach (string field in PowerUpTags.Keys) {
			powerUps.Add((GameObject)typeof(DropsByClass).GetField(field).GetValue(drops));
		}
		// Power-ups fall at 8, 28, 48, 68 and 88 seconds into the level.
		DropWaves<DropWaveSpawner>("PowerUpDrops", new Vector3(-40, 0, -20), powerUps.ToArray(), 8, 28, 48, 68, 88);
		// Food falls at 12, 32, 52 and 72 seconds. Loot uses only its first three kinds, Coin,
		// StackOBux and TopHat, at 5, 20, 40, 60 and 80 seconds.
		DropWaves<FruitWaveSpawner>("FoodDrops", new Vector3(60, 0, 20), new[] { health[0], health[1], health[2], health[3], doughnut }, 12, 32, 52, 72);
		DropWaves<DropWaveSpawner>("LootDrops", new Vector3(-60, 0, 20), new[] { loot[0], loot[1], loot[2] }, 5, 20, 40, 60, 80);
		// The ground is 1 thick, centered at -0.5, so its top surface is y 0, and it is 2000 wide
		// each way.
		Set<BoxCollider>(Make("Ground", null, Tag.groundplane.ToString(), Vector3.zero), c => { c.center = new Vector3(0, -0.5f, 0); c.size = new Vector3(2000, 1, 2000); });
	}

	/// <summary>
	/// Keys must spell DropsByClass field names exactly: the reflection loop looks them up by field
	/// name, and the drop waves look fields up by key. The values are the tags the power-up drops
	/// carry.
	/// </summary>
	static readonly Dictionary<string, Tag> PowerUpTags = new Dictionary<string, Tag> {
		{ "HateradeObject", Tag.haterade }, { "StopwatchObject", Tag.corporatestandstill }, { "StockMarketCrashObject", Tag.stockmarketcrash },
		{ "CaltropsObject", Tag.caltrops }, { "FrequentFlyerObject", Tag.frequentflyer }, { "CashCowObject", Tag.cashcow },
		{ "MilitaryBudgetCutObject", Tag.militarybudgetcut }, { "LotteryTicketObject", Tag.lotteryticket }, { "PhishingScamObject", Tag.phishingscam },
		{ "MagnetronObject", Tag.magnetron }, { "PepperObject", Tag.pepperspray }, { "RetirementBonusObject", Tag.retirementbonus },
		{ "MissileRepellentObject", Tag.missilerepellent }, { "DarkTonicDrinkObject", Tag.darktonicdrink }, { "DoughnutBoxObject", Tag.donutbox },
		{ "GarageSaleObject", Tag.garagesale }, { "PiggyBankObject", Tag.piggybank }, { "JoggingSuitObject", Tag.joggingsuit },
		{ "EMPObject", Tag.empgrenade }, { "VacuutronObject", Tag.vacuutron }, { "PlastiqueObject", Tag.plastique },
		{ "KevlonObject", Tag.kevlon }, { "NanobotObject", Tag.nanobot } };

	// A HUD button, named after what it does ("click Reboot"), on each panel that shows it: it can be pressed only while one is.
	static void Button(Type type, params Transform[] panels) {
		foreach (Transform panel in panels) {
			// The object is named by removing "Button" from the type's name: RebootButton becomes
			// "Reboot", DismissTutorialButton becomes "DismissTutorial", and PauseIcon keeps its
			// name. Each copy is tagged ignore and placed at its panel's position.
			Make(type.Name.Replace("Button", ""), panel, "ignore", panel.position, typeof(UISprite), type);
		}
	}

	// Where the HUD's pieces rest, in HUD pixels: the panels that slide in start off screen.
	static void Hud(CameraScript s) {
		// All fourteen panels and pieces start inactive and are shown later.
		foreach (Transform t in new[] { s.pauseScreen, s.gameOverScreen, s.gameOverNoRebootsScreen, s.waveCompParent, s.youWinText, s.powerupFlyIn,
			s.powerUpArrow, s.tutorialArrow, s.objectivePopupHolder, s.titanEyesPrefab, s.WrapUpHolder.transform, s.FacebookScorePrefab,
			s.fiveStarRatingPopup, s.facebookScoresPrefab }) {
			// Position values are in HUD pixels on the 960x640 screen.
			t.gameObject.active = false;
		}
		// y 905 is above the top edge. The game-over screens below sit at -70, under the bottom
		// edge.
		s.pauseScreen.position = new Vector3(480, 905, 0);
		s.gameOverScreen.position = s.gameOverNoRebootsScreen.position = new Vector3(480, -70, 0);
		s.youWinShadow.position = new Vector3(335, 0, 0);
		s.youWinText.position = new Vector3(659, 0, 0);
		s.waveCompletedShadow.position = new Vector3(333, 0, 0);
		s.waveCompletedText.position = new Vector3(643, 0, 0);
		// x 1440 lies a whole screen to the right, ready to slide in; the Facebook scores panel
		// waits there too.
		s.powerupFlyIn.position = new Vector3(1440, 0, 0);
		// y 1200 puts the rating popup far above the screen.
		s.fiveStarRatingPopup.position = new Vector3(480, 1200, 0);
		s.facebookScoresPrefab.position = new Vector3(1440, 0, 0);
		// The wrap-up buttons and the play-next buttons are hidden together as one sequence.
		foreach (UISprite sprite in s.wrapUpButtons.Concat(s.playNextLevelButtons)) { // shown when the wrap-up is done
			sprite.enabled = false;
		}
		foreach (Collider button in s.wrapUpButtonColliders) {
			button.enabled = false;
		}
		foreach (UISprite sprite in s.powerUpBgSprites) {
			sprite.enabled = false;
		}
		foreach (UISprite sprite in s.powerUpDepletionSprites) {
			sprite.enabled = false;
		}
		// The high-score list does not scroll at the start.
		s.HighScoreScroller.scroll = false;
		foreach (Transform icon in s.DropCurrent) { // the current loot's icon
			icon.gameObject.AddComponent<UISprite>();
		}
	}

	// LevelSettings with the level's points, the waves, and the spawners the waves drive.
	static void LevelAndSpawners(LevelSettings.GameLevel gameLevel, GameObject rambo, GameObject grenadier, GameObject heli, GameObject corsair, GameObject crate, GameObject limo) {
		Transform points = Make("LevelPoints", null, null, Vector3.zero).transform;
		LevelSettings settings = Make("LevelSettings", null, null, Vector3.zero, typeof(LevelSettings)).GetComponent<LevelSettings>();
		settings.gameLevel = gameLevel;
		settings.pickupPoints = new Transform[4];
		string[] exits = { "North", "South", "East", "West" };
		// The reach runs to ±120 on x and ±124 on z. North and South at ±130 sit 6 past it, and
		// East and West at ±125 sit 5 past it.
		float[] exitXZ = { 0, 130, 0, -130, 125, 0, -125, 0 }; // just out of sight
		for (int i = 0; i < 4; i++) {
			settings.pickupPoints[i] = Point(exits[i] + "PickupPoint", points, exitXZ[2 * i], exitXZ[2 * i + 1]).transform;
			// Each exit point gets an "escape" clip.
			Clips(settings.pickupPoints[i].gameObject, 1, "escape");
		}
		settings.vipPickupPoints = new[] { Point("VIPPickupPoint", points, -60, 60).transform };
		settings.vipCarTargets = Points("VIPCarSpot", points, -60, 45);
		// Four SWAT targets: two south of the middle at z -30 and two north at z 30, each 30 or 60
		// off center.
		settings.swatTargets = Points("SwatTarget", points, -60, -30, 60, -30, -30, 30, 30, 30);
		// Garage sales sit off screen at x ±150, one on each side.
		settings.garageSalePoints = Points("GarageSale", points, -150, 60, 150, -60);
		settings.carTargets = Points("CarExit", points, 160, -40, -160, 40);
		settings.superPlastiqueLocations = Points("SuperPlastique", points, -50, -20, 50, -20, -50, 40, 50, 40);
		settings.reachMin = new Vector3(-120, 0, -124);
		settings.reachMax = new Vector3(120, 0, 124);
		settings.pointsToBeatLevel = 25000;
		// Every level starts with no tents; only OWS gets two, at z 70.
		settings.tents = new Tent[0];
		if (gameLevel == LevelSettings.GameLevel.OWS) {
			settings.tents = new[] { MakeTent(-40, 70), MakeTent(40, 70) };
		}
		Blanks(settings, Make("TutorialPanels", null, null, HudOrigin).transform);
		foreach (Tutorials.TutorialTip tip in settings.tutorialTips) {
			// Both of each tip's panels start hidden. Only the main panel gets a dismiss button.
			tip.panel.gameObject.active = tip.altPanel.gameObject.active = false;
			Button(typeof(DismissTutorialButton), tip.panel.transform);
		}
		LevelWaves(gameLevel, rambo, grenadier, heli, corsair, crate, limo);
	}

	static Tent MakeTent(float x, float z) {
		// A 16x10x16 tent at ground level.
		return (Tent)Prop("Tent", Tag.tent, new Vector3(x, 0, z), new Vector3(16, 10, 16), typeof(Tent));
	}

	// A standing killable of the scene (tree, tent): it does not move or fall.
	static Killable Prop(string name, Tag tag, Vector3 pos, Vector3 size, Type type = null) {
		// With no type given, the prop is a plain Killable. Kinematic keeps physics from moving
		// it.
		GameObject go = Box(name, null, tag.ToString(), pos, size, 1, type ?? typeof(Killable));
		go.rigidbody.isKinematic = true;
		Killable k = go.GetComponent<Killable>();
		k.isStationary = true;
		return k;
	}

	// Three levels of two 15 s waves; each wave row of a spawner: level, wave, delay, min, max, seconds to spawn them,
	// percent spawned scared (armed), class, prefab (null: one of the class).
	static void LevelWaves(LevelSettings.GameLevel gameLevel, GameObject rambo, GameObject grenadier, GameObject heli, GameObject corsair, GameObject crate, GameObject limo) {
		// Levels here are numbered 0 to 2 and waves 0 to 1, matching the numbers in the spawner
		// rows below.
		LevelWaveManager waves = Make("LevelWaveManager", null, null, Vector3.zero, typeof(LevelWaveManager)).GetComponent<LevelWaveManager>();
		waves.levels = new LevelSpecifics[3];
		for (int l = 0; l < 3; l++) {
			// Only the first wave starts music (level1_music and so on); the second keeps it
			// playing.
			waves.levels[l] = new LevelSpecifics { TransitionMusic = new AudioClip("level_transition", 3), WaveSettings = new[] {
				new LevelWave { WaveDuration = 15, WaveMusic = new AudioClip("level" + (l + 1) + "_music", 600) },
				new LevelWave { WaveDuration = 15, KeepPreviousMusic = true } } };
		}
		// On the OWS level the local crowd is protesters; on every other level it is civilians.
		PC locals = gameLevel == LevelSettings.GameLevel.OWS ? PC.OWS : PC.Civilian;
		// The order fixes the indices used below: 2 is west traffic, 3 is east traffic and 4 is
		// the helipad. The first row reads: after 1 second, 2 to 3 locals over 6 seconds, 10
		// percent of them armed. The Helipad has no row for the first wave of level 0 or the
		// second wave of level 2.
		waves.waveSpawners = new WaveSyncroPrefabSpawner[] {
			Spawner<PersonSyncroWaveSpawner>("PeopleWest", -130, 0, 10, 0, 10,
				Wave(0, 0, 1, 2, 3, 6, 10, locals, null), Wave(0, 1, 0, 2, 3, 6, 10, PC.Suit, null), Wave(1, 0, 0, 2, 2, 4, 100, PC.Police, null),
				Wave(1, 1, 0, 3, 3, 6, 10, PC.Suit, null), Wave(2, 0, 0, 2, 2, 4, 100, PC.Military, null), Wave(2, 1, 0, 3, 3, 6, 10, PC.Suit, null)),
			Spawner<PersonSyncroWaveSpawner>("PeopleEast", 130, 0, -10, 0, 10,
				Wave(0, 0, 2, 1, 2, 4, 0, PC.Suit, null), Wave(0, 1, 2, 1, 2, 4, 100, PC.Police, null), Wave(1, 0, 0, 2, 3, 6, 10, locals, null),
				Wave(1, 1, 0, 1, 2, 4, 100, PC.Military, null), Wave(2, 0, 0, 2, 3, 4, 100, PC.Police, null), Wave(2, 1, 0, 2, 2, 4, 10, locals, null)),
			Spawner<VehicleSyncroWaveSpawner>("TrafficWest", -150, 0, -40, 0, 0,
				Wave(0, 0, 2, 1, 1, 2, 0, PC.None, null), Wave(0, 1, 0, 1, 2, 6, 0, PC.None, null), Wave(1, 0, 0, 2, 2, 8, 20, PC.None, null),
				Wave(1, 1, 0, 2, 2, 8, 0, PC.None, null), Wave(2, 0, 0, 2, 3, 8, 20, PC.None, null), Wave(2, 1, 0, 2, 2, 8, 0, PC.None, null)),
			Spawner<VehicleSyncroWaveSpawner>("TrafficEast", 150, 0, 40, 0, 0,
				Wave(0, 0, 6, 1, 1, 2, 0, PC.None, limo), Wave(0, 1, 3, 1, 1, 2, 0, PC.None, null), Wave(1, 0, 4, 1, 2, 8, 0, PC.None, null),
				Wave(1, 1, 0, 1, 2, 8, 20, PC.None, null), Wave(2, 0, 0, 2, 2, 8, 0, PC.None, null), Wave(2, 1, 0, 1, 2, 8, 20, PC.None, null)),
			Spawner<VehicleSyncroWaveSpawner>("Helipad", 60, 50, 40, 0, 0,
				Wave(0, 1, 5, 1, 1, 1, 100, PC.None, heli), Wave(1, 0, 5, 1, 1, 1, 100, PC.None, corsair), Wave(1, 1, 0, 1, 1, 1, 100, PC.None, heli), Wave(2, 0, 5, 1, 1, 1, 100, PC.None, heli)),
			Spawner<PersonSyncroWaveSpawner>("Crates", -20, 0, 30, 40, 0,
				Wave(0, 0, 3, 1, 1, 1, 0, PC.None, crate), Wave(1, 0, 3, 1, 1, 1, 0, PC.None, crate), Wave(2, 0, 3, 1, 1, 1, 0, PC.None, crate)) };
		// West traffic faces yaw 90 (toward +x) and east traffic faces yaw 270 (toward -x).
		waves.waveSpawners[2].GetComponent<VehicleSyncroWaveSpawner>().useCustomRotation = true;
		waves.waveSpawners[2].GetComponent<VehicleSyncroWaveSpawner>().Y_Spawn_Rotation = 90;
		waves.waveSpawners[3].GetComponent<VehicleSyncroWaveSpawner>().useCustomRotation = true;
		waves.waveSpawners[3].GetComponent<VehicleSyncroWaveSpawner>().Y_Spawn_Rotation = 270;
		// The helipad spawns at its own height of 50 instead of on the street.
		waves.waveSpawners[4].spawnAtStreetLevel = false;
		CyclicSyncroPrefabSpawner window = Make("WindowSniper", null, null, new Vector3(-100, 0, 90), typeof(CyclicSyncroPrefabSpawner)).GetComponent<CyclicSyncroPrefabSpawner>();
		// Level numbers are 0-based, so the sniper is Rambo in the second wave of the second level
		// and the Grenadier in the second wave of the third.
		window.waveSpecifics = new[] { new CyclicSpawnerSpecifics { SpawnLevelNumber = 1, SpawnWaveNumber = 1, specificPrefab = rambo.transform },
			new CyclicSpawnerSpecifics { SpawnLevelNumber = 2, SpawnWaveNumber = 1, specificPrefab = grenadier.transform } };
		waves.cyclicSpawners = new[] { window };
		if (gameLevel == LevelSettings.GameLevel.Zucati) {
			// On Zucati, two trees stand at x ±90 and z 100. Each has a 20-tall trunk with its
			// canopy starting at y 20.
			foreach (float x in new[] { -90f, 90f }) {
				Prop("TreeTrunk", Tag.treetrunk, new Vector3(x, 0, 100), new Vector3(4, 20, 4));
				Prop("TreeCanopy", Tag.treecanopy, new Vector3(x, 20, 100), new Vector3(20, 16, 20));
			}
		}
		// The block stands at z 200, beyond the northern reach of 124.
		GameObject block = Make("CityBlock", null, "ignore", new Vector3(0, 0, 200), typeof(MeshMerger));
		block.GetComponent<MeshMerger>().meshFilters = new MeshFilter[0];
		for (int i = 0; i < 3; i++) {
			// Three buildings, each 60 wide, at x -80, 0 and 80.
			Make("Building" + i, block.transform, "ignore", new Vector3(-80 + 80 * i, 20, 200), typeof(MeshFilter), typeof(MeshRenderer)).transform.localScale = new Vector3(60, 40, 40);
		}
	}

	static void DropWaves<T>(string name, Vector3 pos, GameObject[] drops, params int[] seconds) where T : DropWaveSpawner {
		// FruitWaveSpawner is accepted because it is a DropWaveSpawner.
		T spawner = Make(name, null, null, pos, typeof(T)).GetComponent<T>();
		spawner.drops = drops;
		spawner.waveStartSpawnSeconds = seconds;
		spawner.spawnScaredPercentage = 0;
		// Drops land up to 10 off the spawner's position on each axis, and none are spawned
		// scared.
		spawner.X_RandomOffsetMax = spawner.Z_RandomOffsetMax = 10;
	}

	static T Spawner<T>(string name, float x, float y, float z, float xStep, float zStep, params WaveSpecifics[] waves) where T : WaveSyncroPrefabSpawner {
		// The steps become random offsets. PeopleWest at (-130, 0, 10) with a z step of 10 varies
		// only along z, and Crates vary only along x, by up to 40.
		T spawner = Make(name, null, null, new Vector3(x, y, z), typeof(T)).GetComponent<T>();
		spawner.waveSpecifics = waves;
		spawner.X_RandomOffsetMax = xStep;
		spawner.Z_RandomOffsetMax = zStep;
		return spawner;
	}
}
