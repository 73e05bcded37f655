using Sirenix.OdinInspector;
using System.Collections.Generic;
using BRIVETO.Json;
using UnityEngine;

/// <summary>
/// 보상 패키지
/// </summary>
public class RewardPackageAsset : SerializedScriptableObject
{
    public List<RewardItemData_Editor> Items;

    /// <summary>
    /// 에디터상에서 상자 인포를 레퍼런스로 가져가기 위함
    /// </summary>
    [InlineEditor(InlineEditorModes.GUIOnly)]
    [JsonIgnore]
    public ChestInfoAsset Ref;
}
