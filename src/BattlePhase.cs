/*
 * Where the running turn is: units moving to the opponent, then attacking, then moving back to
 * their formation; Prepare before the battle starts and between turns.
 */
public enum BattlePhase
{
    MoveToOpponent,
    Attack,
    MoveBack,
    Prepare
}
