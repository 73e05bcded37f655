/// <summary>
/// Three anchor points, centre, base and top; an unset value reads as Center.
/// </summary>
public enum PositionAnchor
{
    Center,
    Base,
    Top
}
