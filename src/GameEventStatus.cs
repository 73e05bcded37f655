/*
 * Waiting until the event starts, Running until its duration is over, then Ended.
 */
public enum GameEventStatus
{
    Waiting,
    Running,
    Ended
}
