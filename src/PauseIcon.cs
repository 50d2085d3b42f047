/*
 * The HUD pause button: a click pauses the game and marks the pointer as inside the icon, so the
 * fist does not smash through it; Unpause clears the mark.
 */
using UnityEngine;

public class PauseIcon : MonoBehaviour {
	public static bool InsidePauseIcon;

	void OnClick(){//Click Pause for pause functionality
		CameraScript.PauseGame();
		InsidePauseIcon = true;
	}
}
