/*
 * The battlefield of the pre-battle screen: a preview army on each side and the stage's
 * background. SetPlayerSide puts the player's army on the left or on the right and the enemy's on
 * the other side; rows run away from the middle, as in the battle, with its unit spacing.
 */
using UnityEngine;

public class BattlePreview : MonoBehaviour
{
    [SerializeField] private ArmyPreview _leftArmy;
    [SerializeField] private ArmyPreview _rightArmy;
    [SerializeField] private SpriteRenderer _background;

    void Awake()
    {
        SetSide(_leftArmy, BattleSide.Left, -1f);
        SetSide(_rightArmy, BattleSide.Right, 1f);
    }

    public void SetPlayerSide(BattleSide side)
    {
        _leftArmy._team = side == BattleSide.Left ? Team.Player : Team.Enemy;
        _rightArmy._team = side == BattleSide.Right ? Team.Player : Team.Enemy;
    }

    public void SetBackground(Sprite background)
    {
        if (_background != null && background != null)
        {
            _background.sprite = background;
        }
    }

    public ArmyPreview GetArmyByTeam(Team team)
    {
        return _leftArmy._team == team ? _leftArmy : _rightArmy;
    }

    private static void SetSide(ArmyPreview army, BattleSide side, float sign)
    {
        army._side = side;
        army._sign = sign;
        army.UnitX = BattleConfigs.UnitX;
        army.UnitY = BattleConfigs.UnitY;
    }
}
