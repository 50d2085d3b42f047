/*
 * Ground vehicle whose paint is picked at random from its own adPaintOptions list.
 */
using UnityEngine;

public class BillboardTruck : GroundVehicle {
    public Vector2[] adPaintOptions;

    public override void AcquirePaintOption() {
        base.AcquirePaintOption();

        paintOptions = adPaintOptions;
        PickRandomPaintOption();
    }
}
