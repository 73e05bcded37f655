/*
 * Base behaviour for cavalry. On its own turn the rider leads an attack; when it fires a charge
 * skill it keeps riding through the opponent's lines toward their end of the field, the charge
 * projectile riding with it and hitting whoever it meets. At the field's edge the charge ends: the
 * projectiles stuck on the rider are removed and it attacks again from there until the turn ends.
 */
using UnityEngine;

public class ChevalierAI : CharacterAI
{
    private bool _charging;

    protected override void OnAI_BeginTurn(int turn, bool selfTurn)
    {
        _charging = false;
        base.OnAI_BeginTurn(turn, selfTurn);
    }

    protected override void OnAI_Attacked(Projectile projectile)
    {
        base.OnAI_Attacked(projectile);

        if (projectile.SkillRange != SkillRange.Charge)
        {
            return;
        }

        // The end line is the far side of the field from this rider's own side, at its height.
        Vector3 endLine = transform.position;
        endLine.x = _team == Team.Player ? BattleConfigs.BattleRight : BattleConfigs.BattleLeft;
        _character.EndLineTarget = endLine;

        _charging = true;
        _action = AIAction.None;
        _movement.MoveTo(endLine, Movement.MoveType.Forward);
        _character.Move();
    }

    protected override void OnAI_MeetEndLine()
    {
        if (_charging)
        {
            _charging = false;
            _character.DestroyAllStuckProjectile();
            _character.Idle();
            _action = AIAction.Attack;
            return;
        }
        base.OnAI_MeetEndLine();
    }

    protected override void OnAI_FinishTurn(int turn)
    {
        base.OnAI_FinishTurn(turn);
        _charging = false;
        _character.DestroyAllStuckProjectile();
    }
}
