/*
 * Controls the store (Milkman) scene: shows the player's dark tokens and flux cubes on the store's
 * labels when the scene starts, and again whenever a purchase or a conversion changes them.
 */
using UnityEngine;

public class MilkmanCameraScript : MonoBehaviour {
	public UILabel darkTokenLabel;
	public UILabel fluxCubeLabel;

	private static UILabel statDarkTokenLabel;
	private static UILabel statFluxCubeLabel;

	void Awake() {
		statDarkTokenLabel = darkTokenLabel;
		statFluxCubeLabel = fluxCubeLabel;
	}

	void Start() {
		UpdateCurrencyDisplay();
	}

	public static void UpdateCurrencyDisplay() {
		statDarkTokenLabel.text = DTUtility.CommafyInt(DTCurrency.DarkTokenQty);
		statFluxCubeLabel.text = DTUtility.CommafyInt(DTCurrency.FluxCubeQty);
	}
}
