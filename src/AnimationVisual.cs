/*
 * Maps the battle's animation triggers between three forms: the AnimTrigger enum, the trigger name
 * strings, and the integer ids that Unity's Animator.StringToHash gives for those names. The ids
 * are computed once, lazily, the first time any id property or ToId is read, and then served from
 * static fields. ToEnum and ToString convert between enum and name, and every converter falls back
 * to Idle for a value it does not recognise. Adding a trigger means updating the enum, the name,
 * the id field and property, CheckGenerateId and all three converters together.
 */
using Sirenix.Serialization;
using UnityEngine;

#pragma warning disable 0414
/// <summary>
/// The converters below match on the member, not on its number, so reordering members does not
/// change which name or id each one maps to.
/// </summary>
public enum AnimTrigger : int
{
    Idle,
    Run,
    Die,
    Attack1,
    Attack2,
    Attack3,
    Attack4,
    Shield,
    Cheer,
    BlendCheer,
    BlendTransform,
}

public class AnimTriggers
{
    /// <summary>
    /// Each id is the hash of the exact string here, so changing a spelling changes the id that
    /// animation calls receive.
    /// </summary>
    public static readonly string Idle = "Idle";
    public static readonly string Run = "Run";
    public static readonly string Die = "Die";
    public static readonly string Attack1 = "Attack1";
    public static readonly string Attack2 = "Attack2";
    public static readonly string Attack3 = "Attack3";
    public static readonly string Attack4 = "Attack4";
    public static readonly string Shield = "Shield";
    public static readonly string Cheer = "Cheer";
    public static readonly string BlendCheer = "BlendCheer";
    public static readonly string BlendTransform = "BlendTransform";

    static int Id_Idle;
    static int Id_Run;
    static int Id_Die;
    static int Id_Attack1;
    static int Id_Attack2;
    static int Id_Attack3;
    static int Id_Attack4;
    static int Id_Shield;
    static int Id_Cheer;
    static int Id_BlendCheer;
    static int Id_BlendTransform;
    /// <summary>
    /// Set at the end of CheckGenerateId; once true, the hashes are never computed again.
    /// </summary>
    static bool _isIdGenerated;

    /// <summary>
    /// Each getter runs the lazy check first, so reading an id before anything else still returns
    /// the hash rather than the default zero.
    /// </summary>
    public static int IdIdle { get { CheckGenerateId(); return Id_Idle; } }
    public static int IdRun { get { CheckGenerateId(); return Id_Run; } }
    public static int IdDie { get { CheckGenerateId(); return Id_Die; } }
    public static int IdCheer { get { CheckGenerateId(); return Id_Cheer; } }
    public static int IdBlendCheer { get { CheckGenerateId(); return Id_BlendCheer; } }
    public static int IdBlendTransform { get { CheckGenerateId(); return Id_BlendTransform; } }
    public static int IdAttack1 { get { CheckGenerateId(); return Id_Attack1; } }
    public static int IdAttack2 { get { CheckGenerateId(); return Id_Attack2; } }
    public static int IdAttack3 { get { CheckGenerateId(); return Id_Attack3; } }
    public static int IdAttack4 { get { CheckGenerateId(); return Id_Attack4; } }
    public static int IdShield { get { CheckGenerateId(); return Id_Shield; } }

    /// <summary>
    /// Public so callers can fill the cache up front; every later call returns at once.
    /// </summary>
    public static void CheckGenerateId()
    {
        if (_isIdGenerated)
            return;
        Id_Idle = Animator.StringToHash(AnimTriggers.Idle);
        Id_Run = Animator.StringToHash(AnimTriggers.Run);
        Id_Die = Animator.StringToHash(AnimTriggers.Die);
        Id_Attack1 = Animator.StringToHash(AnimTriggers.Attack1);
        Id_Attack2 = Animator.StringToHash(AnimTriggers.Attack2);
        Id_Attack3 = Animator.StringToHash(AnimTriggers.Attack3);
        Id_Attack4 = Animator.StringToHash(AnimTriggers.Attack4);
        Id_Shield = Animator.StringToHash(AnimTriggers.Shield);
        Id_Cheer = Animator.StringToHash(AnimTriggers.Cheer);
        Id_BlendCheer = Animator.StringToHash(AnimTriggers.BlendCheer);
        Id_BlendTransform = Animator.StringToHash(AnimTriggers.BlendTransform);
        _isIdGenerated = true;
    }

    public static int ToId(AnimTrigger trigger)
    {
        // Needed because ToId reads the fields directly rather than through the properties.
        CheckGenerateId();
        switch (trigger)
        {
            case AnimTrigger.Idle: return Id_Idle;
            case AnimTrigger.Run: return Id_Run;
            case AnimTrigger.Die: return Id_Die;
            case AnimTrigger.Attack1: return Id_Attack1;
            case AnimTrigger.Attack2: return Id_Attack2;
            case AnimTrigger.Attack3: return Id_Attack3;
            case AnimTrigger.Attack4: return Id_Attack4;
            case AnimTrigger.Shield: return Id_Shield;
            case AnimTrigger.Cheer: return Id_Cheer;
            case AnimTrigger.BlendCheer: return Id_BlendCheer;
            case AnimTrigger.BlendTransform: return Id_BlendTransform;
        }
        // Any value outside the declared members, such as (AnimTrigger)99, falls back to the Idle
        // id.
        return Id_Idle;
    }

    public static AnimTrigger ToEnum(string animTrigger)
    {
        // String == compares content, so a name built at runtime still matches; null, an empty
        // string or a different case such as "idle" all end at Idle.
        if (animTrigger == Idle) return AnimTrigger.Idle;
        if (animTrigger == Run) return AnimTrigger.Run;
        if (animTrigger == Die) return AnimTrigger.Die;
        if (animTrigger == Attack1) return AnimTrigger.Attack1;
        if (animTrigger == Attack2) return AnimTrigger.Attack2;
        if (animTrigger == Attack3) return AnimTrigger.Attack3;
        if (animTrigger == Attack4) return AnimTrigger.Attack4;
        if (animTrigger == Shield) return AnimTrigger.Shield;
        if (animTrigger == Cheer) return AnimTrigger.Cheer;
        if (animTrigger == BlendCheer) return AnimTrigger.BlendCheer;
        if (animTrigger == BlendTransform) return AnimTrigger.BlendTransform;
        return AnimTrigger.Idle;
    }

    /// <summary>
    /// Static overload taking the enum; it returns the same string as the matching field above, and
    /// Idle for unknown values.
    /// </summary>
    public static string ToString(AnimTrigger animTrigger)
    {
        switch (animTrigger)
        {
            case AnimTrigger.Idle: return Idle;
            case AnimTrigger.Run: return Run;
            case AnimTrigger.Die: return Die;
            case AnimTrigger.Attack1: return Attack1;
            case AnimTrigger.Attack2: return Attack2;
            case AnimTrigger.Attack3: return Attack3;
            case AnimTrigger.Attack4: return Attack4;
            case AnimTrigger.Shield: return Shield;
            case AnimTrigger.Cheer: return Cheer;
            case AnimTrigger.BlendCheer: return BlendCheer;
            case AnimTrigger.BlendTransform: return BlendTransform;
        }
        return Idle;
    }
}
