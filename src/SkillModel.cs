/*
 * One skill of a character as set on its Skill component: the id (a SkillAsset's name) and its
 * hash, the animation trigger that plays it, the delay before it can be used again, the damage,
 * range, accuracy and preferred target of the projectile it fires, the projectile and effect
 * prefabs, and the launchpad the projectile leaves from.
 */
using UnityEngine;

[System.Serializable]
public class SkillModel
{
    public string _skillId;
    public int _hashId;
    public AnimTrigger _animTrigger = AnimTrigger.Attack1;
    public float _delay = 1f;
    public int _damage;
    public SkillType _type = SkillType.Active;
    public SkillRange _skillRange = SkillRange.Melee;
    public Accuracy _accuracy = Accuracy.None;
    public PreferredTarget _preferredTarget = PreferredTarget.Opponent;
    public LaunchpadType _launchpadType = LaunchpadType.Front;
    public GameObject _projectileRef;
    public GameObject _skillEffectRef;
    public GameObject _atkBeginEffRef;

    /// <summary>
    /// Hashes the skill id (FNV-1a, the same on every run, so replays match) and keeps it in
    /// _hashId; an empty id hashes to 0 and stays unset.
    /// </summary>
    public int GenHashId()
    {
        if (string.IsNullOrEmpty(_skillId))
        {
            return 0;
        }

        unchecked
        {
            int hash = (int)2166136261;
            for (int i = 0; i < _skillId.Length; i++)
            {
                hash = (hash ^ _skillId[i]) * 16777619;
            }
            _hashId = hash == 0 ? 1 : hash;
        }
        return _hashId;
    }
}
