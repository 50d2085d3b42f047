/*
 * Ground vehicle that stays put when flagged isSmashed, and earns an achievement when smashed
 * while being thrown.
 */
using UnityEngine;

public class Pinto : GroundVehicle {

    public override void AcquireMoveTarget() {
        if (isSmashed) {
            return;
        }

        base.AcquireMoveTarget();
    }

    protected override void PreKill(Transform deathSpawn) {
        base.PreKill(deathSpawn);

        if (isBeingThrown && isSmashed) {
            AchievementHelper.ReportAchievement(AchievementHelper.AchievementType._pinto_bean);
        }
    }
}
