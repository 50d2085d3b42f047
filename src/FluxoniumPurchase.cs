using UnityEngine;

/// <summary>
/// Click handler that spends flux cubes on its configured upgrade type.
/// </summary>
public class FluxoniumPurchase : MonoBehaviour {
	
    public DTPurchasesMono.MilkmanPurchaseType milkmanPurchaseType;

    void OnClick(){
        DTPurchasesMono.PurchaseFluxoniumProduct(milkmanPurchaseType);
    }
}
