/*
 * Holds the signed-in player's profile as read from server JSON; each field's key is given by
 * JsonHeader, dotted for nested values such as Resource.Gold. Add and Spend methods change the
 * local balance and, where coded, report to AnalyticsUtils and refresh that resource's registered
 * ResourceBar; crown changes skip analytics and honor changes skip the bar. ExpReqired loads the
 * current level's experience requirement on demand, and AddExp reloads it after a level-up.
 */
using System;
using BRIVETO.Json;
using PlayFab.ClientModels;
using PlayFab;
using BRIVETO;
using UnityEngine;
using BRIVETO.PlayFab;
using BRIVETO.Utility;

[Serializable]
public class ProfileData : BaseServerData
{
    [JsonHeader("Id")] public readonly string PlayfabId;
    [JsonHeader("Gp")] public int GloryPoint;
    [JsonHeader("Name")] public readonly string DisplayName = "No name";
    [JsonHeader("Lvl")] private int _lvl;
    [JsonHeader("Exp")] private int _exp;
    [JsonHeader("MaxAtkDeck")] private int _maxAtkDeck;

    [JsonHeader("Resource.Gold")]
    public int _gold;

    [JsonHeader("Resource.Diamond")]
    public int _diamond;

    [JsonHeader("Resource.Crown")]
    public int _crown;

    [JsonHeader("Resource.Honor")]
    public int _honor;

    [JsonHeader("AtkLog")]
    public readonly string AttackLog;
    [JsonHeader("DefLog")]
    public readonly string DefendLog;
    [JsonHeader("League")]
    public int League;
    [JsonHeader("ClanId")] public string ClanId;
    [JsonHeader("Skin")] private SkinData _skin;

    private int _expRequired;
    
    public ProfileData() { }
   
    public int Level
    {
        get { return _lvl; }
    }

    public int Exp
    {
        get { return _exp; }
    }

    public int ExpReqired
    {
        get
        {
            // Zero means not loaded yet, so a level whose ReqExp is 0 is looked up on every read.
            if (_expRequired == 0)
            {
                RefreshData();
            }
            return _expRequired;
        }
    }

    public int MaxAttackDeck
    {
        get
        {
            // Values outside 1 to 3 fall back to 1: 0 and 4 both give 1, while 2 gives 2.
            return _maxAtkDeck < 1 || _maxAtkDeck > 3 ? 1 : _maxAtkDeck;
        }
    }

    void RefreshData()
   	{
   		var plvlData = DataManagement.Instance.DatabaseManager.GetPlayerLevelData(_lvl);
   		_expRequired = plvlData.ReqExp;
   	}

   	public void AddExp(int qty)
   	{

   		_exp += qty;
   		// At most one level is gained per call: level 3 needing 100 with 90 exp plus 250 becomes
   		// level 4 with 240, even if level 4 needs less.
   		if(_exp >= ExpReqired)
   		{
   			_lvl++;
   			// ExpReqired above has loaded _expRequired for the old level, so the old requirement
   			// is subtracted before RefreshData loads the new one.
   			_exp -= _expRequired;
   			RefreshData();
   		}

   		// The exp bar is looked up by its key and given the raw Exp, not a fraction.
   		var hud = ResourceBar.Get("Point.Exp");
        if (hud != null)
            hud.Value = Exp;
   	}

    internal void AddCrown(int qty)
    {
        _crown += qty;
        // Crowns cap at 25: 20 plus 10 leaves 25.
        if(Crown > 25)
        {
            _crown = 25;
        }
        var hud = ResourceBar.Get(KEYS.RESOURCE.CROWN);
        if (hud != null)
        {
            hud.RefreshValue();
        }
    }

    internal void AddDiamond(int qty, string purpose)
    {
        _diamond += qty;
        AnalyticsUtils.Resource_AddDiamond((uint)qty, purpose);
        var hud = ResourceBar.Get(KEYS.RESOURCE.DIAMOND);
        if (hud != null)
        {
            hud.RefreshValue();
        }
    }

    internal void AddGold(int qty, string purpose)
    {
        _gold += qty;
        AnalyticsUtils.Resource_AddGold((uint)qty, purpose);
        var hud = ResourceBar.Get(KEYS.RESOURCE.GOLD);
        if (hud != null)
        {
            hud.RefreshValue();
        }
    }

    internal void SetGlory(int qty)
    {
        // Glory is set, not added.
        GloryPoint = qty;
        var hud = ResourceBar.Get(KEYS.RESOURCE.GLORY);
        if (hud != null)
        {
            hud.RefreshValue();
        }
    }

    internal bool SpendCrown(int qty)
    {
        // Each Spend method changes nothing and returns false when the balance is short; ?. skips
        // the HUD refresh when no bar is registered.
        if(_crown >= qty)
        {
            _crown -= qty;
            ResourceBar.Get(KEYS.RESOURCE.CROWN)?.RefreshValue();
            return true;
        }
        return false;
    }

    internal bool SpendGold(int qty, string purpose = null)
    {
        if (_gold >= qty)
        {
            _gold -= qty;
            AnalyticsUtils.Resource_SpendGold((uint)qty, purpose);
            ResourceBar.Get(KEYS.RESOURCE.GOLD)?.RefreshValue();
            return true;
        }
        return false;
    }

    internal bool SpendDiamond(int qty, string purpose = null)
    {
        if (_diamond >= qty)
        {
            _diamond -= qty;
            AnalyticsUtils.Resource_SpendDiamond((uint)qty, purpose);
            ResourceBar.Get(KEYS.RESOURCE.DIAMOND)?.RefreshValue();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Honor has no bar of its own; a short balance is left unchanged, as with the other Spend
    /// methods.
    /// </summary>
    internal void AddHonor(int qty, string purpose)
    {
        _honor += qty;
        AnalyticsUtils.Resource_AddHonor((uint)qty, purpose);
    }

    internal bool SpendHonor(int qty, string purpose)
    {
        if (_honor >= qty)
        {
            _honor -= qty;
            AnalyticsUtils.Resource_SpendHonor((uint)qty, purpose);
            return true;
        }
        return false;
    }

    internal void SetSkin(SkinData skin)
    {
        _skin = skin;
    }

    /// <summary>
    /// Update.EventResource keeps each event counter as text under its id in the player's data;
    /// a counter never sent reads 0.
    /// </summary>
    public int GetEventResource(string id)
    {
        int value;
        // Text that isn't a number also leaves value at 0.
        int.TryParse(Player.GetData<string>(id), out value);
        return value;
    }

    public int Diamond
    {
        get { return _diamond; }
    }

    public int Gold
    {
        get { return _gold; }
    }

    public int Crown
    {
        get { return _crown; }
    }
}
