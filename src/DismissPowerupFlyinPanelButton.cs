/*
 * Button that sends the power-up fly-in panel away.
 */
using UnityEngine;
public class DismissPowerupFlyinPanelButton : MonoBehaviour {
	
	void OnClick(){
		CameraScript.DismissPowerupFlyinPanel();
	}
}
