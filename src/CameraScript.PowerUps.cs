/*
 * Applies the effects of collected power-ups to whatever is in the scene at the moment each one is
 * used, and keeps the shared static state that other code reads back. Most timed power-ups follow
 * one pattern: set an active flag, record Time.time as the start, and claim or reuse a power-up
 * display slot whose index goes back to the caller. Instant power-ups look up tagged objects and
 * act on them, usually only those for which IsOnScreen() is true. Loot chasing is a separate flow:
 * AddChaseLoot registers the loot, AlertSuitsToLoot records which suits chase it, and
 * RemoveChaseLoot stops them all.
 */
using System;
using System.Collections.Generic;
using TagType = DTUtility.TagType;
using UnityEngine;

public partial class CameraScript : MonoBehaviour, IRevMobListener {
	
	/// <summary>
	/// Sends nearby on-screen suits after a loot drop. A suit only chases if its squared distance
	/// to the loot is under 3000, about 54.8 units. Random.Range(0, 3) returns 0, 1 or 2, so each
	/// suit that qualifies skips with a one-in-three chance.
	/// </summary>
	public static void AlertSuitsToLoot(Transform loot) {
		
		GameObject[] suitPeople = GameObject.FindGameObjectsWithTag(TagType.suitperson.ToString());
		if (suitPeople.Length == 0) return;
		
		Vector3 spawnAnchorPosition = loot.position;
		spawnAnchorPosition.y = 0;
		spawnAnchorPosition.z += 12;
		Person sPerson = null;
		float dist;
		
		foreach (GameObject sSuit in suitPeople) {
			dist = (sSuit.transform.position - loot.position).sqrMagnitude;
			if (dist < 3000) {
				sPerson = (Person)sSuit.GetComponent(typeof(Person));
				if (!sPerson.IsOnScreen()) {
					continue;
				}
				
				if (UnityEngine.Random.Range(0, 3) == 0) {
					continue;
				}

				sPerson.ChaseLoot(loot);
				// The chaser is only recorded if AddChaseLoot was already called for this loot;
				// otherwise the suit still chases but RemoveChaseLoot cannot stop it.
				AddLootChaser(loot.GetInstanceID(), sSuit.GetInstanceID());
			}
		}
	}
	
	/// <summary>
	/// Registers loot with an empty chaser list so AddLootChaser can record suits against it. A
	/// second call for the same id is ignored and keeps the existing list.
	/// </summary>
	public static void AddChaseLoot(int instanceId) {
		if (lootBeingChased.ContainsKey(instanceId)) {
			return;
		}
		lootBeingChased.Add(instanceId, new List<int>());
	}
	
	/// <summary>
	/// Unregistered loot and duplicate chaser ids are both ignored, so each list holds each suit
	/// once.
	/// </summary>
	private static void AddLootChaser(int lootId, int chaserId) {
		
		if (!lootBeingChased.ContainsKey(lootId)) {
			return;
		}
		
		List<int> aChasers = lootBeingChased[lootId];
		
		if (aChasers.Contains(chaserId)) {
			return;
		}
		aChasers.Add(chaserId);
	}
	
	/// <summary>
	/// Tells every recorded chaser still tagged as a suit to stop chasing. It then drops the loot's
	/// entry whatever happens.
	/// </summary>
	public static void RemoveChaseLoot(int lootId) {
		
		if (!lootBeingChased.ContainsKey(lootId)) {
			return;
		}
		
		// The finally block removes the entry on every path, including the early returns for an
		// empty list or no suits, and if StopChasingLoot throws.
		try {
			List<int> aChasers = lootBeingChased[lootId];
			if (aChasers.Count == 0) {
				return;
			}
			
			GameObject[] suitPeople = GameObject.FindGameObjectsWithTag(TagType.suitperson.ToString());
			if (suitPeople.Length == 0) {
				return;
			}
			Person sPerson = null;
			
			// Suits are matched by instance id against the live tagged set. A recorded chaser no
			// longer tagged suitperson is not told to stop.
			foreach (GameObject sSuit in suitPeople) {
				if (!aChasers.Contains(sSuit.GetInstanceID())) {
					continue;
				}

				sPerson = (Person)sSuit.GetComponent(typeof(Person));
				sPerson.StopChasingLoot();
			}
		}
		finally {
			lootBeingChased.Remove(lootId);
		}
	}
	
	/// <summary>
	/// Clears the chase record before telling the Drop, so the other chasers give up on loot that
	/// is gone.
	/// </summary>
	public static void LootStolen(Transform loot) {
		
		RemoveChaseLoot(loot.GetInstanceID());
		Drop pDrop = (Drop)loot.GetComponent(typeof(Drop));
		pDrop.LootStolen();
		
		MasterAudio.PlaySound(MasterAudio.SoundType.Steal);
		SpawnScoreFloater(loot, 0, Color.clear, "STOLEN");

	}
	
	/// <summary>
	/// Disables vehicles, helicopters and missiles. At EMPLevel 0 only objects within squared
	/// distance 1500, about 38.7 units, of the activation point are affected; higher levels reach
	/// the whole scene.
	/// </summary>
	public static void EMP_Activated(Vector3 empLocation) {
		
		Boolean isLimitedEMP = PurchaseStorage.EMPLevel == 0;
		ObjectiveHelper.EmpUsed();
		
		GroundVehicle vCar = null;
		int hitCounter = 0;
		
		// Cars come from currentVehicles rather than a tag search. Unspawned ones are skipped, and
		// a car already under EMP is neither hit again nor counted.
		foreach (Transform pVehicle in currentVehicles.Values) {
			
			if (!DTUtility.IsSpawned(pVehicle)) {
				continue;
			}

			if (isLimitedEMP) {
				if ((empLocation - pVehicle.position).sqrMagnitude > 1500) {
					continue;
				}
			}
 
			vCar = (GroundVehicle)pVehicle.GetComponent(typeof(GroundVehicle));
			if (!vCar.IsEMPd) {
				vCar.EMP();
				hitCounter++;
			}
		}
		
		GameObject[] hContainer = GameObject.FindGameObjectsWithTag(TagType.heli.ToString());
		AirVehicle vHeli;
		foreach (GameObject gHeli in hContainer) {
			
			if (isLimitedEMP) {
				if ((empLocation - gHeli.transform.position).sqrMagnitude > 1500) {
					continue;
				}
			}

			// Helicopters must also be on screen. Each one crashed adds to hitCounter.
			vHeli = (AirVehicle)gHeli.GetComponent(typeof(AirVehicle));
			if (!vHeli.IsOnScreen()) {
				continue;
			}

			vHeli.CrashVehicle(false);
			hitCounter++;
		}
		
		// Missiles of both kinds are disabled without an on-screen check and do not add to
		// hitCounter.
		GameObject[] mContainer = GameObject.FindGameObjectsWithTag(TagType.missile.ToString());
		HeliMissile vHeliMissile;
		foreach (GameObject gMissile in mContainer) {
			
			if (isLimitedEMP) {
				if ((empLocation - gMissile.transform.position).sqrMagnitude > 1500) {
					continue;
				}
			}

			vHeliMissile = (HeliMissile)gMissile.GetComponent(typeof(HeliMissile));
			vHeliMissile.EMP(false);
		} 
		
		mContainer = GameObject.FindGameObjectsWithTag(TagType.dolphmissile.ToString());
		DolphMissile vDolphMissile;
		foreach (GameObject gMissile in mContainer) {
			
			if (isLimitedEMP) {
				if ((empLocation - gMissile.transform.position).sqrMagnitude > 1500) {
					continue;
				}
			}

			vDolphMissile = (DolphMissile)gMissile.GetComponent(typeof(DolphMissile));
			vDolphMissile.EMP(false);
		}
		
		// Seven or more cars and helicopters together unlock the achievement; for example, five
		// cars plus two helis is enough.
		if (hitCounter >= 7) {
			AchievementHelper.ReportAchievement(AchievementHelper.AchievementType._its_electric);
		}
		
		// Sets the grabbed power-up's hit points to zero once its effect has been applied.
		grabbedPowerUp.HitPoints = 0;
	}
	
	/// <summary>
	/// Stores the spray point in pepperLocation and completes the medium objective if it asks for
	/// pepper spray. It then applies the spray to each of the five living person groups.
	/// </summary>
	public static void PepperSpray(Vector3 sprayPosition) {
		
		pepperLocation = sprayPosition;
		
		if (ObjectiveHelper.GetCurrentMediumObjective().ObjType == ObjectiveHelper.ObjectiveType.UsePepperSpray) {
			CompleteObjective(ObjectiveHelper.ObjectiveDifficulty.Medium);
		}
		
		SprayPersonGroup(TagType.civperson, sprayPosition);
		SprayPersonGroup(TagType.policeperson, sprayPosition);
		SprayPersonGroup(TagType.armyperson, sprayPosition);
		SprayPersonGroup(TagType.suitperson, sprayPosition);
		SprayPersonGroup(TagType.owsperson, sprayPosition);

		grabbedPowerUp.HitPoints = 0;
	} 

	/// <summary>
	/// PepperDistance is compared with a squared distance, so it acts as a squared radius. Pepper
	/// gets the ratio of squared distances: with PepperDistance 400, a person 10 units away gives
	/// 100/400 = 0.25, and the ratio is 0 at the centre and 1 at the edge.
	/// </summary>
	private static void SprayPersonGroup(TagType tagType, Vector3 sprayPosition) {
		
		GameObject[] pContainer = GameObject.FindGameObjectsWithTag(tagType.ToString());
		if (pContainer.Length == 0) {
			return;
		}
		
		Person p;
		float distance;
		foreach (GameObject gPerson in pContainer) {
			
			distance = (sprayPosition - gPerson.transform.position).sqrMagnitude;
			if (distance > PurchaseStorage.PepperDistance) {
				continue;
			}

			p = (Person)gPerson.GetComponent(typeof(Person));
			if (!p.IsOnScreen()) { 
				continue;
			}

			p.Pepper(distance / PurchaseStorage.PepperDistance);
			
		}
	}
	
	/// <summary>
	/// Shared pattern for the slot-based Activate methods: a non-negative index means this power-up
	/// already holds a display slot, which is hidden and reused. Otherwise the first free slot is
	/// claimed. Activating again restarts the timer from Time.time.
	/// </summary>
	public static int ActivateCorporateStandstill() {
		if (standstillDepletionIndex >= 0) {
			HidePowerUpDisplay(standstillDepletionIndex);
		} 
		else {
			standstillDepletionIndex = FirstFreePowerUpDisplayIndex;
		}
		
		corporateStandstillActive = true;
		corporateStandstillStartTime = Time.time;
		// The standstill is applied only to suits that are on screen now; suits that appear later
		// are not affected here.
		GameObject[] sContainer = GameObject.FindGameObjectsWithTag(TagType.suitperson.ToString());
		if (sContainer.Length > 0) {
			Person sCharacter;
			foreach(GameObject gSuit in sContainer) {
				sCharacter = (Person)gSuit.GetComponent(typeof(Person));
				if (!sCharacter.IsOnScreen()) { 
					continue;
				}
				sCharacter.CorporateStandstill();
			}
		}
		
		return standstillDepletionIndex;
	}
	
	/// <summary>
	/// Sets up the timed EMP state only; the blast itself is EMP_Activated.
	/// </summary>
	public static int ActivateEMP() {
		if (EMPDepletionIndex >= 0) {
			HidePowerUpDisplay(EMPDepletionIndex);
		} 
		else {
			EMPDepletionIndex = FirstFreePowerUpDisplayIndex;
		}
		
		hasEMP = true;
		EMPStartTime = Time.time;
		return EMPDepletionIndex;
	}
	
	public static int ActivateFrequentFlyer() {
		if (freqFlyerDepletionIndex >= 0) {
			HidePowerUpDisplay(freqFlyerDepletionIndex);
		} 
		else {
			freqFlyerDepletionIndex = FirstFreePowerUpDisplayIndex;
		}
		
		isFrequentFlyer = true;
		frequentFlyerStartTime = Time.time;
		return freqFlyerDepletionIndex;
	}
	
	/// <summary>
	/// Sets up the timed pepper spray state only; the spray itself is PepperSpray.
	/// </summary>
	public static int ActivatePepperSpray() {
		
		if (PepperDepletionIndex >= 0) {
			HidePowerUpDisplay(PepperDepletionIndex);
		} 
		else {
			PepperDepletionIndex = FirstFreePowerUpDisplayIndex;
		}
		
		hasPepper = true;
		PepperStartTime = Time.time;
		return PepperDepletionIndex;
	}
	
	/// <summary>
	/// Same slot pattern as the other Activate methods, with the flag and start time set before the
	/// slot is claimed.
	/// </summary>
	public static int ActivateCashCow() {
		
		cashCowActive = true;
		cashCowStartTime = Time.time;
		
		if (cashCowDepletionIndex >= 0) {
			HidePowerUpDisplay(cashCowDepletionIndex);
		} 
		else {
			cashCowDepletionIndex = FirstFreePowerUpDisplayIndex;
		}
		return cashCowDepletionIndex;
	}
	
	public static int ActivateMilitaryBudgetCut() {
		
		isMilitaryBudgetCut = true;
		militaryBudgetCutStartTime = Time.time;
		
		if (budgetCutDepletionIndex >= 0) {
			HidePowerUpDisplay(budgetCutDepletionIndex);
		}
		else {
			budgetCutDepletionIndex = FirstFreePowerUpDisplayIndex;
		}
		return budgetCutDepletionIndex;
	}
	public static int ActivateLotteryTicket() {
		lotteryTicketActive = true;
		lotteryTicketStartTime = Time.time;
		
		if (lottoDepletionIndex >= 0) {
			HidePowerUpDisplay(lottoDepletionIndex);
		}
		else {
			lottoDepletionIndex = FirstFreePowerUpDisplayIndex;
		}
		return lottoDepletionIndex;
	}
	
	/// <summary>
	/// The pull point is copied from the grabbed power-up before anything else, and cars get that
	/// fixed position. Wrecks are included, but only on-screen vehicles are pulled.
	/// </summary>
	public static int ActivateMagnetron() {
		
		magnetronPosition = grabbedPowerUp.transform.position;

		List<GameObject> cList = GetCarList(true);
		if (cList.Count > 0) {
			GroundVehicle cVehicle;
			foreach (GameObject gVehicle in cList) {
				
				cVehicle = (GroundVehicle)gVehicle.GetComponent(typeof(GroundVehicle));
				if (!cVehicle.IsOnScreen()) {
					continue;
				}
				cVehicle.Magnetron(magnetronPosition);
			}
		}

		// The power-up's own TimedDestruction is reset to MagnetronTimespan and started, which
		// ties its lifetime to the magnetron's duration.
		TimedDestruction lifeTimer = (TimedDestruction)grabbedPowerUp.GetComponent(typeof(TimedDestruction));
		lifeTimer.Life_Seconds = PurchaseStorage.MagnetronTimespan;
		lifeTimer.StartTimer();
	
		magnetronActive = true;
		magnetronStartTime = Time.time;
		

		if (magnetronDepletionIndex >= 0) {
			HidePowerUpDisplay(magnetronDepletionIndex);
		}
		else {
			magnetronDepletionIndex = FirstFreePowerUpDisplayIndex;
		}
		
		// At MagnetronLevel 2 or above, activation also grants one supersmash.
		if (PurchaseStorage.MagnetronLevel >= 2) {
			GetOneSupersmash();
		}

		return magnetronDepletionIndex;
	}
	
	public static int ActivateRetirementBonus() {
		
		retirementBonusActive = true;
		retirementBonusStartTime = Time.time;
		
		if (retirementDepletionIndex >= 0) {
			HidePowerUpDisplay(retirementDepletionIndex);
		}
		else {
			retirementDepletionIndex = FirstFreePowerUpDisplayIndex;
		}
		return retirementDepletionIndex;
	}
	
	/// <summary>
	/// Sets ReactorLevel to 50 and pushes it to the smash meter before enabling supersmash.
	/// </summary>
	public static int ActivateDarkTonicDrink() {
		
		AchievementHelper.ZeroBattery();
		
		isBerzerker = true;
		berzerkerStarted = Time.time;
		ReactorLevel = 50;
		UpdateSmashMeter(ReactorLevel);
		
		EnableSupersmash();
		
		if (berzerkerDepletionIndex >= 0) {
			HidePowerUpDisplay(berzerkerDepletionIndex);
		}
		else {
			berzerkerDepletionIndex = FirstFreePowerUpDisplayIndex;
		}
		return berzerkerDepletionIndex;
	}
	
	public static int ActivateMissileRepellent() {
		
		missileRepellentActive = true;
		missileRepellentStartTime = Time.time;
		
		if (radarDepletionIndex >= 0) {
			HidePowerUpDisplay(radarDepletionIndex);
		}
		else {
			radarDepletionIndex = FirstFreePowerUpDisplayIndex;
		}
		return radarDepletionIndex;
	}

	public static int ActivateJoggingSuit() {
		
		joggingSuitActive = true;
		joggingSuitStartTime = Time.time;
		
		if (joggingDepletionIndex >= 0) {
			HidePowerUpDisplay(joggingDepletionIndex);
		}
		else {
			joggingDepletionIndex = FirstFreePowerUpDisplayIndex;
		}
		return joggingDepletionIndex;
	}
	
	public static int ActivatePiggyBank() {
		
		hasPiggyBank = true;
		piggyBankStartTime = Time.time;
		
		if (piggyDepletionIndex >= 0) {
			HidePowerUpDisplay(piggyDepletionIndex);
		}
		else {
			piggyDepletionIndex = FirstFreePowerUpDisplayIndex;
		}
		return piggyDepletionIndex;
	}
	
	/// <summary>
	/// Takes no display slot and returns nothing; the power-up is spent at once. The super variant
	/// only fires when it has been purchased.
	/// </summary>
	public static void ActivatePlastique() {
		grabbedPowerUp.HitPoints = 0;
		if (PurchaseStorage.IsSuperPlastique) {
			ActivateSuperPlastique();
		}
	}
	
	/// <summary>
	/// Sets up the timed caltrops state; ActivateCaltrops is the effect that stops cars.
	/// </summary>
	public static int Activate3rdCaltrops() {
		
		hasCaltrops = true;
		caltropsStartTime = Time.time;
		
		if (caltropsDepletionIndex >= 0) {
			HidePowerUpDisplay(caltropsDepletionIndex);
		}
		else {
			caltropsDepletionIndex = FirstFreePowerUpDisplayIndex;
		}
		return caltropsDepletionIndex;
	}
	
	public static int ActivateKevlon() {
		
		hasKevlon = true;
		kevlonStartTime = Time.time;
		
		if (kevlonDepletionIndex >= 0) {
			HidePowerUpDisplay(kevlonDepletionIndex);
		}
		else {
			kevlonDepletionIndex = FirstFreePowerUpDisplayIndex;
		}
		return kevlonDepletionIndex;
	}
	
	/// <summary>
	/// Starts only the timer and slot; ActivateStockMarketCrash is the separate instant effect.
	/// </summary>
	public static int ActivateMarketCrash() {
		
		stockMarketCrashActive = true;
		stockMarketCrashStartTime = Time.time;
		
		if (stockMarketCrashDepletionIndex >= 0) {
			HidePowerUpDisplay(stockMarketCrashDepletionIndex);
		}
		else {
			stockMarketCrashDepletionIndex = FirstFreePowerUpDisplayIndex;
		}
		return stockMarketCrashDepletionIndex;
	}
	
	public static int ActivateMiniVacuum() {
		
		hasMiniVacuum = true;
		miniVacuumStartTime = Time.time;
		
		if (vacuumDepletionIndex >= 0) {
			HidePowerUpDisplay(vacuumDepletionIndex);
		}
		else {
			vacuumDepletionIndex = FirstFreePowerUpDisplayIndex;
		}
		return vacuumDepletionIndex;		
	}
	
	public static int ActivateNanobot() {
		
		hasNanobot = true;
		nanobotStartTime = Time.time;
		
		if (nanobotDepletionIndex >= 0) {
			HidePowerUpDisplay(nanobotDepletionIndex);
		}
		else {
			nanobotDepletionIndex = FirstFreePowerUpDisplayIndex;
		}
		return nanobotDepletionIndex;		
	}
	
	/// <summary>
	/// Sets hit points to zero for on-screen suits. On-screen limos and mclarens then put all their
	/// occupants outside and are immobilised. An empty tag search just leaves the loop without
	/// running.
	/// </summary>
	public static void ActivateStockMarketCrash() 
	{
		GameObject[] sContainer = GameObject.FindGameObjectsWithTag(TagType.suitperson.ToString());
			
		Person sCharacter;
		foreach (GameObject gSuit in sContainer) {
			sCharacter = (Person)gSuit.GetComponent(typeof(Person));	
			if (!sCharacter.IsOnScreen()) {
				continue;
			}
			sCharacter.HitPoints = 0;
		}
		
		List<GameObject> cList = new List<GameObject>();
		GameObject[] cContainer = GameObject.FindGameObjectsWithTag(TagType.limo.ToString());
		
		if (cContainer.Length > 0) {
			cList.AddRange(cContainer);
		}
		
		cContainer = GameObject.FindGameObjectsWithTag(TagType.mclaren.ToString());
		if (cContainer.Length > 0) {
			cList.AddRange(cContainer);
		}
			
		if (cList.Count == 0) {
			return;
		}

		GroundVehicle cCar;
		foreach (GameObject gCar in cList) {
			
			cCar = (GroundVehicle)gCar.GetComponent(typeof(GroundVehicle));	
			if (!cCar.IsOnScreen()) {
				continue;
			}
			
			cCar.SpawnPeopleOutside(cCar.NumberOfOccupants, true, true, cCar.renderer.bounds);
			cCar.Immobilize();
		}
	}
	
	/// <summary>
	/// Stops moving, living cars on screen by setting their hit points to zero. At CaltropsLevel 0
	/// the reach is squared distance 2500, 50 units. Stationary or already immobile cars are
	/// skipped.
	/// </summary>
	public static void ActivateCaltrops(Vector3 powerUpPosition) 
	{		
		List<GameObject> cList = GetCarList(false);
		if (cList.Count == 0) {
			return;
		}
	
		Boolean isLimitedCaltrops = PurchaseStorage.CaltropsLevel == 0;
		
		GroundVehicle cCar;
		foreach (GameObject gCar in cList) {
			
			if (isLimitedCaltrops) {
				if ((powerUpPosition - gCar.transform.position).sqrMagnitude > 2500) {
					continue;
				}
			}
			
			cCar = (GroundVehicle)gCar.GetComponent(typeof(GroundVehicle));	
			if (!cCar.IsOnScreen() || cCar.isStationary || cCar.IsImmobile) {
				continue;
			}
		
			cCar.HitPoints = 0;
		}
		
	}
	
	/// <summary>
	/// The flags read here are set by the matching Activate methods.
	/// </summary>
	public static Boolean IsFrequentFlyer {
		get {
			return isFrequentFlyer;
		}
	}
	
	public static Boolean IsCashCow {
		get {
			return cashCowActive;
		}
	}
	
	/// <summary>
	/// MilitaryBudgetCutLevel 0 or 1 gives this variant and level 2 or above gives the backfire
	/// one. Both read false while the budget cut is inactive.
	/// </summary>
	public static Boolean IsNonFireMilitaryBudgetCut {
		get {
			return isMilitaryBudgetCut && PurchaseStorage.MilitaryBudgetCutLevel < 2;
		}
	}
	
	public static Boolean IsBackfireMilitaryBudgetCut {
		get {
			return isMilitaryBudgetCut && PurchaseStorage.MilitaryBudgetCutLevel > 1;
		}
	}
	
	public static Boolean LotteryTicketActive {
		get {
			return lotteryTicketActive;
		}
	}
	
	public static Boolean IsMagnetronActive {
		get {
			return magnetronActive;
		}
	}
	
	/// <summary>
	/// Holds the position captured at the last ActivateMagnetron call.
	/// </summary>
	public static Vector3 MagnetronPosition {
		get {
			return magnetronPosition;
		}
	}
	
	/// <summary>
	/// Random.Range(0, 100) yields 0 to 99, so values below 50 give an even chance. It is always
	/// false without the backfire variant.
	/// </summary>
	public static Boolean TestFor50Backfire() {
		
		if (!IsBackfireMilitaryBudgetCut) {
			return false;
		}
		
		return UnityEngine.Random.Range(0, 100) < 50;
	}
	
	/// <summary>
	/// Random.Range(0, 10) yields 0 to 9; 0 to 4 return early, so a drop spawns for 5 to 9, half
	/// the time.
	/// </summary>
	public static void MaybeSpawnLotteryTicket(Vector3 position) {
		if (UnityEngine.Random.Range(0, 10) <= 4) {
			return;
		}
		
		dropsByClass.SpawnLootDrop(position);
	}

	public static void SpawnLootInLocation(Vector3 location) {
		dropsByClass.SpawnLootDrop(location);
	}
	
	/// <summary>
	/// On-screen suits drop phishing loot and are put into a standstill. A roll of 0 to 99 at or
	/// below PiggyBankPercentageToSpawn skips the suit: with 30, rolls 0 to 30 skip, so 69 of 100
	/// spawn.
	/// </summary>
	public static void ActivatePhishingScam() 
	{
		GameObject[] sContainer = GameObject.FindGameObjectsWithTag(TagType.suitperson.ToString());
		if (sContainer.Length == 0) {
			return;
		}
		
		Person sPerson;
		foreach (GameObject gSuit in sContainer) {
			sPerson = (Person)gSuit.GetComponent(typeof(Person));
			if (!sPerson.IsOnScreen()) { 
				continue;
			}
			
			if (UnityEngine.Random.Range(0, 100) <= PurchaseStorage.PiggyBankPercentageToSpawn) {
				continue;
			}
			
			dropsByClass.SpawnPhishingLoot(sPerson.transform.position);
			sPerson.CorporateStandstill();
		}
	}
	
	/// <summary>
	/// Uses the same list as ActivateMagnetron, wrecks included, so those same cars can release the
	/// magnet. Cars off screen at this moment are skipped.
	/// </summary>
	public static void DeactivateMagnetron() 
	{
		List<GameObject> cList = GetCarList(true);
		if (cList.Count == 0) {
			return;
		}

		GroundVehicle cVehicle;
		foreach (GameObject gVehicle in cList) {
			
			cVehicle = (GroundVehicle)gVehicle.GetComponent(typeof(GroundVehicle));	
			if (!cVehicle.IsOnScreen()) {
				continue;
			}

			cVehicle.DeactivateMagnet();
		}
	}
	
	
	/// <summary>
	/// Sets ReactorLevel to 25 and updates the meter. It also unlocks the item in PurchaseStorage
	/// before starting the timer.
	/// </summary>
	public static int ActivateHaterade() {
		

		if (hateradeDepletionIndex >= 0) {
			HidePowerUpDisplay(hateradeDepletionIndex);
		}
		else {
			hateradeDepletionIndex = FirstFreePowerUpDisplayIndex;
		}
		
		ReactorLevel = 25;
		UpdateSmashMeter(ReactorLevel);

		PurchaseStorage.UnlockHaterade();

		hateradeActive = true;
		hateradeStartTime = Time.time;
		
		return hateradeDepletionIndex;
	}
	
	/// <summary>
	/// The instant garage sale effect reaches only on-screen civilians; ActivateGarageFrame starts
	/// the timer and slot.
	/// </summary>
	public static void ActivateGarageSale() {
		
		GameObject[] cContainer = GameObject.FindGameObjectsWithTag(TagType.civperson.ToString());
		if (cContainer.Length == 0) {
			return;
		}
 
		Person cPerson;
		foreach (GameObject gPerson in cContainer) {
			
			cPerson = (Person)gPerson.GetComponent(typeof(Person));
			if (!cPerson.IsOnScreen()) {
				continue;
			}
			
			cPerson.GarageSale();
		}
	}
	
	public static int ActivateGarageFrame() {
		
		if (garageSaleDepletionIndex >= 0) {
			HidePowerUpDisplay(garageSaleDepletionIndex);
		}
		else {
			garageSaleDepletionIndex = FirstFreePowerUpDisplayIndex;
		}
		
		hasGarageSale = true;
		garageSaleStartTime = Time.time;
		return garageSaleDepletionIndex;
	}

	public static Boolean HasJoggingSuit {
		get {
			return joggingSuitActive;
		}
	}
	
	
	/// <summary>
	/// Gathers the five living person tags, plus dead persons when asked.
	/// </summary>
	private static List<GameObject> GetPersonList(bool includeDead) {
		List<GameObject> cContainer = new List<GameObject>();
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.civperson.ToString()));
		
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.owsperson.ToString()));
			
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.policeperson.ToString()));
		
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.armyperson.ToString()));
		
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.suitperson.ToString()));		
		if (includeDead) {
			cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.deadperson.ToString()));		
		}
		
		return cContainer;
	}
	
	/// <summary>
	/// Replaces sirenVehicles with exactly the vehicles disarmed here, so TurnOnSirens re-arms
	/// those and no others. A second call before TurnOnSirens replaces the list, and the earlier
	/// vehicles stay disarmed.
	/// </summary>
	private static void TurnOffSirens() {
		GroundVehicle c = null;
		sirenVehicles = new List<GroundVehicle>();
		foreach (GameObject gVehicle in GetSirenVehicles()) {
			c = gVehicle.GetComponent<GroundVehicle>();
			c.Disarm();
			sirenVehicles.Add(c);
		}
	}

	/// <summary>
	/// Clearing after re-arming keeps a later call from re-arming the same vehicles twice.
	/// </summary>
	private static void TurnOnSirens() {
		foreach (GroundVehicle v in sirenVehicles) {
			v.Arm();
		}
		sirenVehicles.Clear();
	}
	
	/// <summary>
	/// Returns the ambulance, police car and swat car tags, the vehicles whose sirens are turned
	/// off and on.
	/// </summary>
	private static List<GameObject> GetSirenVehicles() {
		List<GameObject> cContainer = new List<GameObject>();
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.ambulance.ToString()));
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.policecar.ToString()));
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.swatcar.ToString()));
		return cContainer;
	}
	
	/// <summary>
	/// Gathers eighteen living vehicle tags. Wrecks add four more tags when includeDeadCars is
	/// true, which the magnetron uses and caltrops does not.
	/// </summary>
	private static List<GameObject> GetCarList(bool includeDeadCars) {		
		List<GameObject> cContainer = new List<GameObject>();
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.ambulance.ToString()));
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.armoredcar.ToString()));
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.billboardtruck.ToString()));
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.deliverytruck.ToString()));
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.jeep.ToString()));
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.limo.ToString()));
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.mclaren.ToString()));
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.pinto.ToString()));
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.policecar.ToString()));
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.sedan.ToString()));
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.suv.ToString()));
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.swatcar.ToString()));
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.tank.ToString()));
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.taxi.ToString()));
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.transitbus.ToString()));
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.truck.ToString()));
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.tacotruck.ToString()));
		cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.convoy.ToString()));
		
		if (includeDeadCars) {
			cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.deadvehicle.ToString()));
			cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.deadpinto.ToString()));
			cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.tanksmash1.ToString()));
			cContainer.AddRange(GameObject.FindGameObjectsWithTag(TagType.tanksmash2.ToString()));
		}

		return cContainer;
	}
	
	
	/// <summary>
	/// Tracks on-screen suits by instance id without duplicates; removing an absent suit does
	/// nothing.
	/// </summary>
	public static void AddOnscreenSuit(Transform suit) {
		if (!suitsOnscreen.Contains(suit.GetInstanceID())) {
			suitsOnscreen.Add(suit.GetInstanceID());
		}
	}
	
	public static void SubtractOnscreenSuit(Transform suit) {
		
		if (suitsOnscreen.Contains(suit.GetInstanceID())) {
			suitsOnscreen.Remove(suit.GetInstanceID());
		}
	}
	
	/// <summary>
	/// Sends each on-screen cop not already chasing a donut after a random one.
	/// </summary>
	private static void AlertCopsToDoughnuts() {
		GameObject[] pContainer = GameObject.FindGameObjectsWithTag(TagType.policeperson.ToString()); 
		if (pContainer.Length == 0) {
			return;
		}
 
		Person cPerson;
		foreach (GameObject gPolice in pContainer) {
			
			cPerson = (Person)gPolice.GetComponent(typeof(Person));
			if (!cPerson.IsOnScreen() || cPerson.IsChasingDonut) { 
				continue;
			}
			
			ChaseRandomDonut(cPerson);
		}
	}
}
