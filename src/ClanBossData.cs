/// <summary>
/// Pairs a stage id with its boss data; CharId and Level read through to the boss's character data,
/// so they throw if bossData is null.
/// </summary>
public class ClanBossData
{
    private BossData _bossData;
    private string   _stageId = string.Empty;
    
    public ClanBossData(string stageId, BossData bossData)
    {
        _stageId = stageId;
        _bossData = bossData;
    }
    
    public string StageId { get { return _stageId; } }
    public string CharId { get { return _bossData.CharData.CharId; } }
    public int Level { get { return _bossData.CharData.Level; } }
    public BossData BossData { get { return _bossData; } }
}
