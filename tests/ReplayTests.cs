using System;
using System.Collections.Generic;
using System.IO;
using Engine;
using Google.Protobuf;
using Ionic.Zlib;
using PB;
using Server;
using UnityEngine;
using Xunit;

[Collection("Server")]
public class ReplayTests : IDisposable
{
    readonly string _folder = Path.Combine(Path.GetTempPath(), "replay-tests-" + Guid.NewGuid().ToString("N"));

    public ReplayTests()
    {
        Runtime.DataDir = Path.Combine(_folder, "data");
        GameServer.Open(Path.Combine(_folder, "server"));
    }

    public void Dispose()
    {
        Runtime.Reset();
        Runtime.DataDir = null;
        Directory.Delete(_folder, true);
    }

    static ArmyData_Battle Army(string troopId, int quantity, string advisorId)
    {
        var server = new ArmyData_Server();
        server.Inf = new CharData_Server { Id = troopId, Lvl = 2, Qty = quantity };
        if (advisorId != null)
        {
            server.Adv = new CharData_Server { Id = advisorId, Lvl = 1, Qty = 1 };
        }
        return new ArmyData_Battle(server);
    }

    // Records as a battle files them, some changed after they were added, as Character and
    // Projectile do.
    static void Record(ReplayManager replayManager)
    {
        var update = new RChar_Update { CharId = 3, CurrentState = RHeroState.Idle, NextState = RHeroState.Run };
        update.Target = new RTarget { Id = 8, CharId = "Troop.Inf.Swordsman", CharacterId = 8, AimPosition = ReplayUtils.Parse_Vector(new Vector3(1, 2, 0)) };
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
    public void ARecordingKeptAsTheArenaKeepsItPlaysBackItsRecordsAndArmies()
    {
        var recorder = new ReplayManager();
        recorder.SetReplayId(5);
        recorder.SetVersion(2);
        recorder.ReplayMode = ReplayMode.Record;
        recorder.StartRecord(Army("Troop.Inf.Swordsman", 40, "Advisor.None.Sage"), Army("Troop.Inf.Swordsman", 10, null));
        Record(recorder);

        // As Send_EndBattle_Arena keeps it: zlib, saved on the device under a dated name.
        string fileName = "2024-05-01/ab1c2de3fg";
        FileUtils.Save(fileName, ZlibStream.CompressBuffer(recorder.Serialize()));

        var player = new ReplayManager();
        var battleDataMan = new BattleDataManager();
        player.StartPlayback(FileUtils.Load(fileName), battleDataMan, Define.BattleTag_Replay_Attack);

        Assert.Equal(ReplayMode.Playback, player.ReplayMode);
        Assert.Equal(5, player.ReplayId);
        Assert.Equal(2, player.Version);
        Assert.Equal(BattleType.Arena, battleDataMan.BattleType);
        Assert.Equal(Define.BattleTag_Replay_Attack, battleDataMan.BattleTag);
        ArmyData_Battle playerArmy = battleDataMan.GetArmyData(Team.Player);
        Assert.Equal("Troop.Inf.Swordsman", playerArmy.charDatas[0]._charId);
        Assert.Equal(CharClass.Inf, playerArmy.charDatas[0]._charClass);
        Assert.Equal(40, playerArmy.charDatas[0]._quantity);
        Assert.Equal(2, playerArmy.charDatas[0]._level);
        Assert.Equal("Advisor.None.Sage", playerArmy.advisorData._charId);
        Assert.Equal(10, battleDataMan.GetArmyData(Team.Enemy).charDatas[0]._quantity);
        Assert.Null(battleDataMan.GetArmyData(Team.Enemy).advisorData);

        List<IMessage> updates = player.Get_FrameRecords(10, RType.CharUpdate);
        RChar_Update update = ReplayUtils.Get_CharacterUpdate(3, updates);
        Assert.Equal(RHeroState.Run, update.NextState);
        Assert.Equal(new Vector3(1, 2, 0), ReplayUtils.Parse_Vector(update.Target.AimPosition));
        Assert.Null(ReplayUtils.Get_CharacterUpdate(4, updates));
        player.Remove_FrameRecord(10, update);
        Assert.Empty(player.Get_FrameRecords(10, RType.CharUpdate));

        Assert.NotNull(ReplayUtils.Get_CharAnimAttackFire(3, player.Get_FrameRecords(10, RType.CharAnimAttackFire)));
        RChar_CreateProj createProj = ReplayUtils.Get_CreateProjectile(3, player.Get_FrameRecords(11, RType.CharCreateProj));
        Assert.Equal(0.75f, createProj.LifeTime);
        Assert.Equal(25, createProj.Damage);

        var projectile = (RProjectile)player.IdRecord_Get_And_Remove("proj_100");
        Assert.Equal(8, projectile.Collisions[0].TargetId);
        Assert.Equal(40, projectile.ExplodeOnTarget[0].BattleFrame);
        Assert.Equal(new Vector3(4, 5, -9), ReplayUtils.Parse_Vector(projectile.CreateChildren[0].StartPos));
        Assert.Equal(42, projectile.DestroyAtFrame);
        Assert.Null(player.IdRecord_Get_And_Remove("proj_100"));

        Assert.Equal(2, ReplayUtils.GetSkillSeek(3, player.GlobalData.SkillSeeks).DefensiveSeek);
        Assert.Null(ReplayUtils.GetSkillSeek(9, player.GlobalData.SkillSeeks));
    }

    [Fact]
    public void SaveAndLoadKeepTheRecordsAndGlobalDataIsNeverNull()
    {
        var recorder = new ReplayManager();
        Record(recorder);
        recorder.Save();
        Assert.True(new FileInfo(Path.Combine(Application.persistentDataPath, "replay.gz")).Length > 20);

        var player = new ReplayManager();
        player.Load();
        Assert.Equal(recorder.Serialize(), player.Serialize());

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
        Runtime.Frames(2);
        Assert.Equal(data, read.Result);
        Assert.Null(none.Result);
    }
}
