/*
 * A float value asset, plus a container that exports its list as a name-to-value dictionary for
 * master-data sync.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using BRIVETO.Json;
using BRIVETO.Utility;

[HideMonoScript]
public class FloatValueAsset : ScriptableObject
{
    public float Value;
}

public class FloatValueAsset_Container : SerializedScriptableObject, ISyncMasterdata
{
    public List<FloatValueAsset> values;

    [HideLabel] public SyncMasterdataController SyncController;

    public Dictionary<string, float> ConvertToDict()
    {
        var dict = new Dictionary<string, float>();

        foreach (var item in values)
        {
            // Keyed by asset name, so two assets with the same name leave only the later value.
            dict[item.name] = item.Value;
        }

        return dict;
    }

    public object GetDataObject()
    {
        return ConvertToDict();
    }
}
