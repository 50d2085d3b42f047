/*
 * Ground vehicle that shows its siren lights and loops its audio source while armed with occupants
 * aboard, and turns both off when disarmed.
 */
using UnityEngine;

public class Ambulance : GroundVehicle {
    private bool wasArmed;
    private MeshRenderer siren;

    protected override void AwakeOrSpawned(bool awake) {
        base.AwakeOrSpawned(awake);
		siren = trans.FindChild("AmbulanceLights").GetComponent<MeshRenderer>();
        siren.enabled = false;
    }

    protected override void FirstFrameCheck() {
        base.FirstFrameCheck();

		if (!isArmed) {
			Disarm();
		}
    }

    #region Attacker stuff

    public override void Arm() {
        base.Arm();

        // An empty ambulance still arms through the base, but it shows no siren and plays no
        // sound.
        if (numOccupants == 0) {
            return;
        }

        siren.enabled = true;

        if (!audio.isPlaying) {
            audio.Play();
        }
    }

    public override void Disarm() {
        base.Disarm();
        siren.enabled = false;
        audio.Stop();
    }

    #endregion
}
