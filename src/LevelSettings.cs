using UnityEngine;

[System.Serializable]
public class LevelSpecifics {
	public AudioClip TransitionMusic;
	public LevelWave[] WaveSettings;
}

[System.Serializable]
public class LevelWave {
	public bool KeepPreviousMusic = false;
	public int WaveDuration;
	public AudioClip WaveMusic;
}
