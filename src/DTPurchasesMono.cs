/*
 * Connects the in-game shop to StoreKit: real-money purchases add dark tokens, and fluxonium
 * purchases spend flux cubes to raise counts and levels held in PurchaseStorage. Awake fills a
 * static price table, and Start hooks the StoreKit events and requests the two cash products. The
 * received product list and the payment flag together decide StoreKitReady. Button scripts call
 * the static purchase methods, and completed transactions come back through PurchaseSuccessful.
 * Each path that changes a balance ends by refreshing the currency display.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DTPurchasesMono : MonoBehaviour {
	#region Types
	
	/// <summary>
	/// Member names double as StoreKit product identifiers: Start sends them through ToString,
	/// PurchaseSuccessful parses them back, and PurchaseCashProduct uses the ordinal as a list
	/// index.
	/// </summary>
	public enum CashProductIdentifier
	{
		_bux1000,
		_bux5000
	}
	
	/// <summary>
	/// Each member needs a price in Awake and a branch in PurchaseFluxoniumProduct; a member
	/// without a price makes the dictionary lookup throw KeyNotFoundException.
	/// </summary>
	public enum MilkmanPurchaseType
	{
		VacuutronUpgrade = 1,
		_3CargoDrops = 2,
		_6CargoDrops = 3,
		_9CargoDrops = 4,
		NanobotUpgrade = 5,
		ShieldCog = 6,
		CaltropsUpgrade = 7,
		CashCowUpgrade = 8,
		DarkTonicDrinkUpgrade = 9,
		DonutUpgrade = 10,
		StandstillUpgrade = 11,
		FrequentFlyerUpgrade = 12,
		GarageSaleUpgrade = 13,
		HateradeUpgrade = 14,
		JoggingSuitUpgrade = 15,
		LotteryTicketUpgrade = 16,
		MagnetronUpgrade = 17,
		MilitaryBudgetCutUpgrade = 18,
		EMPUpgrade = 19,
		PepperSprayUpgrade = 20,
		RetirementUpgrade = 21,
		PiggyBankUpgrade = 22,
		PhishingUpgrade = 23,
		StockMarketCrashUpgrade = 24,
		MissileRepellentUpgrade = 25,
		PlastiqueUpgrade = 26,
		KevlonUpgrade = 27
	}
	
	#endregion

	#region Fluxonium prices
		
	/// <summary>
	/// Static so the static purchase methods can read it; it is shared by every instance and is
	/// filled only once Awake has run.
	/// </summary>
	static Dictionary<MilkmanPurchaseType, int> milkmanPrices = new Dictionary<MilkmanPurchaseType, int>();
	#endregion
	
	#region Initializers
	void Awake() {
		storeKitProductsLoaded = false;
		canMakePmt = false;
		
		// Cleared first because the table is static and outlives the component, and Dictionary.Add
		// throws on a key already present, so a second Awake would fail without this.
		milkmanPrices.Clear();
		
		milkmanPrices.Add(MilkmanPurchaseType.VacuutronUpgrade, 200);
		
		// Larger cargo packs cost less per drop: 400/3 ≈ 133, 700/6 ≈ 117, 950/9 ≈ 106.
		milkmanPrices.Add(MilkmanPurchaseType._3CargoDrops, 400);
		milkmanPrices.Add(MilkmanPurchaseType._6CargoDrops, 700);
		milkmanPrices.Add(MilkmanPurchaseType._9CargoDrops, 950);
		
		milkmanPrices.Add(MilkmanPurchaseType.NanobotUpgrade, 200);
		milkmanPrices.Add(MilkmanPurchaseType.ShieldCog, 450);
		milkmanPrices.Add(MilkmanPurchaseType.CaltropsUpgrade, 200);
		milkmanPrices.Add(MilkmanPurchaseType.CashCowUpgrade, 200);
		milkmanPrices.Add(MilkmanPurchaseType.DarkTonicDrinkUpgrade, 200);
		milkmanPrices.Add(MilkmanPurchaseType.DonutUpgrade, 200);
		milkmanPrices.Add(MilkmanPurchaseType.StandstillUpgrade, 200);
		milkmanPrices.Add(MilkmanPurchaseType.FrequentFlyerUpgrade, 200);
		milkmanPrices.Add(MilkmanPurchaseType.GarageSaleUpgrade, 200);
		milkmanPrices.Add(MilkmanPurchaseType.HateradeUpgrade, 200);
		milkmanPrices.Add(MilkmanPurchaseType.JoggingSuitUpgrade, 200);
		milkmanPrices.Add(MilkmanPurchaseType.LotteryTicketUpgrade, 200);
		milkmanPrices.Add(MilkmanPurchaseType.MagnetronUpgrade, 200);
		milkmanPrices.Add(MilkmanPurchaseType.MilitaryBudgetCutUpgrade, 200);
		milkmanPrices.Add(MilkmanPurchaseType.EMPUpgrade, 200);
		milkmanPrices.Add(MilkmanPurchaseType.PepperSprayUpgrade, 200);
		milkmanPrices.Add(MilkmanPurchaseType.RetirementUpgrade, 200);
		milkmanPrices.Add(MilkmanPurchaseType.PiggyBankUpgrade, 200);
		milkmanPrices.Add(MilkmanPurchaseType.PhishingUpgrade, 200);
		milkmanPrices.Add(MilkmanPurchaseType.StockMarketCrashUpgrade, 200);
		milkmanPrices.Add(MilkmanPurchaseType.MissileRepellentUpgrade, 200);
		milkmanPrices.Add(MilkmanPurchaseType.PlastiqueUpgrade, 200);
		milkmanPrices.Add(MilkmanPurchaseType.KevlonUpgrade, 200);
		
	}
	#endregion
	
	#region StoreKit

	/// <summary>
	/// Handlers are attached before the payment check, so purchase callbacks stay wired even when
	/// no products are requested.
	/// </summary>
	void Start() {
		StoreKitManager.productListReceived += (List<StoreKitProduct> allProducts) => {
			// An empty list leaves storeKitProductsLoaded false, so StoreKitReady stays false and
			// cash buttons do nothing.
			if (allProducts.Count == 0) {
				Debug.LogError("Zero products!");
			} else {
				_products = allProducts;
				storeKitProductsLoaded = true;
			}
		};
		
		StoreKitManager.productListRequestFailed += (string productsFailed) => {
			Debug.LogError("StoreKit error: could not receive product list");
		};
		
		StoreKitManager.purchaseFailed += PurchaseFailed;
		StoreKitManager.purchaseSuccessful += PurchaseSuccessful;
		
		canMakePmt = StoreKitBinding.canMakePayments() ;
		// Returning here skips the product request, so StoreKitReady stays false.
		if (!canMakePmt) {
			Debug.Log("StoreKit error: can't make payments");

			return;
		} 
		
		// Identifiers are the enum names, such as "_bux1000", matching what PurchaseSuccessful
		// parses.
		string[] prodIds = new string[]{
			CashProductIdentifier._bux1000.ToString(),
			CashProductIdentifier._bux5000.ToString()
		};

		StoreKitBinding.requestProductData(prodIds);
	}
	
    public void PurchaseFailed(string status) {
        Debug.LogError("StoreKit purchase failed: " + status);
    }
	
	/// <summary>
	/// Credits dark tokens for a completed transaction: _bux1000 adds 4 and _bux5000 adds 25, and
	/// those 25 tokens later convert to 2500 flux cubes.
	/// </summary>
	public void PurchaseSuccessful(StoreKitTransaction trans) {
        string prodId = trans.productIdentifier;

        // Enum.Parse throws ArgumentException when the identifier is not a member name, so store
        // identifiers must match the enum exactly.
        CashProductIdentifier cashProdId = (CashProductIdentifier) Enum.Parse(typeof(CashProductIdentifier), prodId);

		switch (cashProdId) {
			case CashProductIdentifier._bux1000 :
				DTCurrency.DarkTokenQty += 4;
				break;
			case CashProductIdentifier._bux5000 :
				DTCurrency.DarkTokenQty += 25;
				break;
		}
		
		
		MilkmanCameraScript.UpdateCurrencyDisplay();
    }
	
	#endregion
	
	#region Public statics
	
	public static bool StoreKitReady {
		get
		{
			// Requires both a loaded product list and payment permission; cash buttons check this
			// before purchasing.
			return storeKitProductsLoaded && canMakePmt;	
		}
	}
	
	public static void PurchaseCashProduct(CashProductIdentifier prodId){
		// Indexes the stored list by the enum ordinal, so it relies on the products arriving in
		// enum order; _products stays null until a non-empty list arrives.
		StoreKitProduct prod = _products[(int)prodId];
        // Requests a single unit; tokens are credited later in PurchaseSuccessful, not here.
        StoreKitBinding.purchaseProduct(prod.productIdentifier, 1); 
	}
	
	public static void PurchaseFluxoniumProduct(MilkmanPurchaseType prodId){
		int price = milkmanPrices[prodId];
		// The balance must be at least the price: with 200 flux a 200 item goes through, while
		// with 199 it is refused and nothing changes.
		if (DTCurrency.FluxCubeQty < price) {
			Debug.Log("not enough flux cubes to buy: " + prodId);
			return;
		}
		
		switch (prodId) {
			case MilkmanPurchaseType.VacuutronUpgrade :
				PurchaseStorage.VacuutronLevel++;
				break;
			case MilkmanPurchaseType._3CargoDrops :
				PurchaseStorage.CargoDrops += 3;
				break;
			case MilkmanPurchaseType._6CargoDrops :
				PurchaseStorage.CargoDrops += 6;
				break;
			case MilkmanPurchaseType._9CargoDrops :
				PurchaseStorage.CargoDrops += 9;
				break;
			case MilkmanPurchaseType.NanobotUpgrade :
				PurchaseStorage.NanobotLevel++;
				break;
			case MilkmanPurchaseType.ShieldCog :
				PurchaseStorage.NumberOfCogs++;
				break;
			case MilkmanPurchaseType.CaltropsUpgrade :
				PurchaseStorage.CaltropsLevel++;
				break;
			case MilkmanPurchaseType.CashCowUpgrade :
				PurchaseStorage.CashCowLevel++;
				break;
			case MilkmanPurchaseType.DarkTonicDrinkUpgrade :
				PurchaseStorage.DarkTonicDrinkLevel++;
				break;
			case MilkmanPurchaseType.DonutUpgrade :
				PurchaseStorage.DonutBoxLevel++;
				break;
			case MilkmanPurchaseType.StandstillUpgrade :
				PurchaseStorage.StandstillLevel++;
				break;
			case MilkmanPurchaseType.FrequentFlyerUpgrade :
				PurchaseStorage.FrequentFlyerLevel++;
				break;
			case MilkmanPurchaseType.GarageSaleUpgrade :
				PurchaseStorage.GarageSaleLevel++;
				break;
			case MilkmanPurchaseType.HateradeUpgrade :
				PurchaseStorage.HateradeLevel++;
				break;
			case MilkmanPurchaseType.JoggingSuitUpgrade :
				PurchaseStorage.JoggingSuitLevel++;
				break;
			case MilkmanPurchaseType.LotteryTicketUpgrade :
				PurchaseStorage.LotteryTicketLevel++;
				break;
			case MilkmanPurchaseType.MagnetronUpgrade :
				PurchaseStorage.MagnetronLevel++;
				break;
			case MilkmanPurchaseType.MilitaryBudgetCutUpgrade :
				PurchaseStorage.MilitaryBudgetCutLevel++;
				break;
			case MilkmanPurchaseType.EMPUpgrade :
				PurchaseStorage.EMPLevel++;
				break;
			case MilkmanPurchaseType.PepperSprayUpgrade :
				PurchaseStorage.PepperSprayLevel++;
				break;
			case MilkmanPurchaseType.RetirementUpgrade : 
				PurchaseStorage.RetirementBonusLevel++;
				break;
			case MilkmanPurchaseType.PiggyBankUpgrade : 
				PurchaseStorage.PiggyBankLevel++;
				break;
			case MilkmanPurchaseType.PhishingUpgrade : 
				PurchaseStorage.PhishingScamLevel++;
				break;
			case MilkmanPurchaseType.StockMarketCrashUpgrade : 
				PurchaseStorage.StockMarketCrashLevel++;
				break;
			case MilkmanPurchaseType.MissileRepellentUpgrade : 
				PurchaseStorage.MissileRepellentLevel++;
				break;
			case MilkmanPurchaseType.PlastiqueUpgrade : 
				PurchaseStorage.PlastiqueLevel++;
				break;
			case MilkmanPurchaseType.KevlonUpgrade : 
				PurchaseStorage.KevlonLevel++;
				break;		
			default :
				Debug.Log("Add logic for buying product: " + prodId);
				break;
		}
		
		// The price is deducted after the upgrade is applied; for example, 950 flux buying 9 cargo
		// drops leaves 0.
		DTCurrency.FluxCubeQty -= price;
		
		MilkmanCameraScript.UpdateCurrencyDisplay();
	}
	#endregion
	
	#region Private statics
	private static List<StoreKitProduct> _products;
	private static bool storeKitProductsLoaded;
	/// <summary>
	/// Set from StoreKitBinding.canMakePayments in Start and reset to false in each Awake.
	/// </summary>
	private static bool canMakePmt;
	#endregion
}
