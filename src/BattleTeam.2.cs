/// <summary>
/// Serializable team layout: one advisor entry plus a list of heroes that starts empty.
/// </summary>
[System.Serializable]
public class BattleTeam {
    public CharData_Battle _advisor;
    public System.Collections.Generic.List<CharData_Battle> _heroes = new System.Collections.Generic.List<CharData_Battle>();
    public BattleTeam() { }
}
