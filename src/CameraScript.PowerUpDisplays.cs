/*
 * Keeps a left-packed row of power-up slots (the static powerUpDisplays array) in step with the
 * game's timed power-ups. Each active power-up stores its slot position in its own static
 * depletion index, with -1 meaning it has no slot. Each call to DisplayPowerUpDepletion either
 * drains a power-up's fill sprite or expires it. An expired power-up's slot is emptied, and every
 * later slot is shifted one place left, decrementing the moved power-ups' indices so each index
 * still points at its own icon. The file also forwards reticle requests to dropsByClass and routes
 * ad listener callbacks into AdsFinished.
 */
using UnityEngine;

public partial class CameraScript : MonoBehaviour , IRevMobListener
{
	
	public enum AnalyticEvents
	{ 
		PlayerDied = 1,
		PlayerExitedGame = 2,		
	};
	
	public enum PauseCriteriaToSkip
	{
		None = 0,
		WaveCompleteFlyin,
		TutorialFlyin,
		PowerUpFlyin,
	}
	
	enum ArmBlockMode
	{
		Idle = 0,
		Blocking,
	}
	private enum AudioDuckingMode
	{
		NotDucking = 0 ,
		SetToDuck, 
		Ducked,
	}
	private enum GameOverMode
	{
		None = 0,
		Activating,
		Activated,
		Deactivating,
		Finished,
	}
	
	private enum PauseMode
	{
		Unpaused = 0,
		Pausing,
		Paused,
		Unpausing,
	}
	
	private enum PowerUpFlyInMode
	{
		Offscreen = 0 ,
		Flyin,
		Flown, 
		Flyout,		
	}
	
	private enum WaveCompletedMode
	{
		Inactive = 0 ,
		Activating, 
		Activated,
		Inactivating,
	}
	/// <summary>
	/// AdsFinished sets this to PreScoreTally when ads end after the player has won.
	/// </summary>
	enum WrapUpMode 
	{ 
		PreGameOver = 0, 
		ClosingGate,
		PreScoreTally,
		TallyingScore,
		ScoreBonuses,
		CheckForHighScore,
		ScoreObjectives,
		ShowRatingPopup,
		WaitForRatingPopupClose,
		FacebookScores,
		WaitToCloseFacebookScores,
		HideOldObjectives,
		GetNewObjectives,
		Pausing,
		Complete,
	}
	
	
	/// <summary>
	/// One slot in the row: a background icon sprite, a fill sprite whose fillAmount shows the
	/// remaining time, and the tag of the power-up shown; tagType ignore marks the slot as empty.
	/// </summary>
	private class PowerUpDisplay 
	{
		public UIFilledSprite powerUpBgSprite;
		public UIFilledSprite powerUpDepletionSprite;
		public DTUtility.TagType tagType;
		
		public PowerUpDisplay(UIFilledSprite _powerUpBgSprite, UIFilledSprite _powerUpDepletionSprite, DTUtility.TagType _tagType)
		{
			powerUpBgSprite = _powerUpBgSprite;
			powerUpDepletionSprite = _powerUpDepletionSprite;
			tagType = _tagType;
		}		
	}

    /// <summary>
    /// Drops the power-up in slot 0 and moves every later slot one place left. For example, with
    /// slots [haterade, magnetron, lotto] and indices 0, 1 and 2, the result is haterade -1,
    /// magnetron 0, lotto 1, and the slots read [magnetron, lotto, empty]. The method assumes the
    /// array has at least one slot and does not check whether slot 0 is occupied.
    /// </summary>
    private static void LoseOnePowerUp()
    {
        PowerUpDisplay puDisplay;
        puDisplay = powerUpDisplays[0];

        // Clears the dropped power-up's index so nothing keeps draining slot 0 for it; an empty
        // slot 0 (tag ignore) falls through to the error log.
        switch (puDisplay.tagType)
        {
            case DTUtility.TagType.haterade:
                hateradeDepletionIndex = -1;
                break;
            case DTUtility.TagType.corporatestandstill:
                standstillDepletionIndex = -1;
                break;
            case DTUtility.TagType.frequentflyer:
                freqFlyerDepletionIndex = -1;
                break;
            case DTUtility.TagType.cashcow:
                cashCowDepletionIndex = -1;
                break;
            case DTUtility.TagType.militarybudgetcut:
                budgetCutDepletionIndex = -1;
                break;
            case DTUtility.TagType.lotteryticket:
                lottoDepletionIndex = -1;
                break;
            case DTUtility.TagType.retirementbonus:
                retirementDepletionIndex = -1;
                break;
            case DTUtility.TagType.magnetron:
                magnetronDepletionIndex = -1;
                break;
            case DTUtility.TagType.darktonicdrink:
                berzerkerDepletionIndex = -1;
                break;
			case DTUtility.TagType.missilerepellent:
				radarDepletionIndex = -1;
				break;
			case DTUtility.TagType.joggingsuit:
				joggingDepletionIndex = -1;
				break;
            case DTUtility.TagType.piggybank:
                piggyDepletionIndex = -1;
                break;
            case DTUtility.TagType.caltrops:
                caltropsDepletionIndex = -1;
                break;
            case DTUtility.TagType.garagesale:
                garageSaleDepletionIndex = -1;
                break;
            case DTUtility.TagType.empgrenade:
                EMPDepletionIndex = -1;
                break;
            case DTUtility.TagType.pepperspray:
                PepperDepletionIndex = -1;
                break;
			case DTUtility.TagType.stockmarketcrash:
				stockMarketCrashDepletionIndex = -1;
				break; 
            case DTUtility.TagType.vacuutron:
                vacuumDepletionIndex = -1;
                break;
            case DTUtility.TagType.kevlon:
                kevlonDepletionIndex = -1;
                break;
            case DTUtility.TagType.nanobot:
                nanobotDepletionIndex = -1;
                break;
        	default:
				Debug.LogError("no code for: " + puDisplay.tagType);
				break;
        }
        // Marks slot 0 empty before the shift; the first pass of the loop then overwrites it with
        // slot 1's contents.
        puDisplay.tagType = DTUtility.TagType.ignore;
        
        puDisplay.powerUpBgSprite.enabled = false;
        puDisplay.powerUpDepletionSprite.enabled = false;

		//move all of the remaining elements to the right-most power up
        for (int i = 1; i < powerUpDisplays.Length; i++)
         {
            puDisplay = powerUpDisplays[i];
			
			PowerUpDisplay oldDisplay = powerUpDisplays[i - 1];
			
			// Chooses which index to decrement by the icon's sprite name rather than by tagType. A
			// sprite name missing from this list still has its slot moved but keeps its old index,
			// so any new power-up icon must be added here as well as to the tag switch above.
			switch (puDisplay.powerUpBgSprite.spriteName)
			{
				case "pwicon_haterade":
					hateradeDepletionIndex--;
					break;
				case "pwicon_corpstandstill":
					standstillDepletionIndex--;
					break;
				case "pwicon_freqflyer":
					freqFlyerDepletionIndex--;
					break;
				case "pwicon_cashcow":
					cashCowDepletionIndex--;
					break;
				case "pwicon_budgetcut":
					budgetCutDepletionIndex--;
					break;
				case "pwicon_lotto":
					lottoDepletionIndex--;				
					break;
				case "pwicon_magnetron":
					magnetronDepletionIndex--;
					break;
				case "pwicon_socialsec":
					retirementDepletionIndex--;
					break;	
				case "pwicon_darktonic":
					berzerkerDepletionIndex--;
					break;
				case "pwicon_radarjam":
					radarDepletionIndex--;
					break;	
				case "pwicon_joggingsuit":
					joggingDepletionIndex--;
					break;
            case "pwicon_piggybank":
                piggyDepletionIndex--;
                break;
            case "pwicon_caltrops":
                caltropsDepletionIndex--;
                break;
            case "pwicon_garagesale":
                garageSaleDepletionIndex--;
                break;
            case "pwicon_EMP":
                EMPDepletionIndex--;
                break;
            case "pwicon_pepperspray":
                PepperDepletionIndex--;
                break;
			case "pwicon_stock_market_crash":
				stockMarketCrashDepletionIndex--;
				break; 
            case "pwicon_vacuutron":
                vacuumDepletionIndex--;
                break;
            case "pwicon_kevlon":
                kevlonDepletionIndex--;
                break;
            case "pwicon_nanobots":
                nanobotDepletionIndex--;
                break;
			}
			
			oldDisplay.powerUpBgSprite.spriteName = puDisplay.powerUpBgSprite.spriteName;
			oldDisplay.powerUpBgSprite.enabled = true;
			
			oldDisplay.powerUpDepletionSprite.spriteName = puDisplay.powerUpDepletionSprite.spriteName;
			oldDisplay.powerUpDepletionSprite.enabled = true;
			
			// The tag travels with the icon, so later shifts and LoseOnePowerUp can still identify
			// the power-up in its new slot.
			oldDisplay.tagType = puDisplay.tagType;
			
			//clear out the old element
			puDisplay.powerUpBgSprite.enabled = false;
			puDisplay.powerUpDepletionSprite.enabled = false;
			
			puDisplay.tagType = DTUtility.TagType.ignore;
        }
    }

    /// <summary>
    /// Sets the slot's fill to the fraction of time left: 1 - elapsed / puLength. For example,
    /// startTime 10, Time.time 13 and puLength 12 give 1 - 3/12 = 0.75. Time.time is a float, so
    /// the division is not integer division even though puLength is an int.
    /// </summary>
    private void DepletePowerUp(int displayIndex, float startTime, int puLength)
    {
		// A power-up that was never given a slot, or whose slot was already removed, has index -1
		// and is skipped.
		if (displayIndex < 0)
			return;
		
		PowerUpDisplay puDisplay = powerUpDisplays[displayIndex];
		
		puDisplay.powerUpDepletionSprite.fillAmount = 
			1 - ((Time.time - startTime) / puLength);
    }

    /// <summary>
    /// Empties the slot and pulls later slots left. The caller must then set its own index to -1
    /// itself, as DisplayPowerUpDepletion does straight after each call. The shift cannot touch
    /// this slot's own index because it starts one slot further on.
    /// </summary>
    private static void HidePowerUpDisplay(int displayIndex)
    {
		if (displayIndex < 0)
			return;
		
		PowerUpDisplay puDisplay = powerUpDisplays[displayIndex];

        puDisplay.powerUpBgSprite.enabled = false;
        puDisplay.powerUpDepletionSprite.enabled = false;
		puDisplay.tagType = DTUtility.TagType.ignore;
		
		ShiftRemainingPowerUps(displayIndex);
    }

	/// <summary>
	/// Moves each occupied slot after the removed one a single place left and decrements that
	/// power-up's index to match. For example, hiding slot 0 of [A, B, C] moves B to 0 with its
	/// index 2→... rather 1 to 0, then C to 1 with its index 2 to 1, leaving [B, C, empty].
	/// </summary>
	private static void ShiftRemainingPowerUps(int displayIndex)
	{
		// Begins at the slot after the removed one; if the removed slot was the last, there is
		// nothing to shift.
		displayIndex++;
		
		if (displayIndex >= powerUpDisplays.Length)
			return;
		
		for ( ; displayIndex < powerUpDisplays.Length; displayIndex++)
		{
            PowerUpDisplay puDisplay = powerUpDisplays[displayIndex];

			// Empty slots are skipped, so no sprites are copied from them and no index is
			// decremented for them.
			if (puDisplay.tagType == DTUtility.TagType.ignore)
				continue;
			
			// Keyed on tagType, so only a tag listed here keeps its index in step; any other tag
			// logs an error but is still moved.
			switch (puDisplay.tagType)
			{
				case DTUtility.TagType.haterade:
					hateradeDepletionIndex--;
					break;
				case DTUtility.TagType.corporatestandstill:
					standstillDepletionIndex--;
					break;
				case DTUtility.TagType.frequentflyer:
					freqFlyerDepletionIndex--;
					break;
				case DTUtility.TagType.cashcow:
					cashCowDepletionIndex--;
					break;
				case DTUtility.TagType.militarybudgetcut:
					budgetCutDepletionIndex--;
					break;
				case DTUtility.TagType.lotteryticket:
					lottoDepletionIndex--;				
					break;
				case DTUtility.TagType.retirementbonus:
					retirementDepletionIndex--;
					break;
				case DTUtility.TagType.magnetron:
					magnetronDepletionIndex--;
					break;
				case DTUtility.TagType.darktonicdrink:
					berzerkerDepletionIndex--;
					break;
				case DTUtility.TagType.missilerepellent:
					radarDepletionIndex--;
					break;
				case DTUtility.TagType.joggingsuit:
					joggingDepletionIndex--;
					break;
                case DTUtility.TagType.piggybank:
                    piggyDepletionIndex--;
                    break;
                case DTUtility.TagType.caltrops:
                    caltropsDepletionIndex--;
                    break;
                case DTUtility.TagType.garagesale:
                    garageSaleDepletionIndex--;
                    break;
                case DTUtility.TagType.empgrenade:
                    EMPDepletionIndex--;
                    break;
                case DTUtility.TagType.pepperspray:
                    PepperDepletionIndex--;
                    break;
				case DTUtility.TagType.stockmarketcrash:
					stockMarketCrashDepletionIndex--;
					break; 
                case DTUtility.TagType.vacuutron:
                    vacuumDepletionIndex--;
                    break;
                case DTUtility.TagType.kevlon:
                    kevlonDepletionIndex--;
                    break;
                case DTUtility.TagType.nanobot:
                    nanobotDepletionIndex--;
                    break;
				default:
					Debug.LogError("no code for: " + puDisplay.tagType);
					break;	
			}

            // The slot before is either the one just emptied or one vacated on the previous pass,
            // so overwriting it loses nothing.
            PowerUpDisplay prevDisplay = powerUpDisplays[displayIndex - 1];

            prevDisplay.powerUpBgSprite.spriteName = puDisplay.powerUpBgSprite.spriteName;
            prevDisplay.powerUpBgSprite.enabled = true;
            prevDisplay.powerUpDepletionSprite.spriteName = puDisplay.powerUpDepletionSprite.spriteName;
            prevDisplay.powerUpDepletionSprite.enabled = true;
            prevDisplay.tagType = puDisplay.tagType;

            puDisplay.powerUpBgSprite.enabled = false;
            puDisplay.powerUpDepletionSprite.enabled = false;
            puDisplay.tagType = DTUtility.TagType.ignore;
		}
	}

    /// <summary>
    /// Called once per update. For each active power-up, if its elapsed time has reached its
    /// duration, the method clears the active flag, hides the slot and resets the index to -1;
    /// otherwise it drains the fill. The checks run in a fixed order, and a hide shifts later slots
    /// at once. A power-up checked further down in the same pass therefore already reads its
    /// decremented index. Returns true only if haterade or the darktonic berzerker state ended
    /// during this call.
    /// </summary>
    private bool DisplayPowerUpDepletion()
    {
        bool returnValue = false;

        if (hateradeActive)
        {
            if (Time.time - hateradeStartTime >= PurchaseStorage.HateradeTimespan)
            {
                hateradeActive = false;
                // One of only two expiries that report true to the caller.
                returnValue = true;

				HidePowerUpDisplay(hateradeDepletionIndex);
				hateradeDepletionIndex = -1;
            }
            else
            {
				DepletePowerUp(hateradeDepletionIndex, hateradeStartTime, 
					PurchaseStorage.HateradeTimespan);
            }
        }
        if (corporateStandstillActive)
        {
            if (Time.time - corporateStandstillStartTime >= PurchaseStorage.CorporateStandstillTimespan)
            {
                corporateStandstillActive = false;
                // Stops the ClockTick sound when standstill expires.
                MasterAudio.StopAllOfSound(MasterAudio.SoundType.ClockTick);

				HidePowerUpDisplay(standstillDepletionIndex);
				standstillDepletionIndex = -1;
            }
            else
            {
				DepletePowerUp(standstillDepletionIndex, corporateStandstillStartTime, 
					PurchaseStorage.CorporateStandstillTimespan);
			}
        }
        if (isFrequentFlyer)
        {
            if (Time.time - frequentFlyerStartTime >= PurchaseStorage.FrequentFlyerDuration)
            {
                isFrequentFlyer = false;

				HidePowerUpDisplay(freqFlyerDepletionIndex);
				freqFlyerDepletionIndex = -1;
            }
            else
            {
				DepletePowerUp(freqFlyerDepletionIndex, frequentFlyerStartTime, PurchaseStorage.FrequentFlyerDuration);
			}
        }
        if (cashCowActive)
        {
            // Cash cow's duration is a fixed 15 seconds rather than a PurchaseStorage value, and
            // the same 15 is passed to DepletePowerUp below.
            if (Time.time - cashCowStartTime >= 15f)
            {
                cashCowActive = false;

				HidePowerUpDisplay(cashCowDepletionIndex);
				cashCowDepletionIndex = -1;

            }
            else
            {
				DepletePowerUp(cashCowDepletionIndex, cashCowStartTime, 15);
			}
        }
        if (isMilitaryBudgetCut)
        {
            // Expires only once elapsed time is strictly greater than the timespan, whereas the
            // other checks also expire on equality.
            if (Time.time - militaryBudgetCutStartTime > PurchaseStorage.MilitaryBudgetCutTimespan)
            {
                isMilitaryBudgetCut = false;

				HidePowerUpDisplay(budgetCutDepletionIndex);
				budgetCutDepletionIndex = -1;
            }
            else
            {
				DepletePowerUp(budgetCutDepletionIndex, militaryBudgetCutStartTime, 
					PurchaseStorage.MilitaryBudgetCutTimespan);
			}
        }
        if (lotteryTicketActive)
        {
            if (Time.time - lotteryTicketStartTime >= PurchaseStorage.LotteryTicketTimespan)
            {
                lotteryTicketActive = false;

				HidePowerUpDisplay(lottoDepletionIndex);
				lottoDepletionIndex = -1;
            }
            else
            {
				DepletePowerUp(lottoDepletionIndex, lotteryTicketStartTime, PurchaseStorage.LotteryTicketTimespan);
			}
        }
        if (retirementBonusActive)
        {
            if (Time.time - retirementBonusStartTime >= PurchaseStorage.RetirementBonusDuration)
            {
                retirementBonusActive = false;

				HidePowerUpDisplay(retirementDepletionIndex);
				retirementDepletionIndex = -1;
            }
            else
            {
				DepletePowerUp(retirementDepletionIndex, retirementBonusStartTime, 
					PurchaseStorage.RetirementBonusDuration);
			}
        }
        if (magnetronActive)
        {
            if (Time.time - magnetronStartTime >= PurchaseStorage.MagnetronTimespan)
            {
                magnetronActive = false;

				HidePowerUpDisplay(magnetronDepletionIndex);
				magnetronDepletionIndex = -1;
				
				// DeactivateMagnetron runs after the slot has been cleared.
				DeactivateMagnetron();
            }
            else
            {
				DepletePowerUp(magnetronDepletionIndex, magnetronStartTime, PurchaseStorage.MagnetronTimespan);
			}
        }
        if (isBerzerker)
        {
            if (Time.time - berzerkerStarted >= PurchaseStorage.DarkTonicDrinkTimeSpan)
            {
                isBerzerker = false;
                // Calls AchievementHelper.ZeroBattery when the berzerker state runs out, before
                // its slot is hidden.
                AchievementHelper.ZeroBattery();
                returnValue = true;

				HidePowerUpDisplay(berzerkerDepletionIndex);
				berzerkerDepletionIndex = -1;
            }
            else
            {
				DepletePowerUp(berzerkerDepletionIndex, berzerkerStarted, 
					PurchaseStorage.DarkTonicDrinkTimeSpan);
			}
        }
		
		if (missileRepellentActive)
		{
            if (Time.time - missileRepellentStartTime >= PurchaseStorage.MissileRepellentDuration)
            {
                missileRepellentActive = false;

				HidePowerUpDisplay(radarDepletionIndex);
				radarDepletionIndex = -1;
            }
            else
            {
				DepletePowerUp(radarDepletionIndex, missileRepellentStartTime, 
					PurchaseStorage.MissileRepellentDuration);
			}
		}
		
		if (joggingSuitActive)
		{
            if (Time.time - joggingSuitStartTime >= PurchaseStorage.JoggingSuitTimespan)
            {
                joggingSuitActive = false;

				HidePowerUpDisplay(joggingDepletionIndex);
				joggingDepletionIndex = -1;
            }
            else
            {
				DepletePowerUp(joggingDepletionIndex, joggingSuitStartTime, PurchaseStorage.JoggingSuitTimespan);
			}
		}

        if (hasPiggyBank)
        {
            if (Time.time - piggyBankStartTime >= PurchaseStorage.PiggyBankDuration)
            {
                hasPiggyBank = false;

				HidePowerUpDisplay(piggyDepletionIndex);
				piggyDepletionIndex = -1;
            }
            else
            {
				DepletePowerUp(piggyDepletionIndex, piggyBankStartTime, PurchaseStorage.PiggyBankDuration);
			}
        }

        if (hasCaltrops)
        {
            // Caltrops use a fixed 7 seconds, both for expiry and for the fill calculation.
            if (Time.time - caltropsStartTime >= 7f)
            {
                hasCaltrops = false;

				HidePowerUpDisplay(caltropsDepletionIndex);
				caltropsDepletionIndex = -1;
            }
            else
            {
				DepletePowerUp(caltropsDepletionIndex, caltropsStartTime, 7);
			}
        }        
		
		if (stockMarketCrashActive)
		{
            if (Time.time - stockMarketCrashStartTime >= PurchaseStorage.StockMarketCrashDuration)
            {
                stockMarketCrashActive = false;

				HidePowerUpDisplay(stockMarketCrashDepletionIndex);
				stockMarketCrashDepletionIndex = -1;
            }
            else
            {
				DepletePowerUp(stockMarketCrashDepletionIndex, stockMarketCrashStartTime, 
					PurchaseStorage.StockMarketCrashDuration);
			}
		}
		
		if (hasGarageSale)
		{
            if (Time.time - garageSaleStartTime >= PurchaseStorage.GarageSaleDuration)
            {
                hasGarageSale = false;

				HidePowerUpDisplay(garageSaleDepletionIndex);
				garageSaleDepletionIndex = -1;
            }
            else
            {
				DepletePowerUp(garageSaleDepletionIndex, garageSaleStartTime, PurchaseStorage.GarageSaleDuration);
			}
		}
		
        if (hasEMP)
        {
            if (Time.time - EMPStartTime >= PurchaseStorage.EMPDuration)
            {
                hasEMP = false;

				HidePowerUpDisplay(EMPDepletionIndex);
				EMPDepletionIndex = -1;
            }
            else
            {
				DepletePowerUp(EMPDepletionIndex, EMPStartTime, PurchaseStorage.EMPDuration);
			}
        }

        if (hasPepper)
        {
            if (Time.time - PepperStartTime >= PurchaseStorage.PepperDuration)
            {
                hasPepper = false;

				HidePowerUpDisplay(PepperDepletionIndex);
				PepperDepletionIndex = -1;
            }
            else
            {
				DepletePowerUp(PepperDepletionIndex, PepperStartTime, PurchaseStorage.PepperDuration);
			}
        }

        if (hasMiniVacuum)
        {
            if (Time.time - miniVacuumStartTime >= PurchaseStorage.VacuutronDuration)
            {
                hasMiniVacuum = false;

				HidePowerUpDisplay(vacuumDepletionIndex);
				vacuumDepletionIndex = -1;
            }
            else
            {
				DepletePowerUp(vacuumDepletionIndex, miniVacuumStartTime, PurchaseStorage.VacuutronDuration);
			}
        }

        if (hasKevlon)
        {
            if (Time.time - kevlonStartTime >= PurchaseStorage.KevlonDuration)
            {
                hasKevlon = false;

				HidePowerUpDisplay(kevlonDepletionIndex);
				kevlonDepletionIndex = -1;
            }
            else
            {
				DepletePowerUp(kevlonDepletionIndex, kevlonStartTime, PurchaseStorage.KevlonDuration);
			}
        }

        if (hasNanobot)
        {
            if (Time.time - nanobotStartTime >= PurchaseStorage.NanobotDuration)
            {
                hasNanobot = false;

				HidePowerUpDisplay(nanobotDepletionIndex);
				nanobotDepletionIndex = -1;
            }
            else
            {
				DepletePowerUp(nanobotDepletionIndex, nanobotStartTime, PurchaseStorage.NanobotDuration);
			}
        }

        return returnValue;
    }
	
	/// <summary>
	/// Passes the tank transform straight on to dropsByClass.
	/// </summary>
	public static void SpawnTankReticle(Transform transTank)
	{
		dropsByClass.SpawnTankReticle(transTank);
	}
	
	public static void ActivateSuperPlastique()
	{
		dropsByClass.ActivateSuperPlastique();
	}

	/// <summary>
	/// Looks up the stored level for the given power-up tag in PurchaseStorage and returns the
	/// reticle that dropsByClass gives for that level.
	/// </summary>
	public static Transform GetPowerUpReticle(DTUtility.TagType puTagType)
	{
		int level = PurchaseStorage.PowerUpLevel(puTagType);
		return dropsByClass.GetPowerUpReticle(level);
	}

    /// <summary>
    /// The install callbacks, the ad failure, the user's click and the user's close all end in
    /// AdsFinished. AdDidReceive and AdDisplayed take no action.
    /// </summary>
    public void InstallDidReceive(string revInstall)
    {
        AdsFinished();
    }

    public void InstallDidFail(string revInstall)
    {
        AdsFinished();
    }

    public void AdDidReceive(string revMobAdType)
    {
    }

    public void AdDidFail(string revMobAdType)
    {
        NextAd();
    }

    public void AdDisplayed(string revMobAdType)
    {
    }

    public void UserClickedInTheAd(string revMobAdType)
    {
        AdsFinished();
    }

    public void UserClosedTheAd(string revMobAdType)
    {
        NextAd();
    }
	
	/// <summary>
	/// Calls AdsFinished directly.
	/// </summary>
	private void NextAd()
    {
        AdsFinished();
    }

    /// <summary>
    /// Checks are ordered, so a dead player takes precedence over a win. Only the win branch
    /// changes state: it moves the wrap-up sequence to PreScoreTally. The dead and paused branches
    /// do nothing.
    /// </summary>
    private static void AdsFinished()
    {
        if (playerIsDead)
        {
        }
        else if (youHaveWon)
        {
			wrapUpMode = WrapUpMode.PreScoreTally;
        }
        else if (pauseMode == PauseMode.Paused)
        {
        }
    }
}
