/*
 * Tracks four caravan chest slots (0 to 3) and an ongoing slot, all read from player data under
 * "Slot.Caravan.*" keys. Opening a chest and refreshing both go through cloud script commands.
 * Only Refresh notifies the registered listeners, and it sends them no data, so listeners must
 * read the slots again themselves.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

using Firebase.Database;

using BRIVETO;
using BRIVETO.Json;
using BRIVETO.PlayFab;

public class CaravanManager
{
	private UnityEvent _onDataRefreshed = new UnityEvent();

	public CaravanManager()
	{
	}

	public CaravanSlotData OngoingSlot
	{
		get
		{
			return Player.GetData<CaravanSlotData>("Slot.Caravan.Current");
		}
	}

	public void SetRefreshListener(UnityAction listener)
	{
		_onDataRefreshed.AddListener(listener);
	}

	public void RemoveRefreshListener(UnityAction listener)
	{
		_onDataRefreshed.RemoveListener(listener);
	}

	/// <summary>
	/// Only indexes 0 to 3 are accepted; any other index returns null without reading player data.
	/// For example, index 2 reads the key "Slot.Caravan.2".
	/// </summary>
	public CaravanSlotData GetSlot(int index)
	{
		if (index < 0 || index > 3)
		{
			return null;
		}

		return Player.GetData<CaravanSlotData>("Slot.Caravan." + index);
	}

	public List<CaravanSlotData> GetAllSlots()
	{
		List<CaravanSlotData> result = new List<CaravanSlotData>();

		// Always returns four entries in index order, matching the range GetSlot accepts.
		for (int i = 0; i < 4; i++)
		{
			result.Add(GetSlot(i));
		}

		return result;
	}

	public void OpenChest(int index, Action<List<RewardItemData>> callback)
	{
		// The index is not range-checked here. It builds the same key format as GetSlot, and the
		// rewards list keeps the order of the response's ChestItems array.
		CloudScriptCommand cmd = new CloudScriptCommand
		{
			CommandKey = CMD.CARAVAN.OPEN_CHEST,
			Parameters = new Dictionary<string, string> { { "Id", "Slot.Caravan." + index } },
			CallBack = (object result) =>
			{
				JsonReader chestItems = new JsonReader(result).Get("Data").Get("ChestItems");

				List<RewardItemData> rewards = new List<RewardItemData>();

				for (int i = 0; i < chestItems.Count; i++)
				{
					rewards.Add(chestItems.Deserialize<RewardItemData>(i));
				}

				if (callback != null)
				{
					callback(rewards);
				}
			}
		};
		Network.PushCommand(cmd, Network.Priority.Required);
	}

	public void Refresh()
	{
		CloudScriptCommand cmd = new CloudScriptCommand
		{
			CommandKey = CMD.CARAVAN.REFRESH,
			CallBack = (object result) => 
			{
				// The response is ignored; listeners are only told to re-query the slots.
				_onDataRefreshed.Invoke();
			}
		};
		Network.PushCommand(cmd, Network.Priority.Required);
	}
}
