/*
 * A chest's Spine skeleton on the UI. LoadChest dresses it as the chest of the given id (its
 * group's skeleton and skin, from the chest info); SetFreeze stops or restarts its animation.
 */
using Spine.Unity;
using UnityEngine;

public class ChestAnimation : MonoBehaviour
{
    [SerializeField] private SkeletonGraphic _chestGUI;

    public SkeletonGraphic ChestGUI
    {
        get { return _chestGUI; }
    }

    /// <summary>
    /// A chest without info keeps the skeleton it has.
    /// </summary>
    public void LoadChest(string chestId)
    {
        ChestInfo_Container chestInfo = DataManagement.Instance.DatabaseManager.ChestInfo;
        ChestInfoGroupAsset group = chestInfo != null ? chestInfo.GetChestInfoGroup(chestId) : null;
        if (group != null)
        {
            _chestGUI.skeletonDataAsset = group.SkeletonDataAsset;
            _chestGUI.initialSkinName = group.SkinName;
        }
        _chestGUI.Initialize(true);
    }

    public void SetFreeze(bool freeze)
    {
        _chestGUI.freeze = freeze;
    }
}
