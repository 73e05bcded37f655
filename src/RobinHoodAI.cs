/*
 * Hero that, on its own turn, always acts as an independent aggressive attacker following no one.
 * When the skill being used has the shoot animation trigger, the target is the highest-HP opponent
 * among the three nearest. Other skills use the base target search.
 */
using System.Collections.Generic;
using UnityEngine;

public class RobinHoodAI : CharacterAI
{
    [SerializeField] private AnimTrigger _shootTrigger = AnimTrigger.Attack2;

    protected override void OnAIStart()
    {
        base.OnAIStart();
    }

    protected override void OnAI_BeginTurn(int turn, bool selfTurn)
    {
        if (!selfTurn)
        {
            return;
        }

        TargetFollowing = null;
        Action = AIAction.Attack;
        Role = AttackRole.Aggressive;
    }

    protected override Character OnAI_FindTarget(List<Character> targetChars, float range, SkillModel skillModel)
    {
        if (skillModel._animTrigger == _shootTrigger)
        {
            // The list is cut down in place, so the list object the caller passed in keeps only
            // the three nearest entries.
            FilterNearestTargets(3, ref targetChars);
            return FindStronggestOpponent(targetChars);
        }
        return base.OnAI_FindTarget(targetChars, range, skillModel);
    }

    /// <summary>
    /// Picks the opponent with the highest current HP. Ties keep the earlier entry, and an empty
    /// list or all HP at 0 returns null.
    /// </summary>
    private Character FindStronggestOpponent(List<Character> targetChars)
    {
        Character strongestOpponent = null;
        int maxHealth = 0;

        for (int i = 0, n = targetChars.Count; i < n; i++)
        {
            Character opponent = targetChars[i];
            Health health = opponent.Health;
            int hp = health.Hp;

            if (hp > maxHealth)
            {
                maxHealth = hp;
                strongestOpponent = opponent;
            }
        }

        return strongestOpponent;
    }

    /// <summary>
    /// Measures from this unit to each target's formation node, not its current body position,
    /// ignoring z. Squared distances keep the same order as true distances. Example: squared
    /// distances 9, 1, 4 and 16 with number 3 keep the targets at 1, 4 and 9.
    /// </summary>
    private void FilterNearestTargets(int number, ref List<Character> targetChars)
    {
        List<KeyValuePair<float, Character>> distanceList = new List<KeyValuePair<float, Character>>(targetChars.Count);

        for (int i = 0, n = targetChars.Count; i < n; i++)
        {
            Character targetChar = targetChars[i];
            Vector3 towards = targetChar.Node.Position3 - transform.position;
            towards.z = 0f;
            distanceList.Add(new KeyValuePair<float, Character>(towards.sqrMagnitude, targetChar));
        }

        // Ascending sort
        distanceList.Sort((a, b) => a.Key.CompareTo(b.Key));
        targetChars.Clear();

        for (int i = 0; i < number && i < distanceList.Count; i++)
        {
            targetChars.Add(distanceList[i].Value);
        }
    }
}
