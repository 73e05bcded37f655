/*
 * Loads the single leaderboard and an event leaderboard through cloud commands. Each has its own
 * listener event and its own cached list, capped at 50 entries. Results reach callers only through
 * the listeners and the single board's callback, never as return values. The event board is always
 * fetched, while the single board is fetched only while _cacheTimedOut is set and otherwise replayed
 * from memory.
 */
using System.Collections.Generic;

using BRIVETO;
using BRIVETO.Json;
using BRIVETO.PlayFab;

using UnityEngine.Events;

public class LeaderboardManager
{
	private class OnLeaderBoardLoaded : UnityEvent<List<LeaderboardPlayerData>> { }

	private OnLeaderBoardLoaded _onLeaderBoardLoaded = new OnLeaderBoardLoaded();
	private OnLeaderBoardLoaded _onLeaderBoardEventLoaded = new OnLeaderBoardLoaded();

	private List<LeaderboardPlayerData> _listSingle = new List<LeaderboardPlayerData>();
	private List<LeaderboardPlayerData> _listEvent = new List<LeaderboardPlayerData>();

	/// <summary>
	/// While this is true the single board is fetched; otherwise the cached list is sent to the
	/// listeners again at once.
	/// </summary>
	private bool _cacheTimedOut = true;

	public LeaderboardManager()
	{
		
	}

	public void SetListener(UnityAction<List<LeaderboardPlayerData>> listener)
	{
		_onLeaderBoardLoaded.AddListener(listener);
	}

	public void SetEventListener(UnityAction<List<LeaderboardPlayerData>> listener)
	{
		_onLeaderBoardEventLoaded.AddListener(listener);
	}

	public void RemoveListener(UnityAction<List<LeaderboardPlayerData>> listener)
	{
		_onLeaderBoardLoaded.RemoveListener(listener);
	}

	public void RemoveEventListener(UnityAction<List<LeaderboardPlayerData>> listener)
	{
		_onLeaderBoardEventLoaded.RemoveListener(listener);
	}

	public void LoadEventListAsync(string eventName)
	{
		CloudScriptCommand cmd = new CloudScriptCommand
		{
			CommandKey = CMD.LEADERBOARD.GET_EVENT,
			CallBack = (object obj) =>
			{
				// The same list instance is cleared and refilled on each load. Listeners that keep
				// the list see it change, so they should copy it to keep a snapshot.
				_listEvent.Clear();

				JsonReader jsonData = new JsonReader(obj).Get("Data");
				// Keeps at most 50 entries in response order. A shorter response gives a shorter
				// list.
				for (int i = 0; i < jsonData.Count && i < 50; i++)
				{
					_listEvent.Add(jsonData.Deserialize<LeaderboardPlayerData>(i));
				}

				_onLeaderBoardEventLoaded.Invoke(_listEvent);
			},
			Parameters = new Dictionary<string, string>() { { "EventName", eventName } }
		};
		Network.PushCommand(cmd, Network.Priority.Skippable);
	}

	public void LoadSingleListAsync(UnityAction<List<LeaderboardPlayerData>> callback)
	{
		if(_cacheTimedOut)
		{
			CloudScriptCommand cmd = new CloudScriptCommand
			{
				CommandKey = CMD.LEADERBOARD.GET_SINGLE,
				CallBack = (object obj) =>
				{
					_listSingle.Clear();

					JsonReader jsonData = new JsonReader(obj).Get("Data");
					for (int i = 0; i < jsonData.Count && i < 50; i++)
					{
						_listSingle.Add(jsonData.Deserialize<LeaderboardPlayerData>(i));
					}
					_cacheTimedOut = false;

					_onLeaderBoardLoaded.Invoke(_listSingle);
					callback(_listSingle);
				}
			};
			Network.PushCommand(cmd, Network.Priority.Skippable);
		}
		else
		{
			_onLeaderBoardLoaded.Invoke(_listSingle);
			callback(_listSingle);
		}
	}
}
