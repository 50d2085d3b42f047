using UnityEngine;
public class Unpause : MonoBehaviour {
	
	void OnClick(){//Click Pause for Unpause functionality
      CameraScript.UnpauseGame();
      PauseIcon.InsidePauseIcon = false;
    }
}
