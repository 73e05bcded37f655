using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Engine;
using Firebase.Database;
using Newtonsoft.Json.Linq;
using PlayFab;
using PlayFab.ClientModels;
using Server;
using Xunit;

[Collection("Server")]
public class ServerTests : IDisposable
{
    readonly string _folder = Path.Combine(Path.GetTempPath(), "server-tests-" + Guid.NewGuid().ToString("N"));

    public ServerTests()
    {
        GameServer.Open(_folder);
    }

    public void Dispose()
    {
        Directory.Delete(_folder, true);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Runtime.Frame();
        }
    }

    static T Call<T>(Action<Action<T>, Action<PlayFabError>> call)
    {
        T result = default(T);
        PlayFabError error = null;
        call(r => result = r, e => error = e);
        Assert.Equal(default(T), result);
        Frames(1);
        Assert.Null(error);
        return result;
    }

    static JObject Execute(string command, params string[] pairs)
    {
        var args = new Dictionary<string, string> { { "Command", command }, { "CommandId", "C1" }, { "Date", "0" } };
        for (int i = 0; i < pairs.Length; i += 2)
        {
            args[pairs[i]] = pairs[i + 1];
        }
        var request = new ExecuteCloudScriptRequest { FunctionName = "Execute", FunctionParameter = args };
        return (JObject)Call<ExecuteCloudScriptResult>((ok, fail) => PlayFabClientAPI.ExecuteCloudScript(request, ok, fail)).FunctionResult;
    }

    [Fact]
    public void ArmyUpdateIsStoredAndReadBackAtTheNextLogin()
    {
        var register = new RegisterPlayFabUserRequest { Username = "TESTER", Password = "123456", DisplayName = "Tester" };
        string id = Call<RegisterPlayFabUserResult>((ok, fail) => PlayFabClientAPI.RegisterPlayFabUser(register, ok, fail)).PlayFabId;
        Assert.True((bool)Execute("Cmd.Player.Init")["Success"]);
        Assert.False((bool)Execute("Cmd.No.Such")["Success"]);

        string army = "{\"Inf\":{\"Id\":\"Troop.Inf.Swordsman\",\"Lvl\":2,\"Qty\":33}}";
        JObject reply = Execute("Cmd.Army.Update", "Id", "Army.Attack.2", "ArmyData", army);
        Assert.Equal("C1", (string)reply["CommandId"]);
        Assert.Equal("Update.Army", (string)reply["Actions"][0]["Type"]);
        Assert.Equal(33, (int)reply["Actions"][0]["Value"]["Inf"]["Qty"]);

        GameServer.Open(_folder);
        var login = new LoginWithPlayFabRequest
        {
            Username = "TESTER",
            Password = "123456",
            InfoRequestParameters = new GetPlayerCombinedInfoRequestParams { GetUserReadOnlyData = true, GetUserData = true, GetPlayerProfile = true }
        };
        LoginResult result = Call<LoginResult>((ok, fail) => PlayFabClientAPI.LoginWithPlayFab(login, ok, fail));
        Dictionary<string, UserDataRecord> data = result.InfoResultPayload.UserReadOnlyData;
        Assert.Equal("Profile", data.Keys.First());
        Assert.Equal(33, (int)JObject.Parse(data["Army"].Value)["Army.Attack.2"]["Inf"]["Qty"]);
        JToken profile = JObject.Parse(data["Profile"].Value)["Profile.Default"];
        Assert.Equal(id, (string)profile["Id"]);
        Assert.Equal(GameServer.Current.NewPlayer["ReadOnlyData"]["Profile"]["Profile.Default"]["Resource"]["Gold"], profile["Resource"]["Gold"]);
    }

    [Fact]
    public void ChildAddedHearsWritesFromClientAndServer()
    {
        var heard = new List<string>();
        DatabaseReference inbox = FirebaseDatabase.DefaultInstance.RootReference.Child("Inbox").Child("P1");
        inbox.LimitToLast(1).ChildAdded += (sender, e) => heard.Add(e.Snapshot.Key + "=" + e.Snapshot.GetRawJsonValue());
        Frames(2);
        Assert.Empty(heard);

        DatabaseReference message = inbox.Push();
        message.SetRawJsonValueAsync("{\"Title\":\"Hi\"}");
        Assert.Empty(heard);
        Frames(1);
        Assert.Equal(new[] { message.Key + "={\"Title\":\"Hi\"}" }, heard);

        string second = GameServer.Current.Database.PushKey();
        GameServer.Current.Database.Set("Inbox/P1/" + second, new JObject { ["Title"] = "Again" });
        Frames(1);
        Assert.Equal(second + "={\"Title\":\"Again\"}", heard[1]);

        var read = inbox.GetValueAsync();
        Frames(1);
        Assert.Equal(2, read.Result.ChildrenCount);
    }
}
