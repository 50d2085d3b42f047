/*
 * Button of the game-over screen that hides it and goes on to the wrap-up screen.
 */
using UnityEngine;
public class HideGameOverButton : MonoBehaviour {
	
	void OnClick(){
		CameraScript.HideGameOver();
	}
}
