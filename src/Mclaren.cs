/*
 * Sports car painted with one of seven texture tiles chosen at random.
 */
using UnityEngine;

public class Mclaren : GroundVehicle {
	public	Vector2	paintTextureTile1;
	public	Vector2	paintTextureTile2;
	public	Vector2	paintTextureTile3;
	public	Vector2	paintTextureTile4;
	public	Vector2	paintTextureTile5;
	public	Vector2	paintTextureTile6;
	public	Vector2	paintTextureTile7;

	protected override void AwakeOrSpawned(bool awake) {	
		base.AwakeOrSpawned(awake);
	}
	
	public override void AcquirePaintOption() { 
		base.AcquirePaintOption();
		
		paintOptions = new Vector2[] { paintTextureTile1, paintTextureTile2, paintTextureTile3, paintTextureTile4, paintTextureTile5, paintTextureTile6, paintTextureTile7  };
		PickRandomPaintOption();
	}

    /// <summary>
    /// Replaces the base pre-kill step entirely: its only effect is the sports-car achievement,
    /// reported only when the car is armed.
    /// </summary>
    protected override void PreKill(Transform deathSpawn) {
        if (isArmed) {
            AchievementHelper.SportsCarSmashed();
        }
    }
}
