/// <summary>
/// Base payload tagged with a stage info type, for subclasses to extend.
/// </summary>
public class Bundle_StageInfo {
    public StageInfoType _type;
    public Bundle_StageInfo() { }
}
