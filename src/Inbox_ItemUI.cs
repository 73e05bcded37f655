/*
 * One row of the inbox lists: the entry's title, date and status icon, with a mark while it is
 * unread. It follows its model's refreshes, so the row changes as soon as the entry is read or
 * done. A click on the row raises the selected listeners, a click on its action button the action
 * listeners.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Inbox_ItemUI : MonoBehaviour
{
    private class OnItemEvent : UnityEvent<Inbox_ItemUI> { }

    [SerializeField] private TextMeshProUGUI _txtTitle;
    [SerializeField] private TextMeshProUGUI _txtDate;
    [SerializeField] private Image _imgStatus;
    [SerializeField] private GameObject _unreadMark;
    [SerializeField] private Button _btnSelect;
    [SerializeField] private Button _btnAction;

    private OnItemEvent _onSelected = new OnItemEvent();
    private OnItemEvent _onAction = new OnItemEvent();
    private InboxModel _model;

    public InboxModel Model
    {
        get { return _model; }
    }

    private void Awake()
    {
        _btnSelect.onClick.AddListener(() => _onSelected.Invoke(this));
        _btnAction.onClick.AddListener(() => _onAction.Invoke(this));
    }

    private void OnDestroy()
    {
        if (_model != null)
        {
            _model.RemoveRefreshListener(Refresh);
        }
    }

    public void SetSelectedListener(UnityAction<Inbox_ItemUI> listener)
    {
        _onSelected.AddListener(listener);
    }

    public void SetActionListener(UnityAction<Inbox_ItemUI> listener)
    {
        _onAction.AddListener(listener);
    }

    public void SetData(InboxModel model)
    {
        if (_model != null)
        {
            _model.RemoveRefreshListener(Refresh);
        }
        _model = model;
        _model.AddRefreshListener(Refresh);

        InboxMeta meta = model.Meta;
        _txtTitle.text = meta._title;
        // The timestamp is in milliseconds since the Unix epoch, shown as a local date.
        DateTime date = DateTimeOffset.FromUnixTimeMilliseconds((long)meta._timestamp).LocalDateTime;
        _txtDate.text = date.ToString("yyyy-MM-dd HH:mm");
        Refresh();
    }

    private void Refresh()
    {
        _imgStatus.sprite = _model.StatusSprite;
        _unreadMark.SetActive(_model.Status == InboxStatus.Unread);
    }
}
