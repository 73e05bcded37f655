/*
 * Wraps one inbox entry. It turns the stored type and status strings into enums, picks a status
 * icon asset and a button label, and loads the entry's body through InboxManager, then parses the
 * action payload into a typed object. When an entry is selected, MarkAsRead runs; its button runs
 * DoAction, which performs the type's effect (open a URL or app, scout for a friendly battle, or
 * claim a reward through a cloud command) and then marks the entry Done. Every status change fires
 * the refresh listeners and is saved: news items to local player prefs under the meta key, all
 * others to the Firebase Inbox node under the player id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.Database;
using BRIVETO.Json;
using BRIVETO.PlayFab;
using BRIVETO.Toast;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class InboxModel
{
    /// <summary>
    /// Stored type strings. String_2_Type and Type_2_String map between these and InboxType, and
    /// Type_2_String also names the status asset to load.
    /// </summary>
    public static readonly string Type_Message = "Message";
	public static readonly string Type_Hyperlink = "Hyperlink";
	public static readonly string Type_InviteMessage = "InviteMessage";
    public static readonly string Type_ClanMail = "ClanMail";
    public static readonly string Type_ResourceReward = "ResourceReward";
    public static readonly string Type_AppLink = "AppLink";
    public static readonly string Type_PackReward = "PackReward";
    public static readonly string Type_NewsFeed = "NewsFeed";
    
    public static readonly string Status_Unread = "Unread";
    public static readonly string Status_Read = "Read";
	public static readonly string Status_Done = "Done";

    private InboxMeta           _meta;
    private InboxData           _data;
    private InboxType           _type;
    private InboxStatus         _status;
    /// <summary>
    /// Typed action payload, null until OnDataUpdated parses one for ResourceReward, AppLink or
    /// PackReward; ClaimReward treats null as nothing to claim.
    /// </summary>
    private InboxActionData     _actionData;
    private InboxStatusAsset    _statusAsset;
    private UnityEvent          _onRefresh = new UnityEvent();
    /// <summary>
    /// Button label set per type in the constructor; ClanMail has no case and keeps the empty
    /// string, and OnDataUpdated may replace the label later.
    /// </summary>
    private string              _actionText = string.Empty;
    
    public InboxModel(InboxMeta meta, InboxType type)
    {
        this._meta = meta;
        this._type = type;
        // Missing or unknown status strings fall back to Unread.
        this._status = String_2_Status(_meta._status);
        var typeode = Type_2_String(type);
        // For example, a PackReward entry loads "Inbox_PackReward"; if no such asset exists,
        // Resources.Load returns null and StatusSprite then returns null.
        this._statusAsset = Resources.Load<InboxStatusAsset>($"Inbox_{typeode}");

        switch (_type)
        {
            case InboxType.Message:
            case InboxType.NewsFeed:
                _actionText = "Done";
                break;
            case InboxType.Hyperlink:
            case InboxType.AppLink:
                _actionText = "Go to";
                break;
            case InboxType.InviteMessage:
                _actionText = "Accept";
                break;
            case InboxType.ResourceReward:
                _actionText = "Ok";
                break;
            case InboxType.PackReward:
                _actionText = "Claim";
                break;
        }
    }

    public InboxData Data => _data;
    public InboxMeta Meta => _meta;
    public InboxType Type => _type;
    public InboxStatus Status { get => _status; set => _status = value; }
    public InboxActionData ActionData => _actionData;
    public Sprite StatusSprite => _statusAsset == null ? null : _statusAsset.GetStatusSprite(_status);
    public string ActionText => _actionText;
    
    public void AddRefreshListener(UnityAction listener)
    {
        _onRefresh.AddListener(listener);
    }
    
    public void RemoveRefreshListener(UnityAction listener)
    {
        _onRefresh.RemoveListener(listener);
    }
    
    /// <summary>
    /// Acts only on Done entries. InviteMessage buttons are disabled, and ResourceReward and
    /// PackReward buttons are disabled and relabelled Claimed; any other case leaves the button
    /// untouched, so nothing here re-enables it.
    /// </summary>
    public static void UpdateActionButton(InboxModel model, Button button)
    {
        if (model.Status == InboxStatus.Done)
        {
            if (model.Type == InboxType.InviteMessage || model.Type == InboxType.ResourceReward)
                button.interactable = false;

            if (model.Type == InboxType.ResourceReward || model.Type == InboxType.PackReward)
            {
                button.interactable = false;
                button.GetComponentInChildren<TextMeshProUGUI>().text = "Claimed";
            }
        }
    }

    /// <summary>
    /// Only Unread entries change: a plain Message goes straight to Done, and other types go to
    /// Read. Both paths save through SyncStatus.
    /// </summary>
    public void MarkAsRead()
    {
        if (_status == InboxStatus.Unread)
        {
            if (_type == InboxType.Message)
            {
                _status = InboxStatus.Done;
                SyncStatus();
            }
            else
            {
                _status = InboxStatus.Read;
                // Keeps the meta's status string in step with the enum, so a model rebuilt from
                // this meta starts as Read.
                _meta._status = InboxStatus.Read.ToString();
                SyncStatus();
            }
        }
    }
    
    /// <summary>
    /// Reward types pass the callback to ClaimReward, which invokes it from the server reply or at
    /// once when there is no action data, and turns the entry Done only when the claim succeeds;
    /// the other handled types invoke it immediately. Message and ClanMail have no case, so their
    /// callback is not invoked, but the status still becomes Done.
    /// </summary>
    public void DoAction(MonoBehaviour behaviour, Action callback)
    {
        switch (_type)
        {
            case InboxType.Hyperlink:
                OpenUrl();
                callback();
                break;
            case InboxType.AppLink:
                OpenApp();
                callback();
                break;
            case InboxType.InviteMessage:
                Attack(behaviour);
                callback();
                break;
            case InboxType.ResourceReward:
            case InboxType.PackReward:
                ClaimReward(callback);
                return;
            case InboxType.NewsFeed:
                callback();
                break;
        }
        
        _status = InboxStatus.Done;
        SyncStatus();
    }

    private void OpenUrl()
    {
        // Reads Url from the raw action JSON of the loaded data, so LoadDataAsync must have
        // finished first.
        var actionData = _data._actionData;
        var url = actionData.GetString("Url");
        Application.OpenURL(url);
    }

    private void OpenApp()
    {
        InboxActionData_AppLink reward = (InboxActionData_AppLink)_actionData;
        
        // Opens the app URI when the Android package is installed; otherwise it falls back to the
        // plain Url.
        if (checkPackageAppIsPresent(reward.AnroidPackage))
        {
            Application.OpenURL(reward.AndroidUri);
        }
        else
        {
            Application.OpenURL(reward.Url);
        }
    }

    /// <summary>
    /// Starts a scout request, then polls for its result in a coroutine on the caller's
    /// MonoBehaviour, since this class is not one.
    /// </summary>
    private void Attack(MonoBehaviour behaviour)
    {
        Spy.Scout(false);
        behaviour.StartCoroutine(WaitingScout());
    }

    /// <summary>
    /// Pushes a claim command as required traffic. The callback runs only inside the reply handler,
    /// after a toast or the chest popup, or at once when the claim fails.
    /// </summary>
    private void ClaimReward(Action callback)
    {
        string packageId = string.Empty;
        // Stays empty for ResourceReward, so the Reward parameter is sent empty; PackReward sends
        // its items as JSON.
        string items = string.Empty;

        if (_actionData != null)
        {
            if (_type == InboxType.ResourceReward)
            {
                InboxActionData_ResourceReward reward = (InboxActionData_ResourceReward) _actionData;
                packageId = reward.PackageId;
            }
            else if (_type == InboxType.PackReward)
            {
                InboxActionData_PackReward reward = (InboxActionData_PackReward) _actionData;
                packageId = reward.PackageId;
                items = JsonWriter.Serialize(reward.Items);
            }

            if (_type == InboxType.PackReward)
            {
                // Called before the command is pushed, so it runs ahead of the reply that opens
                // the chest popup.
                Popup_OpenChest.CacheResources();
            }
            
            var command = new CloudScriptCommand()
            {
                CommandKey = CMD.PACKAGE.CLAIM_MAIL_REWARD,
                Parameters = new Dictionary<string, string>() {
                    {"Id", packageId},
                    {"Reward", items},
                },
                CallBack = (result) =>
                {
                    JsonReader decoder = new JsonReader(result);
                    bool success = decoder.GetBool("Success");
                    if (!success)
                    {
                        callback();
                        return;
                    }
                    _status = InboxStatus.Done;
                    SyncStatus();

                    if (_type == InboxType.ResourceReward)
                    {
                        InboxActionData_ResourceReward reward = (InboxActionData_ResourceReward)_actionData;
                        int rewardValue = reward.ResourceValue;
                        string rewardName = GameUtils.GetResource_IconFontString(reward.ResourceId);
                        
                        // For example, ResourceValue 500 gives "You receive 500 " followed by the
                        // resource's icon-font string.
                        Toast.Message("common.number_format", $"You receive {rewardValue} {rewardName}!");
                        callback();
                    }
                    else if (_type == InboxType.PackReward)
                    {
                        InboxActionData_PackReward reward = (InboxActionData_PackReward)_actionData;
                        
                        string chestId = reward.ChestId;
                        var rewards = reward.Items;
                        
                        var popupResource = Popup_OpenChest.LoadPrefab();
                        var popupInstance = GameObject.Instantiate(popupResource).GetComponent<Popup_OpenChest>();
                        popupInstance.Show(chestId, false);
                        
                        // The caller's callback waits until the chest opening flow finishes.
                        popupInstance.OpenChest(rewards, () => { callback(); });
                    }
                }
            };
            Network.PushCommand(command, Network.Priority.Required);
        }
        else
        {
            callback();
        }
    }
    
    /// <summary>
    /// Polls once per frame until Spy.Scouting clears, then reads Data.ScoutData and Data.ArmyData
    /// from the result. It sets up a Friendly battle with that army as the enemy and loads the
    /// stage info scene.
    /// </summary>
    private IEnumerator WaitingScout()
    {
        while (Spy.Scouting)
        {
            yield return new WaitForEndOfFrame();
        }

        var playFabResult = Spy.Result;
        JsonReader decoder = new JsonReader(playFabResult).Get("Data");
        ScoutData sData = decoder.Deserialize<ScoutData>("ScoutData");
        ArmyData_Server armyServer = decoder.Deserialize<ArmyData_Server>("ArmyData");
        var defArmy = new ArmyData_Battle(armyServer);

        //battle setup
        BattleDataManager battleDataMan = DataManagement.Instance.BattleDataManager;
        battleDataMan.DefenderId = sData.DefenderProfile.PlayfabId;
        battleDataMan.DefenderData = sData;
        battleDataMan.SetArmyData(defArmy, Team.Enemy); //enemy data
        battleDataMan.SetHintRef(null); //initialize clicked hint to null
        battleDataMan.BattleType = BattleType.Friendly;
        BaseController.Controller.LoadScene(SceneType.StageInfo);
        yield return null;
    }

    /// <summary>
    /// Cached data is reused and the callback gets true at once. Otherwise InboxManager fetches the
    /// data, the result is cached, and the callback gets whether it is non-null. OnDataUpdated runs
    /// on both paths, so the action data is reparsed each time.
    /// </summary>
    public void LoadDataAsync(UnityAction<bool> callback)
    {
        if (_data != null)
        {
            OnDataUpdated();
            callback?.Invoke(true);
        }
        else
        {
            InboxManager.Instance.LoadDataAsync(_meta, (InboxData data) =>
            {
                _data = data;
                OnDataUpdated();
                callback?.Invoke(_data != null);
            });
        }
    }

    /// <summary>
    /// Listeners refresh first, then the status string is written. NewsFeed items go to local prefs
    /// under the meta key. Other types go to Inbox/player id/key/Status in Firebase, which is
    /// skipped when the key is empty; the asynchronous write is not awaited.
    /// </summary>
    private void SyncStatus()
    {
        _onRefresh.Invoke();
        
        string status = Status_2_String(_status);

        if (Type != InboxType.NewsFeed)
        {
            FirebaseManager firebaseManager = FirebaseManager.Instance;

            if (!string.IsNullOrEmpty(_meta._key))
            {
                string playfabId = Player.Default.PlayerId;
                DatabaseReference inboxRef = firebaseManager.DatabaseRoot.Child("Inbox")
                                                            .Child(playfabId)
                                                            .Child(_meta._key)
                                                            .Child("Status");
                inboxRef.SetValueAsync(status);
            }
        }
        else
        {
            Player.Prefs.SetString(Meta._key, status);
        }
    }
    
    /// <summary>
    /// Only ResourceReward, AppLink and PackReward payloads are parsed; other types keep
    /// _actionData unchanged. ResourceReward takes its label from the payload, and both reward
    /// types show Claimed once Done.
    /// </summary>
    private void OnDataUpdated()
    {
        if (_data != null)
        {
            var actionData = _data._actionData;

            if (actionData != null)
            {
                if (_type == InboxType.ResourceReward)
                {
                    InboxActionData_ResourceReward reward = JsonParser.Parse<InboxActionData_ResourceReward>(actionData.Data);
                    _actionData = reward;
                    _actionText = reward.ActionText;
                    if (_status == InboxStatus.Done)
                        _actionText = "Claimed";
                }
                else if (_type == InboxType.AppLink)
                {
                    InboxActionData_AppLink reward = JsonParser.Parse<InboxActionData_AppLink>(actionData.Data);
                    _actionData = reward;
                }
                else if (_type == InboxType.PackReward)
                {
                    // Built field by field from the JSON rather than parsed whole: PackageId,
                    // ChestId, then each element of the Reward array, which may be absent.
                    InboxActionData_PackReward reward = new InboxActionData_PackReward();
                    
                    string packageId = actionData.GetString("PackageId");
                    string chestId = actionData.GetString("ChestId");
                    JsonReader rewardDecoder = actionData.Get("Reward");

                    reward.SetPackageId(packageId);
                    reward.SetChestId(chestId);
                    
                    if (rewardDecoder != null)
                    {
                        for (int i = 0; i < rewardDecoder.Count; i++)
                        {
                            var item = rewardDecoder.Deserialize<RewardItemData>(i);
                            reward.AddReward(item);
                        }
                    }
                    
                    _actionData = reward;
                    
                    if (_status == InboxStatus.Done)
                        _actionText = "Claimed";
                }
            }
        }
    }
    
    /// <summary>
    /// Null or unknown strings map to Message; for example, "NewsFeed" gives NewsFeed, and any
    /// string not listed gives Message.
    /// </summary>
    public static InboxType String_2_Type(string st)
    {
        InboxType status = InboxType.Message;
        
        if (st == Type_ClanMail)
            status = InboxType.ClanMail;
        else if (st == Type_Hyperlink)
            status = InboxType.Hyperlink;
        else if (st == Type_InviteMessage)
            status = InboxType.InviteMessage;
        else if (st == Type_ResourceReward)
            status = InboxType.ResourceReward;
        else if (st == Type_AppLink)
            status = InboxType.AppLink;
        else if (st == Type_PackReward)
            status = InboxType.PackReward;
        else if (st == Type_NewsFeed)
            status = InboxType.NewsFeed;
        else
            status = InboxType.Message;

        return status;
    }
    
    public static string Type_2_String(InboxType type)
    {
        switch (type)
        {
            case InboxType.ClanMail:
                return Type_ClanMail;
            case InboxType.InviteMessage:
                return Type_InviteMessage;
            case InboxType.ResourceReward:
                return Type_ResourceReward;
            case InboxType.Hyperlink:
                return Type_Hyperlink;
            case InboxType.AppLink:
                return Type_AppLink;
            case InboxType.PackReward:
                return Type_PackReward;
            case InboxType.NewsFeed:
                return Type_NewsFeed;
            default:
                return Type_Message;
        }
    }
    
    /// <summary>
    /// Any string other than the three status strings, null included, yields Unread.
    /// </summary>
    public static InboxStatus String_2_Status(string st)
    {
        InboxStatus status = InboxStatus.Unread;
        
        if (st == Status_Unread)
            status = InboxStatus.Unread;
		else if (st == Status_Read)
			status = InboxStatus.Read;
		else if (st == Status_Done)
			status = InboxStatus.Done;

        return status;
    }

    public static string Status_2_String(InboxStatus status)
    {
        string st = Status_Unread;

        switch (status)
        {
            case InboxStatus.Read:
                st = Status_Read;
                break;
            case InboxStatus.Done:
                st = Status_Done;
                break;
            default:
                st = Status_Unread;
                break;
        }

        return st;
    }
    
    
    /// <summary>
    /// Uses JNI to list every installed package from the Android package manager and compares each
    /// packageName exactly to the given one. It returns true at the first match and false after the
    /// whole list.
    /// </summary>
    bool checkPackageAppIsPresent(string package)
    {
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        var pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        var installedPackages = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int pcount = installedPackages.Call<int>("size");
        
        for (int i = 0; i < pcount; i++)
        {
            var obj = installedPackages.Call<AndroidJavaObject>("get", i);
            var name = obj.Get<string>("packageName");
            if (name.CompareTo(package) == 0)
            {
                return true;
            }
        }

        return false;
    }
}
