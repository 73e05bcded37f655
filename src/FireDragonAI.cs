/*
 * Drives a ranged unit that works through a list of special skills, one per call, and summons a
 * troop of another character type when the current skill is the summon skill. Spawner projectiles
 * get a child count, and summoned troops get a size. Both counts start at configured values, grow
 * by a step after each use, and stop at a cap. Impact points of incoming attacks are moved to a
 * random spot inside one of two boxes around the unit, chosen by the attacker's class. OnAIStart
 * must run first so the projectile listener is set and both counters are reset.
 */
using System.Collections.Generic;
using UnityEngine;
using BRIVETO;
using BRIVETO.ReferenceValue;
using Sirenix.OdinInspector;

public class FireDragonAI : SkirmisherAI
{
    [AssetsOnly]
    [SerializeField] private StringAsset _summonedCharId;

    [AssetsOnly]
    [SerializeField] private SkillAsset _summonSkillAsset;

    /// <summary>
    /// Position in _specificSkillAssets of the skill to use on the next special-skill call. It
    /// wraps back to 0 after the last entry.
    /// </summary>
    private int _index;

    [SerializeField] private bool _showImpactRange = true;
    [SerializeField] private OffsetRange _impactRangeLow = new OffsetRange();
    [SerializeField] private OffsetRange _impactRangeHight = new OffsetRange();

    [AssetsOnly]
    [SerializeField] private List<SkillAsset> _specificSkillAssets = new List<SkillAsset>();
    [SerializeField] private float _specialSkillDuration = 5f;

    [Header("Num Of Projectile")]
    [SerializeField] private int _numOfProjectileStart = 2;
    [SerializeField] private int _increaseProjectile = 2;
    [SerializeField] private int _maxProjectile = 8;

    [Header("Minibomb")]
    [SerializeField] private int _numOfMinibombStart = 2;
    [SerializeField] private int _increaseMinibomb = 2;
    [SerializeField] private int _maxMinibomb = 16;
    /// <summary>
    /// Live counters. OnAIStart resets them from the *Start fields, so the initialisers here only
    /// matter before that call.
    /// </summary>
    private int _numOfProjectile = 2;
    private int _numOfMinibomb = 2;

    protected override void OnAIStart()
    {
        base.OnAIStart();

        _character.SetProjectileCreatedListener(OnProjectileCreated);
        _numOfProjectile = _numOfProjectileStart;
        _numOfMinibomb = _numOfMinibombStart;
    }

    /// <summary>
    /// Returns 0 without acting when infantry is the attacking class or the skill list is empty.
    /// Otherwise it attacks with the skill at _index, aimed 0.2 units ahead of the unit in its
    /// facing direction. For the summon skill it returns 1 when a troop was created (0 when none
    /// was); for any other skill it returns _specialSkillDuration.
    /// </summary>
    protected override float OnAI_SpecialSkill(int attackingGroupId, bool selfTurn)
    {
        if (_battle.AttackingClass == CharClass.Inf)
        {
            return 0f;
        }

        if (_specificSkillAssets.Count == 0)
        {
            return 0f;
        }

        float specialSkillDuration = 0f;

        int group = _index;
        if (group < _specificSkillAssets.Count)
        {
            var skillAsset = _specificSkillAssets[group];
            // Skills are looked up by asset name, so the asset's name must match a skill id known
            // to _skill. The summon check below also compares names, not references.
            string skillId = skillAsset.name;
            SkillModel skillModel = _skill.GetSkill(skillId);

            Vector3 attackerPosition = _character.transform.position;
            Vector3 targetAimPosition = _character.AimPosition;

            // Both points move by the same 0.2 along x, so the aim is the unit's own position
            // pushed slightly forward. For example, facing right at x = 3 gives 3.2.
            if (_character.Direction == FaceDirection.Right)
            {
                attackerPosition.x += 0.2f;
                targetAimPosition.x += 0.2f;
            }
            else
            {
                attackerPosition.x -= 0.2f;
                targetAimPosition.x -= 0.2f;
            }

            // The target carries no character id, only the two shifted points.
            Target attackerTarget = new Target(string.Empty, 0, targetAimPosition, attackerPosition);
            _character.SetTarget(attackerTarget);
            _character.Attack(skillModel, AttackRole.Aggressive);

            if (_summonSkillAsset != null
                && skillAsset.name == _summonSkillAsset.name)
            {
                specialSkillDuration = SummonGolem();
            }
            else
            {
                specialSkillDuration = _specialSkillDuration;
            }
        }

        // Advances the rotation on every call with a non-empty list. With three skills, _index
        // goes 0, 1, 2, 0 over successive calls.
        _index++;
        _index %= _specificSkillAssets.Count;

        return specialSkillDuration;
    }

    /// <summary>
    /// Always overrides the impact point. Skirmisher attackers land in the high box and every other
    /// class in the low box. Each offset is drawn between the range edges; for example, Left -1 and
    /// Right 1 give an x anywhere from one unit left to one unit right of this unit.
    /// </summary>
    protected override bool OnAI_OverrideImpactedPosition(
        CharClass charClass, ref Vector2 position)
    {
        OffsetRange range =
            charClass == CharClass.Skr ? _impactRangeHight : _impactRangeLow;

        float offsetX = UnityEngine.Random.Range(range.Left, range.Right);
        float offsetY = UnityEngine.Random.Range(range.Bottom, range.Top);
        position.x = base.transform.position.x + offsetX;
        position.y = base.transform.position.y + offsetY;
        return true;
    }

    /// <summary>
    /// Adds one troop of _summonedCharId, at this unit's level, to its own team, using the current
    /// bomb count as the quantity. It then grows the count for next time. With the defaults 2, +2
    /// and max 16, troops hold 2, 4, 6 and so on up to 16, then 16 every time after. Returns 1 when
    /// a troop is created and 0 when no id is set.
    /// </summary>
    private float SummonGolem()
    {
        if (_summonedCharId != null)
        {
            CharData_Battle charData = new CharData_Battle();
            charData._charId = _summonedCharId.Value;
            charData._level = _character.Level;
            charData._quantity = _numOfMinibomb;
            charData._charClass = CharClass.Inf;
            charData._charType = CharType.Troop;
            _battle.CreateTeamHero(_team, new List<CharData_Battle>() { charData });
            _numOfMinibomb += _increaseMinibomb;

            if (_numOfMinibomb > _maxMinibomb)
            {
                _numOfMinibomb = _maxMinibomb;
            }

            return 1f;
        }

        return 0f;
    }

    /// <summary>
    /// Runs for every projectile this unit creates, but only spawners are changed. Each spawner
    /// gets the current child count, then the count grows for the next one. With the defaults 2, +2
    /// and max 8, spawners get 2, 4, 6, 8, 8 and so on.
    /// </summary>
    private void OnProjectileCreated(Projectile projectile)
    {
        if (projectile is ProjectileSpawner)
        {
            ProjectileSpawner spawner = (ProjectileSpawner)projectile;
            spawner._numOfChild = _numOfProjectile;
            _numOfProjectile += _increaseProjectile;

            if (_numOfProjectile > _maxProjectile)
            {
                _numOfProjectile = _maxProjectile;
            }
        }
    }

    /// <summary>
    /// Editor outlines of the two impact boxes. Each box uses its range's offset as the centre
    /// shift and its range as the box size.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (_showImpactRange)
        {
            Gizmos.DrawWireCube(transform.position + _impactRangeLow._offset, _impactRangeLow._range);
            Gizmos.DrawWireCube(transform.position + _impactRangeHight._offset, _impactRangeHight._range);
        }
    }
}
