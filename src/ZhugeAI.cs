/*
 * Advisor whose skills always get the world origin as their target position.
 */
using UnityEngine;

public class ZhugeAI : AdvisorAI
{
    protected override Vector3 OnGetTargetPosition(SkillModel skillModel)
    {
        return new Vector3(0f, 0f, 0f);
    }
}
