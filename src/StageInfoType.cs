/// <summary>
/// The four kinds of stage a pre-battle screen can show.
/// </summary>
public enum StageInfoType
{
    Offensive,
    Defensive,
    Training,
    Conquer
}
