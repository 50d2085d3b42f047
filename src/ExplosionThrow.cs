/*
 * Throws people and vehicles that lie within an explosion's radius. The public entry point runs
 * one pass for each listed person and vehicle tag. Each pass finds every object with that tag,
 * keeps those within the radius of the explosion's SphereCollider, skips any already being thrown,
 * and hands the rest to their own Throw. People get a sideways push derived from their offset from
 * the blast; vehicles have their hit points set to zero first.
 */
using UnityEngine;

public class ExplosionThrow
{
	public static void KillPeopleInExplosion(Transform explosionTrans)
	{
		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.civperson.ToString());
		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.suitperson.ToString());
		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.policeperson.ToString());
		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.armyperson.ToString());

		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.transitbus.ToString());
		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.sedan.ToString());
		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.suv.ToString());
		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.pinto.ToString());
		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.mclaren.ToString());
		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.jeep.ToString());
		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.ambulance.ToString());
		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.limo.ToString());
		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.taxi.ToString());
		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.deliverytruck.ToString());
		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.policecar.ToString());
		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.armoredcar.ToString());
		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.swatcar.ToString());
		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.tank.ToString());
		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.tanksmash1.ToString());
		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.tanksmash2.ToString());
		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.deadpinto.ToString());
		KillPeopleOfTagInExplosion(explosionTrans, DTUtility.TagType.deadvehicle.ToString());
	}
	
	private static void KillPeopleOfTagInExplosion(Transform explosionTrans, string tag)
	{
		Vector3 explosionPos = explosionTrans.position;
		// The explosion transform must carry a SphereCollider; any other collider type makes this
		// cast throw InvalidCastException.
		SphereCollider explSphereCollider = (SphereCollider)explosionTrans.collider;
		float explosionRadius = explSphereCollider.radius;
		// This is a scene-wide tag search, run once per tag on every call.
		GameObject[] killableObjects = GameObject.FindGameObjectsWithTag(tag);
		if (killableObjects.Length == 0)
			return;

		Vector3 throwDir;
		Killable killable = null;
		Person person = null;
		foreach (GameObject killableObj in killableObjects)
		{
			// This is a full 3D distance, and objects exactly on the radius count as hit.
			if (Vector3.Distance(explosionPos, killableObj.transform.position) <= explosionRadius)
			{
				killable = (Killable)killableObj.GetComponent(typeof(Killable));
				// Every tagged object in range is expected to have a Killable component, and
				// objects already mid-throw are left as they are.
				if (killable.IsBeingThrown)
					continue;
				if (PeopleByClass.IsPersonTag(killable.tag))
				{
					person = (Person)killable;
					// figure speed based on distance
					throwDir = new Vector3(killableObj.transform.position.x-explosionPos.x, Person.PERSON_THROW_UP_VECTOR, 
						killableObj.transform.position.z-explosionPos.z);
					
					throwDir.x /= 20;
					throwDir.z /= 20;

					
					person.ThrowDirection = throwDir;
					person.TerminalVelocityReached = true;
					person.Throw(false);
				}
				else if (VehiclesByClass.CheckIfVehicleTagIncludingParked(killable.tag))
				{
					killable.TerminalVelocityReached = true;
					killable.HitPoints = 0;
					killable.Throw(false);
				}
			}
		}
	}
}
