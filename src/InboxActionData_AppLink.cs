/*
 * The action of an app link mail: the Android app to open, else its web address.
 */
using System;
using BRIVETO.Json;

[Serializable]
public class InboxActionData_AppLink : InboxActionData
{
    [JsonHeader("AndroidPackage")]
    public string AnroidPackage { get; private set; }

    [JsonHeader("AndroidUri")]
    public string AndroidUri { get; private set; }

    /// <summary>
    /// Opened when the app is not installed.
    /// </summary>
    [JsonHeader("Url")]
    public string Url { get; private set; }
}
