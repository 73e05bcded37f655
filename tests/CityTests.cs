using BRIVETO.Utility;
using Engine;
using TMPro;
using Xunit;

// The City, reached from the start: its HUD, its music and the back key.
[Collection("Server")]
public class CityTests : GameTest
{
    static string Text(string path)
    {
        return Engine.Player.Find(path).GetComponent<TextMeshProUGUI>().text;
    }

    [Fact]
    public void TheCityShowsThePlayersGoldAndLevelAndEscapeThenYesQuits()
    {
        ReachCity();

        ProfileData profile = Player.Default.Profile;
        Assert.Equal(Formatter.NumberToString(profile.Gold), Text("CityLayer/MainHud/ResourceBar/Gold/Value"));
        Assert.Equal(profile.Level.ToString(), Text("CityLayer/MainHud/LevelBar/LevelHud/Level"));

        // The City's music loops on the sound manager's music source, kept across scenes.
        UnityEngine.AudioSource music = Engine.Player.Find("SoundManager").GetComponent<UnityEngine.AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal("Music.City", music.clip.name);

        _player.Run("key Escape");
        Assert.NotNull(Engine.Player.Find("GameCanvas/PopupNode/Popup_Confirm*"));
        _player.Run("click GameCanvas/PopupNode/Popup_Confirm*/ButtonClose");
        Assert.Null(Engine.Player.Find("GameCanvas/PopupNode/Popup_Confirm*"));
        Assert.False(_player.Quit);

        _player.Run("key Escape");
        _player.Run("click GameCanvas/PopupNode/Popup_Confirm*/ButtonConfirm");
        Assert.True(_player.Quit);
    }
}
