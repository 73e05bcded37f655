/*
 * Asks the server for a raid scout target through a cloud script command and keeps the reply.
 * Scout clears the stored result, so Scouting reads true until OnScoutResponse stores the reply.
 * Each defender found in a reply is added to a history that is sent with the next request.
 */
using BRIVETO.PlayFab;
using System.Collections.Generic;
using BRIVETO.Json;

public static class Spy
{
	static object _scoutResult;
	public static bool Scouting {
		get { return _scoutResult == null; }
	}
	public static object Result {
		get { return _scoutResult; }
	}

	static void OnScoutResponse(object result) {
		// The reply is read as Data.ScoutData. When either level is absent, nothing is added to
		// the history.
		JsonReader j = new JsonReader(result).Get("Data");
		ScoutData data = j == null ? null : j.Deserialize<ScoutData>("ScoutData");
		if (data != null) {
			_scoutHistory.Add(data.DefenderProfile.PlayfabId);
		}
		// The raw response is kept, and Result returns it unparsed, with or without ScoutData.
		_scoutResult = result;
	}

	/// <summary>
	/// Ids of defenders already scouted, sent as the JSON "History" parameter. The
	/// resetScoutHistory argument replaces the list with an empty one.
	/// </summary>
	static List<string> _scoutHistory = new List<string>();

	public static void Scout(bool resetScoutHistory = false)
	{
        PlayerData playerData = Player.Default.Data;
        ProfileData profileData = Player.Default.Profile;

        // Clearing the result first makes Scouting true until this command's reply arrives.
        _scoutResult = null;
		if (resetScoutHistory) {
			_scoutHistory = new List<string>();
		}

		CloudScriptCommand command = new CloudScriptCommand {
			CommandKey = CMD.RAID.SCOUT,
			CallBack = OnScoutResponse,
			Parameters = new Dictionary<string, string> {
				{
					"History",
						JsonWriter.Serialize(_scoutHistory)
				}
			}
		};
		PlayFabClient.PushCommand(command);
	}
}
