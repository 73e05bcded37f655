/*
 * Serialized asset holding free-form notes and a list of ScriptableObjects, each editable inline.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System.Collections.Generic;
using UnityEngine;

public class AssetInlineEditor : SerializedScriptableObject
{
    [Multiline, LabelWidth(40f)]
    public string Notes;

    [InlineEditor()]
    public List<ScriptableObject> Assets;
}
