/*
 * Fights one battle with no server or login: each test gets its own temporary data folder, builds
 * the managers the start scene would leave behind, puts both armies straight into
 * BattleDataManager and loads BattleArena. The result comes back through the battle's finished
 * listener while the player waits out the fight. Dispose resets the runtime and deletes the
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class BattleTests : IDisposable
{
    /// <summary>
    /// A fresh GUID per instance keeps each test's data folder apart.
    /// </summary>
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "game-battle-" + Guid.NewGuid().ToString("N"));
    private readonly Engine.Player _player;

    public BattleTests()
    {
        Directory.CreateDirectory(_dir);
        // Must be set before the player is created.
        Engine.Runtime.DataDir = _dir;
        // The player's output goes to a writer that nothing reads.
        _player = new Engine.Player(new StringWriter());
    }

    public void Dispose()
    {
        // The runtime is reset before DataDir is cleared and the folder deleted.
        Engine.Runtime.Reset();
        Engine.Runtime.DataDir = null;
        Directory.Delete(_dir, true);
    }

    /// <summary>
    /// Sorts each character into a slot: ids starting with "General." go to Gen, Inf and Skr
    /// classes go to their own slots, and any other class goes to Cav. A second character for the
    /// same slot overwrites the first.
    /// </summary>
    private static ArmyData_Battle Army(params CharData_Server[] chars)
    {
        ArmyData_Server army = new ArmyData_Server();
        foreach (CharData_Server charData in chars)
        {
            CharClass charClass = CharClass.None;
            GameUtils.ParseCharId(charData.Id, ref charClass);
            if (charData.Id.StartsWith("General."))
            {
                army.Gen = charData;
            }
            else if (charClass == CharClass.Inf)
            {
                army.Inf = charData;
            }
            else if (charClass == CharClass.Skr)
            {
                army.Skr = charData;
            }
            else
            {
                army.Cav = charData;
            }
        }
        return new ArmyData_Battle(army);
    }

    private static CharData_Server Char(string id, int level, int quantity)
    {
        return new CharData_Server { Id = id, Lvl = level, Qty = quantity };
    }

    [Fact]
    public void StrongArmyBeatsWeakArmyAndCountsItsCasualties()
    {
        // What the start leaves behind: the data managers and the loading curtain, kept across scenes.
        Engine.Runtime.Run(() =>
        {
            new GameObject("DataManagement").AddComponent<DataManagement>();
            new GameObject("SceneStackManager").AddComponent<SceneStackManager>();
            new GameObject("LoadingEffect").AddComponent<LoadingEffect>();
        });

        BattleDataManager battleData = DataManagement.Instance.BattleDataManager;
        battleData.BattleType = BattleType.Friendly;
        battleData.SetArmyData(Army(Char("Troop.Inf.Swordsman", 3, 30), Char("Troop.Skr.Archer", 3, 10),
            Char("Troop.Cav.Knight", 3, 5), Char("General.Inf.Hanzo", 3, 1)), Team.Player);
        battleData.SetArmyData(Army(Char("Troop.Inf.Swordsman", 1, 10), Char("Troop.Skr.Archer", 1, 4)), Team.Enemy);

        _player.Run("scene BattleArena");
        Battle battle = Battle.Instance;
        // 30 + 10 + 5 + 1 = 46 player units; 10 + 4 = 14 enemy units.
        Assert.Equal(46, battle.GetChars(Team.Player).Count);
        Assert.Equal(14, battle.GetChars(Team.Enemy).Count);

        BattleResultData result = null;
        // Set before the wait so the finish is caught whenever it comes during the 180 seconds.
        battle.SetBattleFinishedListener(data => result = data);
        _player.Run("wait 180");

        Assert.NotNull(result);
        Assert.Equal(ResultStatus.Win, result._result);
        // A rate of 1 means the whole defending army fell.
        Assert.Equal(1f, result._casualtiesRateDef);
        Assert.True(result._casualtiesRateAtk < 0.5f);
        Assert.True(result._battleTurn > 0);

        int dead = 0;
        foreach (CasualtyModel casualty in result._defCasualtyModels)
        {
            dead += casualty.Quantity;
        }
        // The defender's casualties add up to all 14 enemy units.
        Assert.Equal(14, dead);
        Assert.Empty(battle.GetChars(Team.Enemy));
    }
}
