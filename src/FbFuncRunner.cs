/*
 * Sends a named command and its data to a cloud function backend as a JSON POST. The production or
 * development endpoint is chosen by comparing the current PlayFab title id; both come from the
 * NetworkConfigs settings (here the one server stand-in).
 */
using PlayFab;
using BRIVETO.Json;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class FbFuncRunner
{
    private static readonly string C_ProductionTitleId = NetworkConfigs.PlayFab.TitleId;
    private static readonly string C_ExecuteCommand = NetworkConfigs.Firebase.FunctionUrl;
    private static readonly string C_ExecuteCommandDev = NetworkConfigs.Firebase.FunctionUrl;

    private static string ExecuteCommand
    {
        get
        {
            // Any other title id, including an unset one, selects the development endpoint.
            if (PlayFabSettings.TitleId == C_ProductionTitleId)
                return C_ExecuteCommand;

            return C_ExecuteCommandDev;
        }
    }

    public static void Execute(string cmd, Dictionary<string, object> data)
    {
        // Writes into the caller's dictionary in place, overwriting any existing Command or Server
        // entries.
        data["Command"] = cmd;
        data["Server"] = PlayFabSettings.TitleId;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic["Content-Type"] = "application/json";
        byte[] bytes = Encoding.UTF8.GetBytes(JsonWriter.Serialize(data));
        // Constructing WWW with a body starts the POST request.
        WWW download = new WWW(ExecuteCommand, bytes, dic);
    }
}
