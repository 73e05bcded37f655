/*
 * Opens the battle event popup from the City, checks which stage buttons are interactable and show
 * a date, then fights stage 1 with the default deck. After the battle it compares the score stored
 * in TrainingProgressData with the result layer's total and with the sum of its three parts. It
 * then checks the same score on the popup's stage label after returning to the City.
 */
using Engine;
using TMPro;
using UnityEngine.SceneManagement;
using Xunit;

// The battle event's stages, from the City's button to a won stage's best score.
[Collection("Server")]
public class BattleEventTests : GameTest
{
    const string STAGES = "GameCanvas/PopupNode/Popup_BattleEvent*/Stages/";

    static string Text(string path)
    {
        return Engine.Player.Find(path).GetComponent<TextMeshProUGUI>().text;
    }

    [Fact]
    public void AWonStageKeepsItsScoreAndTheResultShowsItsParts()
    {
        ReachCity();

        // Stage 1 is open; stage 2 is locked until its date.
        _player.Run("click CityLayer/ButtonBattleEvent");
        Assert.True(Engine.Player.Find(STAGES + "BattleEvent.Stage.1").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.Null(Engine.Player.Find(STAGES + "BattleEvent.Stage.1/Date"));
        Assert.False(Engine.Player.Find(STAGES + "BattleEvent.Stage.2").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.Equal("2099-01-01", Text(STAGES + "BattleEvent.Stage.2/Date"));

        _player.Run("click " + STAGES + "BattleEvent.Stage.1");
        _player.Run("wait 3");
        Assert.Equal("StageInfo", SceneManager.GetActiveScene().name);
        Assert.Equal(BattleType.Event, DataManagement.Instance.BattleDataManager.BattleType);
        _player.Run("click StageInfoCanvas/StageInfoLayer_Offensive/ButtonFight");
        _player.Run("wait 2");
        Assert.Equal("BattleArena", SceneManager.GetActiveScene().name);
        // Gives the battle time to end and the result layer to appear.
        _player.Run("wait 120");

        int score = Player.GetData<TrainingProgressData>("BattleEvent.Stage.1").Score;
        Assert.True(score > 0);
        // The offsets skip each label's prefix by its length; for example, "Win: " is five
        // characters, so Substring(5) leaves only the number.
        int parts = int.Parse(Text("BattleEventResultLayer*/Score/Win").Substring(5))
            + int.Parse(Text("BattleEventResultLayer*/Score/Time").Substring(6))
            + int.Parse(Text("BattleEventResultLayer*/Score/Casualties").Substring(12));
        Assert.Equal("Score: " + score, Text("BattleEventResultLayer*/Score/Total"));
        // The win, time and casualties parts must add up to the stored total.
        Assert.Equal(score, parts);

        _player.Run("click BattleEventResultLayer*/ButtonReturn");
        _player.Run("wait 3");
        _player.Run("click CityLayer/ButtonBattleEvent");
        // Concatenating with an empty string turns the score into the label's text.
        Assert.Equal(string.Empty + score, Text(STAGES + "BattleEvent.Stage.1/Score"));
    }
}
