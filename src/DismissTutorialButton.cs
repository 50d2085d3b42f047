/*
 * Button that closes the tutorial tip being shown.
 */
using UnityEngine;
public class DismissTutorialButton : MonoBehaviour {
	
	void OnClick(){
		CameraScript.DismissTutorial();
	}
}
