/// <summary>
/// Three replay states, none, record and playback; an unset value reads as None.
/// </summary>
public enum ReplayMode
{
    None,
    Record,
    Playback
}
