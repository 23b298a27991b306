/*
 * Drives the ship boss level (id 3001) through the program itself: sign-in, level entry, simulated
 * frames from Frame.Step and Frame.Run, and touches from UICamera.Touch, then checks positions,
 * HP, warning areas, effects and the end screen. Enter seeds UnityEngine.Random with 0 before
 * entering so random draws repeat from run to run, and steps one frame so
 * LevelManager._CurrentLevel holds the created level. The helpers find actors by object name and
 * count components, inactive ones included. The tests share global managers and data rows, and the
 * last one restores the row it edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Context;
using Game.Data;
using Game.Extension.Utils;
using UnityEngine;
using Xunit;

public class BossTests
{
    /// <summary>
    /// Subclass that lets a test call GetPreloadList from outside the level.
    /// </summary>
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
        UnityEngine.Random.InitState(0);
        CoreContext._Get.EnterLevel(3001u);
        Frame.Step();
        return (BossController)LevelManager._CurrentLevel;
    }

    static Actor Find(string name) => GameObject.Find(name).GetComponent<Actor>();

    static int HP(string name) => Find(name).GetComponent<PropertyComponent>()._HP;

    static int Count<T>(string root) => GameObject.Find(root).GetComponentsInChildren<T>(true).Length;

    /// <summary>
    /// One digit per WarningArea_ object in the level, inactive ones included, in hierarchy order:
    /// 1 when the object itself is active, so "01" means only the second one shows.
    /// </summary>
    static string Warnings() => string.Concat(LevelManager._CurrentLevel.GetComponentsInChildren<Transform>(true)
        .Where(t => t.name.StartsWith("WarningArea_")).Select(t => t.gameObject.activeSelf ? 1 : 0));

    static int Fx() => Count<ParticleInstance>("_BossArea_1") + Count<ParticleInstance>("_BossArea_2");

    [Fact]
    public void BossLevelIsLostToTheBossOwnSkillsWhileTheTouchedBossEarnsPoints()
    {
        BossController level = Enter();
        GameCamera camera = CameraManager._Get.currentGameCamera;
        Actor player = Find("Archer");
        Boss boss = (Boss)Find("Ship");
        Assert.Equal(3001u, CoreContext._Get._CurrentLevelID);
        Assert.Equal("BGM_Boss_Ship", AudioManager._Get._BGM);
        Assert.Equal(new Vector3(95f, 0f, -5f), player.GetPosition());
        Assert.Equal(new Vector3(100f, 0f, 30f), boss.GetPosition());
        Assert.Equal(new Vector3(95f, 0f, -5f), GameObject.Find("_BossArea_1").transform.position);
        Assert.Equal(new Vector3(105f, 0f, -5f), GameObject.Find("_BossArea_2").transform.position);
        Assert.Equal(new Vector3(100f, 0f, -5f), camera.AreaPos);
        Assert.Same(boss.transform, camera._Target);

        // 3.1 s after entry the boss has finished its move to (100, 0, 10) and has no target yet.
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

        // Control is on, so the touch is taken and the attack marker goes to the boss's position.
        UICamera.Touch(boss.gameObject);
        Assert.Equal(boss.GetPosition(), GameObject.Find("Efx_AttackTarget").transform.position);
        // Each area's warning shows from the wide attack until it strikes: 0.5 s plus one 0.5 s step for area 1,
        // one step more for area 2.
        Assert.Equal("00", Warnings());
        // Times below count from the frame where both areas' particles exist: at 0.9 s both
        // warnings show and the archer has 80 HP; at 1.1 s area 1 has struck, HP is 40 and only
        // area 2's warning shows; by 1.6 s both are off.
        Play.Until(() => Fx() == 2);
        Frame.Run(0.9f);
        Assert.Equal("80 11", HP("Archer") + " " + Warnings());
        Frame.Run(0.2f);
        Assert.Equal("40 01", HP("Archer") + " " + Warnings());
        Frame.Run(0.5f);
        Assert.Equal("00", Warnings());
        // Once the level can no longer call out, one more frame spawns the helper wave: two
        // non-boss actors at the two fixed points, in round 1.
        Play.Until(() => !level.CanCallout());
        Frame.Step();
        Actor[] wave = GameObject.Find("EnemyRoot").GetComponentsInChildren<Actor>().Where(a => !a.IsWorldBoss()).ToArray();
        Assert.Equal(2, wave.Length);
        Assert.Equal(1, level._Round);
        Assert.All(wave, a => Assert.Contains(a.GetPosition(), new[] { new Vector3(95f, 0f, -7f), new Vector3(95f, 0f, 0f) }));
        // Each helper is touched and given 0.8 s; with both handled, the callout is available
        // again.
        foreach (Actor helper in wave)
        {
            UICamera.Touch(helper.gameObject);
            Frame.Run(0.8f);
        }
        Assert.True(level.CanCallout());
        UICamera.Touch(boss.gameObject);
        // Touching the boss again leads, with no further input, to the end screen, with the archer
        // dead and the reason Defeat.
        Play.Until(Play.Shown<LevelEndInterface>);
        Func<string, string> end = label => GameObject.Find(label).GetComponent<UILabel>().text;
        Assert.Equal(0, HP("Archer"));
        Assert.Equal("Defeat", end("Reason"));
        int seconds = int.Parse(end("Seconds").TrimEnd('s'));
        // Score is the seconds shown plus the damage dealt to the boss, which starts at 5000 HP:
        // 40 s with 4900 HP left gives 140.
        Assert.Equal(seconds + 5000 - HP("Ship"), int.Parse(end("Score")));
        Assert.True(5000 - HP("Ship") > seconds);
        Assert.Null(AudioManager._Get._BGM);
        Assert.False(LevelManager._IsLevelControlEnable);
        // The boss stops with its target's death.
        int round = level._Round;
        Frame.Run(7f);
        Assert.Equal(0, Fx() + Count<Gimmick>("EfxRoot"));
        Assert.Equal(round, level._Round);
    }

    [Fact]
    public void TouchesWaitForControlAndTheBossRoundGrowsHelpersAndHazards()
    {
        BossController level = Enter();
        // Raised before any wave spawns, so the later checks see round 3's helper HP and hazards.
        level.bossRound = 3;
        Frame.Run(3.1f);
        // At 3.1 s control is still off (the first test sees it return between 5.9 s and 6.2 s),
        // so this touch is dropped: no marker appears and the boss keeps 5000 HP.
        UICamera.Touch(GameObject.Find("Ship"));
        Assert.Null(GameObject.Find("Efx_AttackTarget"));
        Play.Until(() => Fx() == 2);
        Assert.Equal(5000, HP("Ship"));
        Play.Until(() => !level.CanCallout());
        Frame.Step();
        Assert.Equal(60, HP("Pirate"));
        Play.Until(() => Count<Gimmick>("EfxRoot") > 0);
        // Each gimmick present takes 20 from 40, floored at 0: one gimmick leaves 20, two or more
        // leave 0.
        Assert.Equal(Math.Max(0, 40 - 20 * Count<Gimmick>("EfxRoot")), HP("Archer"));
    }

    [Fact]
    public void InitLoadsTheShipMapAndPreloadsTeamBossAndEffect()
    {
        Enter(false);
        Probe probe = new GameObject("Probe").AddComponent<Probe>();
        // Init is called by hand on a controller made without entering the level; it must load the
        // map (BossMoveEnd appears) and list the preloads in exactly this order.
        probe.Init();
        Assert.NotNull(GameObject.Find("BossMoveEnd"));
        Assert.Equal(new[] { "Hero_101", "Boss_Ship", "Boss_Ship_Skill", "Act_KongMing_Skill_2_1" }, probe.Preload());
    }

    [Fact]
    public void WithoutBossMoveStartTheBossStandsAtTheEndAndTheLevelStartsAtOnce()
    {
        // The row is shared data, so the finally block puts the move start back for the other
        // tests.
        BossLevelData row = DataManager._Get.GetBossLevelDataFromCategory(BOSS_TYPE.SHIP);
        row.bossMoveStart = null;
        try
        {
            Enter();
            // With no move start the boss is placed at the move end at once, and control is
            // already on by 3.1 s.
            Assert.Equal(new Vector3(100f, 0f, 10f), Find("Ship").GetPosition());
            Frame.Run(3.1f);
            Assert.True(LevelManager._IsLevelControlEnable);
        }
        finally
        {
            row.bossMoveStart = "BossMoveStart";
        }
    }
}
