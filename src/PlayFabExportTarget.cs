/// <summary>
/// An enum that declares no named values, so only its default, zero, exists.
/// </summary>
public enum PlayFabExportTarget
{
}
