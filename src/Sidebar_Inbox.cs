/*
 * Builds the inbox sidebar. On start it fills the personal and news lists from InboxManager,
 * fetching first when the manager's cache is empty, and it appends personal entries that are added
 * later. Each entry gets an InboxModel and an item UI; selecting one marks it read, hides the
 * sidebar and opens a message or pack popup, which shows the sidebar again on close. A repeating
 * timer recounts unread entries, notifies listeners only when the count changes, and shows the
 * empty label when there are no personal entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Sidebar_Inbox : Sidebar 
{
	private class UnreadMessageChanged : UnityEvent<int>  {}
	
	[SerializeField] private Transform _txtEmpty;
	[SerializeField] private Transform _contentMessage;
	[SerializeField] private Transform _contentNewsFeed;
	[SerializeField] private Transform _contentRewards;
	[SerializeField] private GameObject _inboxItemUIRef = null;
	[SerializeField] private GameObject _popupInboxMessageRef = null;
	[SerializeField] private GameObject _popupPackRewardRef = null;
	
	private UnreadMessageChanged _unreadMsgChanged = new UnreadMessageChanged();
	private List<InboxModel> _personalInboxModels = new List<InboxModel>();
	private List<InboxModel> _newsInboxModels = new List<InboxModel>();
	/// <summary>
	/// Starts at -1, so the first tick always fires the unread event, even when the count is zero.
	/// </summary>
	private int _unreadMessage = -1;

	protected override void OnAwake()
	{
		base.OnAwake();
		// Registered here and unregistered in OnDestroying, so OnTimeTick stops when the sidebar
		// is destroyed.
		ClientTime.Instance.Register(OnTimeTick, 0.7f, -1);
	}

	protected override void OnDestroying()
	{
		base.OnDestroying();
		ClientTime.Instance.Unregister(OnTimeTick);
	}

	protected override void OnStart()
	{
		base.OnStart();
		
		var manager = InboxManager.Instance;
		if (manager.personalMetas.Count == 0)
		{
			manager.GetPersonalInboxMeta((List<InboxMeta> list) =>
			{
				SetMeta(list, _contentMessage, _personalInboxModels);
			});
		}
		else
		{
			SetMeta(manager.personalMetas, _contentMessage, _personalInboxModels);
		}

		if (manager.newsFeedMetas.Count == 0)
		{
			manager.FetchNews((List<InboxMeta> list) =>
			{
				SetMeta(list, _contentNewsFeed, _newsInboxModels);
			});
		}
		else
		{
			SetMeta(manager.newsFeedMetas, _contentNewsFeed, _newsInboxModels);
		}

		// Entries added later always go to the personal message list.
		manager.ListenOnInboxMetaAdded((InboxMeta newMeta) =>
		{
			AddMeta(newMeta, _contentMessage, _personalInboxModels);
		});
	}

	public void SetMeta(List<InboxMeta> metas, Transform content, List<InboxModel> models)
	{
		for (int i = 0; i < metas.Count; ++i)
		{
			var meta = metas[i];
			AddMeta(meta, content, models);
		}
	}

	public void AddMeta(InboxMeta meta, Transform content, List<InboxModel> models)
	{
		var type = InboxModel.String_2_Type(meta._type);
		var model = new InboxModel(meta, type);
		// The model lists let OnTimeTick count unread entries without going through the UI.
		models.Add(model);
		
		var itemResource = _inboxItemUIRef;

		var instance = GameObject.Instantiate(itemResource, content.transform, false);
		Inbox_ItemUI itemUI = instance.GetComponent<Inbox_ItemUI>();
		
		itemUI.SetSelectedListener(OnItemSelected);
		itemUI.SetActionListener(OnItemAction);
		itemUI.SetData(model);
	}

	public void SetUnreadMessageChangedListener(UnityAction<int> listener)
	{
		_unreadMsgChanged.AddListener(listener);
	}
	
	private void OnItemSelected(Inbox_ItemUI itemUI)
	{
		var model = itemUI.Model;
		if (model != null)
		{
			model.MarkAsRead();

			GameObject popupSource = null;
			if (model.Type == InboxType.PackReward)
			{
				popupSource = _popupPackRewardRef;
			}
			else
			{
				popupSource = _popupInboxMessageRef;
			}
			
			var instance = GameObject.Instantiate(popupSource);
			Popup_InboxMessage popup = instance.GetComponent<Popup_InboxMessage>();
			// The popup's close callback shows the sidebar again, and the sidebar is hidden right
			// after the popup opens.
			popup.Show(model, () =>
			{
				Show();
			});
			Hide();
		}		
	}

	private void OnItemAction(Inbox_ItemUI itemUI)
    { 
    }

    private void OnTimeTick(float dt)
	{
		int unread = 0;
		for (int i = 0; i < _personalInboxModels.Count; ++i)
		{
			InboxModel model = _personalInboxModels[i];
			if (model.Status == InboxStatus.Unread)
				unread++;
		}
		
		for (int i = 0; i < _newsInboxModels.Count; ++i)
		{
			InboxModel model = _newsInboxModels[i];
			if (model.Status == InboxStatus.Unread)
				unread++;
		}
		
		if (unread != _unreadMessage)
		{
			_unreadMessage = unread;
			_unreadMsgChanged.Invoke(_unreadMessage);
		}

		// The empty label depends only on personal entries; news items don't hide it.
		_txtEmpty.gameObject.SetActive(_personalInboxModels.Count == 0);
	}
}
