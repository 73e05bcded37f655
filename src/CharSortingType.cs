/// <summary>
/// Character sort orders: by group, HP or max HP, each ascending or descending.
/// </summary>
public enum CharSortingType
{
    Group_Asc,
    Group_Desc,
    HP_Asc,
    HP_Desc,
    MaxHP_Asc,
    MaxHP_Desc
}
