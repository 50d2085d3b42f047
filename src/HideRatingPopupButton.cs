/*
 * Button that closes the rating prompt of the wrap-up screen.
 */
using UnityEngine;
public class HideRatingPopupButton : MonoBehaviour {
	
	void OnClick(){
		CameraScript.HideRatingPopup();
	}
}
