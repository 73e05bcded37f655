/// <summary>
/// Training stage payload: the player's server army and a character cap that defaults to four.
/// </summary>
public class Bundle_StageInfo_Training : Bundle_StageInfo {
    public ArmyData_Server _playerArmy;
    public int _maxCharSize = 4;
    public Bundle_StageInfo_Training() { }
}
