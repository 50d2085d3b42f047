/*
 * Ground vehicle painted with one of six texture tiles set on the component, chosen at random each
 * time a paint option is acquired.
 */
using UnityEngine;

public class Jeep : GroundVehicle {
    public Vector2 paintTextureTile1;
    public Vector2 paintTextureTile2;
    public Vector2 paintTextureTile3;
    public Vector2 paintTextureTile4;
    public Vector2 paintTextureTile5;
    public Vector2 paintTextureTile6;

    protected override void AwakeOrSpawned(bool awake) {
        base.AwakeOrSpawned(awake);
    }

    public override void AcquirePaintOption() {
        base.AcquirePaintOption();

        // Tiles left unset stay at Vector2.zero and can still be picked.
        paintOptions = new Vector2[] { paintTextureTile1, paintTextureTile2, paintTextureTile3, paintTextureTile4, paintTextureTile5, paintTextureTile6 };
        PickRandomPaintOption();
    }
}
