/*
 * Turns game happenings into GameAnalytics progression, design, business, resource and error
 * events through static methods that share no mutable state and can be called in any order. Design
 * event ids are built by joining the constant segments below with ":" so that each segment becomes
 * one level of the event hierarchy, and a numeric argument, when given, is attached as the event's
 * value. Methods that need the player's level read it from Player.Default and send nothing when it
 * or its Profile is null. Purchases are the one path that parses data: the store receipt is
 * decoded twice to reach the Google Play json and signature.
 */
using System;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Purchasing;

public class AnalyticsUtils
{
    #region ATTRIBUTES

    /// <summary>
    /// These strings are the event id segments that are actually sent, so changing a value renames
    /// the event in the analytics data and separates it from events already recorded under the old
    /// id.
    /// </summary>
    private const string APPLICATION    = "Application";
    private const string CAMPAIGN       = "Campaign";
    /// <summary>
    /// The value "CampaignStage" is what reaches the service, not the constant's name.
    /// </summary>
    private const string CAMPAIGN_SATE  = "CampaignStage";
    private const string PERFORMANCE    = "Performance";
    private const string NETWORK        = "Network";
    private const string PURCHASE       = "Purchase";
    private const string TIME           = "Time";
    private const string TIME_OUT       = "TimeOut";
    private const string USD            = "USD";
    private const string DIAMOND        = "Diamond";
    private const string GOLD           = "Gold";
    private const string TICKET         = "Ticket";



    private const string CARD           = "Card";
    private const string ADS            = "Ads";
    private const string TUTORIAL       = "Tutorial";
    private const string TUTORIAL_STAGE = "TutorialStage";
    private const string ARCHERY        = "Archery";
    private const string CLAN_BOSS      = "ClanBoss";

    private const string LEVEL_UP       = "LevelUp";
    private const string OPEN_CHEST     = "OpenChest";
    private const string COMPLETED      = "Completed";
    private const string COMPLETED_AT_LEVEL     = "CompletedAtLevel";
    private const string USE            = "Use";
    private const string VIEW           = "View";
    private const string VALUE          = "Value";
    private const string FIRST_START    = "FirstStart";
    private const string ACHIEVEMENT    = "Achievement";
    private const string REWARD         = "Reward";
    private const string PLAYER         = "Player";
    private const string BATTLE         = "Battle";
    private const string TOTAL          = "Total";
    private const string TYPE           = "Type";
    private const string REVENUE        = "Revenue";
    private const string ECPM           = "Ecpm";
    private const string ITEM_ID        = "ItemId";
    private const string Ad_NETWORK     = "AdNetwork";
    private const string START = "Start";
    private const string END = "End";
    private const string SCORE = "Score";


    #endregion


    #region CLASS

    /// <summary>
    /// Mirrors the JSON held in Product.receipt; JsonUtility maps public fields by exact name, so
    /// renaming a field stops it being filled and it keeps its empty default.
    /// </summary>
    private class Receipt
    {
        public string Store = string.Empty;
        public string TransactionID = string.Empty;
        public string Payload = string.Empty;

        public Receipt () { }
        public Receipt (string store, string transactionID, string payload)
        {
            Store = store;
            TransactionID = transactionID;
            Payload = payload;
        }
    }

    /// <summary>
    /// Filled from the Payload string of a Receipt, which is itself JSON; json and signature are
    /// passed on to the Google Play business event, and their lowercase names must match the keys.
    /// </summary>
    private class PayloadAndroid
    {
        public string json;
        public string signature;

        public PayloadAndroid () { json = signature = string.Empty; }
        public PayloadAndroid (string _json, string _signature)
        {
            json = _json;
            signature = _signature;
        }
    }

    #endregion


    #region PLAYER_PROGRESS

    /// <summary>
    /// Progression events take a status, a type and ids; matching Start and Complete reports depend
    /// on using the same type and id strings for both.
    /// </summary>
    public static void Tutorial_Start (string tutorialId)
    {
        GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, TUTORIAL, tutorialId);
    }

    public static void Tutorial_Stage_Start (string stageId)
    {
        GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, TUTORIAL_STAGE, stageId);
    }

    public static void Campaign_Start (string campaignId)
    {
        GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, CAMPAIGN, campaignId);
    }

    public static void Campaign_Completed (string campaignId)
    {
        GameAnalytics.NewProgressionEvent (GAProgressionStatus.Complete, CAMPAIGN, campaignId);
    }

    /// <summary>
    /// Failures go under the CampaignStage type with the campaign and stage as two levels, while
    /// Campaign_Start and Campaign_Completed use the Campaign type with one level, so they form
    /// separate progressions.
    /// </summary>
    public static void Campaign_Stage_Failed (string campaignId, string stageId)
    {
        GameAnalytics.NewProgressionEvent (GAProgressionStatus.Fail, CAMPAIGN_SATE, campaignId, stageId);
    }

    /// <summary>
    /// Each level is its own progression id, always sent as Start; level 7 gives "LevelUp" with
    /// "Level 7".
    /// </summary>
    public static void LevelUp (int level)
    {
        GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, LEVEL_UP, "Level " + level);
    }

    public static void Achievement (string achievementId)
    {
        GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, ACHIEVEMENT, achievementId);
    }

    #endregion

    #region APPLICATION

    /// <summary>
    /// Bat dau lan dau tien truy cap game thoi
    /// </summary>
    public static void App_FirstStart ()
    {
        // Sent with no value; the caller decides that this is the first start.
        GameAnalytics.NewDesignEvent (APPLICATION + ":" + FIRST_START);
    }

    #endregion

    #region PERFORMANCE

    /// <summary>
    /// The device language is the last segment so response times can be split by it, e.g. 250 on an
    /// English device becomes "Performance:Network:English" with value 250.
    /// </summary>
    public static void Performance_Network (int responseTime)
    {
        string language = Application.systemLanguage.ToString ();
        GameAnalytics.NewDesignEvent (PERFORMANCE + ":" + NETWORK + ":" + language, responseTime);
    }

    public static void Performance_Purchase (int responseTime)
    {
        string language = Application.systemLanguage.ToString ();
        GameAnalytics.NewDesignEvent (PERFORMANCE + ":" + PURCHASE + ":" + language, responseTime);
    }

    /// <summary>
    /// isTimeout only picks the segment: key "Login" with 3000 and isTimeout true gives
    /// "Performance:TimeOut:Login" with value 3000, otherwise "Performance:Time:Login".
    /// </summary>
    public static void Performance_Time (string key, int milisec, bool isTimeout = false)
    {
        if (isTimeout)
        {
            GameAnalytics.NewDesignEvent (PERFORMANCE + ":" + TIME_OUT + ":" + key, milisec);
        }
        else
        {
            GameAnalytics.NewDesignEvent (PERFORMANCE + ":" + TIME + ":" + key, milisec);
        }
    }
    #endregion

    #region CAMPAIGN

    /// <summary>
    /// The chest type is the deepest level, e.g.
    /// "Campaign:OpenChest:&lt;campaignId&gt;:&lt;chestType&gt;", with no value.
    /// </summary>
    public static void Campaign_OpenChest (string campaignId, string chestType)
    {
        GameAnalytics.NewDesignEvent (CAMPAIGN + ":" + OPEN_CHEST + ":" + campaignId + ":" + chestType);
    }

    /// <summary>
    /// Sends the level two ways: as the value of "Campaign:Completed:&lt;id&gt;" and inside the id
    /// "Campaign:CompletedAtLevel:&lt;id&gt;:Lvl.&lt;level&gt;"; nothing is sent without a loaded
    /// profile.
    /// </summary>
    public static void Campaign_Completed_AtLevel (string campaignId)
    {
        if (Player.Default != null && Player.Default.Profile != null)
        {
            int level = Player.Default.Profile.Level;
            GameAnalytics.NewDesignEvent (CAMPAIGN + ":" + COMPLETED + ":" + campaignId, level);
            GameAnalytics.NewDesignEvent (CAMPAIGN + ":" + COMPLETED_AT_LEVEL + ":" + campaignId + ":Lvl." + level);
        }
    }
    #endregion

    #region CARD

    /// <summary>
    /// The level is part of the id, so each card and level pair is counted separately, e.g.
    /// "Card:LevelUp:&lt;cardId&gt;:Lvl.3".
    /// </summary>
    public static void Card_LevelUp (string cardId, int cardLevel)
    {
        GameAnalytics.NewDesignEvent (CARD + ":" + LEVEL_UP + ":" + cardId + ":Lvl." + cardLevel);
    }

    public static void Card_Use (BattleType battleType, string charId)
    {
        if (Player.Default == null || Player.Default.Profile == null) return;

        // Boundaries handed to GameUtils.Get_LevelRange to build the player segment of the third
        // event.
        int[] lvlInterval = { 5, 10, 13, 16, 18, 20 };

        string lv = "Lv." + Player.Default.Profile.Level;

        int playerLv = Player.Default.Profile.Level;
        CharClass charClass = CharClass.None;
        CharType charType = CharType.Troop;

        string charid = string.Empty;
        string charClassType = string.Empty;
        // The ref arguments are filled by the parser; the defaults Troop and None are what gets
        // reported if it leaves them unchanged.
        GameUtils.ParseCharId (charId, ref charType, ref charClass, ref charid);
        // Generals and Advisors are grouped by their type, and every other card is grouped by its
        // class.
        if (charType == CharType.General ||
            charType == CharType.Advisor)
        {
            charClassType = charType.ToString ();
        }
        else
        {
            charClassType = charClass.ToString ();
        }

        // Replaces the exact-level string from above, so the third event is labelled by the result
        // of GameUtils.Get_LevelRange rather than by the raw level.
        lv = "Lv." + GameUtils.Get_LevelRange (playerLv, lvlInterval);

        // Card use base on type
        GameAnalytics.NewDesignEvent (CARD + ":" + USE + ":" + TYPE + ":" + charClassType + ":" + charid);
        //card use base on battle type
        GameAnalytics.NewDesignEvent (CARD + ":" + USE + ":" + BATTLE + ":" + battleType + ":" + charId);
        // The first event uses the parsed charid, while the battle and player events use the raw
        // charId passed in.
        GameAnalytics.NewDesignEvent (CARD + ":" + USE + ":" + PLAYER + ":" + lv + ":" + charId);
    }

    #endregion

    #region ADS

    /// <summary>
    /// eCPM is value per thousand views, so one view earns ecpm / 1000, e.g. 2.5 gives 0.0025;
    /// float division keeps the fraction. Each call sends six events: two view counts, then eCPM
    /// and revenue each under a Total id and a per-network id.
    /// </summary>
    public static void Ads_ViewValue (string adNetwork, string itemId, float ecpm)
    {
        float revenue = ecpm / 1000;
        GameAnalytics.NewDesignEvent (ADS + ":" + VIEW + ":" + Ad_NETWORK + ":" + adNetwork);
        GameAnalytics.NewDesignEvent (ADS + ":" + VIEW + ":" + ITEM_ID + ":" + itemId);

        GameAnalytics.NewDesignEvent (ADS + ":" + ECPM + ":" + TOTAL, ecpm);
        GameAnalytics.NewDesignEvent (ADS + ":" + ECPM + ":" + adNetwork, ecpm);

        GameAnalytics.NewDesignEvent (ADS + ":" + REVENUE + ":" + TOTAL, revenue);
        GameAnalytics.NewDesignEvent (ADS + ":" + REVENUE + ":" + adNetwork, revenue);
    }

    #endregion

    #region ARCHERY

    /// <summary>
    /// The cost is fixed here: one ticket, or 10 diamonds when useDiamond is true, and it is sent
    /// as the event value.
    /// </summary>
    public static void Archery_Start (bool useDiamond)
    {
        string resource = TICKET;
        int resourceValue = 1;
        if (useDiamond)
        {
            resource = DIAMOND;
            resourceValue = 10;
        }
        GameAnalytics.NewDesignEvent (ARCHERY + ":" + USE + ":" + resource, resourceValue);
    }

    public static void Archery_Reward (string reward, int quantity)
    {
        GameAnalytics.NewDesignEvent (ARCHERY + ":" + REWARD + ":" + reward, quantity);
    }

    #endregion

    #region ClanBoss
    /// <summary>
    /// The Total id counts every start and the clan id counts starts per clan.
    /// </summary>
    public static void ClanBoss_Start (string clanId)
    {
        GameAnalytics.NewDesignEvent (CLAN_BOSS + ":" + START + ":" + TOTAL);
        GameAnalytics.NewDesignEvent (CLAN_BOSS + ":" + START + ":" + clanId);
    }

    /// <summary>
    /// The score is attached only to the per-clan event; the Total event carries no value.
    /// </summary>
    public static void ClanBoss_End (string clanId, int score)
    {
        GameAnalytics.NewDesignEvent (CLAN_BOSS + ":" + END + ":" + TOTAL);
        GameAnalytics.NewDesignEvent (CLAN_BOSS + ":" + END + ":" + clanId, score);
    }
    #endregion

    #region RESOURCE

    /// <summary>
    /// The price is always reported as USD cents, rounded to the nearest cent (4.99 is 499).
    /// shopType is passed both as the item type and as the cart type.
    /// </summary>
    public static void BuyIAP (Product product, string shopType, string productId, float price)
    {
        string currency = USD;
        int pPrice = Mathf.RoundToInt(price * 100);
        string itemType = shopType;

        // The receipt JSON holds Payload as a string, so it is parsed a second time to reach the
        // json and signature that Google Play validation needs.
        Receipt receipt = JsonUtility.FromJson<Receipt> (product.receipt);
        PayloadAndroid payload = JsonUtility.FromJson<PayloadAndroid> (receipt.Payload);

        // return: single resource collect event
        // analytics
        GameAnalytics.NewBusinessEventGooglePlay (currency, pPrice, itemType, productId, shopType, payload.json,
            payload.signature);
    }

    /// <summary>
    /// Records the purchase in cents as a USD source, with USD also as the item type and itemId
    /// naming the item.
    /// </summary>
    public static void Resource_AddIAP (float price, string itemId)
    {
        // return: single resource collect event
        // analytics
        int priceInCents = Mathf.RoundToInt(price * 100);

        GameAnalytics.NewResourceEvent (GAResourceFlowType.Source, USD, priceInCents, USD, itemId);
    }

    /// <summary>
    /// Source means the player gained the amount and Sink means it was spent; each currency uses
    /// its own name as both the currency and the item type.
    /// </summary>
    public static void Resource_AddDiamond (uint diamond, string itemId)
    {
        // return: single resource collect event
        // analytics
        GameAnalytics.NewResourceEvent (GAResourceFlowType.Source, DIAMOND, diamond, DIAMOND, itemId);
    }

    public static void Resource_SpendDiamond (uint diamond, string itemId)
    {
        // return: single resource collect event
        // analytics
        GameAnalytics.NewResourceEvent (GAResourceFlowType.Sink, DIAMOND, diamond, DIAMOND, itemId);
    }

    public static void Resource_AddGold (uint gold, string itemId)
    {
        // return: single resource collect event
        // analytics
        GameAnalytics.NewResourceEvent (GAResourceFlowType.Source, GOLD, gold, GOLD, itemId);
    }

    public static void Resource_SpendGold (uint gold, string itemId)
    {
        // return: single resource collect event
        // analytics
        GameAnalytics.NewResourceEvent (GAResourceFlowType.Sink, GOLD, gold, GOLD, itemId);
    }

    /// <summary>
    /// Honor uses a literal string, so it must be spelled the same way here and in
    /// Resource_SpendHonor to stay one currency.
    /// </summary>
    public static void Resource_AddHonor (uint value, string itemId)
    {
        GameAnalytics.NewResourceEvent (GAResourceFlowType.Source, "Honor", value, "Honor", itemId);
    }

    public static void Resource_SpendHonor (uint value, string itemId)
    {
        GameAnalytics.NewResourceEvent (GAResourceFlowType.Sink, "Honor", value, "Honor", itemId);
    }

    #endregion

    #region ERROR

    /// <summary>
    /// The message is sent unchanged; only the severity differs between Log_Info and Log_Error.
    /// </summary>
    public static void Log_Info (string message)
    {
        GameAnalytics.NewErrorEvent (GAErrorSeverity.Info, message);
    }

    public static void Log_Error (string message)
    {
        GameAnalytics.NewErrorEvent (GAErrorSeverity.Error, message);
    }

    #endregion
}
