// Stand-in for PlayFab's PlayFab.ServerModels: cloud script run with the server API.
namespace PlayFab.ServerModels
{
    public class ExecuteCloudScriptServerRequest
    {
        public string PlayFabId;
        public string FunctionName;
        public object FunctionParameter;
    }

    public class ExecuteCloudScriptResult
    {
        // The function's answer as a JSON object (Newtonsoft JObject), as BRIVETO.Json.JsonReader takes it.
        public object FunctionResult;
        public PlayFab.ClientModels.ScriptExecutionError Error;
    }
}
