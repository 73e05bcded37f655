using System;
using System.IO;
using BRIVETO.Logging;
using BRIVETO.PlayFab;
using Engine;
using Firebase.Database;
using Server;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Issue 29: the log console of the City.
[Collection("Server")]
public class LogTests : IDisposable
{
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "log-tests-" + Guid.NewGuid().ToString("N"));
    private readonly Engine.Player _player = new Engine.Player(new StringWriter());

    public LogTests()
    {
        Runtime.DataDir = _folder;
        Runtime.Reset();
        GameServer.Open(Path.Combine(_folder, "server"));
        PlayFabClient.ClearCommand();
        Player.ClearDefaultData();
        LogManager.Instance.Clear();
    }

    public void Dispose()
    {
        // The ping listener of the reached City would outlive this test.
        if (LoadingEffect.Default != null && Player.Default.PlayerId != null)
        {
            var handler = (EventHandler<ValueChangedEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<ValueChangedEventArgs>), LoadingEffect.Default, "OnDeviceChanged");
            FirebaseDatabase.DefaultInstance.RootReference.Child("Ping").Child(Player.Default.PlayerId).Child("DeviceId").ValueChanged -= handler;
        }
        PlayFabClient.ClearCommand();
        Player.ClearDefaultData();
        Runtime.Reset();
        Runtime.DataDir = null;
        Directory.Delete(_folder, true);
    }

    static string LogText
    {
        get { return Engine.Player.Find("LogLayer/LogUI/TxtLog").GetComponent<Text>().text; }
    }

    static void Choose(string dropdown, int index)
    {
        Engine.Player.Find("LogLayer/LogUI/" + dropdown).GetComponent<Dropdown>().value = index;
    }

    [Fact]
    public void EntriesAreListedAndFilteredByTypeAndByTag()
    {
        _player.Start(null);
        _player.Run("wait 3");
        _player.Run("click PopupNode/Popup_EULA*/ToggleAgree");
        _player.Run("click PopupNode/Popup_EULA*/ButtonAgree");
        _player.Run("wait 3");
        Assert.Equal("City", SceneManager.GetActiveScene().name);
        Assert.Equal("60", Engine.Player.Find("LogLayer/TxtFPS").GetComponent<Text>().text);

        Log.LogI("Battle", "turn begins");
        Log.LogW("Battle", "slow turn");
        Log.LogE("Network", "timed out");
        _player.Run("click LogLayer/ButtonLog");
        Assert.Contains("turn begins", LogText);
        Assert.Contains("timed out", LogText);
        Assert.Equal("1", Engine.Player.Find("LogLayer/TxtError").GetComponent<Text>().text);

        Choose("DropdownType", (int)BRIVETO.Logging.LogType.Error);
        Assert.Contains("timed out", LogText);
        Assert.DoesNotContain("slow turn", LogText);

        Choose("DropdownType", (int)BRIVETO.Logging.LogType.Info);
        Choose("DropdownTag", LogManager.Instance.Tags.IndexOf("Battle") + 1);
        Assert.Contains("slow turn", LogText);
        Assert.Contains("turn begins", LogText);
        Assert.DoesNotContain("timed out", LogText);
    }
}
