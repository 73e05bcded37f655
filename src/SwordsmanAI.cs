/*
 * Infantry unit that uses the standard target search and remembers the last target it locked, so
 * the editor can draw a line to it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwordsmanAI : InfantryAI
{
    [SerializeField] private RangeArea _rangeArea;
    [SerializeField] private bool _useRange;

    /// <summary>
    /// Last locked target. OnAI_LockTarget writes it and the gizmo drawing reads it.
    /// </summary>
    private Character _last;

    protected override Character OnAI_FindTarget(List<Character> targetChars, float range, SkillModel skillModel)
    {
        Character target = base.OnAI_FindTarget(targetChars, range, skillModel);
        return target;
    }

    protected override void OnAI_LockTarget(Character target, Accuracy accuracy)
    {
        base.OnAI_LockTarget(target, accuracy);
        if (_last != target)
        {
            _last = target;
        }
    }

    /// <summary>
    /// Skips targets behind the unit by team: for Ally it keeps only those at or to the right, for
    /// Enemy only those at or to the left. Returns the smallest distance among those kept, or
    /// float.MaxValue when none qualify.
    /// </summary>
    private float GetNearestTargetX(List<Character> targetChars)
    {
        float minDistance = float.MaxValue;
        Character nearestChar = null;

        for (int i = 0; i < targetChars.Count; i++)
        {
            Character character = targetChars[i];
            float distance;

            Vector3 v = character.transform.position;
            distance = v.x - transform.position.x;

            if (_team == Team.Player && distance < 0)
            {
                continue;
            }
            else if (_team == Team.Enemy && distance > 0)
            {
                continue;
            }

            distance = distance < 0 ? (-distance) : distance;

            if (distance < minDistance)
            {
                minDistance = distance;
                nearestChar = character;
            }
        }

        return minDistance;
    }

    /// <summary>
    /// Draws the line to a point slightly above the target. The colour is set after the line, so
    /// green applies only to the small sphere and to later gizmo calls.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (_last != null)
        {
            Gizmos.DrawLine(transform.position, _last.transform.position + Vector3.up * 0.15f);
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(transform.position, 0.02f);
        }
    }
}
