/*
 * Reads caravan slot data from the player's stored data and sends open-chest and refresh commands
 * through the PlayFab client queue. Slots are stored under a fixed key prefix plus an index from 0
 * to 3, and the current slot has its own key. Command results arrive later through callbacks.
 */
using BRIVETO.Json;
using BRIVETO.PlayFab;
using System;
using System.Collections.Generic;

public class CaravanManager {
    public CaravanSlotData OngoingSlot {
        get { return Player.GetData<CaravanSlotData>("Slot.Caravan.Current"); }
    }

    public Action OnDataRefreshed;

    public CaravanSlotData GetSlot(int index) {
        // An index outside 0..3 returns null without reading player data.
        if (index < 0 || index > 3) return null;
        return Player.GetData<CaravanSlotData>("Slot.Caravan." + index);
    }

    public List<CaravanSlotData> GetAllSlots() {
        var list = new List<CaravanSlotData>();
        // Produces four entries in index order, each being whatever GetSlot returns.
        for (int i = 0; i < 4; ++i) list.Add(GetSlot(i));
        return list;
    }

    public void OpenChest(int index, System.Action<List<RewardItemData>> callback) {
        var cmd = new CloudScriptCommand() {
            CommandKey = CMD.CARAVAN.OPEN_CHEST,
            Parameters = new Dictionary<string, string>() {
                { "Id", "Slot.Caravan." + index }
            },
            CallBack = (result)=> {
                // Parses the response and deserializes each element of its Data.ChestItems array
                // into a reward; the caller's callback is optional.
                var data = new JsonReader( result ).Get("Data");
                var jsonList = data.Get("ChestItems");
                var rewardList = new List<RewardItemData>();
                for (int i = 0; i < jsonList.Count; ++i) {
                    rewardList.Add(jsonList.Deserialize<RewardItemData>(i));
                }
                if(callback != null) {
                    callback(rewardList);
                }
            }
        };
        PlayFabClient.PushCommand(cmd);
    }

    public void Refresh() {
        var cmd = new CloudScriptCommand() {
            CommandKey = CMD.CARAVAN.REFRESH,
            CallBack = (result) => {
                // The response content is not read; listeners are only told that the refresh
                // finished.
                if(OnDataRefreshed != null) {
                    OnDataRefreshed();
                }
            }
        };
        PlayFabClient.PushCommand(cmd);
    }
}
