using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// 클랜 아이콘 정보
/// </summary>
public class ClanIconInfo : SerializedScriptableObject
{
    /// <summary>
    /// Key under which ClanIconGroupAsset.IconDict stores this sprite.
    /// </summary>
    public string ClanIconId;

    [PreviewField(128, ObjectFieldAlignment.Left)]
    public Sprite ClanIconImage;
}
