/*
 * A projectile whose explosion only reaches Cav-class targets whose ids are not yet in
 * _explodedTargetIds.
 */
using UnityEngine;

public class Proj_TakedaBuff : Projectile {

    public Proj_TakedaBuff() {

    }

    protected override void OnExplode_OnTarget(Character target) {
        if(target.CharClass == CharClass.Cav && !_explodedTargetIds.Contains(target.Id)) {
            base.OnExplode_OnTarget(target);
        }
    }
}
