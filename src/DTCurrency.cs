/*
 * Keeps the dark token and fluxonium balances in PlayerPrefs and converts tokens to fluxonium at a
 * fixed rate, refreshing the currency display afterward.
 */
using UnityEngine;

public class DTCurrency
{
	public const int FLUXONIUM_PER_DARKTOKEN = 100;
	
	// PlayerPrefs keys
	private const string DARKTOKEN_QTY_KEY = "~darkTokenQty~";
	private const string FLUXONIUM_QTY_KEY = "~fluxoniumQty~";
	
	public static int DarkTokenQty
	{
		get
		{
			// The first read creates the key with 0.
			if (!PlayerPrefs.HasKey(DARKTOKEN_QTY_KEY)) 
			{
				PlayerPrefs.SetInt(DARKTOKEN_QTY_KEY, 0);
			}
			
			return PlayerPrefs.GetInt(DARKTOKEN_QTY_KEY);
		}
		
		set
		{
			PlayerPrefs.SetInt(DARKTOKEN_QTY_KEY, value);
		}
	}
	
	public static int FluxCubeQty
	{
		get
		{
			if (!PlayerPrefs.HasKey(FLUXONIUM_QTY_KEY)) 
			{
				PlayerPrefs.SetInt(FLUXONIUM_QTY_KEY, 0);
			}
			
			return PlayerPrefs.GetInt(FLUXONIUM_QTY_KEY);
		}
		
		set
		{	
			
			PlayerPrefs.SetInt(FLUXONIUM_QTY_KEY, value);
		}
	}
	
	public static void ConvertDarkTokenToFlux()
	{
		// Example: 3 tokens and 0 flux become 2 tokens and 100 flux; with no tokens nothing
		// changes.
		if (DarkTokenQty < 1)
		{
			return;
		}
		
		DarkTokenQty -= 1;
		FluxCubeQty += FLUXONIUM_PER_DARKTOKEN;
		
		MilkmanCameraScript.UpdateCurrencyDisplay();
	}
}
