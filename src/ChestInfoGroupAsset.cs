/*
 * Groups the chest assets of one chest type with its id, display name, skin name and Spine
 * skeleton data.
 */
using Sirenix.OdinInspector;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class ChestInfoGroupAsset : SerializedScriptableObject
{
    public string ChestGroupId;

    public string DisplayName;

    public string SkinName;

    public SkeletonDataAsset SkeletonDataAsset;

    [Space(10), InlineEditor(InlineEditorModes.FullEditor)]
    public List<ChestInfoAsset> Data;
}
