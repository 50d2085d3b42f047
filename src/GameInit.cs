/*
 * Seeds first-run purchase levels, cog count and cargo drops once per install, using a PlayerPrefs
 * key as the done flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameInit {

    /// <summary>
    /// PlayerPrefs key whose mere presence marks the seeding as done; its stored value is never
    /// read.
    /// </summary>
    private const string HAS_RUN_INIT_CODE_KEY = "~hasRunInitCode~";

    /// <summary>
    /// Does nothing once the key exists, so saved purchase levels are never overwritten.
    /// </summary>
    public static void InitGameIfNeverDone() {
        if (HasRunInitCode) {
            return;
        }

        InitGame();
  
    }

    private static void InitGame() {
        Debug.LogError("init game");
        // Starting stock: four cogs and level 2 for each listed item.
        PurchaseStorage.NumberOfCogs = 4;
        PurchaseStorage.DonutBoxLevel = 2;
        PurchaseStorage.PepperSprayLevel = 2;

        // powerup tested
        PurchaseStorage.HateradeLevel = 2;
        PurchaseStorage.CaltropsLevel = 2;
        PurchaseStorage.CashCowLevel = 2;
        PurchaseStorage.DarkTonicDrinkLevel = 2;
        PurchaseStorage.EMPLevel = 2;
        PurchaseStorage.FrequentFlyerLevel = 2;
        PurchaseStorage.GarageSaleLevel = 2;
        PurchaseStorage.JoggingSuitLevel = 2;
        PurchaseStorage.KevlonLevel = 2;
        PurchaseStorage.LotteryTicketLevel = 2;
        PurchaseStorage.MagnetronLevel = 2;
        PurchaseStorage.MilitaryBudgetCutLevel = 2;
        PurchaseStorage.MissileRepellentLevel = 2;
        PurchaseStorage.NanobotLevel = 2;
        PurchaseStorage.PhishingScamLevel = 2;
        PurchaseStorage.PiggyBankLevel = 2;
        PurchaseStorage.PlastiqueLevel = 2;
        PurchaseStorage.RetirementBonusLevel = 2;
        PurchaseStorage.StandstillLevel = 2;
        PurchaseStorage.StockMarketCrashLevel = 2;
        PurchaseStorage.VacuutronLevel = 2;

        PurchaseStorage.CargoDrops = 0;

        // Starts the power-up pool empty.
        DropsByClass.PowerUpPool = new List<string>();
        
        HasRunInitCode = true;
    }

    /// <summary>
    /// The getter checks only whether the key exists; the setter stores 1 for any assigned value,
    /// false included.
    /// </summary>
    public static bool HasRunInitCode {
        get {
            return PlayerPrefs.HasKey(HAS_RUN_INIT_CODE_KEY); 
        }
        set {
            PlayerPrefs.SetInt(HAS_RUN_INIT_CODE_KEY, 1); 
        }
    }

}
