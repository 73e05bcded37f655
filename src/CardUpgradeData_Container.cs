/*
 * An Odin-serialized asset mapping string keys to upgrade entries, since Unity's own serializer
 * does not handle dictionaries.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System.Collections.Generic;
using UnityEngine;

public class CardUpgradeData_Container : SerializedScriptableObject {
    public Dictionary<string, CardUpgradeData> Data = new Dictionary<string, CardUpgradeData>();
}
