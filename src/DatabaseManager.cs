/*
 * The game's master data tables: the player levels (required experience and army size, keyed
 * "Player.Level.N"), the card upgrade steps (keyed by GameUtils.GetCardUpgradeId) and the normal
 * and hard campaign tables, each loaded
 * once from its container in Resources on first use; and the version of the battle data, read from
 * the header of the "BattleData" title data. Battle commands send that version as DataVersion so
 * the server knows which data the client fought with. A missing container or key gives null.
 */
using System;
using System.Collections.Generic;
using BRIVETO.Json;
using Sirenix.OdinInspector;
using UnityEngine;

[Serializable]
public class DatabaseManager : IManager
{
    const string PLAYER_LEVEL_ASSET = "PlayerLevelData_Container";
    const string CARD_UPGRADE_ASSET = "CardUpgradeData_Container";
    const string CAMPAIGN_HARD_ASSET = "CampaignData_Container_Hard";
    const string CHEST_INFO_ASSET = "ChestInfo_Container";

    [SerializeField, ReadOnly]
    private int _battleDataVersion;

    private PlayerLevelData_Container _playerLevels;
    private CardUpgradeData_Container _cardUpgrades;
    private CampaignData_Container _campaignDataNormal;
    private CampaignData_Container _campaignDataHard;
    private ChestInfo_Container _chestInfo;

    public int BattleDataVersion
    {
        get { return _battleDataVersion; }
    }

    public PlayerLevelData GetPlayerLevelData(int level)
    {
        if (_playerLevels == null)
        {
            _playerLevels = Resources.Load<PlayerLevelData_Container>(PLAYER_LEVEL_ASSET);
        }

        return _playerLevels == null ? null : Find(_playerLevels.Data, KEYS.PLAYER_LEVEL_PREFIX + level);
    }

    public CardUpgradeData GetCardUpgradeData(string cardUpgradeId)
    {
        if (_cardUpgrades == null)
        {
            _cardUpgrades = Resources.Load<CardUpgradeData_Container>(CARD_UPGRADE_ASSET);
        }

        return _cardUpgrades == null ? null : Find(_cardUpgrades.Data, cardUpgradeId);
    }

    public CampaignData_Container CampaignDataNormal
    {
        get
        {
            if (_campaignDataNormal == null)
            {
                _campaignDataNormal = Resources.Load<CampaignData_Container>(Define.CAMPAIGN_ASSET);
            }
            return _campaignDataNormal;
        }
    }

    public CampaignData_Container CampaignDataHard
    {
        get
        {
            if (_campaignDataHard == null)
            {
                _campaignDataHard = Resources.Load<CampaignData_Container>(CAMPAIGN_HARD_ASSET);
            }
            return _campaignDataHard;
        }
    }

    /// <summary>
    /// The chests: each group's look and, by chest id ("Chest.Free.0"), its gold and cards.
    /// </summary>
    public ChestInfo_Container ChestInfo
    {
        get
        {
            if (_chestInfo == null)
            {
                _chestInfo = Resources.Load<ChestInfo_Container>(CHEST_INFO_ASSET);
            }
            return _chestInfo;
        }
    }

    /// <summary>
    /// The title data holds the battle data as exported by SyncMasterdataController:
    /// {"Data": ..., "Header": {"Version": N}}. Only the version is kept; without a header it is 0.
    /// </summary>
    public void LoadBattleDataContainer(string rawJson)
    {
        var header = new JsonReader(rawJson).Get("Header");
        _battleDataVersion = header == null ? 0 : header.GetInt("Version");
    }

    static T Find<T>(Dictionary<string, T> data, string key) where T : class
    {
        T value;
        if (data != null && key != null && data.TryGetValue(key, out value))
        {
            return value;
        }

        return null;
    }
}
