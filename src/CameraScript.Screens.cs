/*
 * Static screen and gameplay logic for the camera object. It keeps a registry of donuts that
 * police chase, applies grabbed power-ups and fills their icon slots, and runs the power-up fly-in
 * panel, visual tutorials, wrap-up screen, shield arm and objective popups. It also exposes flags
 * and positions that other scripts read. The donut registry is two structures: donutBeingChased,
 * mapping a donut Transform's instance ID to its chaser IDs, and orderedDonutIds, used for random
 * picks; every add and remove touches both. The fly-in panel and tutorials freeze play through
 * TimeStopBehavior (timeScale 0), and HideTutorial sets it back to 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CameraScript : MonoBehaviour, IRevMobListener {

	/// <summary>
	/// Sends a cop after a random registered donut and records the cop as one of its chasers. It
	/// returns false when no donut is registered or when any step throws, and the caller can then
	/// stop the cop. During RemoveChaseDonut for the last donut, the map still holds that donut but
	/// the list is already empty. Indexing then throws and the catch returns false.
	/// </summary>
	public static bool ChaseRandomDonut(Person copPerson) {
		if (donutBeingChased.Count == 0) {
			return false;
		}

		try {
			// The integer Random.Range excludes its maximum, so with three ids this yields 0, 1 or
			// 2.
			int randIndex = UnityEngine.Random.Range(0, orderedDonutIds.Count);
			int donutId = orderedDonutIds[randIndex];
			Transform donutTrans = donutBeingChased[donutId].ChasedObject;
			copPerson.ChaseDonut(donutTrans);
			// Chasers are stored by GameObject instance ID, which is what RemoveChaseDonut later
			// matches against tagged police objects.
			AddDonutChaser(donutTrans.GetInstanceID(), copPerson.gameObject.GetInstanceID());
		} catch {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Registers a donut under its Transform instance ID. A donut already registered returns false
	/// and does not alert cops again. A new donut goes into both the map and the ordered list
	/// before AlertCopsToDoughnuts runs.
	/// </summary>
	public static bool AddChaseDonut(Transform donut) {
		int donutId = donut.GetInstanceID();
		if (donutBeingChased.ContainsKey(donutId)) {
			return false;
		}

		donutBeingChased.Add(donutId, new ObjectWithChasers(donut));
		orderedDonutIds.Add(donutId);
		AlertCopsToDoughnuts();

		return true;
	}

	private static void AddDonutChaser(int donutTransId, int chaserId) {
		// An unknown donut or a cop already listed is logged and leaves the chaser list unchanged,
		// so each cop appears at most once per donut.
		if (!donutBeingChased.ContainsKey(donutTransId)) {
			Debug.LogError("could not find donut to chase: "+donutTransId);
			return;
		}

		List<int> existingChasers = donutBeingChased[donutTransId].ChaserIDs;

		if (existingChasers.Contains(chaserId)) {
			Debug.LogError("chaser already in list: " + chaserId);
			return;
		}

		existingChasers.Add(chaserId);
	}

	public static bool HasDonuts {
		get {
			return donutBeingChased.Count > 0;
		}
	}

	public static void DonutStolen(Transform donut) {
		// called by a cop
		// need to tell everything else chasing this donut to go and chase something else
		RemoveChaseDonut(donut.GetInstanceID());

		// The cast assumes the donut carries a Drop component. Other chasers have already been
		// sent elsewhere by the line above, before the loot reacts and the "EATEN" floater shows 0
		// points.
		Drop dropScript = (Drop)donut.GetComponent(typeof(Drop));
		dropScript.LootStolen();
		MasterAudio.PlaySound(MasterAudio.SoundType.Steal);
		SpawnScoreFloater(donut, 0, Color.clear, "EATEN");
	}

	/// <summary>
	/// Unregisters a donut and redirects each police person chasing it. The list entry goes first
	/// so ChaseRandomDonut cannot pick this donut again. The map entry is removed in the finally
	/// block, which runs on every exit, including the early returns. For example, with donuts A and
	/// B and one cop on A, removing A leaves the list as [B]. The cop is then sent to B and added
	/// to B's chasers, and A's entry is dropped.
	/// </summary>
	public static void RemoveChaseDonut(int donutId) {
		if (!donutBeingChased.ContainsKey(donutId)) {
			return;
		}

		try {
			List<int> existingChasers = donutBeingChased[donutId].ChaserIDs;

			orderedDonutIds.Remove(donutId);

			if (existingChasers.Count == 0) {
				return;
			}

			// The tag string is the enum member name, so this searches for "policeperson". Unity
			// returns only active objects here, so cops already despawned are never visited.
			GameObject[] copPeople = GameObject.FindGameObjectsWithTag(DTUtility.TagType.policeperson.ToString() + string.Empty);

			if (copPeople.Length == 0) {
				return;
			}

			Person copPerson = null;
			foreach (GameObject copObj in copPeople) {
				// Police not chasing this donut are left alone.
				if (!existingChasers.Contains(copObj.GetInstanceID())) {
					continue;
				}

				copPerson = (Person)copObj.GetComponent(typeof(Person));
				// With no other donut to chase, the cop is told to stop chasing.
				if (!ChaseRandomDonut(copPerson)) {
					copPerson.StopChasingDonut();
				}
			}
		} finally {
			donutBeingChased.Remove(donutId);
		}
	}

	public static Vector3 HealthFlySpot {
		get {
			return healthFlySpot;
		}
	}

	public static Vector3 LootFlySpot {
		get {
			return lootFlySpot;
		}
	}

	public static Vector3 PowerUpFlySpot {
		get {
			return powerupFlySpot;
		}
	}

	// BASIC SCORING / LOOT METHODS

	public static float GetScoreMultiplier {
		get {
			// Points are scaled by PurchaseStorage.PiggyBankPointIncrease while the piggy bank is
			// held, otherwise by 1.
			return hasPiggyBank ? PurchaseStorage.PiggyBankPointIncrease : 1;
		}
	}
	
	public static bool HasVacuutron {
		get {
			// Either the full vacuum or the mini vacuum counts, but both read as false once the
			// game is over.
			return !GameIsOver && (hasVacuutron || hasMiniVacuum);
		}
	}

	public static void LootGlow() {
		lootEmitter.Emit();
	}

	public static void RestartClicked() {
		// Only the first click acts: the cheer plays once and restartClickTime keeps that click's
		// real time, which is unaffected by timeScale.
		if (restartClicked) {
			return;
		}

		MasterAudio.PlaySound(MasterAudio.SoundType.CrowdYeah);
		restartClicked = true;
		restartClickTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// grabbedPowerUp and powerupActivatedTag are the inputs PerformPowerUpEffect reads. EMP,
	/// pepper spray and caltrops use the drop's position, and the donut box zeroes its hit points.
	/// The field is cleared afterwards, so a direct call to PerformPowerUpEffect for those tags
	/// needs grabbedPowerUp set first.
	/// </summary>
	public static void ActivatePowerUp(DTUtility.TagType puTagType, Drop puKillable) {
		grabbedPowerUp = puKillable;
		powerupActivatedTag = puTagType;
		grabbedPowerUp.ActivateSoundAndParticles();
		PerformPowerUpEffect();
		grabbedPowerUp = null;
	}

	public static void ShowPowerUpTutorial(DTUtility.TagType puTagType) {
		// A panel already on screen is not replaced. powerupFlyInTag is set before the watched
		// checks, so a skipped call still changes it.
		if (puFlyInMode != PowerUpFlyInMode.Offscreen) {
			return;
		}

		powerupFlyInTag = puTagType;
		switch (powerupFlyInTag) {
			// Pepper spray and EMP show their panel once: the first call marks the tutorial
			// watched and later calls return. Every other tag shows the panel every time.
			case DTUtility.TagType.pepperspray:
				if (Tutorials.WatchedPepperSprayTutorial) {
					return;
				}
				Tutorials.WatchedPepperSprayTutorial = true;
			break;
			case DTUtility.TagType.empgrenade:
				if (Tutorials.WatchedEMPTutorial) {
					return;
				}
				Tutorials.WatchedEMPTutorial = true;
				break;
		}

		AnimatePowerUpFlyInPanel();
	}

	/// <summary>
	/// The panel is activated in both modes. With power-up info switched off it goes straight to
	/// Flyout silently; otherwise it plays the slide-in sound and flies in. Either way the
	/// animations play, the labels are set and play freezes.
	/// </summary>
	private static void AnimatePowerUpFlyInPanel() {
		NGUITools.SetActive(statPowerupFlyIn.gameObject, true);
		if (!DTUtility.PowerUpInfoOn) {
			puFlyInMode = PowerUpFlyInMode.Flyout;
		} else {
			MasterAudio.PlaySound(MasterAudio.SoundType.PowerUpSlideIn);
			puFlyInMode = PowerUpFlyInMode.Flyin;
		}

		string powerUpName = string.Empty;
		string powerUpDesc = string.Empty;

		// Each animation is keyed to the name of the clip it plays.
		foreach(ZeroAnimation zeroAnim in powerupFlyInAnims.Keys) {
			zeroAnim.PlayAnimation(powerupFlyInAnims[zeroAnim]);
		}

		switch(powerupFlyInTag) {
			case DTUtility.TagType.corporatestandstill:
				powerUpName = "Corporate Standstill";
				powerUpDesc = "All suits stop in confusion. Easy Targets!";
			break;
			case DTUtility.TagType.stockmarketcrash:
				powerUpName = "Stock Market Crash";
				powerUpDesc = "Nearby suits die of disappointment!";
			break;
			case DTUtility.TagType.caltrops:
				powerUpName = "Caltrops";
				powerUpDesc = "All moving cars crash violently!";
			break;
			case DTUtility.TagType.frequentflyer:
				powerUpName = "Frequent Flyer Miles";
				powerUpDesc = "Throwing power upgraded! No penalties for friendly throws!";
			break;
			case DTUtility.TagType.cashcow:
				powerUpName = "Cash Cow";
				powerUpDesc = "Score bonus for all collected drops!";
			break;
			case DTUtility.TagType.militarybudgetcut:
				powerUpName = "Military Budget Cut";
				powerUpDesc = "Military units ran out of money for bullets! Get 'em while they can't shoot!";
			break;
			case DTUtility.TagType.lotteryticket:
				powerUpName = "Lotto Ticket";
				powerUpDesc = "Winning Numbers! Civilians may have loot items!";
			break;
			case DTUtility.TagType.phishingscam:
				powerUpName = "Phishing Scam";
				powerUpDesc = "Intercept loot items en route to the account of the Prince of Zimbabwe!";
			break;
			case DTUtility.TagType.magnetron:
				powerUpName = "Magnetron";
				powerUpDesc = "Metal objects are pulled to the magnetron!";
			break;
			case DTUtility.TagType.retirementbonus:
				powerUpName = "Retirement Bonus";
				powerUpDesc = "Suits seem to have extra loot on them! Don't let them get away!";
			break;
			case DTUtility.TagType.missilerepellent:
				powerUpName = "Radar Jammer";
				powerUpDesc = "Reduced damage from projectiles!";
			break;
			case DTUtility.TagType.donutbox:
				powerUpName = "Box of Donuts";
				powerUpDesc = "Get the donuts before the cops do for extra health!";
			break;
			case DTUtility.TagType.garagesale:
				powerUpName = "Garage Sale";
				powerUpDesc = "Civilians rush off screen! Smash those Suits!";
			break;
			case DTUtility.TagType.piggybank:
				powerUpName = "Piggy Bank";
				powerUpDesc = "Bonus score for all points collected!";
			break;
			case DTUtility.TagType.joggingsuit:
				powerUpName = "Jogging Suit";
				powerUpDesc = "Civilian Invincibility! Only Suits are vulnerable!";
			break;
			case DTUtility.TagType.darktonicdrink:
				powerUpName = "Dark Tonic Energy Drink";
				powerUpDesc = "Super Smash! Don't worry about the meter!";
			break;
			case DTUtility.TagType.haterade:
				powerUpName = "Haterade";
				powerUpDesc = "Faster Regeneration! Smash meter quick charge & Health growth!";
			break;
			case DTUtility.TagType.pepperspray:
				powerUpName = "Pepper Spray";
				powerUpDesc = "Add some spice to life... er death.";
			break;
			case DTUtility.TagType.empgrenade:
				powerUpName = "EMP Grenade";
				powerUpDesc = "Stop all motorists in their tracks! Fish in a barrel!";
			break;
			case DTUtility.TagType.vacuutron:
				powerUpName = "Vacuutron";
				powerUpDesc = "Automatically collects all drops and power-ups!";
			break;
			case DTUtility.TagType.plastique:
				powerUpName = "Plastique";
				powerUpDesc = "Drag this bomb to where your enemies gather!";
			break;
			case DTUtility.TagType.nanobot:
				powerUpName = "Nanobot";
				powerUpDesc = "These high tech items raise your energy over time!";
			break;
			case DTUtility.TagType.kevlon:
				powerUpName = "Kevlon Armor";
				powerUpDesc = "Temporary enhanced armor to resist attacks!";
			break;
			default:
				// An unlisted tag is logged and leaves the name and description labels empty.
				Debug.LogError("unidentified drop: "+powerupFlyInTag);
				break;
		}

		powerup_Name.text = powerUpName;
		powerup_Description.text = powerUpDesc;
		TimeStopBehavior();
	}

	// ACTIVE POWER UP METHODS
	private static int FirstFreePowerUpDisplayIndex {
		// A slot is free while its tagType is ignore. This returns the lowest free index, or -1
		// when every slot is in use.
		get {
			for (int i = 0; i < powerUpDisplays.Length; i++) {
				if (powerUpDisplays[i].tagType == DTUtility.TagType.ignore) {
					return i;
				}
			}

			return -1;
		}
	}
	
	/// <summary>
	/// Applies powerupActivatedTag and claims an icon slot for lasting effects. When all slots are
	/// full, LoseOnePowerUp frees one first, even for tags that end up showing no icon. Each
	/// Activate helper returns the slot index to use, which replaces the one found here.
	/// </summary>
	public static void PerformPowerUpEffect() {
		string displayIcon = string.Empty;

		int puDisplayIndex = FirstFreePowerUpDisplayIndex;

		if (puDisplayIndex < 0) {
			LoseOnePowerUp();
			puDisplayIndex = FirstFreePowerUpDisplayIndex;
		}

		switch(powerupActivatedTag) {
			case DTUtility.TagType.haterade:
				displayIcon = "pwicon_haterade";
				puDisplayIndex = ActivateHaterade();
				break;
			case DTUtility.TagType.empgrenade:
				// For EMP, pepper spray, stock market crash, caltrops and garage sale, the instant
				// effect always happens. A slot icon is added only from a purchase level: 1 for
				// EMP, stock market crash and garage sale, and 2 for pepper spray and caltrops.
				EMP_Activated(grabbedPowerUp.transform.position);
				if (PurchaseStorage.EMPLevel >= 1) {
					displayIcon = "pwicon_EMP";
					puDisplayIndex = ActivateEMP();
				}
				break;
			case DTUtility.TagType.pepperspray:
				PepperSpray(grabbedPowerUp.transform.position);
				if (PurchaseStorage.PepperSprayLevel >= 2) {
					displayIcon = "pwicon_pepperspray";
					puDisplayIndex = ActivatePepperSpray();
				}
				break;
			case DTUtility.TagType.corporatestandstill:
				displayIcon = "pwicon_corpstandstill";
				puDisplayIndex = ActivateCorporateStandstill();
				break;
			case DTUtility.TagType.stockmarketcrash:
				ActivateStockMarketCrash();
				if (PurchaseStorage.StockMarketCrashLevel > 0) {
					displayIcon = "pwicon_stock_market_crash";
					puDisplayIndex = ActivateMarketCrash();
				}
				break;
			case DTUtility.TagType.caltrops:
				ActivateCaltrops(grabbedPowerUp.transform.position);
				if (PurchaseStorage.CaltropsLevel >= 2) {
					displayIcon = "pwicon_caltrops";
					puDisplayIndex = Activate3rdCaltrops();
				}
				break;
			case DTUtility.TagType.donutbox:
				// The donut box acts only by zeroing the grabbed drop's hit points and shows no
				// icon.
				grabbedPowerUp.HitPoints = 0;
				break;
			case DTUtility.TagType.frequentflyer:
				displayIcon = "pwicon_freqflyer";
				puDisplayIndex = ActivateFrequentFlyer();
				break;
			case DTUtility.TagType.cashcow:
				displayIcon = "pwicon_cashcow";
				puDisplayIndex = ActivateCashCow();
				break;
			case DTUtility.TagType.militarybudgetcut:
				displayIcon = "pwicon_budgetcut";
				puDisplayIndex = ActivateMilitaryBudgetCut();
				break;
			case DTUtility.TagType.lotteryticket:
				puDisplayIndex = ActivateLotteryTicket();
				displayIcon = "pwicon_lotto";
				break;
			case DTUtility.TagType.phishingscam:
				ActivatePhishingScam();
				break;
			case DTUtility.TagType.magnetron:
				displayIcon = "pwicon_magnetron";
				puDisplayIndex = ActivateMagnetron();
				break;
			case DTUtility.TagType.retirementbonus:
				displayIcon = "pwicon_socialsec";
				puDisplayIndex = ActivateRetirementBonus();
				break;
			case DTUtility.TagType.darktonicdrink:
				if (PurchaseStorage.DarkTonicDrinkLevel == 0) {
					GetOneSupersmash(); // don't show on the consumable bar if the drink is unpurchased
				} else {
					displayIcon = "pwicon_darktonic";
					puDisplayIndex = ActivateDarkTonicDrink();
				}
				break;
			case DTUtility.TagType.missilerepellent:
				displayIcon = "pwicon_radarjam";
				puDisplayIndex = ActivateMissileRepellent();
				break;
			case DTUtility.TagType.garagesale:
				ActivateGarageSale();
				if (PurchaseStorage.GarageSaleLevel > 0) {
					displayIcon = "pwicon_garagesale";
					puDisplayIndex = ActivateGarageFrame();
				}
				break;
			case DTUtility.TagType.joggingsuit:
				displayIcon = "pwicon_joggingsuit";
				puDisplayIndex = ActivateJoggingSuit();
				break;
			case DTUtility.TagType.piggybank:
				displayIcon = "pwicon_piggybank";
				puDisplayIndex = ActivatePiggyBank();
				break;
			case DTUtility.TagType.vacuutron:
				displayIcon = "pwicon_vacuutron";
				puDisplayIndex = ActivateMiniVacuum();
				break;
			case DTUtility.TagType.plastique:
				ActivatePlastique();
				break;
			case DTUtility.TagType.kevlon:
				displayIcon = "pwicon_kevlon";
				puDisplayIndex = ActivateKevlon();
				break;
			case DTUtility.TagType.nanobot:
				displayIcon = "pwicon_nanobots";
				puDisplayIndex = ActivateNanobot();
				break;
			default:
				// An unknown tag is logged and no slot is touched.
				Debug.LogError("unknown drop: "+powerupActivatedTag);
				return;
		}

		// Donut box, phishing scam, plastique, the lower purchase levels above and an unpurchased
		// drink leave the icon empty, so no slot is filled.
		if (string.IsNullOrEmpty(displayIcon)) {
			return;
		}

		// Setting tagType marks the slot taken for FirstFreePowerUpDisplayIndex. The depletion
		// sprite starts full, with fillAmount 1, over the same icon.
		PowerUpDisplay powerUpDisplay = powerUpDisplays[puDisplayIndex];
		powerUpDisplay.powerUpBgSprite.enabled = true;
		powerUpDisplay.powerUpBgSprite.spriteName = displayIcon;
		powerUpDisplay.powerUpDepletionSprite.fillAmount = 1;
		powerUpDisplay.powerUpDepletionSprite.enabled = true;
		powerUpDisplay.powerUpDepletionSprite.spriteName = displayIcon;
		powerUpDisplay.tagType = powerupActivatedTag;
	}

	public static float FakeDeltaTime {
		get {
			return deltaTime;
		}
	}

	public static Reticle SpawnReticle(Transform myKillable) {
		return miscPrefabs.SpawnReticle(myKillable);
	}

	// Visual Tutorials
	public static void ShowTutorial(Tutorials.TutorialType tType) {
		// Nothing shows while paused for a reason other than a tutorial fly-in, or when
		// SetTutorialToWatched returns false.
		if (IsPaused(PauseCriteriaToSkip.TutorialFlyin)) {
			return;
		}

		if (!Tutorials.SetTutorialToWatched(tType)) {
			return;
		}

		// A tutorial still on screen is hidden first. That resets timeScale to 1, which
		// TimeStopBehavior below sets back to 0.
		if (lastTutorialIndex != Tutorials.TutorialType.None) {
			HideTutorial();
		}

		MasterAudio.PlaySound(MasterAudio.SoundType.TutorialSlideIn);

		Tutorials.TutorialTip tut = LevelSettings.GetTutorialByIndex(tType);
		
		// The panel is preferred; altPanel is used only when there is no panel.
		if (tut.panel != null) {
			NGUITools.SetActive(tut.panel.gameObject, true);
		} else if (tut.altPanel != null) {
			NGUITools.SetActive(tut.altPanel.gameObject, true);
		}

		NGUITools.SetActive(statTutorialArrow.gameObject, true);

		tutorialDismissed = false;
		// Real time is stamped because play is about to freeze; DismissTutorial measures its
		// half-second guard from this.
		tutorialPauseTime = Time.realtimeSinceStartup;

		TimeStopBehavior();

		if (tut.panel != null) {
			tut.panel.enabled = true;
		}

		foreach (exSprite sprite in tut.sprites) {
			sprite.enabled = true;
		}

		if (tut.font != null) {
			tut.font.enabled = true;
		}
		
		if (tut.uiSprite != null) {
			tut.uiSprite.enabled = true;
		}

		foreach (Tutorials.TutorialAnimation tutAnim in tut.animations) {
			tutAnim.zeroAnim.PlayAnimation(tutAnim.animationName);
		}

		// lastTutorialIndex tells HideTutorial which tutorial to take down.
		lastTutorialIndex = tType;
	}

	/// <summary>
	/// Hides the tutorial.
	/// <ul><li>re-enables time flow (may need to make this more sophisticated)</li>
	///  <li>stops visual tutorial animations</li>
	///  <li>disables sprites and fonts</li>
	///  <li>sets variable values</li></ul>
	/// </summary>
	public static void HideTutorial() {
		// With the pause time at -1, a later DismissTutorial call passes its half-second check at
		// once, since real time minus -1 is at least 1.
		tutorialPauseTime = -1;

		Tutorials.TutorialTip tut = LevelSettings.GetTutorialByIndex(lastTutorialIndex);

		switch(lastTutorialIndex) {
			// Dismissing the Escape tutorial also plays the incoming-police sound.
			case Tutorials.TutorialType.Escape:
				MasterAudio.PlaySound(MasterAudio.SoundType.PoliceIncoming);
			break;
		}



		MasterAudio.PlaySound(MasterAudio.SoundType.TutorialSlideOut);

		if (tut.panel != null) {
			tut.panel.enabled = false;
		} else if (tut.altPanel != null) {
			NGUITools.SetActive(tut.altPanel.gameObject, false);
		}

		foreach (exSprite sprite in tut.sprites) {
			sprite.enabled = false;
		}
		
		if (tut.font != null) {
			tut.font.enabled = false;
		}

		foreach (Tutorials.TutorialAnimation tutAnim in tut.animations) {
			tutAnim.zeroAnim.StopAnimation();
		}

		// Normal time is restored whatever froze it.
		Time.timeScale = 1;

		if (tut.uiSprite != null) {
			tut.uiSprite.enabled = false;
		}

		if (tut.panel != null) {
			NGUITools.SetActive(tut.panel.gameObject, false);
		} else if (tut.altPanel != null) {
			NGUITools.SetActive(tut.altPanel.gameObject, false);
		}

		tutorialDismissed = false;
		NGUITools.SetActive(statTutorialArrow.gameObject, false);

		scoreText.enabled = true;
		// None means no tutorial is up, which ShowTutorial checks before hiding one.
		lastTutorialIndex = Tutorials.TutorialType.None;
	}

	// Police Gun emplacement
	public static Vector3 GetRandomMissileTarget() {
		// The range is 0 to 7, so missileTargets needs at least eight entries.
		int randIndex = UnityEngine.Random.Range(0, 8);
		return missileTargets[randIndex].position;
	}

	// Tank
	public static Vector3 GetGrenadeTarget() {
		Vector3 returnVector = grenadeTarget.position;
		// Whole-unit offsets from -25 to 24 are added to x and z, with y unchanged. A target at
		// (100, 0, 40) can become (76, 0, 64).
		returnVector.x += UnityEngine.Random.Range(-25, 25);
		returnVector.z += UnityEngine.Random.Range(-25, 25);

		return returnVector;
	}
	
	public static void HideGameOver() {
		// gameOverStarted is real time, so it still advances while timeScale is 0 or slowed.
		gameOverMode = GameOverMode.Deactivating;
		gameOverStarted = Time.realtimeSinceStartup;
	}

	// Wrap Up Panel

	// Facebook Scores Screen
	private static void SpawnFacebookScores() {
		// Rows come from the Facebook score pool and stay beside the prefab in the scores panel.
		// The rank is the 1-based count of rows actually spawned, so a failed spawn leaves no gap
		// in ranks. The player's own row gets the selected background, and scores are shown with
		// commas, so 1234567 reads "1,234,567".
		NGUITools.SetActive(facebookScorePrefab.gameObject, true);
		Transform newNameItem;

		int scoreCount = 0;
		foreach(PlayerScore playerScore in FacebookHelper.FriendScores) {
			newNameItem = DTUtility.SpawnFromFacebookScorePool(facebookScorePrefab, Vector3.zero, Quaternion.identity);
			
			if (newNameItem == null) {
				Debug.LogError("could not spawn FB score!");
				continue;
			}

			// The count rises only after placing the row, so the first row sits at y 0, the second
			// at -7.5 and the third at -15.
			newNameItem.localPosition = new Vector3(0, scoreCount * -7.5f, 0);

			if (playerScore.PlayerId == FacebookHelper.FacebookUserID) {
				UISprite bgSprite = (UISprite)newNameItem.GetComponent(typeof(UISprite));
				bgSprite.spriteName = "objectives_button_selected";
			}

			// The row prefab must have these child names; FindChild returns null otherwise, and
			// the GetComponent call on it throws.
			UILabel rank = (UILabel)newNameItem.FindChild("topscore1_rank").GetComponent(typeof(UILabel));
			UILabel name = (UILabel)newNameItem.FindChild("topscore1_name").GetComponent(typeof(UILabel));
			UILabel score = (UILabel)newNameItem.FindChild("topscore1_score").GetComponent(typeof(UILabel));

			scoreCount++;
			rank.text = scoreCount.ToString();
			name.text = playerScore.PlayerName;
			score.text = DTUtility.CommafyInt(playerScore.Score);
		}
	}

	/// <summary>
	/// Shows the wrap up screen.
	/// <ul>
	///   <li>starts slow motion</li>
	///   <li>make sure FB button be disabled in wrap up panel</li>
	///   <li>set positions of doors</li>
	///   <li>despawn all the enemies</li>
	///   <li>stop the heartbeat sound</li>
	///   <li>start the door closing animation</li>
	///   <li>hide all the drop-down icons</li>
	///   <li>set the endcard objective texts</li>
	/// </ul>
	/// </summary>
	public static IEnumerator ShowWrapUpScreen() {
		NGUITools.SetActive(wrapUpHolder.gameObject, true);
		// Play slows to BULLET_TIME_SPEED instead of freezing, so the door animations and the wait
		// below still advance.
		Time.timeScale = BULLET_TIME_SPEED;

		if (!FacebookHelper.IsPlayingLoggedIn()) {
			button_facebook.enabled = false;
		}

		// The door offsets are added to the doors' current positions: bottom up 31.2 and z +27.2,
		// top down 44 and z -50.
		Vector3 doorPos = wrapUpBottom.position;
		doorPos.y += 31.2f;
		doorPos.z += 27.2f;
		wrapUpBottom.position = doorPos;

		doorPos = wrapUpTop.position;
		doorPos.y -= 44f;
		doorPos.z -= 50f;
		wrapUpTop.position = doorPos;

		DeathCylinder.DisableSupersmash();

		wrapUpHolder.enabled = true;

		scoreScroller.localPosition = SCORE_SCROLLER_POSITION;
		endScoreTextTrans.localPosition = END_SCORE_TEXT_POSITION;

		heartbeatAudio.Stop();
		wrapUpMode = WrapUpMode.ClosingGate;
		wrapUpSlamAnims[0].PlayAnimation("wrapup_bottom_flyin");
		wrapUpSlamAnims[1].PlayAnimation("wrapup_top_flyin");

		MasterAudio.PlaySound(MasterAudio.SoundType.SteelDoorClose);

		foreach (Transform icon in dropCurrent) {
			UISprite iconSprite = (UISprite)icon.GetComponent(typeof(UISprite));
			iconSprite.enabled = false;
		}

		// Slots 0, 1 and 2 get the easy, medium and hard objective descriptions. Any further slot
		// is enabled and repositioned but keeps its text.
		for (int i = 0; i < objectiveText.Length; i++) {
			exSpriteFont text = objectiveText[i];
			text.enabled = true;
			text.transform.localPosition = OBJECTIVE_TEXT_POSITION;
			switch (i) {
				case 0:
					text.text = ObjectiveHelper.GetCurrentEasyObjective().description;
					break;
				case 1:
					text.text = ObjectiveHelper.GetCurrentMediumObjective().description;
					break;
				case 2:
					text.text = ObjectiveHelper.GetCurrentHardObjective().description;
					break;
			}
		}
		
		if (DTUtility.ShouldShowAds) {
			// The banner is only created here; TallyScore shows it.
			banner = RevMobHelper.CreateBannerAd(revmob);
		}

		// WaitForSeconds counts scaled time, so at a BULLET_TIME_SPEED below 1 the real wait is
		// longer than 0.4 seconds.
		yield return new WaitForSeconds(0.4f);

		DespawnEverything();
		highScoreScroller.StartScrolling();

		// After a won game with ads on, a full-screen ad is shown and wrapUpMode stays
		// ClosingGate; otherwise the screen moves on to PreScoreTally.
		if (DTUtility.ShouldShowAds && youHaveWon) {
			RevMobHelper.ShowFullScreenAdv(revmob);
		} else {
			wrapUpMode = WrapUpMode.PreScoreTally;
		}
	}

	public static void DespawnEverything() {
		// Every car and person in these lists goes back to the pool, and despawning one already
		// despawned does nothing.
		List<GameObject> carList = GetCarList(true);
		foreach (GameObject killable in carList) {
			DTUtility.DespawnIntoPool(killable.transform);
		}

		List<GameObject> personList = GetPersonList(true);
		foreach (GameObject killable in personList) {
			DTUtility.DespawnIntoPool(killable.transform);
		}
	}

	private static void TallyScore() {
		// The tally restarts from 0, timed in real time, and shows the wrap-up banner if one was
		// created.
		wrapUpMode = WrapUpMode.TallyingScore;
		currentScoreTally = 0;
		timeScoreTallyStarted = Time.realtimeSinceStartup;
		MasterAudio.PlaySound(MasterAudio.SoundType.ScoreTally);

		if (DTUtility.ShouldShowAds && banner != null) {
			banner.Show();
		}
	}

	// Objectives
	public static void CompleteObjective(ObjectiveHelper.ObjectiveDifficulty diff) {
		// The popup holder is activated before ObjectiveHelper handles the completion.
		NGUITools.SetActive(statObjectivePopupHolder.gameObject, true);
		
		ObjectiveHelper.CompleteMyObjective(diff);
	}

	// shield
	public static IEnumerator BotBlock() {
		// A block is refused while the arm is not idle, while a block is starting, or at zero arm
		// health; only the last case plays the failed sound. A refusal still yields a 0.1 second
		// wait.
		if (blockMode != ArmBlockMode.Idle || isWaitingToBlock || ArmHealth <= 0) {
			if (ArmHealth <= 0) {
				MasterAudio.PlaySound(MasterAudio.SoundType.FailedFling);
			}
			yield return new WaitForSeconds(0.1f);
			yield break;
		}

		if (ObjectiveHelper.GetCurrentEasyObjective().ObjType == ObjectiveHelper.ObjectiveType.UseShield) {
			CompleteObjective(ObjectiveHelper.ObjectiveDifficulty.Low);
		}

		blockMode = ArmBlockMode.Blocking;
		AchievementHelper.PowerNapZero();
		botArmAnims.Play("BotBlock", AnimationPlayMode.Stop);
		shieldArm.DeployShield();
		botArmShield.emit = true;
		currentShieldFrame = 0;
		// For the next 0.15 seconds repeat blocks are refused. If BotUnblock runs meanwhile,
		// blockMode is Idle again and the second light and armShield are not switched on.
		isWaitingToBlock = true;

		botArmLights[0].enabled = true;
		yield return new WaitForSeconds(0.15f);
		isWaitingToBlock = false;

		if (blockMode != ArmBlockMode.Idle) {
			botArmLights[1].enabled = true;
			armShield.enabled = true;
		}
	}

	public static IEnumerator BotUnblock() {
		// Unblocking only starts from Blocking and not while a previous unblock is still in its
		// 0.4 second wait.
		if (blockMode != ArmBlockMode.Blocking || isWaitingToUnblock) {
			yield return new WaitForSeconds(0.1f);
			yield break;
		}

		// timeUnblocked uses scaled game time, unlike the real-time stamps on the pause screens.
		timeUnblocked = Time.time;

		blockMode = ArmBlockMode.Idle;
		botArmAnims.Play("BotRelax", AnimationPlayMode.Stop);
		shieldArm.RetreatShield();
		botArmLights[1].enabled = false;
		armShield.enabled = false;
		isWaitingToUnblock = true;
		botArmShield.emit = false;
		yield return new WaitForSeconds(0.4f);
		isWaitingToUnblock = false;
		botArmLights[0].enabled = false;
	}

	public static void BotArmHit(DTUtility.TagType tagType, DTUtility.PersonType personType) {
		// Hits count only while blocking. Tags with no case below, and police other than
		// BluePolice, play the hit animation without a shield sound.
		if (blockMode != ArmBlockMode.Blocking) {
			return;
		}

		botArmAnims.Play("BotHit", AnimationPlayMode.Stop);

		switch(tagType) {
			case DTUtility.TagType.tank:
				MasterAudio.PlaySound(MasterAudio.SoundType.ShieldTankShell);
				break;
			case DTUtility.TagType.dolphmissile:
			case DTUtility.TagType.launchedgrenade:
			case DTUtility.TagType.heli:
				MasterAudio.PlaySound(MasterAudio.SoundType.ShieldRocketGrenade);
				break;
			case DTUtility.TagType.policeperson:
				switch(personType) {
					case DTUtility.PersonType.BluePolice:
						MasterAudio.PlaySound(MasterAudio.SoundType.ShieldCopBullet);
						break;
				}
				break;
		}
	}

	public static bool IsBlocking {
		get {
			return blockMode == ArmBlockMode.Blocking;
		}
	}

	public static void HideFacebookScores() {
		// Only x moves off screen; y and z stay. The wrap-up then moves on to HideOldObjectives.
		Vector3 hideLocation = statFacebookScoresPrefab.gameObject.transform.position;
		hideLocation.x = FACEBOOK_SCORES_OFFSCREEN_X;

		statFacebookScoresPrefab.gameObject.transform.position = hideLocation;
		wrapUpMode = WrapUpMode.HideOldObjectives;
	}

	public static bool HasCaltrops {
		get {
			return hasCaltrops;
		}
	}

	public static void ObjectiveCompletedInGame(ObjectiveHelper.Objective objective) {
		objectiveCompleteText.text = objective.description;
		objectiveCompleteText.transform.localPosition = COMPLETED_OBJECTIVE_TEXT_POSITION;
		bool show2 = false;
		bool show3 = false;

		// Low shows neither the second nor the third star sprites, Medium adds the second, and
		// High adds both.
		switch(objective.difficulty) {
			case ObjectiveHelper.ObjectiveDifficulty.Low:
				break;
			case ObjectiveHelper.ObjectiveDifficulty.Medium:
				show2 = true;
				break;
			case ObjectiveHelper.ObjectiveDifficulty.High:
				show2 = true;
				show3 = true;
				break;
		}

		foreach (UISprite star in objectiveComplete2ndStar) {
			star.enabled = show2;
		}

		foreach (UISprite star in objectiveComplete3rdStar) {
			star.enabled = show3;
		}

		newObjectAnim.Play("objective_popup", AnimationPlayMode.Stop);
		objectiveVisible = true;
	}

	public static void YouWinSounds() {
		MasterAudio.PlaySound(MasterAudio.SoundType.YouWin);
		MasterAudio.PlaySound(MasterAudio.SoundType.CrowdYeah);
	}

	public float GlobalAudioLevel {
		get {
			return audioLevel;
		}
	}

	public static void TimeStopBehavior() {
		// Freezing timeScale also stops Time.time and scaled waits; real-time stamps such as
		// tutorialPauseTime keep running.
		Time.timeScale = 0;
		// Cancel the user's drag
		DeathCylinder.CancelDrag();
	}
	
	public static int CurrentScore {
		get {
			return Score;
		}
	}

	public static bool HasStandstill {
		get {
			return corporateStandstillActive;
		}
	}

	public static float StandstillStartTime {
		get {
			return corporateStandstillStartTime;
		}
	}

	public static bool HasGarageSale {
		get {
			return hasGarageSale;
		}
	}

	public static bool HasEMP {
		get {
			return hasEMP;
		}
	}

	public static bool HasPepper {
		get {
			return hasPepper;
		}
	}

	public static Vector3 PepperPosition {
		get {
			return pepperLocation;
		}
	}

	public static bool StockMarketCrashActive {
		get {
			return stockMarketCrashActive;
		}
	}

	public static bool HasMissileRepellent {
		get {
			return missileRepellentActive;
		}
	}

	public static void DuckMusicForTime(float duckLength) {
		// With a duckLength of 4 at Time.time 10, unducking starts at 12, finishes at 14, and
		// totalDuckTime is 4. These are scaled times, so the schedule stalls while timeScale is 0.
		duckingMode = AudioDuckingMode.SetToDuck;
		duckTime = Time.time;
		timeToFinishUnducking = Time.time + duckLength;
		timeToStartUnducking = Time.time + (duckLength * 0.5f);
		totalDuckTime = timeToFinishUnducking - duckTime;
	}

	public static void HideRatingPopup() {
		// The popup is parked at y 1200, and the wrap-up moves on to FacebookScores.
		Vector3 hideLocation = statFiveStarRatingPopup.position;
		hideLocation.y = 1200;
		statFiveStarRatingPopup.position = hideLocation;
		wrapUpMode = WrapUpMode.FacebookScores;
	}

	public static Vector3 GetCameraPosition() {
		return cameraPosition;
	}

	public static void DismissPowerupFlyinPanel() {
		NGUITools.SetActive(statPowerUpArrow.gameObject, false);
		MasterAudio.PlaySound(MasterAudio.SoundType.PowerUpSlideOut);

		// The flown-in power-up copy, when present, goes back to the power-up pool rather than the
		// main pool.
		if (powerupFlownInTrans != null) {
			DTUtility.DespawnIntoPUPool(powerupFlownInTrans);
		}

		puFlyInMode = PowerUpFlyInMode.Flyout;
	}

	public static void DismissTutorial() {
		// delay setting in case of double-click
		if (Time.realtimeSinceStartup - tutorialPauseTime >= 0.5f) {
			tutorialDismissed = true;
		}
	}

	public static void DismissWaveUp() {
		// Dismissal is recorded only while the wave-complete screen is Activated; clicks at other
		// times are dropped.
		if (waveCompMode == WaveCompletedMode.Activated) {
			waveUpDismissed = true;
		}
	}

}
