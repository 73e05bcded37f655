// Stand-in for PlayFab's PlayFab.ClientModels: the requests and results the game's client calls use.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class GetPlayerCombinedInfoRequestParams
    {
        public bool GetPlayerProfile;
        public bool GetUserReadOnlyData;
        public bool GetUserData;
        public bool GetUserVirtualCurrency;
        public bool GetUserAccountInfo;
    }

    public class LoginWithPlayFabRequest
    {
        public string Username;
        public string Password;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
        public bool? LoginTitlePlayerAccountEntity;
    }

    public class LoginResult
    {
        public string PlayFabId;
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }

    public class GetPlayerCombinedInfoResultPayload
    {
        public Dictionary<string, UserDataRecord> UserData;
        public Dictionary<string, UserDataRecord> UserReadOnlyData;
        public PlayerProfileModel PlayerProfile;
    }

    public class UserDataRecord
    {
        public string Value;
    }

    public class PlayerProfileModel
    {
        public string AvatarUrl;
    }

    public class RegisterPlayFabUserRequest
    {
        public string DisplayName;
        public string Username;
        public string Password;
        public bool? RequireBothUsernameAndEmail;
    }

    public class RegisterPlayFabUserResult
    {
        public string PlayFabId;
        public string Username;
    }

    public class GetTitleDataRequest
    {
        public List<string> Keys;
    }

    public class GetTitleDataResult
    {
        public Dictionary<string, string> Data;
    }

    public enum UserDataPermission
    {
        Private,
        Public
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
        public UserDataPermission? Permission;
    }

    /// <summary>
    /// Empty in this stub; PlayFab's UpdateUserDataResult carries the data version after the
    /// update.
    /// </summary>
    public class UpdateUserDataResult
    {
    }

    public class GetPlayerStatisticsRequest
    {
        public List<string> StatisticNames;
    }

    public class GetPlayerStatisticsResult
    {
        public List<StatisticValue> Statistics;
    }

    public class StatisticValue
    {
        public string StatisticName;
        public int Value;
    }

    public class GetCharacterDataRequest
    {
        public string CharacterId;
    }

    public class GetCharacterDataResult
    {
        public string CharacterId;
        public Dictionary<string, UserDataRecord> Data;
    }

    public class ExecuteCloudScriptRequest
    {
        public string FunctionName;
        public object FunctionParameter;
    }

    public class ExecuteCloudScriptResult
    {
        // The function's answer as a JSON object (Newtonsoft JObject), as BRIVETO.Json.JsonReader takes it.
        public object FunctionResult;
        public ScriptExecutionError Error;
        public List<LogStatement> Logs;
    }

    public class ScriptExecutionError
    {
        public string Error;
        public string Message;
        public string StackTrace;
    }

    /// <summary>
    /// Empty in this stub; PlayFab's LogStatement carries a level, a message and data.
    /// </summary>
    public class LogStatement
    {
    }
}
