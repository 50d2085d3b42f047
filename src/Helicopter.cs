/*
 * Air vehicle with a looping rotor animation that fires two-missile volleys, or four with the
 * super skin, and any shot can backfire. It falls with accelerating spin when it crashes,
 * including when EMP has been active after 1 s of visibility. The spin direction is chosen at
 * random on each spawn.
 */
using UnityEngine;
using System.Collections;

public class Helicopter : AirVehicle {
    private int randomNegativeSwitcher = 1;	
    private float sideAngleChange;
    private float downAngleChange;
    private exSpriteAnimation rotorAnim;
    private float fakeGravity;

    protected override void AwakeOrSpawned(bool awake) {
        base.AwakeOrSpawned(awake);

        sideAngleChange = 3f * Time.deltaTime;
        downAngleChange = 1f * Time.deltaTime;
        var rotor = trans.Find("rotor");

        randomNegativeSwitcher = 1;
        if (UnityEngine.Random.Range(0f, 1f) > .5f) {
            sideAngleChange *= -1f;
            downAngleChange *= -1f;
            randomNegativeSwitcher = -1;
        }

        rotorAnim = (exSpriteAnimation)rotor.GetComponent(typeof(exSpriteAnimation));
        var clip = rotorAnim.animations[0].name;

        // Starts the first clip only if it is not already playing, so a respawned instance does
        // not restart it.
        if (!rotorAnim.IsPlaying(clip)) {
            rotorAnim.Play(clip);
        }
    }

    #region Attacker stuff
    public override void CrashVehicle(bool showSmoke) {
        base.CrashVehicle(showSmoke);

        // Without smoke the rotor stops dead; the fall speed starts at 0.3 per fixed step.
        if (!showSmoke) {
            rotorAnim.Stop();
        }

        fakeGravity = .3f;
    }

    protected override void _FixedUpdate() {
        if (CameraScript.IsPaused()) {
            return;
        }

        base._FixedUpdate();

        if (!IsCrashing) {
            if (CameraScript.HasEMP && (Time.time - visibleTime) >= 1.0f) {
                CrashVehicle(false);
            }
            return;
        }

        // Per fixed step the yaw and pitch increments grow by 1° and 0.2° in the chosen direction,
        // so the spin accelerates.
        sideAngleChange += 1.0f * randomNegativeSwitcher;
        downAngleChange += .2f * randomNegativeSwitcher;
        trans.Rotate(Vector3.up, sideAngleChange);
        trans.Rotate(Vector3.left, downAngleChange);

        var pos = trans.position;
        pos.y -= fakeGravity;
        pos.z += fakeGravity * .35f;
        // The drop grows 10% per step (0.3, 0.33, 0.363 and so on), with a forward drift of 35% of
        // each drop.
        fakeGravity *= 1.1f;
        trans.position = pos;
    }

    override protected void Fire() {
        if (CameraScript.IsNonFireMilitaryBudgetCut) {
            return;
        }

        // A backfire replaces the whole volley: the projectile sound plays and the helicopter
        // crashes without firing.
        if (CameraScript.TestFor50Backfire()) {
            MasterAudio.PlaySound(ProjectileSoundType);
            CrashVehicle(false);
            return;
        }

        base.Fire();
        StartCoroutine(FireMoreMissiles());
    }

    IEnumerator FireMoreMissiles() {
        var missile = (HeliMissile)((Component)projectile).gameObject.GetComponent(typeof(HeliMissile));
        // Missiles alternate arcs 0.3 s apart: right, then left, then right and left again with
        // the super skin.
        missile.ArcRight = true;

        yield return new WaitForSeconds(.3f);


        if (gameObject == null) {
            yield break;
        }

        // Each later shot can also backfire; the helicopter is then killed outright and the rest
        // of the volley is cancelled.
        if (CameraScript.TestFor50Backfire()) {
            MasterAudio.PlaySound(ProjectileSoundType);
            HitPoints = 0;
            yield break;
        }

        base.Fire();
        missile = (HeliMissile)((Component)projectile).gameObject.GetComponent(typeof(HeliMissile));
        missile.ArcRight = false;


        if (isSuperSkin) {
            yield return new WaitForSeconds(.3f);

            if (gameObject == null) {
                yield break;
            }
            if (CameraScript.TestFor50Backfire()) {
                MasterAudio.PlaySound(ProjectileSoundType);
                HitPoints = 0;
                yield break;
            }

            base.Fire();
            missile = (HeliMissile)((Component)projectile).gameObject.GetComponent(typeof(HeliMissile));
            missile.ArcRight = true;

            yield return new WaitForSeconds(.3f);

            if (gameObject == null) {
                yield break;
            }

            if (CameraScript.TestFor50Backfire()) {
                MasterAudio.PlaySound(ProjectileSoundType);
                HitPoints = 0;
                yield break;
            }

            base.Fire();
            missile = (HeliMissile)((Component)projectile).gameObject.GetComponent(typeof(HeliMissile));
            missile.ArcRight = false;
        }
    }
    #endregion
}
