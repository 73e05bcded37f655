/*
 * Covers replays: a full arena raid recorded by ReplayManager in Record mode and then played back
 * from the battle-log popup, with winner, casualty rates and lists, survivors and gold compared; a
 * save and load of hand-built records through the replay.gz file; and the Firebase file store's
 * upload and download by name. The raid theory runs once per InlineData row, starting from the
 * Loading scene as a new player.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Engine;
using Google.Protobuf;
using Ionic.Zlib;
using PB;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// An arena battle recorded, then played back from its battle log.
[Collection("Server")]
public class ReplayTests : GameTest
{
    static string Casualties(List<CasualtyModel> models)
    {
        // Joined in list order, so the comparison also checks that playback lists casualties in
        // the recorded order.
        return string.Join(",", models.Select(m => m.CharId + "x" + m.Quantity));
    }

    // The units left standing in the battle scene, by id.
    static string Survivors()
    {
        // Sorted so the text does not depend on the order FindObjectsOfType returns; an empty
        // string means no unit is left.
        return string.Join(",", UnityEngine.Object.FindObjectsOfType<Character>().Select(c => c.Id).OrderBy(id => id));
    }

    // With its 20 swordsmen a new player's raid wipes out both sides together: the last deaths
    // fall on the frame the battle ends, and the replay sent with the end keeps them.
    [Theory]
    [InlineData(10, ResultStatus.Win)]
    [InlineData(0, ResultStatus.Lose)]
    public void AnArenaRaidRecordedPlaysBackFromItsBattleLogWithTheSameWinnerAndCasualties(int added, ResultStatus result)
    {
        // A new player raids the scouted opponent with its deck of 20 swordsmen, filled up by added.
        _player.Start(null);
        _player.Run("wait 3");
        _player.Run("click PopupNode/Popup_EULA*/ToggleAgree");
        _player.Run("click PopupNode/Popup_EULA*/ButtonAgree");
        _player.Run("wait 3");
        int gold = Player.Default.Gold;
        _player.Run("click CityLayer/ButtonArena");
        _player.Run("wait 2");
        // Each click adds one swordsman card to the deck: ten added gives the win row, none the
        // loss row.
        for (int i = 0; i < added; i++)
        {
            _player.Run("click StageInfoCanvas/CardBar/PlayerCards/Troop.Inf.Swordsman/ButtonAdd");
        }
        // Read before the fight so gold and glory are checked against this raid's stakes.
        ScoutData stakes = DataManagement.Instance.BattleDataManager.DefenderData;
        _player.Run("click StageInfoCanvas/StageInfoLayer_Offensive/ButtonFight");
        _player.Run("wait 2");
        Assert.Equal(ReplayMode.Record, ReplayManager.Instance.ReplayMode);
        BattleResultData recorded = null;
        // The listener is set after the fight starts and captures the result when the battle ends
        // within the 180-second wait.
        Battle.Instance.SetBattleFinishedListener(data => recorded = data);
        _player.Run("wait 180");
        Assert.NotNull(recorded);
        Assert.Equal(result, recorded._result);
        int won = result == ResultStatus.Win ? 1 : 0;
        // Gold rises by the defender's gold only on a win; glory goes from a new player's value to
        // WinGp on a win and stays at zero on a loss.
        Assert.Equal(gold + won * stakes.Resource.Gold, Player.Default.Gold);
        Assert.Equal(won * stakes.WinGp, Player.Default.GloryPoint);
        string survivors = Survivors();
        // A loss leaves no unit standing at all, matching the mutual wipe-out noted above.
        Assert.Equal(result == ResultStatus.Win, survivors != "");

        // Back in the City the scout popup opens; the raid's log offers its replay.
        _player.Run("click BattleResultLayer*/ButtonReturn");
        _player.Run("wait 3");
        Assert.NotNull(Engine.Player.Find("GameCanvas/PopupNode/Popup_Scout*"));
        _player.Run("click GameCanvas/PopupNode/Popup_Scout*/ButtonClose");
        _player.Run("click CityLayer/ButtonBattleLogs");
        _player.Run("wait 3");
        _player.Run("click CityLayer/BattleLogs/Attack/BattleLogItem*");
        _player.Run("click GameCanvas/PopupNode/BattleLogPopupUI*/ButtonReplay");
        _player.Run("wait 2");
        Assert.Equal("BattleArena", SceneManager.GetActiveScene().name);
        // Choosing the replay reopens the arena scene in Playback mode.
        Assert.Equal(ReplayMode.Playback, ReplayManager.Instance.ReplayMode);
        BattleResultData played = null;
        Battle.Instance.SetBattleFinishedListener(data => played = data);
        _player.Run("wait 180");

        Assert.NotNull(played);
        var left = RReplays.Parser.ParseFrom(ReplayManager.Instance.Serialize());
        // Joining the leftover records as frame:type strings makes any record left unplayed show
        // in the failure message; empty means playback used every frame record.
        Assert.Equal("", string.Join(",", left.FrameRecords.Select(r => r.Frame + ":" + r.Type)));
        Assert.Empty(left.IdRecords);
        Assert.Equal(recorded._result, played._result);
        Assert.Equal(recorded._casualtiesRateAtk, played._casualtiesRateAtk);
        Assert.Equal(recorded._casualtiesRateDef, played._casualtiesRateDef);
        Assert.Equal(Casualties(recorded._atkCasualtyModels), Casualties(played._atkCasualtyModels));
        Assert.Equal(Casualties(recorded._defCasualtyModels), Casualties(played._defCasualtyModels));
        // Playback leaves the same units standing as the recorded raid did.
        Assert.Equal(survivors, Survivors());
        // Playback pays no gold again.
        Assert.Equal(gold + won * stakes.Resource.Gold, Player.Default.Gold);
    }

    // Records as a battle files them, some changed after they were added, as Character and
    // Projectile do.
    static void Record(ReplayManager replayManager)
    {
        var update = new RChar_Update { CharId = 3, CurrentState = RHeroState.Idle, NextState = RHeroState.Run };
        update.Target = new RTarget { Id = 8, CharId = "Troop.Inf.Swordsman", CharacterId = 8, AimPosition = ReplayUtils.Parse_Vector(new Vector3(1, 2, 0)) };
        // Frame 10 carries two records, so one frame can hold several entries of different types.
        replayManager.Add_FrameRecord(10, RType.CharUpdate, update);
        replayManager.Add_FrameRecord(10, RType.CharAnimAttackFire, new RCharAnim_AttackFire { CharId = 3 });

        var createProj = new RChar_CreateProj { ProjtileId = 100, CharId = 3, Damage = 25, TargetId = 8 };
        replayManager.Add_FrameRecord(11, RType.CharCreateProj, createProj);
        createProj.LifeTime = 0.75f;

        var projectile = new RProjectile();
        replayManager.Add_IdRecord("proj_100", RType.Projectile, projectile);
        projectile.Collisions.Add(new RProjectile_Collision { BattleFrame = 40, TargetId = 8 });
        projectile.ExplodeOnTarget.Add(new RProjectile_ExplodeOnTarget { BattleFrame = 40, TargetId = 8 });
        projectile.CreateChildren.Add(new RProjSpawner_CreateChild { BattleFrame = 41, SpawnerId = 100, ChildId = 101, TargetId = 8, StartPos = ReplayUtils.Parse_Vector(new Vector3(4, 5, -9)) });
        projectile.DestroyAtFrame = 42;

        replayManager.GlobalData.SkillSeeks.Add(new RSkillSeek { CharId = 3, OffensiveSeek = 1, DefensiveSeek = 2 });
    }

    [Fact]
    public void SaveAndLoadKeepTheRecordsAndGlobalDataIsNeverNull()
    {
        var recorder = new ReplayManager();
        Record(recorder);
        // Save writes replay.gz under persistentDataPath; the length check only shows more than a
        // bare header was written.
        recorder.Save();
        Assert.True(new FileInfo(Path.Combine(Application.persistentDataPath, "replay.gz")).Length > 20);

        var player = new ReplayManager();
        player.Load();
        // A fresh manager loads that file, and equal serialized bytes show no record or global
        // data was lost on the way.
        Assert.Equal(recorder.Serialize(), player.Serialize());

        // A replay whose GlobalData was never set still yields a non-null, empty GlobalData after
        // Deserialize.
        player.Deserialize(new RReplays { ReplayId = 1 }.ToByteArray());
        Assert.NotNull(player.GlobalData);
        Assert.Empty(player.GlobalData.SkillSeeks);
    }

    [Fact]
    public void AnUploadedReplayIsDownloadedByName()
    {
        byte[] data = { 1, 2, 3, 250 };
        FirebaseFileManager.UploadFileAsync(data, "gs://bucket", "2024-05-01/ab1c2de3fg");
        var read = FirebaseFileManager.DownloadFileAsync("2024-05-01/ab1c2de3fg");
        var none = FirebaseFileManager.DownloadFileAsync("2024-05-01/none");
        // The upload is not awaited; both downloads are issued at once and two frames run before
        // their results are read.
        Runtime.Frames(2);
        Assert.Equal(data, read.Result);
        // An unknown name gives a null result instead of failing.
        Assert.Null(none.Result);
    }
}
