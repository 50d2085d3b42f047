/*
 * Reboot button of the game-over screen: the robot comes back to life with full health.
 */
using UnityEngine;
public class RebootButton : MonoBehaviour {
	
	void OnClick(){
		CameraScript.Reboot();
	}
}
