using System.Collections.Generic;
using System.Linq;
using Game.Context;
using Game.Context.Friend;
using Game.Context.Item;
using Game.Data;
using Game.Extension.Utils;
using UnityEngine;
using Xunit;

public class BossTests
{
    class Probe : BossController
    {
        public List<string> Preload() => GetPreloadList();
    }

    // Signed in through the program, then the boss level entered by its id and created.
    static BossController Enter(bool create = true)
    {
        Play.SignIn();
        if (!create)
        {
            return null;
        }
        CoreContext._Get.EnterLevel(3001u);
        Frame.Step();
        return (BossController)LevelManager._CurrentLevel;
    }

    static Actor Find(string name) => GameObject.Find(name).GetComponent<Actor>();

    static int HP(string name) => Find(name).GetComponent<PropertyComponent>()._HP;

    static int Count<T>(string root) => GameObject.Find(root).GetComponentsInChildren<T>(true).Length;

    static int Fx() => Count<ParticleInstance>("_BossArea_1") + Count<ParticleInstance>("_BossArea_2");

    [Fact]
    public void BossLevelRunsFromItsIdToTheFailedEnd()
    {
        BossController level = Enter();
        GameCamera camera = CameraManager._Get.currentGameCamera;
        Actor player = Find("Swordsman");
        Boss boss = (Boss)Find("Ship");
        Assert.Equal(3001u, CoreContext._Get._CurrentLevelID);
        Assert.Equal("BGM_Boss_Ship", AudioManager._Get._BGM);
        Assert.Equal(new Vector3(95f, 0f, -5f), player.GetPosition());
        Assert.Equal(new Vector3(100f, 0f, 30f), boss.GetPosition());
        Assert.Equal(new Vector3(95f, 0f, -5f), GameObject.Find("_BossArea_1").transform.position);
        Assert.Equal(new Vector3(105f, 0f, -5f), GameObject.Find("_BossArea_2").transform.position);
        Assert.Equal(new Vector3(100f, 0f, -5f), camera.AreaPos);
        Assert.Same(boss.transform, camera._Target);
        Assert.False(LevelManager._IsLevelControlEnable);

        Frame.Run(3.1f);
        Assert.Equal(new Vector3(100f, 0f, 10f), boss.GetPosition());
        Assert.Null(boss._Target);
        // Fade out 0.5 s, then fade in 1 s, then the 1.5 s prompt.
        Frame.Run(2.8f);
        Assert.False(LevelManager._IsLevelControlEnable);
        Frame.Run(0.3f);
        Assert.True(LevelManager._IsLevelControlEnable);
        Assert.Same(player, boss._Target);
        Assert.Same(player.transform, camera._Target);

        var events = new List<HashParameters>();
        InterfaceManager.AddEventHandler("Refresh.Score", events.Add);
        InterfaceManager.AddEventHandler("Activate.LevelEnd", events.Add);
        level.AddScore(300);
        Frame.Run(2.3f);
        player.GetComponent<PropertyComponent>().Damage(1000);
        Frame.Step();
        Frame.Step();
        InterfaceManager.RemoveEventHandler("Refresh.Score", events.Add);
        InterfaceManager.RemoveEventHandler("Activate.LevelEnd", events.Add);
        Assert.Equal(300, events[0]["value"]);
        HashParameters end = events[1];
        Assert.Equal(3001u, end["levelId"]);
        Assert.Equal(LEVEL_END_REASON.LEVEL_FAILED, end["endReason"]);
        Assert.Equal(2, end["seconds"]);
        Assert.Equal(302, end["gainScore"]);
        Assert.Equal(302, level.GetTotalScore());
        Assert.Null(AudioManager._Get._BGM);
        Assert.False(LevelManager._IsLevelControlEnable);
    }

    [Fact]
    public void InitLoadsTheShipMapAndPreloadsTeamBossAndEffect()
    {
        Enter(false);
        Probe probe = new GameObject("Probe").AddComponent<Probe>();
        probe.Init();
        Assert.NotNull(GameObject.Find("BossMoveEnd"));
        Assert.Equal(new[] { "Hero_101", "Boss_Ship", "Boss_Ship_Skill", "Act_KongMing_Skill_2_1" }, probe.Preload());
    }

    [Fact]
    public void WithoutBossMoveStartTheBossStandsAtTheEndAndTheLevelStartsAtOnce()
    {
        BossLevelData row = DataManager._Get.GetBossLevelDataFromCategory(BOSS_TYPE.SHIP);
        row.bossMoveStart = null;
        try
        {
            Enter();
            Assert.Equal(new Vector3(100f, 0f, 10f), Find("Ship").GetPosition());
            Frame.Run(3.1f);
            Assert.True(LevelManager._IsLevelControlEnable);
        }
        finally
        {
            row.bossMoveStart = "BossMoveStart";
        }
    }

    [Fact]
    public void CalloutSpawnsAWaveNearThePlayerAndAllowsTheNextOnceItIsDead()
    {
        BossController level = Enter();
        Assert.True(level.CanCallout());
        level.Callout("1");
        Assert.False(level.CanCallout());
        Assert.Equal(1, Count<Actor>("EnemyRoot"));
        Frame.Step();
        Actor[] wave = GameObject.Find("EnemyRoot").GetComponentsInChildren<Actor>().Where(a => !a.IsWorldBoss()).ToArray();
        Assert.Equal(2, wave.Length);
        Assert.Equal(1, level._Round);
        Assert.All(wave, a => Assert.Contains(a.GetPosition(), new[] { new Vector3(95f, 0f, -7f), new Vector3(95f, 0f, 0f) }));
        wave[0].GetComponent<PropertyComponent>().Damage(30);
        Assert.False(level.CanCallout());
        wave[1].GetComponent<PropertyComponent>().Damage(30);
        Assert.True(level.CanCallout());
        Frame.Step();
        Assert.Equal(1, Count<Actor>("EnemyRoot"));

        Find("Swordsman").transform.position = new Vector3(105f, 0f, -5f);
        for (int seed = 0; seed < 8; seed++)
        {
            UnityEngine.Random.InitState(seed);
            Assert.Contains(level.GetRandomPositionFromObject(Find("Swordsman")), new[] { new Vector3(105f, 0f, -7f), new Vector3(105f, 0f, 0f) });
        }
        PropertyComponent property = new GameObject().AddComponent<PropertyComponent>();
        property._HP = 100;
        property._Attack = 10;
        Formula.ApplyEndlessProperty(ref property, 3);
        Assert.Equal(200, property._HP);
        Assert.Equal(20, property._Attack);
    }

    [Fact]
    public void GimmicksSpawnOneToFourHazardsThatRemoveThemselves()
    {
        BossController level = Enter();
        level.CreateGimmick("");
        Assert.Equal(0, Count<Gimmick>("EfxRoot"));
        for (int seed = 0; seed < 6; seed++)
        {
            UnityEngine.Random.InitState(seed);
            level.CreateGimmick("1");
            Assert.InRange(Count<Gimmick>("EfxRoot"), 1, 4);
            Frame.Run(2.1f);
            Assert.Equal(0, Count<Gimmick>("EfxRoot"));
        }
    }

    [Fact]
    public void WideAttackStrikesItsAreasOneStepApartAndSkipsThosePlaying()
    {
        BossController level = Enter();
        Frame.Run(6f);
        level.WideAttack("1");
        Assert.Equal(2, Fx());
        Frame.Run(0.9f);
        Assert.Equal(100, HP("Swordsman"));
        Frame.Run(0.2f);
        Assert.Equal(60, HP("Swordsman"));
        level.WideAttack("1");
        Assert.Equal(2, Fx());
        Find("Swordsman").transform.position = new Vector3(105f, 0f, -5f);
        Frame.Run(0.25f);
        Assert.Equal(60, HP("Swordsman"));
        Frame.Run(0.2f);
        Assert.Equal(20, HP("Swordsman"));
        Frame.Run(1.5f);
        Assert.Equal(0, Fx());
        level.WideAttack("1");
        Assert.Equal(2, Fx());
    }
}
