/*
 * Each name is also the chest's Spine animation name.
 */
public enum ChestAction
{
    Appear,
    Open,
    Reopen
}
