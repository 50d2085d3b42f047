/*
 * Runs the level's waves in game time. Each LevelWave lasts its WaveDuration seconds; then the next
 * wave of the same level starts (CameraScript.WaveUp) or, after a level's last wave, the next level's
 * first wave with the ended level's transition music (CameraScript.LevelUp); after the last level
 * the player wins. LevelSettings.CurrentLevel and CurrentLevelWave (both from 0) follow it, and the
 * synchronized spawners are told of each change.
 */
using UnityEngine;

public class LevelWaveManager : MonoBehaviour {
	public LevelSpecifics[] levels;
	public CyclicSyncroPrefabSpawner[] cyclicSpawners;
	public WaveSyncroPrefabSpawner[] waveSpawners;

	private CameraScript cameraScript;
	private float waveStartTime;

	void Start() {
		cameraScript = Camera.main.GetComponent<CameraScript>();
		LevelSettings.CurrentLevel = 0;
		LevelSettings.CurrentLevelWave = 0;
		cameraScript.SetInitialMusic(CurrentWave.WaveMusic);
		WaveChange();
	}

	void Update() {
		if (CameraScript.GameIsOver || Time.time - waveStartTime < CurrentWave.WaveDuration) {
			return;
		}

		if (LevelSettings.CurrentLevelWave + 1 < levels[LevelSettings.CurrentLevel].WaveSettings.Length) {
			LevelSettings.CurrentLevelWave++;
			cameraScript.WaveUp(CurrentWave);
		} else if (LevelSettings.CurrentLevel + 1 < levels.Length) {
			AudioClip transitionMusic = levels[LevelSettings.CurrentLevel].TransitionMusic;
			LevelSettings.CurrentLevel++;
			LevelSettings.CurrentLevelWave = 0;
			cameraScript.LevelUp(CurrentWave, transitionMusic);
		} else {
			cameraScript.Win();
			return;
		}
		WaveChange();
	}

	private LevelWave CurrentWave {
		get { return levels[LevelSettings.CurrentLevel].WaveSettings[LevelSettings.CurrentLevelWave]; }
	}

	private void WaveChange() {
		waveStartTime = Time.time;
		foreach (CyclicSyncroPrefabSpawner spawner in cyclicSpawners) {
			spawner.WaveChange();
		}
		foreach (WaveSyncroPrefabSpawner spawner in waveSpawners) {
			spawner.WaveChange();
		}
	}
}
