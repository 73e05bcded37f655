/*
 * Plays the game from a cold start through the licence popup and the debug mode scene. It then
 * rebuilds the runtime and a fresh Engine.Player to check which choices survive a restart.
 */
using System.IO;
using BRIVETO.PlayFab;
using Engine;
using Server;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// From the start: the licence, Settings' New user and the debug mode scene.
[Collection("Server")]
public class SettingsTests : GameTest
{
    /// <summary>
    /// Name of the active scene, read fresh on each access.
    /// </summary>
    static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    [Fact]
    public void TheLicenceWaitsForItsToggleAndNewUserInSettingsGivesANewAccountAtTheNextStart()
    {
        _player.Start(null);
        _player.Run("wait 3");
        // Until the toggle is ticked the agree button is not interactable, so the click below
        // leaves the game in Loading.
        Assert.False(Engine.Player.Find("PopupNode/Popup_EULA*/ButtonAgree").GetComponent<Button>().interactable);
        _player.Run("click PopupNode/Popup_EULA*/ButtonAgree");
        _player.Run("wait 3");
        Assert.Equal("Loading", Scene);
        _player.Run("click PopupNode/Popup_EULA*/ToggleAgree");
        _player.Run("click PopupNode/Popup_EULA*/ButtonAgree");
        _player.Run("wait 3");
        Assert.Equal("City", Scene);
        // Kept to compare with the id that New user creates.
        string first = Player.Default.PlayerId;

        _player.Run("click CityLayer/ButtonSettings");
        _player.Run("wait 1");
        StopPing();
        _player.Run("click GameCanvas/PopupNode/Popup.Settings*/ButtonNewUser");
        Assert.Equal("Loading", Scene);
        _player.Run("wait 3");
        Assert.Equal("City", Scene);
        string second = Player.Default.PlayerId;
        Assert.NotEqual(first, second);
        // Both the server account for the current login id and the loaded profile must carry the
        // new PlayFab id.
        Assert.Equal(second, GameServer.Current.FindByUsername(Player.Default.LoginId).PlayFabId);
        Assert.Equal(second, Player.Default.Profile.PlayfabId);

        // The game quits and starts again: the licence stays agreed and the new account is kept.
        StopPing();
        // The restart clears the client command, the default player data and the runtime, then
        // builds a new Engine.Player writing to a new StringWriter.
        PlayFabClient.ClearCommand();
        Player.ClearDefaultData();
        Runtime.Reset();
        _player = new Engine.Player(new StringWriter());
        _player.Start(null);
        _player.Run("wait 3");
        // Reaching City after the same wait, with no clicks, shows the earlier agreement carried
        // over.
        Assert.Equal("City", Scene);
        Assert.Equal(second, Player.Default.PlayerId);
    }

    [Fact]
    public void TheDebugModeSwitchesAndLoginNameAreReadBackAfterARestart()
    {
        BRIVETO.DataCache.DataCache.SetMasterKey(NetworkConfigs.ProfileId);
        _player.Start("DebugMode");
        _player.Run("click DebugModeLayer/ToggleDownload");
        // Set directly instead of by a click; after the restart, index 2 reads back as
        // SceneType.City.
        Engine.Player.Find("DebugModeLayer/JumpTo").GetComponent<Dropdown>().value = 2;
        _player.Run("type DebugModeLayer/LoginField SEEDPLAYER");
        _player.Run("click DebugModeLayer/ButtonSaveReload");
        Assert.Equal("Loading", Scene);
        Assert.Equal("SEEDPLAYER", Player.Default.LoginId);

        // This restart keeps the default player data, and ToggleLog, never touched, must read back
        // off.
        PlayFabClient.ClearCommand();
        Runtime.Reset();
        _player = new Engine.Player(new StringWriter());
        _player.Start("DebugMode");
        Assert.True(Engine.Player.Find("DebugModeLayer/ToggleDownload").GetComponent<Toggle>().isOn);
        Assert.False(Engine.Player.Find("DebugModeLayer/ToggleLog").GetComponent<Toggle>().isOn);
        Assert.Equal(2, Engine.Player.Find("DebugModeLayer/JumpTo").GetComponent<Dropdown>().value);
        Assert.Equal(SceneType.City, DebugConfigs.DebugScene);
        Assert.Equal("SEEDPLAYER", Engine.Player.Find("DebugModeLayer/LoginField").GetComponent<InputField>().text);
    }
}
