/*
 * Button that closes the Facebook friends' scores of the wrap-up screen.
 */
using UnityEngine;
public class HideFacebookScoresButton : MonoBehaviour {
	
	void OnClick(){
		CameraScript.HideFacebookScores();
	}
}
