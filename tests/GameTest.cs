using System;
using System.IO;
using BRIVETO.PlayFab;
using Engine;
using Firebase.Database;
using Server;
using UnityEngine.SceneManagement;
using Xunit;

// The set-up of the tests that run the game: a data folder and a server of their own, a player.
public abstract class GameTest : IDisposable
{
    protected readonly string _folder;
    protected Engine.Player _player;

    protected GameTest()
    {
        _folder = Path.Combine(Path.GetTempPath(), GetType().Name + "-" + Guid.NewGuid().ToString("N"));
        Runtime.DataDir = _folder;
        Runtime.Reset();
        GameServer.Open(Path.Combine(_folder, "server"));
        PlayFabClient.ClearCommand();
        Player.ClearDefaultData();
        _player = new Engine.Player(new StringWriter());
    }

    public virtual void Dispose()
    {
        StopPing();
        PlayFabClient.ClearCommand();
        Player.ClearDefaultData();
        Runtime.Reset();
        Runtime.DataDir = null;
        if (Directory.Exists(_folder))
        {
            Directory.Delete(_folder, true);
        }
    }

    // The ping listener of a reached City would outlive its scene (database listeners are not the
    // engine's to reset).
    protected static void StopPing()
    {
        if (LoadingEffect.Default != null && Player.Default.PlayerId != null)
        {
            var handler = (EventHandler<ValueChangedEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<ValueChangedEventArgs>), LoadingEffect.Default, "OnDeviceChanged");
            FirebaseDatabase.DefaultInstance.RootReference.Child("Ping").Child(Player.Default.PlayerId).Child("DeviceId").ValueChanged -= handler;
        }
    }

    // A new player's start, from the Loading scene through the licence to the City.
    protected virtual void ReachCity()
    {
        _player.Start(null);
        _player.Run("wait 3");
        _player.Run("click PopupNode/Popup_EULA*/ToggleAgree");
        _player.Run("click PopupNode/Popup_EULA*/ButtonAgree");
        _player.Run("wait 3");
        Assert.Equal("City", SceneManager.GetActiveScene().name);
    }
}
