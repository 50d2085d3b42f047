/*
 * On Awake, frees unused assets, then loads the level stored in DTUtility.LevelToLoad.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {
	void Awake(){
        Resources.UnloadUnusedAssets();
		Application.LoadLevel (DTUtility.LevelToLoad);
	}
}
