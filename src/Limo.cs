/*
 * Ground vehicle painted with one of four texture tiles, chosen at random when a paint option is
 * acquired; LimoVIP builds on it.
 */
using UnityEngine;


public class Limo : GroundVehicle {
	public Vector2	paintTextureTile1;
	public Vector2	paintTextureTile2;
	public Vector2	paintTextureTile3;
	public Vector2	paintTextureTile4;

	// Use this for initialization
	protected override void AwakeOrSpawned(bool awake) {	
		base.AwakeOrSpawned(awake);
	}
	
	public override void AcquirePaintOption()
	{
		base.AcquirePaintOption();
		
		paintOptions = new Vector2[] { paintTextureTile1, paintTextureTile2, paintTextureTile3, paintTextureTile4 };
		PickRandomPaintOption();
	}
}
