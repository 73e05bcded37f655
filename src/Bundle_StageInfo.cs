/// <summary>
/// Stage setup payloads: the base carries the stage type, and each subclass adds the army and size
/// fields its mode reads.
/// </summary>
public class Bundle_StageInfo
{
    public StageInfoType _type;
}

public class Bundle_StageInfo_Conquer : Bundle_StageInfo
{
    public int _initCharSize;
}

public class Bundle_StageInfo_Training : Bundle_StageInfo
{
    public ArmyData_Server _playerArmy;
    public int _maxCharSize = 4;
}

public class Bundle_StageInfo_DarkArena : Bundle_StageInfo
{
    public ArmyData_Server _playerArmy;
    public int _maxCharSize = 4;
    public GameEventType _eventType = GameEventType.Halloween;
}
