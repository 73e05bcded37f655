/*
 * A character's battle state. Replays store it cast by number to PB.RHeroState, so the numbers
 * must not change.
 */
public enum HeroState
{
    Idle,
    Run,
    MoveBack,
    Attack,
    Die,
    Cheer
}
