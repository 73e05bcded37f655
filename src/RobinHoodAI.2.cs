/*
 * Ranged hero controller that attacks aggressively on each of its own turns, with no following.
 * For skills whose animation trigger matches _shootTrigger, it narrows the candidates to the three
 * nearest and picks the one with the most HP; every other skill uses the base target search.
 */
using System.Collections.Generic;
using UnityEngine;

public class RobinHoodAI : CharacterAI
{
    [SerializeField]
    private AnimTrigger _shootTrigger = AnimTrigger.Attack2;

    protected override void OnAIStart()
    {
        base.OnAIStart();
    }

    protected override void OnAI_BeginTurn(int turn, bool selfTurn)
    {
        if (!selfTurn)
            return;

        TargetFollowing = null;
        Action = AIAction.Attack;
        Role = AttackRole.Aggressive;
    }

    protected override Character OnAI_FindTarget(List<Character> targetChars, float range, SkillModel skillModel)
    {
        if (skillModel._animTrigger == _shootTrigger)
        {
            // The list object passed in is cleared and refilled, so the caller's list holds only
            // the nearest targets afterwards.
            FilterNearestTargets(3, ref targetChars);
            return FindStronggestOpponent(targetChars);
        }
        return base.OnAI_FindTarget(targetChars, range, skillModel);
    }

    private Character FindStronggestOpponent(List<Character> targetChars)
    {
        Character result = null;
        // Because hp starts at 0, a target with 0 HP or less is never chosen, and the method
        // returns null for an empty list. On a tie the earlier, nearer target stays.
        int hp = 0;
        for(int i = 0, len = targetChars.Count; i < len; i++)
        {
            var target = targetChars[i];
            var health = target.Health;
            int targetHp = health.Hp;
            if (targetHp > hp)
            {
                hp = targetHp;
                result = target;
            }
        }
        return result;
    }

    private void FilterNearestTargets(int number, ref List<Character> targetChars)
    {
        List<KeyValuePair<float, Character>> list = 
            new List<KeyValuePair<float, Character>>(targetChars.Count);

        for (int i = 0, len = targetChars.Count; i < len; i++)
        {
            var target = targetChars[i];
            var vec = target.Node.Position3 - transform.position;
            // The z difference is dropped, so distance is measured only in x and y, from the
            // target's node position rather than its transform.
            vec.z = 0;
            list.Add(new KeyValuePair<float, Character>(vec.sqrMagnitude, target));
        }

        list.Sort((KeyValuePair<float, Character> a, KeyValuePair<float, Character> b)=> { return a.Key.CompareTo(b.Key); });

        targetChars.Clear();
        // Example: squared distances of 9, 1, 4, 16 and 25 keep the targets at 1, 4 and 9. With
        // fewer targets than number, all of them are kept.
        for (int i = 0; i < number && i < list.Count; i++)
            targetChars.Add(list[i].Value);
    }
}
