// Stand-in for PlayFab's PlayFabClientAPI: the client calls, answered by the game server stand-in on
// a later frame.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using Server;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        // The player this client registered or logged in as.
        static string _playFabId;

        public static void RegisterPlayFabUser(RegisterPlayFabUserRequest request, Action<RegisterPlayFabUserResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            // customData and extraHeaders are ignored by every call in this stub, whereas PlayFab
            // hands customData back on the result.
            PlayFabCall.Send(server =>
            {
                // RequireBothUsernameAndEmail is ignored and no email is asked for, where PlayFab
                // by default requires one alongside the username.
                Account account = server.Register(request.Username, request.Password, request.DisplayName);
                _playFabId = account.PlayFabId;
                return new RegisterPlayFabUserResult { PlayFabId = account.PlayFabId, Username = account.Username };
            }, resultCallback, errorCallback);
        }

        public static void LoginWithPlayFab(LoginWithPlayFabRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabCall.Send(server =>
            {
                Account account = server.Login(request.Username, request.Password);
                _playFabId = account.PlayFabId;
                return new LoginResult { PlayFabId = account.PlayFabId, InfoResultPayload = Payload(account, request.InfoRequestParameters) };
            }, resultCallback, errorCallback);
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabCall.Send(server =>
            {
                var data = new Dictionary<string, string>();
                foreach (KeyValuePair<string, string> pair in server.TitleData)
                {
                    if (request.Keys == null || request.Keys.Contains(pair.Key))
                    {
                        data[pair.Key] = pair.Value;
                    }
                }
                return new GetTitleDataResult { Data = data };
            }, resultCallback, errorCallback);
        }

        // A null value removes its key.
        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabCall.Send(server =>
            {
                Account account = LoggedIn(server);
                // The request's Permission is ignored here; PlayFab stores the keys as private
                // unless public is asked for.
                return server.Run(() =>
                {
                    foreach (KeyValuePair<string, string> pair in request.Data ?? new Dictionary<string, string>())
                    {
                        if (pair.Value == null)
                        {
                            account.UserData.Remove(pair.Key);
                        }
                        else
                        {
                            account.UserData[pair.Key] = pair.Value;
                        }
                    }
                    return new UpdateUserDataResult();
                });
            }, resultCallback, errorCallback);
        }

        // Only the statistics the player has are listed; no names asks for all of them.
        public static void GetPlayerStatistics(GetPlayerStatisticsRequest request, Action<GetPlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabCall.Send(server =>
            {
                Account account = LoggedIn(server);
                var statistics = new List<StatisticValue>();
                foreach (KeyValuePair<string, int> pair in account.Statistics)
                {
                    if (request.StatisticNames == null || request.StatisticNames.Contains(pair.Key))
                    {
                        statistics.Add(new StatisticValue { StatisticName = pair.Key, Value = pair.Value });
                    }
                }
                return new GetPlayerStatisticsResult { Statistics = statistics };
            }, resultCallback, errorCallback);
        }

        public static void GetCharacterReadOnlyData(GetCharacterDataRequest request, Action<GetCharacterDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabCall.Send(server =>
            {
                Account account = LoggedIn(server);
                Dictionary<string, string> data;
                if (request.CharacterId == null || !account.Characters.TryGetValue(request.CharacterId, out data))
                {
                    throw new ServerException("CharacterNotFound", "Character not found");
                }
                return new GetCharacterDataResult { CharacterId = request.CharacterId, Data = Records(data) };
            }, resultCallback, errorCallback);
        }

        // The function's answer comes as FunctionResult; a function that throws gives Error instead.
        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabCall.Send(server =>
            {
                Account account = LoggedIn(server);
                JObject args = request.FunctionParameter == null ? new JObject() : JObject.FromObject(request.FunctionParameter);
                // Logs stays null in this stub, where PlayFab lists the function's log statements.
                var result = new ExecuteCloudScriptResult();
                try
                {
                    result.FunctionResult = CloudScript.Run(server, account, request.FunctionName, args);
                }
                catch (ServerException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    result.Error = new ScriptExecutionError { Error = "JavascriptException", Message = e.Message, StackTrace = e.ToString() };
                }
                return result;
            }, resultCallback, errorCallback);
        }

        static Account LoggedIn(GameServer server)
        {
            Account account = _playFabId == null ? null : server.FindById(_playFabId);
            if (account == null)
            {
                throw new ServerException("NotAuthenticated", "Not logged in");
            }
            return account;
        }

        // With InfoRequestParameters the payload is there, holding what was asked for.
        static GetPlayerCombinedInfoResultPayload Payload(Account account, GetPlayerCombinedInfoRequestParams ask)
        {
            if (ask == null)
            {
                return null;
            }
            // GetUserVirtualCurrency and GetUserAccountInfo are ignored here, so those parts of
            // PlayFab's payload never come.
            var payload = new GetPlayerCombinedInfoResultPayload();
            if (ask.GetUserData)
            {
                payload.UserData = Records(account.UserData);
            }
            if (ask.GetUserReadOnlyData)
            {
                payload.UserReadOnlyData = Records(account.ReadOnlyData);
            }
            if (ask.GetPlayerProfile)
            {
                payload.PlayerProfile = new PlayerProfileModel { AvatarUrl = account.AvatarUrl };
            }
            return payload;
        }

        static Dictionary<string, UserDataRecord> Records(Dictionary<string, string> data)
        {
            var records = new Dictionary<string, UserDataRecord>();
            foreach (KeyValuePair<string, string> pair in data)
            {
                records[pair.Key] = new UserDataRecord { Value = pair.Value };
            }
            return records;
        }
    }
}
