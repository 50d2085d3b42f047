/*
 * DTUtility and VehiclesByClass through the game's own scripts: the pools (reuse, OnSpawned and
 * OnDespawned, where copies hang, the particle, power-up and Facebook score pools), the tag,
 * vehicle and enemy-class mapping, the vehicle hit damage threshold and CommafyInt.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test that touches objects first calls Host.Reset(null, 1), so pooled copies and scene
/// objects from an earlier test play no part; the tag-mapping and CommafyInt tests need no host.
/// </summary>
public class UtilityTests {
	// An inactive template, as a level keeps its prefabs.
	static GameObject Prefab(string name) {
		// The template stays inactive, while the copies the pool hands out are asserted active, so
		// only copies take part in a run.
		GameObject go = new GameObject(name);
		go.active = false;
		return go;
	}

	[Fact]
	public void PoolReusesADespawnedCopyAndItsScriptsGetOnSpawnedAgain() {
		Host.Reset(null, 1);
		Assert.False(DTUtility.spawnPoolExists());
		GameObject trail = Prefab("throwTrail");
		TimedDestruction timer = trail.AddComponent<TimedDestruction>();
		// Life_Seconds of 1 with a 1.2 s run leaves 0.2 s of margin for the timer to fire.
		timer.Life_Seconds = 1;
		timer.Start_Timer_OnSpawn = true;

		Transform first = DTUtility.SpawnFromPool(trail.transform, new Vector3(1, 0, 2), Quaternion.identity);
		Assert.True(DTUtility.spawnPoolExists());
		// The pool hands out a copy, never the template itself.
		Assert.NotSame(trail.transform, first);
		Assert.True(first.gameObject.active);
		Assert.True(first.position == new Vector3(1, 0, 2));
		Assert.Equal("Pool", first.parent.name);

		// TimedDestruction despawns its object after Life_Seconds.
		Host.Run(1.2f);
		Assert.False(first.gameObject.active);
		Assert.False(DTUtility.IsSpawned(first));

		// After the timer despawns the first copy, a new spawn from the same template must return
		// that very instance, placed at the new position.
		Transform second = DTUtility.SpawnFromPool(trail.transform, new Vector3(5, 0, 5), Quaternion.identity);
		Assert.Same(first, second);
		Assert.True(DTUtility.IsSpawned(second));
		Assert.True(second.position == new Vector3(5, 0, 5));
		// A reused copy is not woken again: only OnSpawned restarts its timer.
		Host.Run(1.2f);
		Assert.False(second.gameObject.active);
	}

	[Fact]
	public void DespawnSendsOnDespawnedAndOnlyTheReparentingDespawnTakesTheCopyBackUnderThePool() {
		Host.Reset(null, 1);
		GameObject reticle = Prefab("reticle");
		reticle.AddComponent<Animation>().AddClip("spin", 10);
		reticle.AddComponent<ZeroAnimation>();
		Transform car = new GameObject("car").transform;

		Transform copy = DTUtility.SpawnFromPool(reticle.transform, Vector3.zero, Quaternion.identity);
		// Hanging the copy under another object imitates a reticle attached to a vehicle; a plain
		// despawn leaves that parent in place.
		copy.parent = car;
		copy.animation.Play("spin");
		DTUtility.DespawnIntoPool(copy);
		// ZeroAnimation stops its animation on OnDespawned.
		Assert.False(copy.animation.isPlaying);
		Assert.False(copy.gameObject.active);
		Assert.Same(car, copy.parent);

		Assert.Same(copy, DTUtility.SpawnFromPool(reticle.transform, Vector3.zero, Quaternion.identity));
		// Only this variant moves the copy back under the "Pool" object.
		DTUtility.DespawnAndReparentIntoPool(copy);
		Assert.Equal("Pool", copy.parent.name);

		// A second despawn does not put the copy in the pool twice.
		DTUtility.DespawnIntoPool(copy);
		// With the copy queued once, a takes it and b must be a fresh copy; a double queue would
		// hand the same copy out twice.
		Transform a = DTUtility.SpawnFromPool(reticle.transform, Vector3.zero, Quaternion.identity);
		Transform b = DTUtility.SpawnFromPool(reticle.transform, Vector3.zero, Quaternion.identity);
		Assert.Same(copy, a);
		Assert.NotSame(a, b);
	}

	[Fact]
	public void SceneObjectsCountAsSpawnedAndEachPoolKeepsItsOwnCopies() {
		Host.Reset(null, 1);
		Transform parked = new GameObject("parked").transform;
		// An object made in the scene, never spawned from a pool, still counts as spawned until it
		// is despawned, which also deactivates it.
		Assert.True(DTUtility.IsSpawned(parked));
		DTUtility.DespawnIntoPool(parked);
		Assert.False(DTUtility.IsSpawned(parked));
		Assert.False(parked.gameObject.active);

		Transform cashcow = Prefab("cashcow").transform;
		// The power-up pool keeps its own copies: the one despawned into it is not handed out by
		// SpawnFromPool, only by SpawnFromPUPool.
		Transform flownIn = DTUtility.SpawnFromPUPool(cashcow, Vector3.zero, Quaternion.identity);
		DTUtility.DespawnIntoPUPool(flownIn);
		Assert.NotSame(flownIn, DTUtility.SpawnFromPool(cashcow, Vector3.zero, Quaternion.identity));
		Assert.Same(flownIn, DTUtility.SpawnFromPUPool(cashcow, Vector3.zero, Quaternion.identity));

		Transform panel = new GameObject("facebookScores").transform;
		Transform row = Prefab("scoreRow").transform;
		row.parent = panel;
		// Facebook score copies go under the template's own parent (the panel), not under the pool
		// object.
		Assert.Same(panel, DTUtility.SpawnFromFacebookScorePool(row, Vector3.zero, Quaternion.identity).parent);
	}

	[Fact]
	public void ParticleCopiesEmitAndGoBackByThemselvesWhenTheirParticlesDie() {
		Host.Reset(null, 1);
		ParticleEmitter explosion = Prefab("explosion").AddComponent<ParticleEmitter>();
		// With every particle living 0.5 s, the 0.7 s run outlasts them all, and the copy is
		// asserted to have gone back to the pool by itself.
		explosion.minEnergy = explosion.maxEnergy = 0.5f;

		ParticleEmitter copy = DTUtility.SpawnParticlesFromPool(explosion, Vector3.zero, Quaternion.identity);
		Assert.True(copy.gameObject.active);
		Assert.True(copy.particleCount > 0);
		Host.Run(0.7f);
		Assert.False(copy.gameObject.active);
		Assert.Same(copy, DTUtility.SpawnParticlesFromPool(explosion, Vector3.zero, Quaternion.identity));
	}

	[Fact]
	public void TagsMapToTheirTypeVehicleTestsAndEnemyClass() {
		foreach (DTUtility.TagType t in Enum.GetValues(typeof(DTUtility.TagType))) {
			// Each TagType name maps back to its own value; "Untagged", which is no enum name,
			// maps to ignore.
			Assert.Equal(t, DTUtility.GetTagTypeEnum(t.ToString()));
		}
		Assert.Equal(DTUtility.TagType.ignore, DTUtility.GetTagTypeEnum("Untagged"));

		Assert.True(VehiclesByClass.CheckIfVehicleTag("policecar"));
		// A dead pinto counts as a vehicle only in the variant that includes parked ones.
		Assert.False(VehiclesByClass.CheckIfVehicleTag("deadpinto"));
		Assert.True(VehiclesByClass.CheckIfVehicleTagIncludingParked("deadpinto"));
		Assert.True(VehiclesByClass.CheckIfVehicleTagIncludingParked("tank"));
		Assert.False(VehiclesByClass.CheckIfVehicleTagIncludingParked("civperson"));
		Assert.True(VehiclesByClass.CheckIfAirVehicleTag("heli"));
		Assert.False(VehiclesByClass.CheckIfAirVehicleTag("tank"));

		Assert.Equal(DTUtility.EnemyClass.Person, DTUtility.getEnemyClass(DTUtility.TagType.suitperson));
		Assert.Equal(DTUtility.EnemyClass.AirVehicle, DTUtility.getEnemyClass(DTUtility.TagType.heli));
		Assert.Equal(DTUtility.EnemyClass.GroundVehicle, DTUtility.getEnemyClass(DTUtility.TagType.taxi));
		Assert.Equal(DTUtility.EnemyClass.DeadVehicle, DTUtility.getEnemyClass(DTUtility.TagType.tanksmash1));
		Assert.Equal(DTUtility.EnemyClass.Drop, DTUtility.getEnemyClass(DTUtility.TagType.firstaidkit));
	}

	[Fact]
	public void RandomVehiclesAndPeopleComeOnlyFromActiveChoicesWithWeight() {
		Host.Reset(null, 1);
		Transform sedan = Prefab("sedan").transform, taxi = Prefab("taxi").transform, bus = Prefab("bus").transform;
		GameObject holder = Prefab("VehiclesByClass");
		VehiclesByClass vehicles = holder.AddComponent<VehiclesByClass>();
		vehicles.civilianGroundVehicles = new[] {
			new SpawnChoiceWithWeight { prefabToSpawn = sedan, weight = 3 },
			new SpawnChoiceWithWeight { prefabToSpawn = taxi, weight = 0 },
			new SpawnChoiceWithWeight { prefabToSpawn = bus, weight = 5, Inactive = true },
		};
		// The holder is activated only after its choices are set, so anything that runs on
		// activation already sees them.
		holder.active = true;

		for (int i = 0; i < 20; i++) {
			Assert.Same(sedan, vehicles.GetRandomVehicleOfClass(DTUtility.VehicleClass.CivilianGround));
		}

		// People skip a choice without weight as well, and keep the rest of its class.
		GameObject peopleHolder = Prefab("PeopleByClass");
		PeopleByClass people = peopleHolder.AddComponent<PeopleByClass>();
		// The other person classes are empty; the civilian class has a weight-0 taxi and a
		// weight-2 sedan, so the sedan is the only possible draw.
		people.suitPeople = people.policePeople = people.militaryPeople = people.owsPeople = new SpawnChoiceWithWeight[0];
		people.civPeople = new[] { new SpawnChoiceWithWeight { prefabToSpawn = taxi, weight = 0 }, new SpawnChoiceWithWeight { prefabToSpawn = sedan, weight = 2 } };
		peopleHolder.active = true;
		Assert.Same(sedan, people.GetRandomPersonOfClass(DTUtility.PersonClass.Civilian));
	}

	[Fact]
	public void HitDamageIsTheRelativeSpeedAboveTheSafeVehicleSpeed() {
		Host.Reset(null, 1);
		Rigidbody mover = new GameObject("mover").AddComponent<Rigidbody>();
		Rigidbody other = new GameObject("other").AddComponent<Rigidbody>();

		// At exactly the safe speed against a body at rest, the damage is 0. Then 30 against -20
		// gives a relative speed of 50, and the expected 15 is 50 minus the safe speed only if
		// that speed is 35.
		mover.velocity = new Vector3(GroundVehicle.MAX_SAFE_VEHICLE_VEHICLE_VELOCITY, 0, 0);
		Assert.Equal(0, DTUtility.GetHitDamage(mover, null, other, null));
		mover.velocity = new Vector3(30, 0, 0);
		other.velocity = new Vector3(-20, 0, 0);
		Assert.Equal(15, DTUtility.GetHitDamage(mover, null, other, null));
	}

	[Fact]
	public void CommafyIntGroupsThousandsAndKeepsTheSign() {
		Assert.Equal("999", DTUtility.CommafyInt(999));
		// Digits are grouped in threes from the right, and the minus sign stays in front of the
		// first group.
		Assert.Equal("-1,234,567", DTUtility.CommafyInt(-1234567));
	}
}
