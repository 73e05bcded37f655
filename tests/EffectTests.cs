using System;
using System.IO;
using UnityEngine;
using Xunit;

// The effect components in the battle's hits: the tint of a hit, the shake of a counter.
public class EffectTests : IDisposable
{
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "game-effects-" + Guid.NewGuid().ToString("N"));
    private readonly Engine.Player _player;

    public EffectTests()
    {
        Directory.CreateDirectory(_dir);
        Engine.Runtime.DataDir = _dir;
        _player = new Engine.Player(new StringWriter());
    }

    public void Dispose()
    {
        Engine.Runtime.Reset();
        Engine.Runtime.DataDir = null;
        Directory.Delete(_dir, true);
    }

    [Fact]
    public void ASlashTintsItsTargetAndTheColourComesBackEvenWhenASecondHitsDuringTheFirstAndACounterShakesIt()
    {
        Engine.Runtime.Run(() =>
        {
            new GameObject("DataManagement").AddComponent<DataManagement>();
            new GameObject("SceneStackManager").AddComponent<SceneStackManager>();
            new GameObject("LoadingEffect").AddComponent<LoadingEffect>();
        });
        BattleDataManager battleData = DataManagement.Instance.BattleDataManager;
        battleData.BattleType = BattleType.Friendly;
        ArmyData_Server army = new ArmyData_Server { Inf = new CharData_Server { Id = "Troop.Inf.Swordsman", Lvl = 1, Qty = 1 } };
        battleData.SetArmyData(new ArmyData_Battle(army), Team.Player);
        battleData.SetArmyData(new ArmyData_Battle(army), Team.Enemy);
        _player.Run("scene BattleArena");

        // The enemy swordsman, in its own colour, takes the hits of the slash's data.
        Battle battle = Battle.Instance;
        Character target = battle.GetChars(Team.Enemy)[0];
        SpriteRenderer sprite = target.ColorAnimation.GetComponent<SpriteRenderer>();
        Color own = new Color(0.5f, 0.5f, 1f, 1f);
        sprite.color = own;
        GameObject impactRef = Resources.Load<ProjectileAsset>("Projectiles/Data/Slash").ImpactRef;
        Action hit = () => Engine.Runtime.Run(() => BattleUtils.CreateImpact("Slash", battle, target, target.AimPosition, impactRef));

        // One hit: tinted toward red halfway through its 0.3 s, its own colour after.
        hit();
        _player.Run("wait 0.15");
        Assert.True(sprite.color.r > own.r && sprite.color.b < own.b);
        _player.Run("wait 0.2");
        Assert.Equal(own, sprite.color);

        // Two hits 0.15 s apart: the second starts the tint over, so it still shows 0.25 s after it.
        hit();
        _player.Run("wait 0.15");
        hit();
        _player.Run("wait 0.25");
        Assert.True(sprite.color.r > own.r && sprite.color.b < own.b);
        _player.Run("wait 0.1");
        Assert.Equal(own, sprite.color);

        // Against a knight the swordsman's slash is a counter: the knight's sprite swings off its
        // place on the character and comes back to it.
        battleData.SetArmyData(new ArmyData_Battle(new ArmyData_Server { Cav = new CharData_Server { Id = "Troop.Cav.Knight", Lvl = 1, Qty = 1 } }), Team.Enemy);
        _player.Run("scene BattleArena");
        Character knight = Battle.Instance.GetChars(Team.Enemy)[0];
        Transform graphic = knight.ColorAnimation.transform;
        bool shook = false;
        bool settled = false;
        for (int frame = 0; frame < 60 * 60 && !settled && knight; frame++)
        {
            _player.Run("frames 1");
            float offset = (graphic.position - knight.transform.position).magnitude;
            settled = shook && offset < 0.0001f;
            shook = shook || offset > 0.01f;
        }
        Assert.True(shook);
        Assert.True(settled);
    }
}
