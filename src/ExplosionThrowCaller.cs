/*
 * Runs the explosion throw pass each time this object becomes visible.
 */
using UnityEngine;

public class ExplosionThrowCaller : MonoBehaviour {
	
	Transform trans;
	
	void Awake()
	{
		trans = transform;
	}
	
	void OnBecameVisible()
	{
		ExplosionThrow.KillPeopleInExplosion(trans);
	}
}
