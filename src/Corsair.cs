/*
 * Air vehicle that, once crashing, rolls at a steadily growing rate and yaws at a fixed rate. Both
 * turn in a direction chosen at random on each spawn.
 */
using UnityEngine;

public class Corsair : AirVehicle {
    private int randomNegativeSwitcher = 1;
    private float sideAngleChange;
    private float rotateSideAngleChange;

    protected override void AwakeOrSpawned(bool awake) {
        base.AwakeOrSpawned(awake);

        sideAngleChange = 1.5f * Time.deltaTime;
        rotateSideAngleChange = -1.5f * Time.deltaTime;

        randomNegativeSwitcher = 1;
        if (Random.Range(0f, 1f) > .5) {
            randomNegativeSwitcher = -1;
            sideAngleChange *= -1f;
            rotateSideAngleChange *= -1f;
        }
    }

    #region Attacker stuff

    protected override void _Update() {
        if (CameraScript.IsPaused()) {
            return;
        }

        base._Update();

        if (!IsCrashing) {
            return;
        }

        // The roll step grows by 3 times the frame time each frame, in the chosen direction, so
        // the spin speeds up as the aircraft falls.
        sideAngleChange += 3f * Time.deltaTime * randomNegativeSwitcher;
        trans.Rotate(Vector3.forward, sideAngleChange);
        trans.Rotate(Vector3.up, rotateSideAngleChange);
    }
}

#endregion
