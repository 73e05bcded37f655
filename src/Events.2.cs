using UnityEngine.Events;

/// <summary>
/// Holds concrete UnityEvent subclasses, one per battle or animation notification. Each payload
/// signature gets a named, non-generic type that fields can declare and instantiate.
/// </summary>
public class Events {
    public class OnCharacterDead : UnityEvent<int> { }
    public class OnCharacterHpChanged : UnityEvent<int, Team, int, int> { }
    public class OnCharacterShieldChanged : UnityEvent<int, Team, int, int > { }
    public class OnCharacterAttackBengin : UnityEvent<int> { }
    public class OnCharacterReadyReform : UnityEvent<int> { }
    public class OnAnimStateEnter : UnityEvent { }

    public class OnMoveFinished : UnityEvent<Movement.MoveType> { }
    public class OnPrepareAttack : UnityEvent<SkillModel, int> { }
    public class OnProjectileCreated : UnityEvent<Projectile> { }

    public class OnAdvisorTurnChanged : UnityEvent<int, int, bool> { }
}
