/*
 * Sets up a new clan or edits the player's clan: name (new clans only), description, type (open,
 * closed, invited only), the glory needed to join, and the icon, picked in turn from the clan icon
 * group. Show takes the clan to edit, or null for a new one. Confirm hands the callback a new
 * ClanInfo holding the chosen settings; closing the popup otherwise hands it null.
 */
using System;
using System.Collections.Generic;
using BRIVETO.Toast;
using UnityEngine;
using UnityEngine.UI;

public class Popup_ClanSetting : Popup
{
    private static readonly string[] TYPE_NAMES = { "Opened", "Closed", "Invited Only" };

    [SerializeField] private InputField _ifdName;
    [SerializeField] private InputField _ifdDescription;
    [SerializeField] private InputField _ifdGloryReq;
    [SerializeField] private Text _txtType;
    [SerializeField] private ClanIconRenderer _clanIcon;
    [SerializeField] private ClanIconGroupAsset _iconGroup;

    private Action<ClanInfo> _callback;
    private ClanInfo _clanInfo;
    private int _type;
    private string _iconCode = string.Empty;

    public void Show(ClanInfo clanInfo, Action<ClanInfo> callback)
    {
        base.Show();
        _callback = callback;
        _clanInfo = clanInfo;

        if (clanInfo != null)
        {
            _ifdName.text = clanInfo.Name;
            _ifdName.interactable = false;
            _ifdDescription.text = clanInfo.Descriptions;
            _ifdGloryReq.text = clanInfo.GloryReq.ToString();
            _type = clanInfo.Type;
            _iconCode = clanInfo.IconCode;
        }
        else
        {
            _ifdGloryReq.text = "0";
            List<ClanIconInfo> icons = _iconGroup != null ? _iconGroup.Data : null;
            _iconCode = icons != null && icons.Count > 0 ? icons[0].ClanIconId : string.Empty;
        }

        RefreshType();
        _clanIcon.Load(_iconCode);
    }

    public void OnTypeClick()
    {
        _type = (_type + 1) % TYPE_NAMES.Length;
        RefreshType();
    }

    public void OnIconClick()
    {
        if (_iconGroup == null || _iconGroup.Data == null || _iconGroup.Data.Count == 0)
        {
            return;
        }
        List<ClanIconInfo> icons = _iconGroup.Data;
        int index = icons.FindIndex(icon => icon.ClanIconId == _iconCode);
        _iconCode = icons[(index + 1) % icons.Count].ClanIconId;
        _clanIcon.Load(_iconCode);
    }

    public void OnConfirmClick()
    {
        string name = _ifdName.text.Trim();
        if (string.IsNullOrEmpty(name))
        {
            Toast.Warning("clan.info.warning_name");
            return;
        }

        ClanInfo result = _clanInfo != null ? new ClanInfo(_clanInfo.Id) : new ClanInfo();
        if (_clanInfo != null)
        {
            result.CopyFrom(_clanInfo);
        }
        result.Name = name;
        result.Descriptions = _ifdDescription.text;
        int.TryParse(_ifdGloryReq.text, out result.GloryReq);
        result.Type = _type;
        result.IconCode = _iconCode;

        Action<ClanInfo> callback = _callback;
        _callback = null;
        Close();
        callback?.Invoke(result);
    }

    public override void Close()
    {
        base.Close();
        if (_callback != null)
        {
            Action<ClanInfo> callback = _callback;
            _callback = null;
            callback(null);
        }
    }

    private void RefreshType()
    {
        _type = Mathf.Max(0, Mathf.Min(_type, TYPE_NAMES.Length - 1));
        _txtType.text = TYPE_NAMES[_type];
    }
}
