/*
 * Click handler that buys the configured cash product once the store reports ready.
 */
using UnityEngine;

public class CashPurchase : MonoBehaviour {
    public DTPurchasesMono.CashProductIdentifier cashProduct;

    void OnClick(){
        if (!DTPurchasesMono.StoreKitReady)
            return;
        
        DTPurchasesMono.PurchaseCashProduct(cashProduct);
    }
}
