/*
 * The arm that carries the titan's shield: CameraScript deploys it when blocking starts and
 * retreats it when blocking ends, each with its animation and sound.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class ShieldArm : MonoBehaviour {
	public void DeployShield() {
		animation.Play("shield_deploy");
		MasterAudio.PlaySound(MasterAudio.SoundType.ShieldDeploy);
	}

	public void RetreatShield() {
		animation.Play("shield_retreat");
		MasterAudio.PlaySound(MasterAudio.SoundType.ShieldRetreat);
	}
}
