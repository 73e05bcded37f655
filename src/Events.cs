/*
 * Named UnityEvent subclasses for battle notifications, grouped inside Events. Each one gives a
 * signature its own concrete, non-generic type that can be instantiated and passed around.
 */
#region Usings

using UnityEngine.Events;

#endregion

public class Events
{
    public class OnBeingDie : UnityEvent<int> { }
    public class OnCharacterDead : UnityEvent<int> { }
    public class OnCharacterHpChanged : UnityEvent<int, Team, int, int> { }
    public class OnCharacterShieldChanged : UnityEvent<int, Team, int, int> { }
    public class OnCharacterAttackBengin : UnityEvent<int> { }
    public class OnCharacterReadyReform : UnityEvent<int> { }
    public class OnCharacterBuffstatAdded : UnityEvent<Buffstat> { }
    public class OnAnimStateEnter : UnityEvent { }
    public class OnMoveFinished : UnityEvent<Movement.MoveType> { }
    public class OnPrepareAttack : UnityEvent<SkillModel, int> { }
    public class OnProjectileCreated : UnityEvent<Projectile> { }
    public class OnAdvisorTurnChanged : UnityEvent<int, int, bool> { }
}
