// Stand-in for PlayFab's PlayFabServerAPI: cloud script run for a player named by id, answered by
// the game server stand-in on a later frame.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using PlayFab.ServerModels;
using Server;

namespace PlayFab
{
    public static class PlayFabServerAPI
    {
        /// <summary>
        /// customData and extraHeaders are ignored here; PlayFab hands customData back on the
        /// result and sends the headers with the request.
        /// </summary>
        public static void ExecuteCloudScript(ExecuteCloudScriptServerRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabCall.Send(server =>
            {
                JObject args = request.FunctionParameter == null ? new JObject() : JObject.FromObject(request.FunctionParameter);
                var result = new ExecuteCloudScriptResult();
                try
                {
                    result.FunctionResult = CloudScript.Run(server, server.FindById(request.PlayFabId), request.FunctionName, args);
                }
                catch (ServerException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    result.Error = new PlayFab.ClientModels.ScriptExecutionError { Error = "JavascriptException", Message = e.Message, StackTrace = e.ToString() };
                }
                return result;
            }, resultCallback, errorCallback);
        }
    }
}
