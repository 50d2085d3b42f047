/*
 * Button that closes the wave-completed banner.
 */
using UnityEngine;
public class DismissWaveUpButton : MonoBehaviour {
	
	void OnClick(){
		CameraScript.DismissWaveUp();
	}
}
