/// <summary>
/// Names a kind of chest; Common is its only value.
/// </summary>
public enum ChestType
{
    Common
}
