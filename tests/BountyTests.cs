using System.Collections.Generic;
using System.Linq;
using Game.Context;
using Game.Context.Friend;
using Game.Context.Item;
using Game.Data;
using Game.Extension.Utils;
using UnityEngine;
using Xunit;
using static Game.Data.MISSION_REWARD;

public class BountyTests
{
    static readonly List<HashParameters> events = new List<HashParameters>();

    static BountyTests()
    {
        InterfaceManager.AddEventHandler("Activate.Name", events.Add);
        InterfaceManager.AddEventHandler("Activate.LevelEnd", events.Add);
    }

    static BountyMissionData R(MISSION_REWARD type, uint p1, uint p2 = 0) => new BountyMissionData { rewardType = type, param1 = p1, param2 = p2 };
    static BountyMonsterInfo M(string n, BountyMissionData r, uint d = 4001) => new BountyMonsterInfo { dungeonId = d, hunterType = 1, missionQuality = 2, monsterData = new BountyMonsterData { arg2 = 2102, name = n }, rewardData = r };
    static BountyBoxInfo B(BountyMissionData r) => new BountyBoxInfo { dungeonId = 4001, hunterType = 2, rewardData = r };

    // A battle team of heroes (id, level) and bounty missions, then the dungeon entered by its id.
    static BountyHunterDungeonController Enter((uint id, uint level)[] heroes, BountyMonsterInfo[] monsters, params BountyBoxInfo[] boxes)
    {
        Frame.Reset();
        UserData user = FriendManager._Get.userData = new UserData();
        Team team = user._MyTeams.CreateTeam();
        for (int i = 0; i < heroes.Length; i++)
            user.AddCharacter(team[i] = 7u + (uint)i, new HeroDataBase { _ID = heroes[i].id, _Level = heroes[i].level, _UniqueID = team[i] }, true);
        user._MyTeams.SetBattleTeam(team);
        BountyHunters bounty = user._BountyHunters;
        bounty._Monsters.AddRange(monsters);
        bounty._Boxes.AddRange(boxes);
        events.Clear();
        CoreContext._Get.EnterLevel(4001u);
        Frame.Step();
        return (BountyHunterDungeonController)LevelManager._CurrentLevel;
    }

    static readonly (uint, uint)[] swordsman = { (101u, 1u) };
    static Vector3 V(float x, float z) => new Vector3(x, 0f, z);
    static Actor[] Enemies() => GameObject.Find("EnemyRoot").GetComponentsInChildren<Actor>();
    static Chest[] Chests() => GameObject.Find("EnemyRoot").GetComponentsInChildren<Chest>();
    static BounceDrop[] Drops() => GameObject.Find("EfxRoot").GetComponentsInChildren<BounceDrop>();
    static Actor Bounty(string name) => (Actor)events.Last(e => (string)e["name"] == name)["actor"];
    static void Kill(Actor actor) => actor.GetComponent<PropertyComponent>().Damage(10000);
    static GameObject Window() => InterfaceManager.GetInterface<BountyWindowInterface>().gameObject;
    static string Title() => Window().GetComponentInChildren<UILabel>().text;

    // Closes the bounty window: the newest drop's text.
    static string Close()
    {
        UICamera.Touch(Window().transform.Find("OnClose").gameObject);
        return Drops().Last().GetComponentInChildren<UILabel>().text;
    }

    [Fact]
    public void BountyDungeonRunsThroughBothAreasToSuccess()
    {
        var level = Enter(swordsman, new[] { M("Hook", R(HERO, 102)), M("X", R(HERO, 102), 9) }, B(R(EQUIP_FRAG, 5, 202)));
        Actor hook = Bounty("Hook");
        Chest chest = Chests().Single();
        Assert.Equal(V(0f, -10f), GameObject.Find("Swordsman").transform.position);
        Assert.Equal(3, Enemies().Length);
        Assert.Single(events);
        Assert.Equal(Vector3.one * 1.8f, hook.transform.localScale);
        Frame.Run(1.6f);

        Enemies().Where(a => a != hook).ToList().ForEach(Kill);
        Vector3 at = hook.transform.position;
        Kill(hook);
        Assert.Equal("Bounty monster slain", Title());
        Assert.False(level.IsAllEnemyClear());
        Assert.Equal("Archer", Close());
        BounceDrop drop = Drops().Single();
        Assert.Equal(at + Vector3.up * 2f, drop.transform.position);
        Assert.Equal(80, drop.GetComponentInChildren<UISprite>().width);
        Frame.Run(0.25f);
        Assert.True(drop.transform.position.y > at.y + 2.9f);

        int opened = 0;
        level.KillChest(chest, () => opened++);
        Assert.True(level.IsAllEnemyClear());
        Assert.Equal(0, opened);
        Assert.Equal("Bounty chest found", Title());
        Assert.Equal("Armor fragment x5", Close());
        Assert.Equal(1, opened);
        level.KillChest(new GameObject().AddComponent<Chest>(), () => opened++);
        Assert.Equal(2, opened);
        Assert.False(Window().activeSelf);

        Frame.Step();
        Assert.Equal(V(0f, 43f), Enemies().Single().transform.position);
        Kill(Enemies().Single());
        Frame.Run(2f);
        Assert.Empty(Drops());
        Assert.Equal(LEVEL_END_REASON.LEVEL_SUCCEED, events.Last()["endReason"]);
        Assert.False(LevelManager._IsLevelControlEnable);
    }

    [Fact]
    public void StrongestHeroByQualityThenLevelSetsBountyProperties()
    {
        Enter(new[] { (101u, 9u), (102u, 1u), (103u, 5u) }, new[] { M("Hook", R(HERO, 102)) });
        PropertyComponent p = Bounty("Hook").GetComponent<PropertyComponent>();
        Assert.Equal((120, 40), (p._HP, p._Attack));
    }

    [Fact]
    public void BountiesSplitBetweenAreasAtGroupPointsAndEachDropsItsRewardOnce()
    {
        var points = new[] { new[] { V(-2f, 10f), V(2f, 10f) }, new[] { V(0f, 43f) } };
        for (int seed = 0; seed < 6; seed++)
        {
            UnityEngine.Random.InitState(seed);
            var level = Enter(swordsman, new[] { M("A", R(EQUIPMENT, 201)), M("B", R(HERO_FRAG, 3, 101)), M("C", R(HERO, 101)) }, B(R(EQUIPMENT, 202)), B(R(EQUIP_FRAG, 1, 201)));
            Frame.Run(1.6f);
            var drops = new List<string>();
            for (int area = 1; area <= 2; area++)
            {
                foreach (HashParameters e in events.ToList())
                {
                    Actor bounty = (Actor)e["actor"];
                    // Group ids go on after area 1's 2 and area 2's 4.
                    Assert.Equal(2 * area + 1 + "ABC".IndexOf((string)e["name"]), bounty._GroupId);
                    Assert.Contains(bounty.transform.position, points[area - 1]);
                    Kill(bounty);
                }
                Chest[] chests = Chests();
                foreach (Chest chest in chests)
                {
                    Assert.Contains(chest.transform.position, points[area - 1]);
                    level.KillChest(chest, () => Object.Destroy(chest.gameObject));
                }
                for (int i = events.Count + chests.Length; i > 0; i--)
                    drops.Add(Close());
                Enemies().ToList().ForEach(Kill);
                events.Clear();
                Frame.Step();
            }
            Assert.Equal(new[] { "Armor", "Sword", "Sword fragment x1", "Swordsman", "Swordsman soul x3" }, drops.OrderBy(d => d));
        }
    }
}
