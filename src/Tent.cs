/*
 * A Killable tent that, when hit without dying, plays its explosion sound, lets out one occupant
 * if it has any, and spins with decaying speed. AddPersonInside adds to the occupant count.
 */
using UnityEngine;

public class Tent : Killable {
	#region Fields
	private const int MAX_ROTATION = 30;
	private bool isSpinning;

	private float currentRotation;
	private bool reverseSpin;
	#endregion

	#region Event Handlers
	protected override void AwakeOrSpawned(bool awake) {
		base.AwakeOrSpawned(awake);
		isSpinning = false;
	}

    protected override void _FixedUpdate() {
		base._FixedUpdate();
		if (!isSpinning) {
			return;
		}

		// Rotates currentRotation degrees per fixed step, in a random direction, losing 0.4 each
		// step, so a spin from 30 stops after about 75 steps.
		var localRotation = Vector3.down * currentRotation;
		if (reverseSpin) {
			localRotation *= -1f;
		}

        trans.Rotate(localRotation);

		currentRotation -= 0.4f;
		if (currentRotation <= 0) {
			currentRotation = 0f;
			isSpinning = false;
		}
    }
	
	public override void InitiateNonDeath() {
		base.InitiateNonDeath();
		MasterAudio.PlaySound(ExplosionSoundType);
		if (numOccupants > 0) {
			SpawnPeopleOutside(1, true, false, renderer.bounds);
		}

		isSpinning = true;
		reverseSpin = UnityEngine.Random.Range(0, 2) == 0;
		currentRotation = MAX_ROTATION;
	}

	#endregion

	#region Public Methods
    public void AddPersonInside() {
        numOccupants++;
    }
	#endregion
}
