/// <summary>
/// Inspector-set switches for auto-starting a battle and auto-advancing turns; both default to on
/// and are read-only at runtime.
/// </summary>
[System.Serializable]
public class BattleParam {
    [UnityEngine.SerializeField]
    private bool _autoNextTurn = true;
    [UnityEngine.SerializeField]
    private bool _autoStart = true;

    public bool AutoStart { get { return _autoStart; } }
    public bool AutoNextTurn { get { return _autoNextTurn; } }
    public BattleParam() { }
}
