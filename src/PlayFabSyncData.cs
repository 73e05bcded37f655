/*
 * Base asset carrying a title key and ignore tag; GetSyncData returns null unless overridden.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class PlayFabSyncData : SerializedScriptableObject
{
    public string TitleKey;

    public string IgnoreTag = "Server";

    public virtual object GetSyncData()
    {
        return null;
    }
}
