public enum BattlePhase
{
    MoveToOpponent,
    Attack
}
