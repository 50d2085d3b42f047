/*
 * Stand-in for the ex2D plugin: a sprite with its scale, a sprite font with its text, and a sprite
 * animation that plays one of its named clips (looping) until stopped or another is played.
 */
using System.Collections.Generic;
using UnityEngine;

public class exSprite : MonoBehaviour {
	public Vector2 scale = new Vector2(1f, 1f);
}

public class exSpriteFont : MonoBehaviour {
	public string text;
}

public class exSpriteAnimClip {
	public string name;
}

public class exSpriteAnimation : MonoBehaviour {
	public List<exSpriteAnimClip> animations = new List<exSpriteAnimClip>();

	private string playing;

	public void Play(string name) {
		playing = name;
	}

	public void Stop() {
		playing = null;
	}

	public bool IsPlaying(string name) {
		return playing == name;
	}
}
