/*
 * Talks to the PlayFab client API. Creating or logging into an account by username sets a static
 * logged-in flag, after which cloud-script commands are sent one at a time. PushCommand sends a
 * command through ExectuteScript to the Execute function; while that one awaits its reply, later
 * ones wait in a first-in, first-out list. A reply with a matching CommandId runs the command's
 * callback and the reply's Actions through ServerActionController, then clears the current command
 * and sends the next waiting one. All state is static, so every instance, Default included, shares
 * one queue.
 */
using BRIVETO.DataCache;
using BRIVETO.Json;
using BRIVETO.Utility;
using System;
using System.Collections.Generic;
using PF = PlayFab.Samples.PlayFabClientInstanceAPI;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Samples;

namespace BRIVETO.PlayFab
{
    public class PlayFabClient : INetworkListener
    {

        private static PlayFabClient _default;

        /// <summary>
        /// Created on first access. Its instance methods are the network listener hooks, while
        /// command state lives in static fields.
        /// </summary>
        public static PlayFabClient Default
        {
            get
            {
                if (_default == null)
                {
                    _default = new PlayFabClient();
                }
                return _default;
            }
        }

        public void OnNetworkConnected()
        {
            // Resends the command still awaiting a reply, which PushCommand accepts because it
            // equals _curCmd, and it keeps the same CommandId. Otherwise this starts the oldest
            // waiting command.
            if (_curCmd != null)
            {
                PushCommand(_curCmd);
            }
            else if (_waitingCmds.Count > 0)
            {
                var cmd = _waitingCmds[0];
                _waitingCmds.RemoveAt(0);
                PushCommand(cmd);
            }
        }

        public void OnNetworkDisconnected()
        {
        }

        public void OnNetworkSlowed()
        {
        }

        /// <summary>
        /// Commands held while another awaits its reply. Index 0 is taken next.
        /// </summary>
        private static List<CloudScriptCommand> _waitingCmds = new List<CloudScriptCommand>();

        private static bool _loggedIn = false;
        private static CloudScriptCommand _curCmd;
        /// <summary>
        /// Id of the last command sent. ClearCommand leaves it in place.
        /// </summary>
        private static string _curCmdId;


        public static void RequestInitData(Action<object> callback)
        {
            var cmd = new CloudScriptCommand
            {
                CommandKey = CMD.PLAYER.INIT,
                CallBack = callback
            };
            // A positive cached PlayFab.SkipTutorial flag adds SkipTutorial=true. Otherwise
            // Parameters stays null, which PushCommand treats as empty. Date is left at 0.
            bool skipTutorial = DataCache.DataCache.GetInt("PlayFab.SkipTutorial", 0) > 0;
            if (skipTutorial)
            {
                cmd.Parameters = new Dictionary<string, string>
                {
                    { "SkipTutorial", "true" }
                };
            }
            PushCommand(cmd);
        }

        public static void CreateNewUser(Action<bool> loginCallBack)
        {
            var username = BRIVETO.Utility.StringUtils.RandomString("UUnUnnUnUU");

            var request = new RegisterPlayFabUserRequest
            {
                DisplayName = "Player " + BRIVETO.Utility.StringUtils.RandomString("UUnnUU"),
                Username = username,
                Password = "123456",
                RequireBothUsernameAndEmail = false
            };
            PlayFabClientAPI.RegisterPlayFabUser(request,
                (RegisterPlayFabUserResult result) =>
                {
                    // Success is reported only after the init command's reply arrives. A null
                    // result only logs and never calls loginCallBack.
                    if(result != null)
                    {
                        DataCache.DataCache.SetString("PlayFab.Username", username);
                        DataCache.DataCache.SetString("PlayFab.Id", result.PlayFabId);
                        _loggedIn = true;

                        RequestInitData((object resultObj) =>
                        {
                            loginCallBack?.Invoke(true);
                        });
                    }
                    else
                    {
                        UnityEngine.Debug.Log("Player creation failed");
                    }
                    
                },
                (PlayFabError error) =>
                {
                    LogError(error, "creating account");
                    loginCallBack?.Invoke(false);
                }
            );
        }

        public static void LogError(PlayFabError error, string subject = "default")
        {
            UnityEngine.Debug.LogFormat("Error logging of {0} :", subject);
            UnityEngine.Debug.LogWarning(error.ErrorMessage);
        }

        public static bool AccountNull(LoginResult result)
        {
            // An account with no read-only user data counts as missing. This reads
            // InfoResultPayload, so it needs a login that requested combined info, as Login does
            // when gettingUserData is true.
            return (result.InfoResultPayload.UserReadOnlyData == null || result.InfoResultPayload.UserReadOnlyData.Count == 0);
        }

        public static void Login(string username, bool gettingUserData, Action<LoginResult> loginCallBack)
        {
            var playInfoRequest = new GetPlayerCombinedInfoRequestParams()
            {
                GetPlayerProfile = gettingUserData,
                GetUserReadOnlyData = gettingUserData,
                GetUserData = gettingUserData,
                GetUserVirtualCurrency = gettingUserData,
                GetUserAccountInfo = gettingUserData,
            };

            // Uses the same fixed password as CreateNewUser, so an account made there logs in here
            // by its username alone.
            var request = new LoginWithPlayFabRequest
            {
                Username = username,
                Password = "123456",
                InfoRequestParameters = playInfoRequest,
                LoginTitlePlayerAccountEntity = true,
            };
            PlayFabClientAPI.LoginWithPlayFab(request,
                (LoginResult result) =>
                {
                    // With user data requested, an empty account is reported as null, the same as
                    // a failed call, and the client stays logged out.
                    if (gettingUserData && AccountNull(result))
                    {
                        result = null;
                    }
                    else
                    {
                        _loggedIn = true;
                    }
                    loginCallBack?.Invoke(result);
                },
                (PlayFabError error) =>
                {
                    loginCallBack?.Invoke(null);
                }
            );
        }

        public static void ClearCommand()
        {
            // _curCmdId is kept, so a late reply to the cleared command still passes the id check.
            // Its callback is skipped because _curCmd is null, but its Actions run and the next
            // waiting command is sent.
            _curCmd = null;
            _waitingCmds.Clear();
        }

        public static void PushCommand(CloudScriptCommand cmd)
        {
            // Before login the command is dropped, not queued.
            if (!IsClientLoggedIn())
            {
                return;
            }
            // Sends when nothing is in flight, or when resending the current command after a
            // reconnect. Anything else waits in the queue.
            if (_curCmd == null || _curCmd == cmd)
            {
                _curCmd = cmd;
                _curCmdId = cmd.CommandId;
                Dictionary<string, string> parameters;
                if (cmd.Parameters != null)
                {
                    // Copied so the reserved keys below don't alter the command's own dictionary.
                    // Caller entries named Command, CommandId or Date get overwritten.
                    parameters = new Dictionary<string, string>(cmd.Parameters);
                }
                else
                {
                    parameters = new Dictionary<string, string>();
                }
                parameters["Command"] = cmd.CommandKey;
                parameters["CommandId"] = cmd.CommandId;
                parameters["Date"] = cmd.Date.ToString();

                ExectuteScript("Execute", parameters, (object result) =>
                {
                    var jsonResult = new JsonReader(result);

                    string curCmdId = null;

                    if (jsonResult.ContainsKey("CommandId"))
                    {
                        curCmdId = jsonResult.GetString("CommandId");
                    }
                    // A reply without a CommandId is taken as the current command's. A reply with
                    // another id is ignored and doesn't advance the queue.
                    if (String.IsNullOrEmpty(curCmdId) || curCmdId == _curCmdId)
                    {
                        try
                        {
                            _curCmd?.CallBack?.Invoke(result);
                            var actions = jsonResult.Get("Actions");
                            ServerActionController.RunActions(actions);
                        }
                        finally
                        {
                            //clear cmd after getting result, even when a callback threw
                            _curCmd = null;

                            //Continue with next command if any
                            if (_waitingCmds.Count > 0)
                            {
                                var waitingCmd = _waitingCmds[0];
                                _waitingCmds.RemoveAt(0);
                                PushCommand(waitingCmd);
                            }
                        }
                    }
                });
            }
            else
            {
                _waitingCmds.Add(cmd);
            }
        }

        public static bool IsClientLoggedIn()
        {
            return _loggedIn;
        }

        /// <summary>
        /// Writes the given keys as public user data. Success is ignored and failure is only
        /// logged.
        /// </summary>
        public static void SetUserData(Dictionary<string, string> data)
        {
            var request = new UpdateUserDataRequest
            {
                Data = data,
                Permission = UserDataPermission.Public
            };

            PlayFabClientAPI.UpdateUserData(request, (result) =>
            {
            }, (PlayFabError error) =>
            {
                LogError(error);
            }, null, null);
        }

        public static void ExectuteScript(string cmd, Dictionary<string, string> args, Action<object> resultCallBack = null)
        {
            var request = new ExecuteCloudScriptRequest
            {
                FunctionName = cmd,
                FunctionParameter = args
            };
            PlayFabClientAPI.ExecuteCloudScript(request, (result) =>
            {
                // A script error is logged, yet the caller still receives whatever FunctionResult
                // holds.
                if (result.Error != null)
                {
                    UnityEngine.Debug.LogError(string.Format("{0}", result.Error.StackTrace));
                }
                if (result.Logs != null)
                {
                    foreach (var itr in result.Logs)
                    {
                    }
                }
                resultCallBack?.Invoke(result.FunctionResult);
            }, (PlayFabError error) =>
            {
                UnityEngine.Debug.Log("error" + error.Error);
                // A failed call answers null, as a script error does, so the caller goes on.
                resultCallBack?.Invoke(null);
            }, null, null);
        }

        public static void GetTitleData(string[] keys, Action<Dictionary<string, string>> callBack)
        {
            var request = new GetTitleDataRequest()
            {
                Keys = new List<string>(keys)
            };

            // On failure the error is only logged, so callBack is never invoked.
            PlayFabClientAPI.GetTitleData(request, (result) =>
            {
                callBack?.Invoke(result.Data);
            },
            (PlayFabError error) =>
            {
                LogError(error);
            }, null, null);
        }

    }
}
