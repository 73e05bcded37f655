/*
 * One timed game event as the title data "GameEventData" or Cmd.Event.Info gives it:
 * {"Type": "ClanBossBattle", "StartDate": "2024-05-01T00:00:00Z", "Duration": 604800000,
 * "Meta": {...}}. Its settings are built by the Create factory of its kind's meta class, and its
 * status follows the server time.
 */
using System;
using BRIVETO.Json;
using BRIVETO.PlayFab;
using BRIVETO.Utility;

public class GameEventData
{
    public GameEventData(JsonReader jsonReader)
    {
        Type = (GameEventType)Enum.Parse(typeof(GameEventType), jsonReader.GetString("Type"), true);
        StartDate = TimeConverter.TotalTicks(jsonReader.GetString("StartDate"));
        Duration = jsonReader.GetDouble("Duration");
        Meta = CreateMeta(Type, jsonReader.Get("Meta") ?? new JsonReader());
    }

    public GameEventType Type { get; private set; }

    /// <summary>
    /// Milliseconds since the Unix epoch, as ServerTime.Now.
    /// </summary>
    public double StartDate { get; private set; }

    /// <summary>
    /// In milliseconds.
    /// </summary>
    public double Duration { get; private set; }

    /// <summary>
    /// The kind's own settings; callers cast it to that kind's meta class.
    /// </summary>
    public IGameEventMeta Meta { get; private set; }

    /// <summary>
    /// Waiting before StartDate, Running until its Duration is over, then Ended.
    /// </summary>
    public GameEventStatus Status
    {
        get
        {
            double now = ServerTime.Now;
            if (now < StartDate)
            {
                return GameEventStatus.Waiting;
            }
            return now < StartDate + Duration ? GameEventStatus.Running : GameEventStatus.Ended;
        }
    }

    private static IGameEventMeta CreateMeta(GameEventType type, JsonReader meta)
    {
        switch (type)
        {
            case GameEventType.ClanBossBattle:
                return BossEventMeta.Create(meta);
            case GameEventType.Halloween:
            case GameEventType.BattleEvent:
                return BattleEventMeta.Create(meta);
            case GameEventType.RushResource:
                return RushResourceEventMeta.Create(meta);
            case GameEventType.CardInChest:
                return CardInChestEventMeta.Create(meta);
            case GameEventType.ResourceInChest:
                return ResourceInChestEventMeta.Create(meta);
            case GameEventType.ShopDiscount:
                return ShopDiscountEventMeta.Create(meta);
            case GameEventType.ArcheryContest:
                return ArcheryContestMeta.Create(meta);
        }
        return null;
    }
}
