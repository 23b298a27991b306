using System.Collections.Generic;
using System.Linq;
using Game.Context;
using Game.Context.Friend;
using Game.Context.Item;
using Game.Data;
using Game.Extension.Utils;
using UnityEngine;
using Xunit;

public class BountyTests
{
    static readonly List<HashParameters> events = new List<HashParameters>();

    static BountyTests()
    {
        InterfaceManager.AddEventHandler("Activate.Name", events.Add);
        InterfaceManager.AddEventHandler("Activate.LevelEnd", events.Add);
    }

    // Signed in through the program (the bounties of Player.json), then the dungeon entered by its id.
    static BountyHunterDungeonController Enter(int seed = 0)
    {
        Play.SignIn();
        events.Clear();
        UnityEngine.Random.InitState(seed);
        CoreContext._Get.EnterLevel(4001u);
        Frame.Step();
        return (BountyHunterDungeonController)LevelManager._CurrentLevel;
    }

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
        var level = Enter();
        Actor hook = Bounty("Hook");
        Chest chest = Chests().First();
        Assert.Equal(V(0f, -10f), GameObject.Find("Swordsman").transform.position);
        Assert.Equal(Vector3.one * 1.8f, hook.transform.localScale);
        PropertyComponent p = hook.GetComponent<PropertyComponent>();
        Assert.Equal((160, 30), (p._HP, p._Attack));
        Frame.Run(1.6f);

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
        Assert.Equal(0, opened);
        Assert.Equal("Bounty chest found", Title());
        Close();
        Assert.Equal(1, opened);
        level.KillChest(new GameObject().AddComponent<Chest>(), () => opened++);
        Assert.Equal(2, opened);
        Assert.False(Window().activeSelf);
    }

    [Fact]
    public void BountiesSplitBetweenAreasAtGroupPointsAndEachDropsItsRewardOnce()
    {
        var points = new[] { new[] { V(-2f, 10f), V(2f, 10f) }, new[] { V(0f, 43f) } };
        for (int seed = 0; seed < 6; seed++)
        {
            var level = Enter(seed);
            Frame.Run(1.6f);
            var drops = new List<string>();
            for (int area = 1; area <= 2; area++)
            {
                foreach (HashParameters e in events.ToList())
                {
                    Actor bounty = (Actor)e["actor"];
                    // Group ids go on after area 1's 2 and area 2's 4.
                    Assert.Equal(2 * area + 1 + ((string)e["name"] == "Hook" ? 0 : 1), bounty._GroupId);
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
            Assert.Equal(new[] { "Archer", "Armor fragment x5", "Sword", "Swordsman soul x3" }, drops.OrderBy(d => d));
            Frame.Run(2f);
            Assert.Equal(LEVEL_END_REASON.LEVEL_SUCCEED, events.Last()["endReason"]);
            Assert.False(LevelManager._IsLevelControlEnable);
        }
    }
}
