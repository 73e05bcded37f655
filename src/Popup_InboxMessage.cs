/*
 * Shows one inbox entry: its title and text once its body is loaded, and one action button
 * labelled by the entry's type. The button runs the entry's action; a reward then reads Claimed
 * and stays off, an invite scouts its sender, any other action closes the popup. Closing tells the opener through the callback
 * given to Show.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Popup_InboxMessage : Popup
{
    [SerializeField] private TextMeshProUGUI _txtContent;
    [SerializeField] private Button _btnAction;

    private InboxModel _model;
    private Action _onClosed;

    protected override void Awake()
    {
        base.Awake();
        _btnAction.onClick.AddListener(OnActionClick);
    }

    public void Show(InboxModel model, Action onClosed)
    {
        _model = model;
        _onClosed = onClosed;
        _model.AddRefreshListener(Refresh);
        Show();

        txtTitle.text = model.Meta._title;
        _txtContent.text = model.Meta._content;
        _btnAction.interactable = false;
        Refresh();

        model.LoadDataAsync((bool loaded) =>
        {
            if (this == null)
            {
                return;
            }
            if (loaded)
            {
                txtTitle.text = model.Data._title;
                _txtContent.text = model.Data._content;
            }
            // A plain message has no body; its listing holds its text.
            _btnAction.interactable = loaded || model.Type == InboxType.Message;
            Refresh();
        });
    }

    public override void Close()
    {
        _model.RemoveRefreshListener(Refresh);
        base.Close();
        if (_onClosed != null)
        {
            _onClosed();
        }
    }

    private void Refresh()
    {
        _btnAction.GetComponentInChildren<TextMeshProUGUI>().text = _model.ActionText;
        InboxModel.UpdateActionButton(_model, _btnAction);
    }

    private void OnActionClick()
    {
        bool reward = _model.Type == InboxType.ResourceReward || _model.Type == InboxType.PackReward;
        // Off until the action answers, so a reward cannot be claimed twice meanwhile.
        _btnAction.interactable = false;
        _model.DoAction(this, () =>
        {
            if (this == null)
            {
                return;
            }
            if (reward)
            {
                _btnAction.interactable = true;
                Refresh();
            }
            else if (_model.Type != InboxType.InviteMessage)
            {
                // An invite's scout runs on this popup until the battle setup scene loads.
                Close();
            }
        });
        // A message's action is only to be done with it, and it has no answer to wait for.
        if (_model.Type == InboxType.Message || _model.Type == InboxType.ClanMail)
        {
            Close();
        }
    }
}
