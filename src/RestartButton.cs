/*
 * Restart button of the wrap-up screen: the level restarts after the crowd cheers.
 */
using UnityEngine;
public class RestartButton : MonoBehaviour {
	
	void OnClick(){
		CameraScript.RestartClicked();
	}
}
