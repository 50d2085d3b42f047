/*
 * Click handler that trades one dark token for fluxonium.
 */
using UnityEngine;

public class ConvertToFlux : MonoBehaviour 
{
	void OnClick()
	{
		DTCurrency.ConvertDarkTokenToFlux();
	}
}
