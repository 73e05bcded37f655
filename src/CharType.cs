/// <summary>
/// A unit's kind; skirmisher shot caps use one limit for troops and another for the rest.
/// </summary>
public enum CharType
{
    Troop,
    General,
    Advisor
}
