/*
 * Stores the player's cog count, cargo drops and one upgrade level per power-up in Unity
 * PlayerPrefs, one integer key each, and turns those levels into gameplay numbers. Each stored
 * value has a public property that reads and writes its key. A second group of read-only
 * properties switches on a level to return a duration, multiplier, count, share, flag or random
 * loot index. PowerUpLevel looks up a level by tag and caps it at MAX_POWER_UP_LEVELS. Nothing is
 * cached, so every property read queries PlayerPrefs again, and a value set anywhere is seen by
 * the next read.
 */
using System;
using UnityEngine;

/// <summary>
/// Holds no fields, so all state lives in PlayerPrefs and survives between sessions as Unity
/// persists it. Setters store whatever int they are given with no range check, and every write also
/// prints a Debug.Log line.
/// </summary>
public static class PurchaseStorage {

	/// <summary>
	/// Used as the multiplier in MaxCogHealth.
	/// </summary>
	private const int HEALTH_PER_COG = 1000;
	/// <summary>
	/// Levels run 0 to 3, matching the case labels in every derived property. PowerUpLevel caps at
	/// this value, and HasMissileFullMissileRepellent tests for it exactly.
	/// </summary>
	private const int MAX_POWER_UP_LEVELS = 3;

	public const int EMP_NEW_KILL_SPEED = 1;

	#region keys_and_privat_getters_setters

	private const string CARGO_DROPS_KEY = "~mycargoDrops~";
	/// <summary>
	/// Reads 0 when the key is absent. The default is not written, so HasKey stays false until the
	/// setter runs.
	/// </summary>
	public static int CargoDrops
	{
		get
		{
			return PlayerPrefs.HasKey(CARGO_DROPS_KEY) ? PlayerPrefs.GetInt(CARGO_DROPS_KEY) : 0;
		}
		set
		{
			PlayerPrefs.SetInt(CARGO_DROPS_KEY, value);
			Debug.Log("now " + value + " cargo drops.");
		}
	}

	private const string VACUUTRON_LEVEL_KEY = "~myvacuutronLevel~";
	/// <summary>
	/// This is the pattern for most level properties: an absent key reads as level 1 but is not
	/// stored. A player who never bought anything is therefore treated as owning level 1 of each
	/// power-up.
	/// </summary>
	public static int VacuutronLevel
	{
		get
		{
			return PlayerPrefs.HasKey(VACUUTRON_LEVEL_KEY) ? PlayerPrefs.GetInt(VACUUTRON_LEVEL_KEY) : 1;
		}
		set
		{
			PlayerPrefs.SetInt(VACUUTRON_LEVEL_KEY, value);
			Debug.Log("now " + value + " vacuutron Level.");
		}
	}

	private const string NUM_COGS_KEY = "~myNumOfCogs~";
	public static int NumberOfCogs
	{
		get
		{
			// Unlike most properties, this getter writes its default of 4 on first read, so
			// reading it has a side effect. After that, later reads, including MaxCogHealth, see
			// the stored value.
			if (!PlayerPrefs.HasKey(NUM_COGS_KEY)) // if this is the first time we demand this
			{
				PlayerPrefs.SetInt(NUM_COGS_KEY, 4); // then give some starting cogs to player
			}

			return PlayerPrefs.GetInt(NUM_COGS_KEY);
		}
		set
		{
			PlayerPrefs.SetInt(NUM_COGS_KEY, value);
			Debug.Log("now " + value + " cogs.");
		}
	}

	private const string CALTROPS_LEVEL_KEY = "~mycaltropsLevel~";
	public static int CaltropsLevel
	{
		get
		{
			return PlayerPrefs.HasKey(CALTROPS_LEVEL_KEY) ? PlayerPrefs.GetInt(CALTROPS_LEVEL_KEY) : 1;
		}
		set
		{
			PlayerPrefs.SetInt(CALTROPS_LEVEL_KEY, value);
			Debug.Log("now " + value + " caltrops level.");
		}
	}

	private const string CASHCOW_LEVEL_KEY = "~mycashCowLevel~";

	public static int CashCowLevel
	{
		get
		{
			return PlayerPrefs.HasKey(CASHCOW_LEVEL_KEY) ? PlayerPrefs.GetInt(CASHCOW_LEVEL_KEY) : 1;
		}
		set
		{
			PlayerPrefs.SetInt(CASHCOW_LEVEL_KEY, value);
			Debug.Log("now " + value + " cashcow level.");
		}
	}

	private const string DT_DRINK_LEVEL_KEY = "~mydarkTonicDrinkLevel~";

	public static int DarkTonicDrinkLevel
	{
		get
		{
			return PlayerPrefs.HasKey(DT_DRINK_LEVEL_KEY) ? PlayerPrefs.GetInt(DT_DRINK_LEVEL_KEY) : 1;
		}
		set
		{
			PlayerPrefs.SetInt(DT_DRINK_LEVEL_KEY, value);
			Debug.Log("now " + value + " darkTonic drink level.");
		}
	}

	private const string DONUT_BOX_LEVEL_KEY = "~mydonutBoxLevel~";

	public static int DonutBoxLevel
	{
		get
		{
			return PlayerPrefs.HasKey(DONUT_BOX_LEVEL_KEY) ? PlayerPrefs.GetInt(DONUT_BOX_LEVEL_KEY) : 1;
		}
		set
		{
			PlayerPrefs.SetInt(DONUT_BOX_LEVEL_KEY, value);
			Debug.Log("now " + value + " donut box level.");
		}
	}

	private const string STANDSTILL_LEVEL_KEY = "~mystandstillLevel~";

	public static int StandstillLevel
	{
		get
		{
			// Like NumberOfCogs, the first read stores level 1, and the pepper spray, retirement
			// bonus and phishing getters do the same. The returned value matches the non-writing
			// getters, but the key exists afterwards.
			if (!PlayerPrefs.HasKey(STANDSTILL_LEVEL_KEY)) // if this is the first time we demand this
			{
				PlayerPrefs.SetInt(STANDSTILL_LEVEL_KEY, 1); // then give a level one power up
			}

			return PlayerPrefs.GetInt(STANDSTILL_LEVEL_KEY);
		}
		set
		{
			PlayerPrefs.SetInt(STANDSTILL_LEVEL_KEY, value);
			Debug.Log("now " + value + " standstill level.");
		}
	}

	private const string FREQUENT_FLYER_LEVEL_KEY = "~myfrequentFlyerLevel~";

	public static int FrequentFlyerLevel
	{
		get
		{
			return PlayerPrefs.HasKey(FREQUENT_FLYER_LEVEL_KEY) ? PlayerPrefs.GetInt(FREQUENT_FLYER_LEVEL_KEY) : 1;
		}
		set
		{
			PlayerPrefs.SetInt(FREQUENT_FLYER_LEVEL_KEY, value);
			Debug.Log("now " + value + " frequent flyer level.");
		}
	}

	private const string GARAGE_SALE_LEVEL_KEY = "~mygarageSaleLevel~";

	public static int GarageSaleLevel
	{
		get
		{
			return PlayerPrefs.HasKey(GARAGE_SALE_LEVEL_KEY) ? PlayerPrefs.GetInt(GARAGE_SALE_LEVEL_KEY) : 1;
		}
		set
		{
			PlayerPrefs.SetInt(GARAGE_SALE_LEVEL_KEY, value);
			Debug.Log("now " + value + " garage sale level.");
		}
	}

	private const string HATERADE_LEVEL_KEY = "~myhateradeLevel~";

	public static int HateradeLevel
	{
		get
		{
			return PlayerPrefs.HasKey(HATERADE_LEVEL_KEY) ? PlayerPrefs.GetInt(HATERADE_LEVEL_KEY) : 1;
		}
		set
		{
			PlayerPrefs.SetInt(HATERADE_LEVEL_KEY, value);
			Debug.Log("now " + value + " haterade level.");
		}
	}

	private const string JOGGING_SUIT_LEVEL_KEY = "~myjoggingSuitLevel~";

	public static int JoggingSuitLevel
	{
		get
		{
			return PlayerPrefs.HasKey(JOGGING_SUIT_LEVEL_KEY) ? PlayerPrefs.GetInt(JOGGING_SUIT_LEVEL_KEY) : 1;
		}
		set
		{
			PlayerPrefs.SetInt(JOGGING_SUIT_LEVEL_KEY, value);
			Debug.Log("now " + value + " jogging suit level.");
		}
	}

	private const string LOTTERY_TICKET_LEVEL_KEY = "~mylotteryTicketLevel~";

	public static int LotteryTicketLevel
	{
		get
		{
			return PlayerPrefs.HasKey(LOTTERY_TICKET_LEVEL_KEY) ? PlayerPrefs.GetInt(LOTTERY_TICKET_LEVEL_KEY) : 1;
		}
		set
		{
			PlayerPrefs.SetInt(LOTTERY_TICKET_LEVEL_KEY, value);
			Debug.Log("now " + value + " lottery ticket level.");
		}
	}

	private const string MAGNETRON_LEVEL_KEY = "~mymagnetronLevel~";

	public static int MagnetronLevel
	{
		get
		{
			return PlayerPrefs.HasKey(MAGNETRON_LEVEL_KEY) ? PlayerPrefs.GetInt(MAGNETRON_LEVEL_KEY) : 1;
		}
		set
		{
			PlayerPrefs.SetInt(MAGNETRON_LEVEL_KEY, value);
			Debug.Log("now " + value + " magnetron level.");
		}
	}

	private const string MILITARY_BUDGET_CUT_LEVEL_KEY = "~mymilitaryBudgetCutLevel~";

	public static int MilitaryBudgetCutLevel
	{
		get
		{
			return PlayerPrefs.HasKey(MILITARY_BUDGET_CUT_LEVEL_KEY) ? PlayerPrefs.GetInt(MILITARY_BUDGET_CUT_LEVEL_KEY) : 1;
		}
		set
		{
			PlayerPrefs.SetInt(MILITARY_BUDGET_CUT_LEVEL_KEY, value);
			Debug.Log("now " + value + " military budget cut level.");
		}
	}

	private const string EMP_LEVEL_KEY = "~myEMPLevel~";

	public static int EMPLevel
	{
		get
		{
			return PlayerPrefs.HasKey(EMP_LEVEL_KEY) ? PlayerPrefs.GetInt(EMP_LEVEL_KEY) : 1;
		}
		set
		{
			PlayerPrefs.SetInt(EMP_LEVEL_KEY, value);
			Debug.Log("now " + value + " EMP level.");
		}
	}

	private const string PEPPER_SPRAY_LEVEL_KEY = "~mypepperSprayLevel~";

	public static int PepperSprayLevel
	{
		get
		{
			if (!PlayerPrefs.HasKey(PEPPER_SPRAY_LEVEL_KEY)) // if this is the first time we demand this
			{
				PlayerPrefs.SetInt(PEPPER_SPRAY_LEVEL_KEY, 1); // then give a level one power up
			}

			return PlayerPrefs.GetInt(PEPPER_SPRAY_LEVEL_KEY);
		}
		set
		{
			PlayerPrefs.SetInt(PEPPER_SPRAY_LEVEL_KEY, value);
			Debug.Log("now " + value + " pepper spray level.");
		}
	}

	private const string RETIREMENT_BONUS_LEVEL_KEY = "~myretirementBonusLevel~";

	public static int RetirementBonusLevel
	{
		get
		{
			if (!PlayerPrefs.HasKey(RETIREMENT_BONUS_LEVEL_KEY)) // if this is the first time we demand this
			{
				PlayerPrefs.SetInt(RETIREMENT_BONUS_LEVEL_KEY, 1); // then give a level one power up
			}

			return PlayerPrefs.GetInt(RETIREMENT_BONUS_LEVEL_KEY);
		}
		set
		{
			PlayerPrefs.SetInt(RETIREMENT_BONUS_LEVEL_KEY, value);
			Debug.Log("now " + value + " retirement bonus level.");
		}
	}

	private const string PIGGY_BANK_LEVEL_KEY = "~mypiggyBankLevel~";

	public static int PiggyBankLevel
	{
		get
		{
			return PlayerPrefs.HasKey(PIGGY_BANK_LEVEL_KEY) ? PlayerPrefs.GetInt(PIGGY_BANK_LEVEL_KEY) : 1;
		}
		set
		{
			PlayerPrefs.SetInt(PIGGY_BANK_LEVEL_KEY, value);
			Debug.Log("now " + value + " piggy bank Level.");
		}
	}

	private const string PHISHING_LEVEL_KEY = "~myphishingLevel~";

	public static int PhishingScamLevel
	{
		get
		{
			if (!PlayerPrefs.HasKey(PHISHING_LEVEL_KEY)) // if this is the first time we demand this
			{
				PlayerPrefs.SetInt(PHISHING_LEVEL_KEY, 1); // then give a level one power up
			}

			return PlayerPrefs.GetInt(PHISHING_LEVEL_KEY);
		}
		set
		{
			PlayerPrefs.SetInt(PHISHING_LEVEL_KEY, value);
			Debug.Log("now " + value + " phishing level.");
		}
	}

	private const string STOCK_MARKET_CRASH_LEVEL_KEY = "~mystockMarketCrashLevel~";

	public static int StockMarketCrashLevel
	{
		get
		{
			return PlayerPrefs.HasKey(STOCK_MARKET_CRASH_LEVEL_KEY) ? PlayerPrefs.GetInt(STOCK_MARKET_CRASH_LEVEL_KEY) : 1;
		}
		set
		{
			PlayerPrefs.SetInt(STOCK_MARKET_CRASH_LEVEL_KEY, value);
			Debug.Log("now " + value + " stock market crash level.");
		}
	}

	private const string MISSILE_REPELLENT_LEVEL_KEY = "~mymissileRepellentLevel~";

	public static int MissileRepellentLevel
	{
		get
		{
			return PlayerPrefs.HasKey(MISSILE_REPELLENT_LEVEL_KEY) ? PlayerPrefs.GetInt(MISSILE_REPELLENT_LEVEL_KEY) : 1;
		}
		set
		{
			PlayerPrefs.SetInt(MISSILE_REPELLENT_LEVEL_KEY, value);
			Debug.Log("now " + value + " missile repellent level.");
		}
	}

	private const string PLASTIQUE_LEVEL_KEY = "~myplastiqueLevel~";

	public static int PlastiqueLevel
	{
		get
		{
			return PlayerPrefs.HasKey(PLASTIQUE_LEVEL_KEY) ? PlayerPrefs.GetInt(PLASTIQUE_LEVEL_KEY) : 1;
		}
		set
		{
			PlayerPrefs.SetInt(PLASTIQUE_LEVEL_KEY, value);
			Debug.Log("now " + value + " plastique level.");
		}
	}

	private const string KEVLON_LEVEL_KEY = "~mykevlonLevel~";

	public static int KevlonLevel
	{
		get
		{
			return PlayerPrefs.HasKey(KEVLON_LEVEL_KEY) ? PlayerPrefs.GetInt(KEVLON_LEVEL_KEY) : 1;
		}
		set
		{
			PlayerPrefs.SetInt(KEVLON_LEVEL_KEY, value);
			Debug.Log("now " + value + " kevlon level.");
		}
	}

	private const string NANOBOT_LEVEL_KEY = "~mynanobotLevel~";

	public static int NanobotLevel
	{
		get
		{
			return PlayerPrefs.HasKey(NANOBOT_LEVEL_KEY) ? PlayerPrefs.GetInt(NANOBOT_LEVEL_KEY) : 1;
		}
		set
		{
			PlayerPrefs.SetInt(NANOBOT_LEVEL_KEY, value);
			Debug.Log("now " + value + " nanobot level.");
		}
	}

	#endregion keys_and_privat_getters_setters

	#region accessors_calculating_values_from_storage

	/// <summary>
	/// Recomputed on every read, for example 4 cogs × 1000 = 4000. The first read may also store
	/// the starting 4 cogs through NumberOfCogs.
	/// </summary>
	public static int MaxCogHealth
	{
		get
		{
			return NumberOfCogs * HEALTH_PER_COG;
		}
	}

	public static float CashCowMultiplier
	{
		get
		{
			// Level 0 returns 1, which leaves a value unchanged, and level 3 returns 1.5. The
			// level is read raw rather than through PowerUpLevel, so a stored 4 or a negative
			// level lands in default, logs an error and returns -1. The other switch-based
			// properties below follow the same default rule.
			switch (CashCowLevel) {
				case 0:
					return 1f;
				case 1:
					return 1.1f;
				case 2:
					return 1.2f;
				case 3:
					return 1.5f;
				default:
					Debug.LogError("illegal cashcow level: " + CashCowLevel);
					return -1;
			}
		}
	}
	public static int DarkTonicDrinkTimeSpan
	{
		get
		{
			// Levels 0 and 1 share a case and both return 0, so this power-up yields nothing until
			// level 2 (3) or level 3 (7). GarageSaleDuration and StockMarketCrashDuration follow
			// the same shape.
			switch (DarkTonicDrinkLevel)
			{
				case 0:
				case 1:
					return 0;
				case 2:
					return 3;
				case 3:
					return 7;
				default:
					Debug.LogError("illegal darktonic drink level: " + DarkTonicDrinkLevel);
					return -1;
			}
		}
	}

	public static int DonutsToSpawn
	{
		get
		{
			// Returns a count, not a time: level 2 spawns 3 and level 3 spawns 6.
			switch (DonutBoxLevel) {
				case 0:
					return 0;
				case 1:
					return 1;
				case 2:
					return 3;
				case 3:
					return 6;
				default:
					Debug.LogError("illegal donut box level: " + DonutBoxLevel);
					return -1;
			}
		}
	}

	public static int CorporateStandstillTimespan
	{
		get
		{
			switch (StandstillLevel) {
				case 0:
					return 0;
				case 1:
					return 2;
				case 2:
					return 5;
				case 3:
					return 10;
				default:
					Debug.LogError("illegal standstill level: " + StandstillLevel);
					return -1;
			}
		}
	}

	public static int FrequentFlyerDuration
	{
		get
		{
			switch (FrequentFlyerLevel)
			{
				case 0:
					return 0;
				case 1:
					return 3;
				case 2:
					return 5;
				case 3:
					return 8;
				default:
					Debug.LogError("illegal frequent flyer level: " + FrequentFlyerLevel);
					return -1;
			}
		}
	}

	public static int GarageSaleDuration
	{
		get
		{
			switch (GarageSaleLevel)
			{
				case 0:
				case 1:
					return 0;
				case 2:
					return 3;
				case 3:
					return 10;
				default:
					Debug.LogError("illegal garage sale level: " + GarageSaleLevel);
					return -1;
			}
		}
	}

	public static int HateradeTimespan
	{
		get
		{
			switch (HateradeLevel)
			{
				case 0:
					return 0;
				case 1:
					return 3;
				case 2:
					return 5;
				case 3:
					return 8;
				default:
					Debug.LogError("illegal haterade level: " + HateradeLevel);
					return -1;
			}
		}
	}

	public static int JoggingSuitTimespan
	{
		get
		{
			switch (JoggingSuitLevel)
			{
				case 0:
					return 0;
				case 1:
					return 5;
				case 2:
					return 10;
				case 3:
					return 15;
				default:
					Debug.LogError("illegal jogging suit level: " + JoggingSuitLevel);
					return -1;
			}
		}
	}

	public static int LotteryTicketTimespan
	{
		get
		{
			switch (LotteryTicketLevel)
			{
				case 0:
					return 0;
				case 1:
					return 10;
				case 2:
					return 20;
				case 3:
					return 30;
				default:
					Debug.LogError("illegal lottery ticket level: " + LotteryTicketLevel);
					return -1;
			}
		}
	}

	public static int MagnetronTimespan
	{
		get
		{
			switch (MagnetronLevel)
			{
				case 0:
					return 0;
				case 1:
					return 3;
				case 2:
					return 5;
				case 3:
					return 8;
				default:
					Debug.LogError("illegal magnetron level: " + MagnetronLevel);
					return -1;
			}
		}
	}

	public static int MilitaryBudgetCutTimespan
	{
		get
		{
			switch (MilitaryBudgetCutLevel)
			{
				case 0:
					return 0;
				case 1:
					return 3;
				case 2:
					return 6;
				case 3:
					return 10;
				default:
					Debug.LogError("illegal military budget cut level: " + MilitaryBudgetCutLevel);
					return -1;
			}
		}
	}

	public static int EMPDuration
	{
		get
		{
			// The switch has only a default branch, so it works as an if: level 2 or higher,
			// including values above 3, gives 3, and anything lower gives 0. There is no error
			// path here.
			switch (EMPLevel) {
				default:
					if (EMPLevel >= 2)
						return 3;
					else
						return 0;
			}
		}
	}

	public static int PepperDistance
	{
		get
		{
			// This is a threshold test, not a switch. Levels below 2 give 1000, and every level
			// from 2 up, including values above the cap, gives 2000.
			return PepperSprayLevel < 2 ? 1000 : 2000;
		}
	}

	public static int PepperDuration
	{
		get
		{
			// Only level 3 or above gives a duration of 7. Levels 1 and 2 give 0.
			return PepperSprayLevel < 3 ? 0 : 7;
		}
	}

	public static int VacuutronDuration
	{
		get
		{
			switch (VacuutronLevel)
			{
				case 0:
					return 0;
				case 1:
					return 5;
				case 2:
					return 12;
				case 3:
					return 30;
				default:
					Debug.LogError("illegal vacuutron level: " + VacuutronLevel);
					return -1;
			}
		}
	}

	public static int RetirementBonusDuration
	{
		get
		{
			switch (RetirementBonusLevel)
			{
				case 0:
					return 0;
				case 1:
					return 10;
				case 2:
					return 20;
				case 3:
					return 30;
				default:
					Debug.LogError("illegal retirement bonus level: " + RetirementBonusLevel);
					return -1;
			}
		}
	}

	#region piggy_bank

	public static int PiggyBankDuration
	{
		get
		{
			switch (PiggyBankLevel)
			{
				case 0:
					return 0;
				case 1:
					return 20;
				case 2:
					return 40;
				case 3:
					return 60;
				default:
					Debug.LogError("illegal piggy bank level: " + PiggyBankLevel);
					return -1;
			}
		}
	}

	/// <summary>
	/// Returns a factor such as 1.04 at level 2. Level 0 returns 0, not 1.
	/// </summary>
	public static float PiggyBankPointIncrease
	{
		get
		{
			switch (PiggyBankLevel)
			{
				case 0:
					return 0;
				case 1:
					return 1.02f;
				case 2:
						return 1.04f;
				case 3:
					return 1.06f;
				default:
					Debug.LogError("illegal piggy bank level: " + PiggyBankLevel);
					return -1;
			}
		}
	}

	#endregion piggy_bank

	public static int GetPhishingLootIndex
	{
		get
		{

			// UnityEngine.Random.Range with int arguments excludes the upper bound. Level 1
			// therefore yields 0 or 1, level 2 yields 2 or 3, and level 3 yields 5 or 6. Each read
			// rolls again, so two reads of this property can differ.
			switch (PhishingScamLevel)
			{
				case 0:
					return 0;
				case 1:
					return UnityEngine.Random.Range(0, 2);
				case 2:
					return UnityEngine.Random.Range(2, 4);
				case 3:
					return UnityEngine.Random.Range(5, 7);
				default:
					Debug.LogError("illegal phish level: " + PhishingScamLevel);
					return -1;
			}
		}
	}

	/// <summary>
	/// Returns a whole-number percentage from 0 to 100, for example 50 at level 2.
	/// </summary>
	public static int PiggyBankPercentageToSpawn
	{
		get
		{
			switch (PiggyBankLevel)
			{
				case 0:
					return 0;
				case 1:
					return 33;
				case 2:
					return 50;
				case 3:
					return 100;
				default:
					Debug.LogError("illegal piggy bank level: " + PiggyBankLevel);
					return -1;
			}
		}
	}

	public static int StockMarketCrashDuration
	{
		get
		{
			switch (StockMarketCrashLevel)
			{
				case 0:
				case 1:
					return 0;
				case 2:
					return 5;
				case 3:
					return 10;
				default:
					Debug.LogError("illegal stock market crash level: " + StockMarketCrashLevel);
					return -1;
			}
		}
	}

	public static int MissileRepellentDuration
	{
		get
		{
			switch (MissileRepellentLevel)
			{
				case 0:
					return 0;
				case 1:
					return 3;
				case 2:
					return 6;
				case 3:
					return 10;
				default:
					Debug.LogError("illegal missile repellent level: " + MissileRepellentLevel);
					return -1;
			}
		}
	}

	public static float MissileRepellentDamagePercentage
	{
		get
		{
			switch (MissileRepellentLevel) {
				case 0:
					return 0f;
				case 1:
					return 0.5f;
				case 2:
					return 0.25f;
				case 3:
					return 0f;
				default:
					Debug.LogError("illegal missile repellent damage percent: " + MissileRepellentLevel);
					return -1f;
			}
		}
	}

	public static bool HasMissileFullMissileRepellent
	{
		get
		{
			// Both the CameraScript.HasMissileRepellent flag and a stored level of exactly 3 are
			// required. The level is compared raw with ==, so a stored 4 makes this false.
			return CameraScript.HasMissileRepellent && MissileRepellentLevel == MAX_POWER_UP_LEVELS;
		}
	}

	public static bool IsDoublePlastique
	{
		get
		{
			// Uses exact equality, so this and IsSuperPlastique are never both true. Level 1 and
			// values above 3 make both false.
			return PlastiqueLevel == 2;
		}
	}

	public static bool IsSuperPlastique
	{
		get
		{
			return PlastiqueLevel == 3;
		}
	}

	public static int KevlonDuration
	{
		get
		{
			switch (KevlonLevel)
			{
				case 0:
					return 0;
				case 1:
					return 7;
				case 2:
					return 15;
				case 3:
					return 30;
				default:
					Debug.LogError("illegal kevlon duration: " + KevlonLevel);
					return -1;
			}
		}
	}

	/// <summary>
	/// Levels 1 and 2 both return 0.9, so only level 3 lowers the share to 0.85.
	/// </summary>
	public static float KevlonDamagePercentage
	{
		get
		{
			switch (KevlonLevel) {
				case 0:
					return 0.0f;
				case 1:
					return 0.9f;
				case 2:
					return 0.9f;
				case 3:
					return 0.85f;
				default:
					Debug.LogError("illegal kevlon damage percent: " + KevlonLevel);
					return -1f;
			}

		}
	}

	public static int NanobotDuration
	{
		get
		{
			switch (NanobotLevel) {
				case 0:
					return 0;
				case 1:
					return 3;
				case 2:
					return 8;
				case 3:
					return 20;
				default:
					Debug.LogError("illegal nanobot duration: " + NanobotLevel);
					return -1;
			}
		}
	}

	#endregion accessors_calculating_values_from_storage

	#region privates

	/// <summary>
	/// Maps a tag to its stored level by calling the matching property, which may write a
	/// first-read default for the properties that do so. An unknown tag logs an error and keeps -1.
	/// The result is capped from above only: a stored 5 returns 3, while 0 or negative values pass
	/// through unchanged.
	/// </summary>
	public static int PowerUpLevel(DTUtility.TagType puTagType)
	{
		int puLvl = -1;

		switch (puTagType)
		{
			case DTUtility.TagType.caltrops:
				puLvl = CaltropsLevel;
				break;

			case DTUtility.TagType.cashcow:
				puLvl = CashCowLevel;
				break;

			case DTUtility.TagType.corporatestandstill:
				puLvl = StandstillLevel;
				break;

			case DTUtility.TagType.darktonicdrink:
				puLvl = DarkTonicDrinkLevel;
				break;

			case DTUtility.TagType.donutbox:
				puLvl = DonutBoxLevel;
				break;

			case DTUtility.TagType.empgrenade:
				puLvl = EMPLevel;
				break;

			case DTUtility.TagType.frequentflyer:
				puLvl = FrequentFlyerLevel;
				break;

			case DTUtility.TagType.garagesale:
				puLvl = GarageSaleLevel;
				break;

			case DTUtility.TagType.haterade:
				puLvl = HateradeLevel;
				break;

			case DTUtility.TagType.joggingsuit:
				puLvl = JoggingSuitLevel;
				break;

			case DTUtility.TagType.kevlon:
				puLvl = KevlonLevel;
				break;

			case DTUtility.TagType.lotteryticket:
				puLvl = LotteryTicketLevel;
				break;

			case DTUtility.TagType.magnetron:
				puLvl = MagnetronLevel;
				break;

			case DTUtility.TagType.militarybudgetcut:
				puLvl = MilitaryBudgetCutLevel;
				break;

			case DTUtility.TagType.missilerepellent:
				puLvl = MissileRepellentLevel;
				break;

			case DTUtility.TagType.nanobot:
				puLvl = NanobotLevel;
				break;

			case DTUtility.TagType.pepperspray:
				puLvl = PepperSprayLevel;
				break;

			case DTUtility.TagType.phishingscam:
				puLvl = PhishingScamLevel;
				break;

			case DTUtility.TagType.piggybank:
				puLvl = PiggyBankLevel;
				break;

			case DTUtility.TagType.plastique:
				puLvl = PlastiqueLevel;
				break;

			case DTUtility.TagType.retirementbonus:
				puLvl = RetirementBonusLevel;
				break;

			case DTUtility.TagType.stockmarketcrash:
				puLvl = StockMarketCrashLevel;
				break;

			case DTUtility.TagType.vacuutron:
				puLvl = VacuutronLevel;
				break;

			default:
				Debug.LogError("unknown tag: " + puTagType);
				break;
		}

		// The cap applies only to this method's result. The derived properties above read the raw
		// level and handle out-of-range values themselves.
		if (puLvl > MAX_POWER_UP_LEVELS)
		{
			puLvl = MAX_POWER_UP_LEVELS;
		}

		return puLvl;
	}

	#endregion privates

	/// <summary>
	/// An absent key already reads as level 1, so this changes something only when 0 was stored
	/// explicitly. Levels 1 and above are left as they are. The write goes through the
	/// HateradeLevel setter, which logs the new level.
	/// </summary>
	public static void UnlockHaterade()
	{
		if (HateradeLevel == 0)
		{
			HateradeLevel = 1;
		}
	}
}
