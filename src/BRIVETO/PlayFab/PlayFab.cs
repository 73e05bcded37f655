/*
 * Defines the command object that PlayFabClient queues and sends, and the key/value pair used to
 * build its parameters.
 */
using BRIVETO.DataCache;
using BRIVETO.Json;
using BRIVETO.Utility;
using System;
using System.Collections.Generic;
using PF = PlayFab.Samples.PlayFabClientInstanceAPI;
using PlayFab;
using PlayFab.ClientModels;

namespace BRIVETO.PlayFab
{

    public class CloudScriptCommand
    {
        public string CommandKey;
        public double Date;

        public Dictionary<string, string> Parameters;

        public Action<object> CallBack;
        public readonly string CommandId;

        public CloudScriptCommand()
        {
            // This form sets only the id. Date stays 0 and Parameters null until the caller fills
            // them, as RequestInitData does.
            CommandId = BRIVETO.Utility.StringUtils.RandomString("UUnnUn");
        }
        public CloudScriptCommand(string cmd, ScriptParameters[] args, Action<object> callBack)
        {
            CommandKey = cmd;
            Date = ServerTime.Now;

            Parameters = new Dictionary<string, string>();
            for (int i = 0; i < args.Length; i++)
            {
                // Indexer assignment, so a repeated key keeps its last value. A null args array
                // throws here.
                Parameters[args[i].key] = args[i].value;
            }
            CallBack = callBack;

            // PushCommand matches a reply's CommandId against this id.
            CommandId = BRIVETO.Utility.StringUtils.RandomString("UUnnUn");
        }
    }
}

[System.Serializable]
public class ScriptParameters
{
    public string key;
    public string value;
}
