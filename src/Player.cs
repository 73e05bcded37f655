/*
 * Holds the signed-in player's state and the cloud calls that fill and change it. A lazily created
 * default Player serves most code. LoadDataAsync fills its PlayerData dictionary: it logs in
 * through PlayFabClient, loads the server data formats and parses the read-only user data into
 * typed objects keyed by id. The "Profile.Default" entry then becomes Profile, which backs the
 * currency getters and spend methods, and its log references drive LoadLogAsync. Changes go out as
 * CloudScriptCommand objects pushed to PlayFabClient, while ServerActionController writes server
 * results back into the same dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BRIVETO.PlayFab;
using BRIVETO.DataCache;
using BRIVETO.Json;
using PlayFab;
using PlayFab.ClientModels;

public class Player
{
    /// <summary>
    /// Backing field for Default: built on its first read and dropped by ClearDefaultData.
    /// </summary>
    static private Player _default;
    /// <summary>
    /// Cached result of RefreshRequestableCards, handed out by RequestableCards.
    /// </summary>
    private List<string> _requestableCards = new List<string>();
    private bool _requestableCardDirty = true;
    /// <summary>
    /// An empty loginId falls back to the username cached under "PlayFab.Username"; if that is
    /// empty too, the player stays IsNull. Data starts empty until LoadDataAsync runs.
    /// </summary>
    public Player(string loginId = "")
    {
        LoginId = loginId;
        if (this.LoginId == string.Empty)
        {
            this.LoginId = DataCache.GetString("PlayFab.Username", string.Empty);
        }
        this.Data = new PlayerData();
        this.FirebaseProfile = new FirebasePlayerProfile();
        Debug.Log("Current player id = " + this.LoginId);

    }

    public PlayerData Data { get; private set; }
    /// <summary>
    /// These getters read Profile, which stays null until LoadDataAsync succeeds, so reading them
    /// earlier throws.
    /// </summary>
    public int Diamond { get { return this.Profile.Diamond; } }
    public int Crown { get { return this.Profile.Crown; } }
    public int Gold { get { return this.Profile.Gold; } }
    public int GloryPoint { get { return this.Profile.GloryPoint; } }
    /// <summary>
    /// Set from the login result in PlayerData.LoadAsync, and only on Player.Default.
    /// </summary>
    public string PlayerId { get; set; }
    public string LoginId { get; private set; }

    /// <summary>
    /// True when neither the constructor argument nor the cached username supplied an id.
    /// </summary>
    public bool IsNull { get => LoginId == string.Empty; }

    /// <summary>
    /// Drops the default player so the next read of Default builds a fresh one. With resetCachedId
    /// the cached username is cleared first, so that new player starts IsNull.
    /// </summary>
    public static void ClearDefaultData(bool resetCachedId = false)
    {
        if (resetCachedId)
        {
            DataCache.SetString("PlayFab.Username", string.Empty);
        }

        _default = null;
    }

    #region Static Methods
    public static Player Default
    {
        get
        {
            if (_default == null)
            {
                _default = new Player(string.Empty);
            }
            return _default;
        }
    }
    #endregion

    #region Public Methods


    /// <summary>
    /// Get tutorial id from cloud
    /// </summary>
    /// <param name="callback">Callback string tutorial id</param>
    public void GetTutorialIdAsync(Action<string> callback)
    {
        // Logs in without creating an account, then asks the cloud script for the tutorial and
        // passes the "Id" inside the response's "Data" object to callback.
        PlayFabClient.Login(this.LoginId, false, (loginResult) =>
        {
            // A failed login answers no id, as no command can be sent.
            if (loginResult == null)
            {
                callback?.Invoke(null);
                return;
            }
            CloudScriptCommand cmd = new CloudScriptCommand()
            {
                CommandKey = CMD.TUTORIAL.GET,
                CallBack = (result) =>
                {
                    var json1 = new JsonReader(result).Get("Data");
                    string id = json1.GetString("Id");
                    if (callback != null)
                    {
                        callback.Invoke(id);
                    }
                }
            };
            PlayFabClient.PushCommand(cmd);
        });
    }

    /// <summary>
    /// Sync player data to server
    /// </summary>
    /// <param name="data">player data to sync</param>
    /// <param name="callback">Is sync success</param>
    public void SyncDataAsync(PlayerDataAsset data, Action<bool> callback)
    {

        // The whole asset is sent as the one string from its ToString under "Data". The callback
        // gets true as soon as the command answers, whatever the response holds, and false when
        // login fails.
        PlayFabClient.Login(this.LoginId, false, (result) =>
        {
            if (result == null && callback != null)
            {
                if (callback != null)
                {
                    callback.Invoke(false);
                }

                return;
            }

            CloudScriptCommand cmd = new CloudScriptCommand()
            {
                CommandKey = CMD.PLAYER.SYNC,
                Parameters = new Dictionary<string, string>()
                {
                    {"Data", data.ToString()}
                },
                CallBack = delegate (object obj)
                {
                    if (callback != null)
                    {
                        callback.Invoke(true);
                    }
                }
            };
            PlayFabClient.PushCommand(cmd);
        });
    }

    public void LoadDataAsync(Action<bool> callback)
    {
        // Order matters: Profile must be taken from the loaded dictionary before LoadLogAsync,
        // which reads the log references from it. The callback reports the log load result, and
        // InitClan is started without waiting for the logs.
        Data.LoadAsync(this.LoginId, (success) =>
        {
            if (success)
            {
                this.Profile = this.Data.Get<ProfileData>("Profile.Default");
                LoadLogAsync((loadLogSuccess) =>
                {
                    if (callback != null)
                    {
                        callback.Invoke(loadLogSuccess);
                    }
                });// load battle log data
                DataManagement.Instance.ClanManager.InitClan();

            }
            else
            {
                if (callback != null)
                {
                    callback.Invoke(false);
                }
            }
        });
    }

    public bool SpendCrown(int qty)
    {
        return this.Profile.SpendCrown(qty);
    }

    public bool SpendGold(int qty)
    {
        return this.Profile.SpendGold(qty);
    }

    public bool SpendDiamond(int qty)
    {
        return this.Profile.SpendDiamond(qty);
    }

    /// <summary>
    /// Always reads from Default, whichever instance the caller has, so lookups and server actions
    /// share one dictionary. A missing id gives default(T).
    /// </summary>
    public static T GetData<T>(string id)
    {
        return Default.Data.Get<T>(id);
    }



    #endregion

    #region Getter and Setter  

    public ProfileData Profile { get; private set; }
    public FirebasePlayerProfile FirebaseProfile { get; private set; }

    /// <summary>
    /// Compares the item's price with the balance named by its price type; messsage receives a text
    /// key only on a shortfall. Example: with Gold 80 and a "Resource.Gold" price of 100, this
    /// returns false with "common.not_enough_gold". "Cash" items always pass, and an unknown price
    /// type returns false with an empty message.
    /// </summary>
    public bool CanBuy(ShopItemModel item, out string messsage)
    {
        messsage = string.Empty;
        switch (item._priceType)
        {
            case "Resource.Gold":
                if (this.Gold >= item._price)
                    return true;

                messsage = "common.not_enough_gold";
                return false;

            case "Resource.Diamond":
                if (this.Diamond >= item._price)
                    return true;

                messsage = "common.not_enough_diamond";
                return false;

            case "Resource.Crown":
                if (this.Crown >= item._price)
                    return true;

                messsage = "common.not_enough_crown";
                return false;


            case "Cash":
                return true;

        }

        return false;
    }

    public Dictionary<string, BattleLogData> AttackLogs { get; private set; }
    public Dictionary<string, BattleLogData> DefenceLogs { get; private set; }
    /// <summary>
    /// Preferences are created in PlayerData.LoadAsync, so this is null before the default player
    /// has loaded.
    /// </summary>
    public static PlayerPreferences Prefs => Default.Data.Preferences;

    /// <summary>
    /// Replaces both log dictionaries before loading, so earlier entries are discarded. Both loads
    /// start at once and their callbacks share the two flags: true is reported only by the load
    /// that finishes second, when both flags are set, while a failed load reports false at once.
    /// </summary>
    public void LoadLogAsync(Action<bool> callBack)
    {
        var atkValue = this.Profile.AttackLog;
        var defValue = this.Profile.DefendLog;
        this.AttackLogs = new Dictionary<string, BattleLogData>();
        this.DefenceLogs = new Dictionary<string, BattleLogData>();

        bool atkLoaded = false;
        bool defLoaded = false;

        BattleLogLoader.LoadDataAsync(atkValue, this.AttackLogs, (success) =>
        {
            if (success)
            {
                atkLoaded = true;
                if (atkLoaded && defLoaded)
                {
                    if (callBack != null)
                    {
                        callBack.Invoke(true);
                    }
                }
            }
            else
            {
                if (callBack != null)
                {
                    callBack.Invoke(false);
                }

            }

        });


        BattleLogLoader.LoadDataAsync(defValue, this.DefenceLogs, (success) =>
        {
            if (success)
            {
                defLoaded = true;
                if (atkLoaded && defLoaded)
                {
                    if (callBack != null)
                    {
                        callBack.Invoke(true);
                    }
                }
            }
            else
            {
                if (callBack != null)
                {
                    callBack.Invoke(false);
                }

            }

        });
    }

    #region Player Sync Data 

    /// <summary>
    /// Updates the local copy first, then pushes an ARMY.UPDATE command with the army serialized to
    /// JSON. No callback is attached, so nothing here learns the outcome.
    /// </summary>
    public void SetArmySetup(string id, ArmyData_Server army)
    {
        this.Data.Set(id, army);
        CloudScriptCommand cmd = new CloudScriptCommand()
        {
            CommandKey = CMD.ARMY.UPDATE,
            Parameters = new Dictionary<string, string>()
            {
                { "Id" , id } ,
                { "ArmyData" ,  JsonWriter.Serialize(army)}
            },
        };
        PlayFabClient.PushCommand(cmd);
    }

    /// <summary>
    /// A missing setup is created empty and stored under id, so later reads return that same
    /// object.
    /// </summary>
    public ArmyData_Server GetArmySetup(string id)
    {
        ArmyData_Server army = GetData<ArmyData_Server>(id);
        if (army == null)
        {
            army = new ArmyData_Server();
            Data.Set(id, army);
        }
        return army;
    }



    /// <summary>
    /// List card is owned and upgrateble
    /// </summary>
    public void RefreshRequestableCards()
    {
        // Keeps cards whose id contains "Card", whose rarity is at most Rare, and for which the
        // player holds progress data.
        _requestableCards.Clear();
        // Reads every CardAsset under Define.CardAssetFolder from Resources on each rebuild.
        var cards = Resources.LoadAll<CardAsset>(Define.CardAssetFolder);
        for (int i = 0, count = cards.Length; i < count; i++)
        {
            var m = cards[i];
            var cardId = m.CardId;
            if (string.IsNullOrEmpty(m.CardId) || !cardId.Contains("Card"))
                continue;

            if (m.Rarity > CardRarity.Rare)
                continue;

            var progress = Player.GetData<CardProgressData>(cardId);
            if (progress != null)
            {
                _requestableCards.Add(cardId);
            }
        }

        _requestableCardDirty = true;
    }

    /// <summary>
    /// Hands out the internal list itself, so a caller's reference sees later refreshes in place;
    /// the list is rebuilt from the assets while the dirty flag is set.
    /// </summary>
    public List<string> RequestableCards
    {
        get
        {
            if (this._requestableCardDirty)
            {
                RefreshRequestableCards();
            }

            return this._requestableCards;
        }
    }

    #endregion Player Sync Data 

    #endregion
}

/// <summary>
/// Id-keyed store of the player's server data; each value is an object of the type the server data
/// format picks for its id.
/// </summary>
public class PlayerData : Dictionary<string, object>
{    
    public PlayerData() : base()
    {
    }

    public void Set(string id, object obj)
    {
        this[id] = obj;
    }

    public void Destroy(string id)
    {
        if (this.ContainsKey(id))
            this.Remove(id);
    }

    /// <summary>
    /// A missing id gives default(T); a stored value of another type makes the cast throw.
    /// </summary>
    public T Get<T>(string id)
    {
        if (!this.ContainsKey(id))
        {
            return default(T);
        }

        return (T)this[id];
    }

    /// <summary>
    /// Parses one user-data record, named by catalog, into objects through ServerDataReader and
    /// stores each under its key after stamping the key into its Id. Every parsed value must be a
    /// BaseServerData or the cast throws; a catalog with no known format gives null and leaves the
    /// store unchanged.
    /// </summary>
    public void UpdateData(string catalog, string value)
    {
        Dictionary<string, object> data = ServerDataReader.LoadToDict(catalog, value);
        if (data != null)
        {
            foreach (string key in data.Keys)
            {
                var cacheData = (BaseServerData)data[key];


                if (cacheData != null)
                {
                    cacheData.Id = key;
                    this[key] = data[key];
                }
            }
        }
    }

    public PlayerPreferences Preferences { get; private set; }
    public PlayfabUserProfile PlayfabProfile { get; private set; }
    /// <summary>
    /// Logs in, allowing a new account, then loads the data formats before parsing user data,
    /// because UpdateData cannot parse without them.
    /// </summary>
    public void LoadAsync(string loginId, Action<bool> callBack)
    {
        bool isNewAccount = true;
        PlayFabClient.Login(loginId, isNewAccount, (result) =>
        {
            // PlayerId is written to the default player, whichever instance owns this data.
            if (result != null)
                Player.Default.PlayerId = result.PlayFabId;
            if (result == null)
            {
                if (callBack != null)
                {
                    callBack.Invoke(false);
                }
                return;
            }

            // The success flag is not read. A repeat call answers false because the formats are
            // already loaded, and parsing still works.
            DataManagement.Instance.ServerDataManager.LoadAsync((sucess) =>
            {
                var info = result.InfoResultPayload;

                this.LoadUserData(result.InfoResultPayload.UserReadOnlyData);

                // "Settings" holds the JSON that PlayerPreferences pushes; without it, preferences
                // start empty.
                if (info.UserData.ContainsKey("Settings"))
                {
                    this.Preferences = new PlayerPreferences(info.UserData["Settings"].Value);
                }
                else
                {
                    this.Preferences = new PlayerPreferences(null);
                }

                // GloryPoint is fetched separately and written to the default profile when it
                // arrives. The callback below does not wait for it, and a failed request is
                // ignored.
                GetPlayerStatisticsRequest request = new GetPlayerStatisticsRequest() { StatisticNames = new List<string>() { "GloryPoint" } };
                PlayFabClientAPI.GetPlayerStatistics(request, (statResult) =>
                {
                    if (statResult.Statistics.Count > 0)
                    {
                        Player.Default.Profile.GloryPoint = statResult.Statistics[0].Value;
                    }
                }, (error) =>
                {
                },null,null);


                // The avatar URL field is parsed as JSON holding a PlayfabUserProfile.
                var avatarUrl = info.PlayerProfile.AvatarUrl;
                PlayfabProfile = JsonParser.Parse<PlayfabUserProfile>(avatarUrl);
                if (callBack != null)
                {
                    callBack.Invoke(true);
                }


            });
        });
    }

    /// <summary>
    /// Each record key is the catalog name passed to UpdateData.
    /// </summary>
    void LoadUserData(Dictionary<string, UserDataRecord> dataRecords)
    {
        foreach (string key in dataRecords.Keys)
        {
            UpdateData(key, dataRecords[key].Value);
        }
    }
}
