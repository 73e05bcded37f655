/*
 * Where SyncMasterdataController exports a master data table on PlayFab.
 */
public enum PlayFabExportTarget
{
    TitleData
}
