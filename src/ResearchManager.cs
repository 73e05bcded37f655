/*
 * Keeps the player's research techs in memory and sends research commands to the server.
 * Initialize runs once. It loads ResearchItemsAsset and builds a model and a TechData per non-null
 * asset. It indexes ids by category and by a type/class/tech-type key, then copies saved levels in
 * through RefeshData. Single lookups read the in-memory models, while the list-returning getters
 * refresh levels from player data first. StartResearch, Claim and Boost each push a
 * required-priority cloud script command and call back when it answers. A separate cache holds
 * models created for arbitrary levels, apart from the player's own.
 */
using System;
using System.Collections.Generic;
using BRIVETO.PlayFab;
using BRIVETO.Data;
using UnityEngine.Events;

[Serializable]
public class ResearchManager
{
    /// <summary>
    /// Makes Initialize a no-op after its first complete run.
    /// </summary>
    private bool _initialized;
    private ResearchItemsAsset _itemsAsset;

    /// <summary>
    /// Every player tech id across all categories, in load order.
    /// </summary>
    private List<string> _playerTechIds_All = new List<string>();
    private List<string> _playerTechIds_Inf = new List<string>();
    private List<string> _playerTechIds_Skr = new List<string>();
    private List<string> _playerTechIds_Cav = new List<string>();
    private List<string> _playerTechIds_Gen = new List<string>();
    private List<string> _playerTechIds_Adv = new List<string>();
    /// <summary>
    /// Index-aligned with _playerModels: both are appended together in InitModel, and RefeshData
    /// pairs them by index. Unlocked only while InitModel or RefeshData writes to it.
    /// </summary>
    private ConstList<TechData> _playerTechDatas = new ConstList<TechData>();
    private List<TechModel> _playerModels = new List<TechModel>();
    /// <summary>
    /// Tech id to the player's model; if two assets share an id, the later one wins.
    /// </summary>
    private Dictionary<string, TechModel> _playerTechModelById = new Dictionary<string, TechModel>();

    private List<TechAsset> _assets = new List<TechAsset>();
    private List<IdCache> _adCache = new List<IdCache>();
    /// <summary>
    /// Models built for arbitrary levels by GetOrCreate_Cache_TechModel, at most one per id and
    /// level, kept apart from the player's models.
    /// </summary>
    private Dictionary<string, List<TechModel>> _cacheTechModelsById = new Dictionary<string, List<TechModel>>();
    /// <summary>
    /// Maps a GenerateKey string to a tech id; filled by MakePair.
    /// </summary>
    private Dictionary<string, string> _techIdByKey = new Dictionary<string, string>();

    /// <summary>
    /// These lists are returned live, not copied.
    /// </summary>
    public List<string> Player_TechIds_Inf
    {
        get { return _playerTechIds_Inf; }
    }
    public List<string> Player_TechIds_Skr
    {
        get { return _playerTechIds_Skr; }
    }
    public List<string> Player_TechIds_Cav
    {
        get { return _playerTechIds_Cav; }
    }
    public List<string> Player_TechIds_Gen
    {
        get { return _playerTechIds_Gen; }
    }
    public List<string> Player_TechIds_Adv
    {
        get { return _playerTechIds_Adv; }
    }

    public void Initialize()
    {
        if (_initialized)
            return;
        // Assets are gathered before MakePair and InitModel. RefeshData runs last, so models start
        // at saved levels. _initialized is set only after every step has finished.
        _itemsAsset = ResearchItemsAsset.Load();

        _assets.AddRange(_itemsAsset.InfantryItems);
        _assets.AddRange(_itemsAsset.SkirmisherItems);
        _assets.AddRange(_itemsAsset.CalvaryItems);
        _assets.AddRange(_itemsAsset.GeneralItems);
        _assets.AddRange(_itemsAsset.AdvisorItems);

        MakePair(CharType.Troop, CharClass.Inf, _itemsAsset.InfantryItems);
        MakePair(CharType.Troop, CharClass.Skr, _itemsAsset.SkirmisherItems);
        MakePair(CharType.Troop, CharClass.Cav, _itemsAsset.CalvaryItems);
        MakePair(CharType.General, CharClass.None, _itemsAsset.GeneralItems);
        MakePair(CharType.Advisor, CharClass.None, _itemsAsset.AdvisorItems);

        InitModel(_itemsAsset.InfantryItems, _playerTechIds_Inf);
        InitModel(_itemsAsset.SkirmisherItems, _playerTechIds_Skr);
        InitModel(_itemsAsset.CalvaryItems, _playerTechIds_Cav);
        InitModel(_itemsAsset.GeneralItems, _playerTechIds_Gen);
        InitModel(_itemsAsset.AdvisorItems, _playerTechIds_Adv);

        RefeshData();
        _initialized = true;
    }

    /// <summary>
    /// Null entries are skipped. Each kept asset adds its id to the category list and the all-ids
    /// list, and its model and data at matching positions.
    /// </summary>
    private void InitModel(List<TechAsset> techAssets, List<string> classTechIds)
    {
        _playerTechDatas.Unlock();
        for (int i = 0; i < techAssets.Count; i++)
        {
            if (techAssets[i] != null)
            {
                TechAsset techAsset = techAssets[i];
                TechModel model = new TechModel(techAsset);
                TechData data = new TechData(model.Id, model.Level);
                classTechIds.Add(model.Id);
                _playerTechIds_All.Add(model.Id);
                _playerModels.Add(model);
                _playerTechDatas.Add(data);
                _playerTechModelById[model.Id] = model;
            }
        }
        _playerTechDatas.Lock();
    }

    /// <summary>
    /// Searches all loaded assets by Id and builds a new model at the given level on every call, or
    /// returns null when no asset matches; nothing is cached here.
    /// </summary>
    public TechModel Create(string techId, int level)
    {
        for (int i = 0; i < _assets.Count; i++)
        {
            TechAsset asset = _assets[i];
            if (asset != null && techId == asset.Id)
            {
                TechModel model = new TechModel(asset);
                model.SetLevel(level);

                return model;
            }
        }
        return null;
    }

    /// <summary>
    /// Techs without saved progress keep whatever level their model already has.
    /// </summary>
    public void RefeshData()
    {
        _playerTechDatas.Unlock();
        for (int i = 0; i < _playerModels.Count; i++)
        {
            TechModel model = _playerModels[i];
            TechData data = _playerTechDatas[i];
            string id = model.Id;
            TechProgressData progressData = Player.GetData<TechProgressData>(id);
            if (progressData != null)
            {
                int level = progressData.Level;
                model.SetLevel(level);
                data.SetLevel(level);
            }
        }
        _playerTechDatas.Lock();
    }

    /// <summary>
    /// Returns null for unknown ids.
    /// </summary>
    public TechModel Player_GetTech(string techId)
    {
        TechModel model = null;
        _playerTechModelById.TryGetValue(techId, out model);
        return model;
    }

    /// <summary>
    /// Returns the manager's own list after refreshing it, not a copy.
    /// </summary>
    public ConstList<TechData> Player_GetAllTechData()
    {
        RefeshData();
        return _playerTechDatas;
    }

    /// <summary>
    /// Unknown ids are dropped, so the result can be shorter than techIds; order follows techIds.
    /// </summary>
    public List<TechModel> Player_GetTechModels(List<string> techIds)
    {
        RefeshData();
        List<TechModel> models = new List<TechModel>();
        for (int i = 0; i < techIds.Count; i++)
        {
            string techId = techIds[i];
            TechModel model = null;
            _playerTechModelById.TryGetValue(techId, out model);
            if (model != null)
            {
                models.Add(model);
            }
        }
        return models;
    }

    /// <summary>
    /// On a cache miss a new model is built, and only a non-null one is cached, so an unknown id
    /// returns null on every call.
    /// </summary>
    public TechModel GetOrCreate_Cache_TechModel(string techId, int level)
    {
        TechModel model = GetCache_TechModel(techId, level);
        if (model == null)
        {
            model = Create(techId, level);
            if (model != null)
            {
                AddCache_TechModel(model);
            }
        }
        return model;
    }

    /// <summary>
    /// The callback runs when the command's CallBack fires; the result object is not read.
    /// </summary>
    public void StartResearch(string techId, Action callback)
    {
        CloudScriptCommand cmd = new CloudScriptCommand()
        {
            CommandKey = CMD.RESEARCH.START,
            Date = ServerTime.Now,
            Parameters = new Dictionary<string, string>()
            {
                { "TechId", techId }
            },
            CallBack = (result) =>
            {
                callback();
            }
        };
        Network.PushCommand(cmd, Network.Priority.Required);
    }

    /// <summary>
    /// Same shape as StartResearch, keyed by SlotId. Popup_Research relies on this callback to
    /// release its one-claim-at-a-time flag.
    /// </summary>
    public void Claim(string slotId, Action callback)
    {
        CloudScriptCommand cmd = new CloudScriptCommand()
        {
            CommandKey = CMD.RESEARCH.END,
            Date = ServerTime.Now,
            Parameters = new Dictionary<string, string>()
            {
                { "SlotId", slotId }
            },
            CallBack = (result) =>
            {
                callback();
            }
        };
        Network.PushCommand(cmd, Network.Priority.Required);
    }

    /// <summary>
    /// Sends both SlotId and BoostType; boostType is passed through as given.
    /// </summary>
    public void Boost(string slotId, string boostType, Action callback)
    {
        CloudScriptCommand cmd = new CloudScriptCommand()
        {
            CommandKey = CMD.RESEARCH.BOOST,
            Date = ServerTime.Now,
            Parameters = new Dictionary<string, string>()
            {
                { "SlotId", slotId },
                { "BoostType", boostType }
            },
            CallBack = (result) =>
            {
                callback();
            }
        };
        Network.PushCommand(cmd, Network.Priority.Required);
    }

    #region Private Method

    /// <summary>
    /// A model whose level is already cached for its id is ignored, so the first one stored stays.
    /// </summary>
    private void AddCache_TechModel(TechModel model)
    {
        string techId = model.Id;
        int lv = model.Level;
        List<TechModel> models = null;
        _cacheTechModelsById.TryGetValue(techId, out models);

        if (models == null)
        {
            models = new List<TechModel>();
            _cacheTechModelsById.Add(techId, models);
        }

        for (int i = 0; i < models.Count; i++)
        {
            if (models[i].Level == lv)
            {
                return;
            }
        }
        models.Add(model);
    }

    /// <summary>
    /// Returns null when the id has no list or no entry at that level.
    /// </summary>
    private TechModel GetCache_TechModel(string techId, int level)
    {
        List<TechModel> models = null;
        _cacheTechModelsById.TryGetValue(techId, out models);

        if (models != null)
        {
            for (int i = 0; i < models.Count; i++)
            {
                if (models[i].Level == level)
                {
                    return models[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// A later asset producing the same key replaces the earlier one's id.
    /// </summary>
    private void MakePair(CharType charType, CharClass charClass, List<TechAsset> techAssets)
    {
        for (int i = 0; i < techAssets.Count; i++)
        {
            if (techAssets[i] == null)
                continue;
            TechType techType = techAssets[i].Type;
            string techId = techAssets[i].Id;

            string key = GenerateKey(charType, charClass, techType);
            _techIdByKey[key] = techId;
        }
    }

    /// <summary>
    /// Advisor and General always use None for the class, whatever charClass is passed. (General,
    /// Cav, t) gives General_None_ plus t's name, while (Troop, Inf, t) gives Troop_Inf_ plus t's
    /// name.
    /// </summary>
    private string GenerateKey(CharType charType, CharClass charClass, TechType techType)
    {
        string s = string.Empty;
        if (charType == CharType.Advisor)
        {
            s += charType.ToString();
            s += "_" + CharClass.None;
        }
        else if (charType == CharType.General)
        {
            s += charType.ToString();
            s += "_" + CharClass.None;
        }
        else
        {
            s += charType.ToString();
            s += "_" + charClass;
        }
        s += "_" + techType;
        return s;
    }

    /// <summary>
    /// Returns an empty string, never null, when no tech is registered for the key.
    /// </summary>
    public string GetTechId(CharType charType, CharClass charClass, TechType techType)
    {
        string key = GenerateKey(charType, charClass, techType);
        string techId = string.Empty;
        _techIdByKey.TryGetValue(key, out techId);
        if (!string.IsNullOrEmpty(techId))
            return techId;
        return string.Empty;
    }

    #endregion Private Method

    /// <summary>
    /// Pairs a type, class and tech type with a tech id, which starts as an empty string.
    /// </summary>
    private class IdCache
    {
        public CharType _charType;
        public CharClass _charClass;
        public TechType _techType;
        public string _techId = string.Empty;
    }
}
