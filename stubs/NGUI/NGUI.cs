/*
 * Stand-in for the NGUI plugin: the sprite, filled sprite and label widgets hold what the game
 * sets on them (the host reads them to print the screen), and NGUITools.SetActive shows or hides a
 * widget's object with all its children.
 */
using UnityEngine;

public class UISprite : MonoBehaviour {
	public string spriteName;
}

public class UIFilledSprite : UISprite {
	public float fillAmount = 1f;
}

public class UILabel : MonoBehaviour {
	public string text;
}

public static class NGUITools {
	public static void SetActive(GameObject go, bool state) {
		go.SetActiveRecursively(state);
	}
}
