using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main class for the gameplay interface.  This class orchestrates taps - squish or blocking -
/// counting, health/points decrementing, and providing an easy to use public interface for other
/// classes for interface updates.
/// </summary>
public partial class CameraScript: MonoBehaviour, IRevMobListener {
	#region animation methods

	// Monos need their own animation methods.  Each mono tends have individual requirements, so we keep them all here for simplicity.
	private void Update() {
		currentFrameTime = Time.realtimeSinceStartup;
		deltaTime = currentFrameTime - lastFrameTime;
		lastFrameTime = currentFrameTime;

		if (Health <= 0) {
			if (!playerIsDead) {
				LogAnalyticEvent(AnalyticEvents.PlayerDied);
				if (IsBlocking) {
					StartCoroutine(BotUnblock());
				}

				if (ObjectiveHelper.GetCurrentEasyObjective().ObjType == ObjectiveHelper.ObjectiveType.DeactivateTitan) {
					CompleteObjective(ObjectiveHelper.ObjectiveDifficulty.Low);
				}

				HidePauseScreen();
				MasterAudio.PlaySound(MasterAudio.SoundType.GameOver);
				MasterAudio.PlaySound(MasterAudio.SoundType.CrowdAwww);
				playerIsDead = true;
				exRebootsLeft.text = rebootsRemaining.ToString();
				gameOverMode = GameOverMode.Activating;
				NGUITools.SetActive(this.CurrentGameOverScreen.gameObject, true);
				DisableHeartbeat();
				gameOverStarted = Time.realtimeSinceStartup;
			}
		} else {
			bool tutorialTimedOut = ((Time.realtimeSinceStartup - tutorialPauseTime >= 4f) && lastTutorialIndex != Tutorials.TutorialType.BeatTheAds);
			
			if ( (tutorialPauseTime > -1) && !IsPaused(PauseCriteriaToSkip.TutorialFlyin) ) {
				if ((tutorialDismissed == true) || tutorialTimedOut ) {
					HideTutorial();
				}
			}
		}

		if (triggerSuddenDeath && Time.timeScale == 1 && Time.timeSinceLevelLoad > 3 && Time.time - lastSuddenDeathHit >= 0.2f) {
			lastSuddenDeathHit = Time.time;
			Health -= 10;	//simulates 5 hits per second, which will kill in 10.
			UpdateHealth();
		}

		if (restartClicked && ((Time.realtimeSinceStartup - restartClickTime) > 3.0f)) {
			DTUtility.ReloadCurrentLevel();
			return;
		}

		if (!IsPaused()) {
			if ((playerIsDead == true) || isRebooting == true) {
				AnimateGameOverMenu();
			}
		}

		if (triggerYouWin && youHaveWon == false && Time.timeSinceLevelLoad > 5) {
			Win();
			return;
		}
		
		AnimatePauseMenu();
		if (!playerIsDead) {
			AnimatedWaveCompletedMenu();
			AnimatePowerUpFlyIn();
		}
	}

	private void AnimatePowerUpFlyIn() {
		if (IsPaused(PauseCriteriaToSkip.PowerUpFlyin)) {
			return;
		}
		switch (puFlyInMode) {
		case PowerUpFlyInMode.Offscreen:
			break;
		case PowerUpFlyInMode.Flyin:
			Vector3 curScreenPosition = powerupFlyIn.position;
			curScreenPosition.x -= 300f * deltaTime;
			if (curScreenPosition.x <= POWER_UP_FLY_IN_ONSCREEN_X) {
				puFlyInMode = PowerUpFlyInMode.Flown;
				NGUITools.SetActive(statPowerUpArrow.gameObject, true);
				curScreenPosition.x = POWER_UP_FLY_IN_ONSCREEN_X;
				powerUpFlyinFreezeTime = Time.realtimeSinceStartup;
				powerupFlownInTrans = dropsByClass.SpawnPowerUpFlyInPowerUp(powerupFlyInTag, Vector3.zero);
				if (powerupFlownInTrans == null) {
					return;
				}
				Drop fdrop = (Drop)powerupFlownInTrans.GetComponent(typeof(Drop));
				fdrop.spinAway = false;
				fdrop.collider.enabled = false;
			}
			powerupFlyIn.position = curScreenPosition;
			break;
		case PowerUpFlyInMode.Flown:
			// this is calmly effective: do nothing but freeze for a while.
			if ((Time.realtimeSinceStartup - powerUpFlyinFreezeTime) > 4f) {
				DismissPowerupFlyinPanel();
			}
			break;
		case PowerUpFlyInMode.Flyout:
			curScreenPosition = powerupFlyIn.position;
			curScreenPosition.x += 600f * deltaTime;
			if (curScreenPosition.x >= powerupFlyInInitialPosition.x) {
				curScreenPosition = powerupFlyInInitialPosition;
				puFlyInMode = PowerUpFlyInMode.Offscreen;
				NGUITools.SetActive(statPowerupFlyIn.gameObject, false);

				Time.timeScale = 1;

				foreach (ZeroAnimation anim in powerupFlyInAnims.Keys) {
					anim.StopAnimation();
				}
			}
			powerupFlyIn.position = curScreenPosition;
			break;
		}
	}

	private void AnimateGameOverMenu() {
		float elapsedTime = Time.realtimeSinceStartup - gameOverStarted;
		float animationValue = elapsedTime * 1.4f;
		switch (gameOverMode) {
			case GameOverMode.None:
			case GameOverMode.Finished:
				break;
			case GameOverMode.Activating:
				if (this.CurrentGameOverScreen.position.y < 48f) {
					float newY = -70f + 118f * animationValue;
					if (newY > 48f) newY = 48f;		// clamp it
					CurrentGameOverScreen.position = new Vector3(CurrentGameOverScreen.position.x, newY, CurrentGameOverScreen.position.z);
					if (UnityEngine.Time.timeScale > BULLET_TIME_SPEED) {
						UnityEngine.Time.timeScale = 1.0f - animationValue;
					}
					
				} else {
					CurrentGameOverScreen.position = new Vector3(CurrentGameOverScreen.position.x, 48f, CurrentGameOverScreen.position.z);
					gameOverMode = GameOverMode.Activated;
					UnityEngine.Time.timeScale = BULLET_TIME_SPEED;
					if (DTUtility.ShouldShowAds) {
						RevMobHelper.ShowFullScreenAdv(revmob);
					}
					else {
						AdsFinished();
					}
				}
				break;
			case GameOverMode.Activated:
				break;
			case GameOverMode.Deactivating:
				if (this.CurrentGameOverScreen.position.y >= -70f) {
					float newY = 48f - 118f * animationValue;
					CurrentGameOverScreen.position = new Vector3(CurrentGameOverScreen.position.x, newY, CurrentGameOverScreen.position.z);
					AdjustVolumeGlobal(originalMusicVolume - ((1.3f) * elapsedTime));
					if (isRebooting) {
						UnityEngine.Time.timeScale = animationValue;
					}
				} else {
					CurrentGameOverScreen.position = new Vector3(CurrentGameOverScreen.position.x, -70f, CurrentGameOverScreen.position.z);
					gameOverMode = GameOverMode.Finished;
					NGUITools.SetActive(CurrentGameOverScreen.gameObject, false);
					if (FacebookHelper.IsPlayingLoggedIn()) {
					}

					audio.Stop();
					AdjustVolumeGlobal(originalMusicVolume);

					if (!isRebooting) {
						StartCoroutine(ShowWrapUpScreen());
					} else {
						this.PerformReboot();
					}
				}
				break;
		}
	}

	/// <summary>
	/// This code duplicates a lot of functionality in AnimatePauseMenu and exists out here instead of in that
	/// animate function because there are too many changes to make it easy to refactor to use one common
	/// function.  Duplicating functionality but keeping a clean line between Game Over and Pause is better than
	/// fewer lines and more bugs.
	/// </summary>
	private void AnimateYouWin() {
		float elapsedTime = Time.realtimeSinceStartup - timeWaveCompStarted;
		float animationValue = elapsedTime * 1.4f;
		switch (waveCompMode) {
		case WaveCompletedMode.Activating:
			if (youWinShadow.position.x < 495f) {
				float newX = System.Math.Min((160f * animationValue) + 335f, 495f);
				youWinShadow.position = new Vector3(newX, youWinShadow.position.y, youWinShadow.position.z);

				float newTextX = System.Math.Max(659f - (123f * animationValue),
				                                 536f);
				youWinText.position = new Vector3(newTextX, youWinText.position.y, youWinText.position.z);
				
				if (UnityEngine.Time.timeScale > BULLET_TIME_SPEED) {
					UnityEngine.Time.timeScale = 1.0f - animationValue;
				}
			} else {
				timeWaveCompStarted = Time.realtimeSinceStartup;
				waveCompMode = WaveCompletedMode.Activated;
				UnityEngine.Time.timeScale = BULLET_TIME_SPEED;
			}
			break;
		case WaveCompletedMode.Activated:
			if ((Time.realtimeSinceStartup - timeWaveCompStarted) > 3) {
				timeWaveCompStarted = Time.realtimeSinceStartup;
				waveCompMode = WaveCompletedMode.Inactivating;
			}
			break;
		case WaveCompletedMode.Inactivating:
			if (youWinShadow.position.x > 335f) {
				float newX = System.Math.Max(495f - (160f * animationValue), 335f);
				youWinShadow.position = new Vector3(newX, youWinShadow.position.y, youWinShadow.position.z);
				
				float newTextX = System.Math.Min(536f + (123f * animationValue),
				                                 659f);
				youWinText.position = new Vector3(newTextX, youWinText.position.y, youWinText.position.z);
				
				AdjustVolumeGlobal(originalMusicVolume - ((1.2f) * elapsedTime));
			} else {
				timeWaveCompStarted = Time.realtimeSinceStartup;
				waveCompMode = WaveCompletedMode.Inactive;
				NGUITools.SetActive(youWinText.gameObject, false);
				
				audio.Stop();
				AdjustVolumeGlobal(originalMusicVolume);
				
				StartCoroutine(ShowWrapUpScreen());
			}
			break;
		case WaveCompletedMode.Inactive:
			break;
		}
	}

	private void AdjustVolumeGlobal(float newVolume) {
		newVolume = System.Math.Max(0, newVolume);
		audio.volume = newVolume;
		audioLevel = newVolume;
	}

	private void AnimatedWaveCompletedMenu() {
		if (youHaveWon) {
			AnimateYouWin();
			return;
		}
		float elapsedTime = Time.realtimeSinceStartup - timeWaveCompStarted;
		float animationValue = elapsedTime * 1.4f;
		switch (waveCompMode) {
		case WaveCompletedMode.Activating:
			if (waveCompletedShadow.position.x < 493f) {
				float newX = System.Math.Min((160f * animationValue) + 333f, 493f);
				waveCompletedShadow.position = new Vector3(newX, waveCompletedShadow.position.y, waveCompletedShadow.position.z);
				
				float newTextX = System.Math.Max(643f - (120f * animationValue),
				                                 523f);
				waveCompletedText.position = new Vector3(newTextX, waveCompletedText.position.y, waveCompletedText.position.z);

				if (UnityEngine.Time.timeScale > BULLET_TIME_SPEED) {
					UnityEngine.Time.timeScale = 1.0f - animationValue;
				}
			} else {
				timeWaveCompStarted = Time.realtimeSinceStartup;
				waveCompMode = WaveCompletedMode.Activated;

				//till figure a better way, we don't want to display wave completed
				//while the next/new powerup flies in.
				TimeStopBehavior();
			}
			break;
		case WaveCompletedMode.Activated:
			if (waveUpDismissed == true || (Time.realtimeSinceStartup - timeWaveCompStarted) > (2f)) {
				timeWaveCompStarted = Time.realtimeSinceStartup;
				waveCompMode = WaveCompletedMode.Inactivating;
			}
			break;
		case WaveCompletedMode.Inactivating:
			if (waveCompletedShadow.position.x > 333f) {
				float newX = System.Math.Max(493f - (160f * animationValue), 333f);
				waveCompletedShadow.position = new Vector3(newX, waveCompletedShadow.position.y, waveCompletedShadow.position.z);
				
				float newTextX = System.Math.Min(523f + (120f * animationValue),
				                                 643f);
				waveCompletedText.position = new Vector3(newTextX, waveCompletedText.position.y, waveCompletedText.position.z);
			
				if (pauseMode == PauseMode.Unpaused && Time.timeScale < 1 ) {
					Time.timeScale = animationValue;
				}
			} else {
				timeWaveCompStarted = Time.realtimeSinceStartup;
				waveCompMode = WaveCompletedMode.Inactive;
				NGUITools.SetActive(waveCompParent.gameObject, false);
				waveUpDismissed = false;
				if (pauseMode == PauseMode.Unpaused) {
					UnityEngine.Time.timeScale = 1;
				}
				if (DTUtility.MusicOn) {
					audio.Stop();
					audio.clip = nextMusic;
					audio.Play();
				}
			}
			break;
		case WaveCompletedMode.Inactive:
			break;
		}
	}

	private void AnimatePauseMenu() {
		float elapsedTime = (Time.realtimeSinceStartup - timePauseStarted) * 2f;
		switch (pauseMode) {
		case PauseMode.Unpaused:
			break;
		case PauseMode.Pausing:
			if (pauseScreen.position.y < 1034f) {
				float newY = System.Math.Min(905f + (129f * elapsedTime), 1034f);
				pauseScreen.position = new Vector3(pauseScreen.position.x, newY, pauseScreen.position.z);

				if (UnityEngine.Time.timeScale > 0) {
					float newTimeScale = System.Math.Max(0f, 1.0f - elapsedTime);
					UnityEngine.Time.timeScale = newTimeScale;
					audio.volume = System.Math.Min(originalMusicVolume, originalMusicVolume * newTimeScale);
					ambienceAudio.volume = System.Math.Max(0.1f, 0.2f * newTimeScale);
				}
			} else {
				audio.volume = 0;
				ambienceAudio.volume = 0;
				pauseMode = PauseMode.Paused;

				AdsFinished();

				TurnOffSirens();

				foreach (Transform objectiveTr in pauseScreenObjectives) {
					Vector3 objectivePosition = objectiveTr.position;
					objectivePosition.x = PAUSE_SCREEN_OBJECTIVE_ONSCREEN_X;
					objectiveTr.position = objectivePosition;
				}

				pauseScreenAnims[0].PlayAnimation("pause_obj_bot_flyin");
				pauseScreenAnims[1].PlayAnimation("pause_obj_mid_flyin");
				pauseScreenAnims[2].PlayAnimation("pause_obj_top_flyin");

				if (ObjectiveHelper.GetCurrentHardObjective().completed) {
					foreach (UISprite star in pauseScreenObjectiveStars[0]) {
						star.enabled = true;
					}
				}
				if (ObjectiveHelper.GetCurrentMediumObjective().completed) {
					foreach (UISprite star in pauseScreenObjectiveStars[1]) {
						star.enabled = true;
					}
				}
				if (ObjectiveHelper.GetCurrentEasyObjective().completed) {
					foreach (UISprite star in pauseScreenObjectiveStars[2]) {
						star.enabled = true;
					}
				}

				// just incase
				TimeStopBehavior();
			}
			break;
		case PauseMode.Paused:
			break;
		case PauseMode.Unpausing:
			if (pauseScreen.position.y > 905f) {
				float newY = System.Math.Max(1034f - (129f * elapsedTime), 905f);
				pauseScreen.position = new Vector3(pauseScreen.position.x, newY, pauseScreen.position.z);
				
				if (UnityEngine.Time.timeScale < 1) {
					Time.timeScale = elapsedTime;
					audio.volume = System.Math.Min(originalMusicVolume, originalMusicVolume * elapsedTime);
					ambienceAudio.volume = System.Math.Max(0.1f, 0.2f * elapsedTime);
				}
			} else {
				audio.volume = originalMusicVolume;
				ambienceAudio.volume = 0.2f;
				pauseMode = PauseMode.Unpaused;
				UnityEngine.Time.timeScale = 1;

				NGUITools.SetActive(statPauseScreen, false);
			}
			break;
		}
	}

	private void OnApplicationPause() {
		LogAnalyticEvent(AnalyticEvents.PlayerExitedGame);
		if (!CameraScript.GameIsOver) {
			if (this.startupCompleted && hudCameraIntro.isPlaying) {
				// finish cinematic and cue audio again.
				hudCameraIntro["HUD_camera_intro"].normalizedTime = 1;
			}
			CameraScript.PauseGame();
		}
	}

	void OnApplicationFocus(bool focus) {
	
	}

	private void LogAnalyticEvent(AnalyticEvents anEvent) {
	}
	#endregion

	#region methods

	private static void EnableSupersmash() {
		DeathCylinder.EnableSupersmash();
	}

	/// <summary>
	/// Pauses gameplay and provides the visual effect.
	/// </summary>
	public static void PauseGame() {
		
		// can't find statPauseScreen?  unlikely.
		if (statPauseScreen == null) {
			return;
		}

		if (pauseMode != PauseMode.Unpaused) {
			return;
		}
		NGUITools.SetActive(statPauseScreen, true);

		foreach (Transform objectiveTr in pauseScreenObjectives) {
			Vector3 objectivePosition = objectiveTr.position;
			objectivePosition.x = PAUSE_SCREEN_OBJECTIVE_OFFSCREEN_X;
			objectiveTr.position = objectivePosition;
		}

		pauseMode = PauseMode.Pausing;
		timePauseStarted = Time.realtimeSinceStartup;

		foreach (exSpriteFont pauseScreenObjectiveText in pauseScreenObjectiveTexts) {
			pauseScreenObjectiveText.transform.localPosition = NEW_OBJECTIVE_PAUSE_SCREEN_TEXT_POSITION;
		}

		// force wave complete to leave.
		if (waveCompMode != WaveCompletedMode.Inactive) {
			waveCompMode = WaveCompletedMode.Inactivating;
		}
	}

	/// <summary>
	/// Leave the paused state for gameplay.
	/// </summary>
	public static void UnpauseGame() {
		pauseMode = PauseMode.Unpausing;

		TurnOnSirens();
		
		timePauseStarted = Time.realtimeSinceStartup;
		
		if (UnityEngine.Time.timeScale != 1) {
			UnityEngine.Time.timeScale = 1;
		}
	}

	/// <summary>
	/// The standard square squish accounting.
	/// </summary>
	/// <param name="isThrow">True if this tap came from a throw.</param>
	/// <param name="isSuperSmash"></param>
	public static void ReactorSquish(bool isThrow, bool isSuperSmash) {
		if (isBerzerker) {
			return;
		}
		int displayedImpactVal = getReactorHitAmount(isThrow, isSuperSmash);	// used for status window.
		if (!isSuperSmash && ReactorLevel >= 25) {
			if (Time.time - timeOfLastSmash > DOUBLE_SMASH_TIME_WINDOW && smashesAtHalfInARow == 0) {
				displayedImpactVal = (int)(displayedImpactVal * 0.6f);
				smashesAtHalfInARow++;
			} else {
				smashesAtHalfInARow = 0;
			}
			timeOfLastSmash = Time.time;
		}
		ReactorLevel -= displayedImpactVal;
		if (hateradeActive) {
			ReactorLevel = Math.Max(ReactorLevel, 25f);
		} else {
			if (ReactorLevel <= 1) {
				ReactorLevel = 0;
			}
		}

		//This is wicked ugly, we need to come up w/ a high level game state.  This is just wrong.
		if (isSuperCharged && ObjectiveHelper.GetCurrentMediumObjective().ObjType == ObjectiveHelper.ObjectiveType.CounterWithBlockedSuper) {
			CompleteObjective(ObjectiveHelper.ObjectiveDifficulty.Medium);
		}
		isSuperCharged = false;
	}

	/// <summary>
	/// Handles the flubbed squish (missed tap).
	/// </summary>
	/// <param name="isThrow">True if this was a throw, false if a canceled tap.</param>
	/// <param name="isSuperSmash"></param>
	public static void ReactorMiss(bool isThrow, bool isSuperSmash) {
		if (isBerzerker) {
			return;
		}
		ReactorLevel -= getReactorMissAmount(isThrow, isSuperSmash);
		if (hateradeActive) {
			ReactorLevel = Math.Max(ReactorLevel, 25f);
		} else {
			if (ReactorLevel <= 1) {
				ReactorLevel = 0;
			}
		}

		isSuperCharged = false;

	}

	/// <summary>
	/// Internal helper method that picks the reactor amount.
	/// </summary>
	/// <param name="isThrow">True if this was a throw; changes behavior</param>
	/// <param name="isSuperSmash">is this a standard supersmash SMASH smash; changes behavior</param>
	/// <returns>The value increase that should happen on a successful hit.</returns>
	private static int getReactorHitAmount(bool isThrow, bool isSuperSmash) {
		return isSuperSmash ? 35 : (isThrow ? 20 : 25);
	}

	/// <summary>
	/// Internal helper method that picks the reactor amount.
	/// </summary>
	/// <param name="isThrow">True if this was a throw; changes behavior</param>
	/// <param name="isSuperSmash">is this a standard supersmash SMASH smash; changes behavior</param>
	/// <returns>The value decrease that should happen on a missed tap.</returns>
	private static int getReactorMissAmount(bool isThrow, bool isSuperSmash) {
		return isSuperSmash ? 15 : (isThrow ? 0 : SQUISH_REACTOR_MISS_DECREASE);
	}

	public static PeopleByClass PeopleByClassInstance {
		get {
			return peopleByClass;
		}
	}
	public static VehiclesByClass VehiclesByClassInstance {
		get {
			return vehiclesByClass;
		}
	}

	/// <summary>
	/// Attempts to scare any objects that are in the scare area.
	/// </summary>
	public static IEnumerator ScareOtherNearObjects(Vector3 scarePosition, float timeDelay) {
		yield return new WaitForSeconds(timeDelay);
		scarePosition += DeathCylinder.smashOffset;
		ScareObjectsOfType(GetPersonList(false), scarePosition);
		ScareObjectsOfType(GetCarList(false), scarePosition);
	}

	private static void ScareObjectsOfType(List<GameObject> targets, Vector3 originPosition) {
		foreach (GameObject target in targets) {

			//A kill is about to come from another thread.
			if (!DTUtility.IsSpawned(target.transform)) {
				continue;
			}
			float distanceToTarget = (originPosition - target.transform.position).sqrMagnitude;
			if (distanceToTarget > FREAK_OUT_DISTANCE) {
				continue;
			}
			Killable script = (Killable)target.GetComponent(typeof(Killable));
			if (script.NumberOfOccupants > 0 || PeopleByClass.IsPersonTag(script.getTagType())) {
				if (script.IsOnScreen() && !script.isArmed) {
					script.Arm();
				}
			}
		}
	}

	/// <summary>
	/// receives a hit event from the titan.  amount to remove for a given type is not stored here.
	/// </summary>
	/// <param name="personType"></param>
	/// <param name="tagType">the attacker's type; sted the amount removed.</param>
	public static void HitByEnemy(DTUtility.TagType tagType, DTUtility.PersonType personType) {
		if (GameIsOver) {
			return; // can't be super hurt because we're dead already.
		}
		if (rebootsUsed > 0) {
			if (Time.time - rebootTime < 2f) {
				return;
			}
		}
		int healthAmount = 0;
		int missileAmount = 0;
		bool isMissile = false;
		switch (tagType) {
			case DTUtility.TagType.tank:
				missileAmount = 75;
				ShakeCamera();
				isMissile = true;
				break;
			case DTUtility.TagType.heli:
				missileAmount = 50;
				ShakeCamera();
				isMissile = true;
				AchievementHelper.HitByMissile();
				break;
			case DTUtility.TagType.launchedgrenade:
				missileAmount = 25;
				ShakeCamera();
				isMissile = true;
				break;
			case DTUtility.TagType.dolphmissile:
				missileAmount = 35;
				ShakeCamera();
				isMissile = true;
				AchievementHelper.HitByMissile();
				break;
			case DTUtility.TagType.armyperson:
			case DTUtility.TagType.policeperson:
				switch (personType) {
					case DTUtility.PersonType.ArmyRambo:
						healthAmount = 25;
						break;
					case DTUtility.PersonType.ArmyRedBeret:
						healthAmount = 15;
						break;
					case DTUtility.PersonType.BluePolice:
						healthAmount = 5;
						break;
					case DTUtility.PersonType.SWAT:
						healthAmount = 10;
						break;
					default:
						Debug.Log("You have been shot by Unknown person type: " + personType);
						break;
				}
				break;
			default:
				Debug.Log("hit by: " + tagType + " needs code for damage.");
				break;
		}

		int totalDamage = (healthAmount + missileAmount);
		if (blockMode == ArmBlockMode.Blocking) { // battleguy, block all the things!
			//hacky way to handle level objectives.
			if (ObjectiveHelper.GetCurrentEasyObjective().ObjType == ObjectiveHelper.ObjectiveType.BlockTankShell && tagType == DTUtility.TagType.tank) {
				CompleteObjective(ObjectiveHelper.ObjectiveDifficulty.Low);
			}
			hitsBlocked++;
			AchievementHelper.PowerNapHit();
			if (!isSuperCharged && totalDamage >= 25) {
				AchievementHelper.PowerNapSuperSmash();
				GetOneSupersmash();
			}
			if (hitsBlocked >= 20 && ObjectiveHelper.GetCurrentMediumObjective().ObjType == ObjectiveHelper.ObjectiveType.Block20Hits) {
				CompleteObjective(ObjectiveHelper.ObjectiveDifficulty.Medium);
			}

			BotArmHit(tagType, personType);
			return;
		}
		if (tagType == DTUtility.TagType.tank) {
			AchievementHelper.TakeTankDamage();
		}
		if (missileRepellentActive && missileAmount > 0) {
			missileAmount = (int)(missileAmount * PurchaseStorage.MissileRepellentDamagePercentage);
			totalDamage = missileAmount + healthAmount;
		}
		if (hasKevlon && totalDamage > 0) {
			totalDamage = (int)(totalDamage * PurchaseStorage.KevlonDamagePercentage);
		}
		if (totalDamage <= 0) {
			return;
		}

		//dont shake cam if we havent been hit again in x amount of time
		if (Time.time - timeOfLastHit > 1) {
			healthLostInOneSecond = 0;
		}
		// dont count missile dmg for cam shake
		if (!isMissile)
			healthLostInOneSecond += totalDamage;

		Health -= totalDamage;

		//shake it!
		if (Time.time - timeOfLastHit <= 1 && healthLostInOneSecond >= 50) {
			ShakeCamera();
		}
		timeOfLastHit = Time.time;
		if (Health <= FREE_AMBULANCE_HEALTH_LEVEL && !hasTriggeredAmbulance) {
			hasTriggeredAmbulance = true;
			timeOfLastTriggeredAmbulance = Time.time;
			ambulanceSpawner.SpawnOne();
		}
		if (!animLeftHit.enabled) {
			animLeftHit.enabled = true;
		}
		if (!animRightHit.enabled) {
			animRightHit.enabled = true;
		}
		if (animLeftHit.isPlaying) {
			animLeftHit.Stop();
		}
		if (animRightHit.isPlaying) {
			animRightHit.Stop();
		}

		animLeftHit.Play();
		animRightHit.Play();

		MasterAudio.PlaySound(MasterAudio.SoundType.PlayerDamage);
		UpdateHealth();
	}

	private static void GetOneSupersmash() {
		isSuperCharged = true;
		ReactorLevel = 50f;
		UpdateSmashMeter(ReactorLevel);
		EnableSupersmash();
	}

	public static void ShakeCamera() {
		cameraShakeAnim.Play("camera_shake", PlayMode.StopSameLayer);
		healthLostInOneSecond = 0;
	}

	public static void AddDeadSuit(Vector3 deadSuitPosition) {
		MasterAudio.SuitKilled();
		if (retirementBonusActive) {
			int randRoll = UnityEngine.Random.Range(0, 100);
			if ( randRoll < RETIREMENT_BONUS_PERCENTAGE ) {
				dropsByClass.SpawnLootDrop(deadSuitPosition);
			}
		}
		AchievementHelper.SuitKilled();
		ObjectiveHelper.SuitSmashed();
    }

    public static void SuitEscaped() {
        suitsEscaped++;
        MasterAudio.PlaySound(MasterAudio.SoundType.SuitEscaped);
		if ((Time.time - timeOfLastSwatTruckSpawn) > 1) { // once per second. throttling.
			swatSpawner[swatSpawnerIndex].SpawnOne();
			timeOfLastSwatTruckSpawn = Time.time;
			swatSpawnerIndex++;
			if (swatSpawnerIndex >= swatSpawner.Length) {
				swatSpawnerIndex = 0;
			}
		}
    }

    public static void CivilianLeavesForPoints(int scoreToAdd, Transform civTransform) {
        SpawnScoreFloater(civTransform, scoreToAdd, Color.clear);
        AddScore(scoreToAdd);
        ObjectiveHelper.CiviliansEscaped++;
        MasterAudio.PlaySound(MasterAudio.SoundType.CivEscaped);
    }

	public static void TankSmashed() {
		tanksSmashed++;
		if (tanksSmashed >= 10) {
			AchievementHelper.ReportAchievement(AchievementHelper.AchievementType._tanks_you_are_welcome);
		}
	}

	/// <summary>
	/// Increments player health.
	/// </summary>
	/// <param name="healthPoints">How many health points the player should have for this increment.</param>
	/// <param name="tagType">The object type that is causing the health pop, mostly here for future-proofing and achievements.</param>
	public static void AddHealth(int healthPoints, DTUtility.TagType tagType) {
		if (GameIsOver) {
			return;// too late to be useful
		}

		if (hateradeActive) {
			// 2x healthing during hateradecandy.
			healthPoints *= 2;
		}

		//achievement stuffs
		int oldHealth = Health;
		Health += healthPoints;
		if ( Health > MAX_HEALTH) {
			Health = MAX_HEALTH;
		}

		if (oldHealth < MAX_HEALTH && Health == MAX_HEALTH && tagType != DTUtility.TagType.firstaidkit) {
			AchievementHelper.FoodFullHeal();
		}

		//health anim stuffs
		if (healthHighlightAnim.isPlaying) // clear self for repeat play
		{
			healthHighlightAnim.Stop();
		}
		healthHighlightAnim.Play();
		healthEmitter.Emit();
		UpdateHealth();
	}

	/// <summary>
	/// Adds a score to the player, perhaps with a multiplier.
	/// </summary>
	/// <param name="scorePoints">The number of score points the player should have; changes, may come from a multiplier.</param>
	public static void AddScore(int scorePoints) {
		if (GameIsOver) {
			return; // too late to be useful
		}
		if (hasPiggyBank) {
			scorePoints = (int)(scorePoints * GetScoreMultiplier);
		}
		
		if (scorePoints < 0) {
			MasterAudio.PlaySound(MasterAudio.SoundType.MinusScore);
		}
		Score += scorePoints;
		UpdateScore();
		if (Score >= 7000000) {
			AchievementHelper.ReportAchievement(AchievementHelper.AchievementType.__1337_skills);
		}
		else if (Score >= 2500000) {
			AchievementHelper.ReportAchievement(AchievementHelper.AchievementType._so_good_it_hertz);
		}
	}

	/// <summary>
	/// Keeps track of available vehicles in a Static map.
	/// </summary>
	/// <param name="instanceId">The unique id of the vehicle (across types)</param>
	/// <param name="vehicleTrans">The parent transform of the vehicle.</param>
	public static void AddVehicle(int instanceId, Transform vehicleTrans) {
		if (!currentVehicles.ContainsKey(instanceId)) {
			currentVehicles.Add(instanceId, vehicleTrans);
		}
	}
	
	/// <summary>
	/// Removes a vehicle from the Static map of available vehicles.
	/// </summary>
	/// <param name="instanceId">The Instance id.</param>
	public static void SubtractVehicle(int instanceId) {
		currentVehicles.Remove(instanceId);
	}
	
	/// <summary>
	/// Determines whether more vehicles can be spawned.
	/// </summary>
	public static bool CanSpawnVehicle() {
		return (currentVehicles.Count < 5);
	}

	public static int CurrentLevel {
		get {
			return DropLevel;
		}
	}
	#endregion

	#region Query Methods
	/// <summary>
	/// Should tap gameplay stop because the game is paused (sound, etc).
	/// </summary>
	/// <returns>True if gameplay should be paused.</returns>
	public static bool IsPaused() {
		return IsPaused(PauseCriteriaToSkip.None);
	}

	/// <summary>
	/// Determines this pause is for generic pausing or pausing for tutorial flyin.
	/// </summary>
	/// <param name="skipCrit">If set to <c>true</c> tutorial neednt evaluated as a condition for paused.</param>
	public static bool IsPaused(PauseCriteriaToSkip skipCrit) {
		bool pausedByTutorial = (skipCrit != PauseCriteriaToSkip.TutorialFlyin && lastTutorialIndex != Tutorials.TutorialType.None);
		bool pausedByPowerUpFlyIn = (skipCrit != PauseCriteriaToSkip.PowerUpFlyin && puFlyInMode != PowerUpFlyInMode.Offscreen);
		return ( (pauseMode != PauseMode.Unpaused) || (waveCompMode != WaveCompletedMode.Inactive)
		        || pausedByTutorial || pausedByPowerUpFlyIn );
	}


	/// <summary>
	/// Determines whether taps are disallowed because an animation is in progress that doesnt permit taps.
	/// </summary>
	/// <returns><c>true</c> if taps are not allowed, false otherwise.</returns>
	public static bool IsFrozen {
		get {
			return ((pauseMode != PauseMode.Unpaused) || (waveCompMode == WaveCompletedMode.Activated))
				|| lastTutorialIndex != Tutorials.TutorialType.None || (puFlyInMode == PowerUpFlyInMode.Flown);
		}
	}

	/// <summary>
	/// Determines whether the player is dead or elsewise won.
	/// </summary>
	/// <returns><c>true</c> if the game is over, <c>false</c>.</returns>
	public static bool GameIsOver {
		get {
			return (playerIsDead || youHaveWon);
		}
	}
	
	public static bool ReactorLevelIsLowLevel(bool isThrow) {
		return ReactorLevel < getReactorHitAmount(isThrow, false);
	}
	
	#endregion

	public static void SpawnRandomDrop(Vector3 position) {
		dropsByClass.SpawnRandomDrop(position, DropsByClass.DropClass.None);
	}
	public static void SpawnRandomDropMultipleAttempts(Vector3 position, int numTries, DropsByClass.DropClass dClass) {
		dropsByClass.SpawnRandomDropMultipleAttempts(position, numTries, dClass);
	}

	#region scorefloater
	// now we're using a copy of the single existing scorefloater.
	public static void SpawnScoreFloater(Transform srcTransform, int points, Color color, string text = "") {
		if (GameIsOver) {
			return;// right now if the player has died, we want a clean death.  no scores.
		}
		dropsByClass.SpawnFloater(srcTransform, points, color, text);
	}
	#endregion scorefloater

	public static bool IsBerzerker {
		get {
			return isBerzerker;
		}
	}

	// because powerup supersmashing is ambiguous
	public static bool isPowerupSupersmash {
		get {
			return isBerzerker || (hateradeActive && ReactorLevel == 50f);
		}
	}

}
