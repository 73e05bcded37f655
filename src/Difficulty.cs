/// <summary>
/// Picks a campaign's table and chapter models: Hard the hard table, others the normal.
/// </summary>
public enum Difficulty
{
    Normal,
    Hard
}
