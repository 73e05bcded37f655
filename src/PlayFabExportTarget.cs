/// <summary>
/// Where SyncMasterdataController exports a master data table on the PlayFab title: the title data
/// the clients read, or the internal title data only the server reads.
/// </summary>
public enum PlayFabExportTarget
{
    TitleData,
    TitleInternalData
}
