/*
 * Shows a tech that has just been researched: its icon, name, new level and what it now adds.
 * The caller's callback runs when the popup closes; Popup_Research holds further claims while it
 * is on top.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Popup_UpgradingTech : Popup
{
    [SerializeField] private Image _imgIcon;
    [SerializeField] private LocalizationTextMeshProUGUI _txtName;
    [SerializeField] private LocalizationTextMeshProUGUI _txtLevel;
    [SerializeField] private Transform _statGrid;
    [SerializeField] private GameObject _statBarRef;

    private Action _completedCallBack;

    /// <summary>
    /// The level shown is the player's saved level of techId, 0 when none is saved.
    /// </summary>
    public void ShowWithTechId(string techId, TechAsset asset, Action callback)
    {
        Show();
        _completedCallBack = callback;

        TechProgressData progress = Player.GetData<TechProgressData>(techId);
        int level = progress != null ? progress.Level : 0;
        _imgIcon.sprite = asset.Icon;
        _txtName.PhraseName = asset.ItemName;
        _txtLevel.SetParams(level.ToString());

        if (asset.AttributeAsset != null)
        {
            for (int i = 0; i < asset.AttributeAsset.attributes.Count; i++)
            {
                AttributesCompoment statBar = Instantiate(_statBarRef, _statGrid, false).GetComponent<AttributesCompoment>();
                statBar.SetupTech(asset.AttributeAsset.attributes[i], level);
            }
        }
    }

    public override void Close()
    {
        base.Close();
        if (_completedCallBack != null)
        {
            _completedCallBack();
        }
    }
}
