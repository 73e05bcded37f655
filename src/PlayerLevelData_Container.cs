/*
 * An Odin-serialized asset mapping string keys to player level entries, since Unity's own
 * serializer does not handle dictionaries.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System.Collections.Generic;
using UnityEngine;

public class PlayerLevelData_Container : SerializedScriptableObject {
    public Dictionary<string, PlayerLevelData> Data = new Dictionary<string, PlayerLevelData>();
}
