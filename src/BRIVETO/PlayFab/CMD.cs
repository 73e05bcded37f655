/*
 * Gathers the key strings that name cloud-script commands, with one holder object per game
 * feature, reached as CMD.RAID.START and the like. Each key is a feature prefix joined to an
 * action name. A key goes into CloudScriptCommand.CommandKey, which PlayFabClient.PushCommand
 * sends as the Command parameter of the Execute script. The holders are built once, when CMD is
 * first touched, and their strings are fixed at construction.
 */
using BRIVETO.DataCache;
using UnityEngine;

namespace BRIVETO.PlayFab
{
    /// <summary>
    /// These are static readonly fields, so each feature's holder is one shared instance that can't
    /// be replaced by another.
    /// </summary>
    public static class CMD
    {
        public static readonly SERVER_CMD_TRAINING TRAINING = new SERVER_CMD_TRAINING();
        public static readonly SERVER_CMD_CAMPAIGN CAMPAIGN = new SERVER_CMD_CAMPAIGN();
        public static readonly SERVER_CMD_RAID RAID = new SERVER_CMD_RAID();
        public static readonly SERVER_CMD_PLAYER PLAYER = new SERVER_CMD_PLAYER();
        public static readonly SERVER_CMD_MISC MISC = new SERVER_CMD_MISC();
        public static readonly SERVER_CMD_CHEST CHEST = new SERVER_CMD_CHEST();
        public static readonly SERVER_CMD_ARMY ARMY = new SERVER_CMD_ARMY();
        public static readonly SERVER_CMD_CARD CARD = new SERVER_CMD_CARD();
        public static readonly SERVER_CMD_SHOP SHOP = new SERVER_CMD_SHOP();
        public static readonly SERVER_CMD_CARAVAN CARAVAN = new SERVER_CMD_CARAVAN();
        public static readonly SERVER_CMD_LEADERBOARD LEADERBOARD = new SERVER_CMD_LEADERBOARD();
        public static readonly SERVER_CMD_TUTORIAL TUTORIAL = new SERVER_CMD_TUTORIAL();
        public static readonly SERVER_CMD_PACKAGE PACKAGE = new SERVER_CMD_PACKAGE();
        public static readonly SERVER_CMD_CLAN CLAN = new SERVER_CMD_CLAN();
        public static readonly SERVER_CMD_CLAN_BOSS CLAN_BOSS = new SERVER_CMD_CLAN_BOSS();
        public static readonly SERVER_CMD_BATTLE_EVENT BATTLE_EVENT = new SERVER_CMD_BATTLE_EVENT();
        public static readonly SERVER_CMD_CONQUER CONQUER = new SERVER_CMD_CONQUER();
        public static readonly SERVER_CMD_RESEARCH RESEARCH = new SERVER_CMD_RESEARCH();
        public static readonly SERVER_CMD_EVENT EVENT = new SERVER_CMD_EVENT();
        public static readonly SERVER_CMD_NEWS NEWS = new SERVER_CMD_NEWS();
    }

    public sealed class SERVER_CMD_RAID
    {
        /// <summary>
        /// The prefix ends with a dot, so each key reads as the prefix plus the action, for example
        /// Cmd.Raid.Scout.
        /// </summary>
        private const string _prefix = "Cmd.Raid.";

        public readonly string SCOUT = (_prefix + "Scout");
        public readonly string START = (_prefix + "Start");
        public readonly string UPDATE = (_prefix + "Update");
        public readonly string END = (_prefix + "End");
        public readonly string CLAIM_BONUS = (_prefix + "ClaimBonus");
        public readonly string RESOLVE = (_prefix + "Resolve");
    }

    public sealed class SERVER_CMD_PLAYER
    {
        /// <summary>
        /// Keys come out as Cmd.Player.Init, Cmd.Player.Sync and Cmd.Player.Profile, and
        /// RequestInitData sends INIT.
        /// </summary>
        private const string _prefix = "Cmd.Player.";

        public readonly string INIT = (_prefix + "Init");
        public readonly string SYNC = (_prefix + "Sync");
        public readonly string PROFILE = (_prefix + "Profile");
    }

    public sealed class SERVER_CMD_TUTORIAL
    {
        private const string _prefix = "Cmd.Tutorial.";

        public readonly string UPDATE = (_prefix + "Update");
        public readonly string GET = (_prefix + "Get");
    }

    public sealed class SERVER_CMD_MISC
    {
        /// <summary>
        /// Written out whole with no prefix constant, and its group in the key is Time, not Misc.
        /// </summary>
        public string SERVER_TIME = "Cmd.Time.ServerTime";
    }

    public sealed class SERVER_CMD_PACKAGE
    {
        /// <summary>
        /// Each package key is a full literal string, so with no shared prefix every key is edited
        /// on its own.
        /// </summary>
        public string LEVEL_UP = "Cmd.Package.LevelUp";
        public string CLAIM_REWARD = "Cmd.Package.ClaimReward";
        public string CLOSED_BETA = "Cmd.Package.ClosedBeta";
        public string CLAIM_MAIL_REWARD = "Cmd.Package.ClaimMailReward";
    }

    public sealed class SERVER_CMD_CHEST
    {
        /// <summary>
        /// Single key, Cmd.Chest.Open. The caravan and campaign groups have their own OpenChest
        /// keys.
        /// </summary>
        public string OPEN = "Cmd.Chest.Open";
    }

    public sealed class SERVER_CMD_CAMPAIGN
    {
        private const string _prefix = "Cmd.Campaign.";

        /// <summary>
        /// Campaign shares action names such as Start, Update and End with other groups. Only the
        /// prefix tells them apart: Cmd.Campaign.Start versus Cmd.Raid.Start.
        /// </summary>
        public readonly string START = (_prefix + "Start");
        public readonly string UPDATE = (_prefix + "Update");
        public readonly string END = (_prefix + "End");
        public readonly string OPEN_CHEST = (_prefix + "OpenChest");
        public readonly string CLAIM_CARD = (_prefix + "ClaimCard");
    }

    public sealed class SERVER_CMD_TRAINING
    {
        private const string _prefix = "Cmd.Training.";

        /// <summary>
        /// Two keys in one statement, giving Cmd.Training.Start and Cmd.Training.End.
        /// </summary>
        public string START = (_prefix + "Start"),END = (_prefix + "End");
    }
    public sealed class SERVER_CMD_ARMY
    {
        private const string _prefix = "Cmd.Army.";

        public string UPDATE = (_prefix + "Update");
    }

    public sealed class SERVER_CMD_CARD
    {
        private const string _prefix = "Cmd.Card.";

        /// <summary>
        /// UPGRADE and ADD resolve to Cmd.Card.Upgrade and Cmd.Card.Add.
        /// </summary>
        public string UPGRADE = (_prefix + "Upgrade"), ADD = (_prefix + "Add");
    }

    public sealed class SERVER_CMD_SHOP
    {
        private const string _prefix = "Cmd.Shop.";

        /// <summary>
        /// Six shop keys in one declaration. The concatenation runs once for the holder instance,
        /// giving strings such as Cmd.Shop.BuyChest.
        /// </summary>
        public string INFO = (_prefix + "Info"), BUY_GOLD = (_prefix + "BuyGold"), BUY_DIAMOND = (_prefix + "BuyDiamond"), BUY_CHEST = (_prefix + "BuyChest"), BUY_CARD = (_prefix + "BuyCard"), RESET_CHEST = (_prefix + "ResetChest");
        public string CLAIM_FREE_GIFT = (_prefix + "ClaimFreeGift");
    }

    public sealed class SERVER_CMD_CARAVAN
    {
        private const string _prefix = "Cmd.Caravan.";

        /// <summary>
        /// REFRESH and OPEN_CHEST give Cmd.Caravan.Refresh and Cmd.Caravan.OpenChest.
        /// </summary>
        public string REFRESH = (_prefix + "Refresh"), OPEN_CHEST = (_prefix + "OpenChest");
    }

    public sealed class SERVER_CMD_LEADERBOARD
    {
        private const string _prefix = "Cmd.Leaderboard.";

        /// <summary>
        /// Three lookups, each Cmd.Leaderboard. followed by GetSingle, GetClan or GetEvent.
        /// </summary>
        public string GET_SINGLE = (_prefix + "GetSingle"), GET_CLAN = (_prefix + "GetClan"), GET_EVENT = (_prefix + "GetEvent");
    }

    public sealed class SERVER_CMD_CLAN
    {
        private const string _prefix = "Cmd.Clan.";

        /// <summary>
        /// Clan keys run from Cmd.Clan.Create to Cmd.Clan.Edit. SEARCH sits on its own line but
        /// uses the same prefix.
        /// </summary>
        public string CREATE = (_prefix + "Create"), JOIN = (_prefix + "Join"), LEAVE = (_prefix + "Leave"), REQUEST_CARD = (_prefix + "RequestCard"), DONATE_CARD = (_prefix + "DonateCard"), EDIT = (_prefix +"Edit");
        public string SEARCH = (_prefix + "Search");
    }

    public sealed class SERVER_CMD_CLAN_BOSS
    {
        /// <summary>
        /// ClanBoss is one word in the prefix, so keys read Cmd.ClanBoss.Start, separate from the
        /// Cmd.Clan group.
        /// </summary>
        private const string _prefix = "Cmd.ClanBoss.";

        public string START = (_prefix + "Start"), END = (_prefix + "End");
    }

    public sealed class SERVER_CMD_BATTLE_EVENT
    {
        private const string _prefix = "Cmd.BattleEvent.";

        public string START = (_prefix + "Start"), END = (_prefix + "End");
    }

    public sealed class SERVER_CMD_CONQUER
    {
        private const string _prefix = "Cmd.Conquer.";

        /// <summary>
        /// Conquer adds Reset beside the Start and End pair that the other battle groups have.
        /// </summary>
        public string START = (_prefix + "Start"), END = (_prefix + "End"), RESET = (_prefix + "Reset");
    }

    public sealed class SERVER_CMD_RESEARCH
    {
        private const string _prefix = "Cmd.Research.";

        /// <summary>
        /// BOOST gives Cmd.Research.Boost, alongside Start and End.
        /// </summary>
        public string START = (_prefix + "Start"), END = (_prefix + "End"), BOOST = (_prefix + "Boost");
    }

    public sealed class SERVER_CMD_EVENT
    {
        private const string _prefix = "Cmd.Event.";

        public string INFO = (_prefix + "Info");
    }

    public sealed class SERVER_CMD_NEWS
    {
        private const string _prefix = "Cmd.News.";

        /// <summary>
        /// FETCH resolves to Cmd.News.Fetch.
        /// </summary>
        public string FETCH = (_prefix + "Fetch");
    }
}
