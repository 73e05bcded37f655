/*
 * Runs the opening from the Loading scene to the City and checks the account, the profile and the
 * saved master data. It then checks two ways the game lands in LoadingKicked: the network switched
 * off, and another device id written to the player's ping node.
 */
using Engine;
using Firebase.Database;
using Server;
using UnityEngine.SceneManagement;
using Xunit;

// The start, from the Loading scene through the licence to the City.
[Collection("Server")]
public class StartTests : GameTest
{
    static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    /// <summary>
    /// Asserts each step: the EULA popup in Loading, then City three seconds after the toggle and
    /// agree clicks.
    /// </summary>
    protected override void ReachCity()
    {
        _player.Start(null);
        _player.Run("wait 3");
        Assert.Equal("Loading", Scene);
        Assert.NotNull(Engine.Player.Find("PopupNode/Popup_EULA*"));

        _player.Run("click PopupNode/Popup_EULA*/ToggleAgree");
        _player.Run("click PopupNode/Popup_EULA*/ButtonAgree");
        _player.Run("wait 3");
        Assert.Equal("City", Scene);
    }

    [Fact]
    public void ANewPlayerAcceptsTheLicenceAndReachesTheCityWithItsProfileLoaded()
    {
        ReachCity();

        Account account = GameServer.Current.FindByUsername(Player.Default.LoginId);
        Assert.NotNull(account);
        Assert.Equal(account.PlayFabId, Player.Default.PlayerId);
        ProfileData profile = Player.Default.Profile;
        Assert.NotNull(profile);
        // The profile must be the very object stored under Profile.Default.
        Assert.Same(profile, Player.GetData<ProfileData>("Profile.Default"));
        Assert.Equal(account.PlayFabId, profile.PlayfabId);
        Assert.Equal(1, profile.Level);
        Assert.Equal(1000, profile.Gold);

        // The master data the server lists was saved on the device.
        Assert.True(MasterdataLoader.LoadVersionData().ContainsKey("BattleData"));
        // The saved BattleData file must hold the version field with value 1.
        Assert.Contains("\"Version\":1", MasterdataLoader.LoadDataFile("BattleData"));
    }

    [Fact]
    public void ALostConnectionSendsTheGameToLoadingKickedAndRetryStartsAgain()
    {
        _player.Start(null);
        _player.Run("net off");
        _player.Run("wait 3");
        Assert.Equal("LoadingKicked", Scene);

        _player.Run("net on");
        // With the network back on, Retry returns straight to Loading.
        _player.Run("click LoadingKickedController/ButtonRetry");
        Assert.Equal("Loading", Scene);
    }

    [Fact]
    public void AnotherDeviceOnThePingNodeSendsTheGameToLoadingKicked()
    {
        ReachCity();

        // A device id other than this one, written to the player's node under Ping, kicks the game
        // within one second.
        FirebaseDatabase.DefaultInstance.RootReference.Child("Ping").Child(Player.Default.PlayerId).Child("DeviceId").SetValueAsync("device-0002");
        _player.Run("wait 1");
        Assert.Equal("LoadingKicked", Scene);
        Assert.NotNull(Engine.Player.Find("LoadingKickedController/ButtonRetry"));
    }
}
