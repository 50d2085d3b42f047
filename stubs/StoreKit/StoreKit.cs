/*
 * Stand-in for the StoreKit billing plugin, which is not rebuilt: there is no App Store
 * here, so the device cannot make payments, and every product request or purchase is answered with
 * StoreKitManager's failure events. Nothing makes it pay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreKitProduct {
	public string productIdentifier;
}

public class StoreKitTransaction {
	public string productIdentifier;
}

public class StoreKitManager : MonoBehaviour {
	public static event Action<List<StoreKitProduct>> productListReceived;
	public static event Action<string> productListRequestFailed;
	public static event Action<string> purchaseFailed;
	public static event Action<StoreKitTransaction> purchaseSuccessful;

	internal static void RequestFailed(string error) {
		productListRequestFailed?.Invoke(error);
	}

	internal static void PurchaseFailed(string error) {
		purchaseFailed?.Invoke(error);
	}
}

public static class StoreKitBinding {
	private const string NO_STORE = "no App Store on this device";

	public static bool canMakePayments() {
		return false;
	}

	public static void requestProductData(string[] productIdentifiers) {
		StoreKitManager.RequestFailed(NO_STORE);
	}

	public static void purchaseProduct(string productIdentifier, int quantity) {
		StoreKitManager.PurchaseFailed(NO_STORE);
	}
}
