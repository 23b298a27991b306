/*
 * Plays the bounty dungeon (level 4001) to victory four times, with Random seeds 0 to 3, using
 * only touches and simulated frames. Each run touches the Pirate first, then for both areas checks
 * the spawned bounties' HP and attack, group ids, scale and name labels. It touches each target
 * with chests last and steps frames until the target dies or the bounty window opens; closing the
 * window drops a reward above the target, whose label is collected. After the victory screen the
 * run returns to the lobby, and across all seeds one run must end on a chest.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Context;
using Game.Extension.Utils;
using UnityEngine;
using Xunit;

public class BountyTests
{
    static Vector3 V(float x, float z) => new Vector3(x, 0f, z);
    static GameObject Window() => InterfaceManager.GetInterface<BountyWindowInterface>().gameObject;
    static UILabel[] Names() => InterfaceManager.GetInterface<NameInterface>().GetComponentsInChildren<UILabel>();
    static Actor[] Bounties() => GameObject.Find("EnemyRoot").GetComponentsInChildren<Actor>().Where(a => a.name == "Brute").ToArray();

    [Fact]
    public void BountyDungeonIsClearedByTouchesAlone()
    {
        // Where targets may stand: area 1 at one of two points, area 2 at a single point.
        var points = new[] { new[] { V(-2f, 10f), V(2f, 10f) }, new[] { V(0f, 43f) } };
        bool endedOnChest = false;
        // Signed in through the program (the bounties of Player.json), then the dungeon entered by its id, again
        // from the lobby each time it is left.
        Play.SignIn();
        for (int seed = 0; seed < 4; seed++)
        {
            UnityEngine.Random.InitState(seed);
            CoreContext._Get.EnterLevel(4001u);
            Frame.Run(0.5f);
            UICamera.Touch(GameObject.Find("Pirate"));
            Frame.Run(1.5f);
            // 1.5 s after the touch the Pirate is down to 30 HP.
            Assert.Equal(30, GameObject.Find("Pirate").GetComponent<PropertyComponent>()._HP);
            var names = new List<string>();
            var drops = new List<string>();
            for (int area = 1; area <= 2; area++)
            {
                Frame.Step();
                Actor[] bounties = Bounties();
                // The strongest hero's properties, grown by the mission's quality; group ids go on after the area's own.
                Assert.All(bounties, b => Assert.Contains((b.GetComponent<PropertyComponent>()._HP, b.GetComponent<PropertyComponent>()._Attack), new[] { (160, 30), (120, 22) }));
                // Area 1 gives group ids 3 or 4, area 2 gives 5 or 6.
                Assert.All(bounties, b => Assert.InRange(b._GroupId, 2 * area + 1, 2 * area + 2));
                Assert.All(bounties, b => Assert.Equal(Vector3.one * 1.8f, b.transform.localScale));
                Assert.Equal(bounties.Length, Names().Length);
                // Each name label sits 2 units above one bounty's position.
                Assert.All(Names(), n => Assert.Contains(n.transform.position - Vector3.up * 2f, bounties.Select(b => b.GetPosition())));
                names.AddRange(Names().Select(n => n.text));
                // Chests last: the level ends with the last one's window still open where area 2 has one.
                ObjectInstance[] targets = GameObject.Find("EnemyRoot").GetComponentsInChildren<ObjectInstance>().OrderBy(o => o is Chest).ToArray();
                foreach (ObjectInstance target in targets)
                {
                    Vector3 at = target.GetPosition();
                    Assert.Contains(at, points[area - 1]);
                    UICamera.Touch(target.gameObject);
                    Assert.Equal(at, GameObject.Find("Efx_AttackTarget").transform.position);
                    // At most 200 frames; the loop ends early once target compares equal to null
                    // or the window opens.
                    for (int i = 0; i < 200 && target != null && !Window().activeSelf; i++)
                    {
                        Frame.Step();
                    }
                    if (Window().activeSelf)
                    {
                        Assert.Equal(target is Chest ? "Bounty chest found" : "Bounty monster slain", Window().GetComponentInChildren<UILabel>().text);
                        // The last target of area 2 ends the level, so its window is left open and
                        // its reward is not collected; endedOnChest records whether that target
                        // was a chest.
                        if (area == 2 && target == targets.Last())
                        {
                            endedOnChest |= target is Chest;
                            break;
                        }
                        UICamera.Touch(Window().transform.Find("OnClose").gameObject);
                        // The newest BounceDrop under EfxRoot is taken as the one just dropped.
                        BounceDrop drop = GameObject.Find("EfxRoot").GetComponentsInChildren<BounceDrop>().Last();
                        Assert.Equal(at + Vector3.up * 2f, drop.transform.position);
                        drops.Add(drop.GetComponentInChildren<UILabel>().text);
                    }
                    Frame.Step();
                    Assert.True(target == null);
                    Assert.Null(GameObject.Find("Efx_AttackTarget"));
                    // A name shows while its bounty lives.
                    Assert.Equal(Bounties().Length, Names().Length);
                }
            }
            // Over both areas, the names shown are Hook and Shark.
            Assert.Equal(new[] { "Hook", "Shark" }, names.OrderBy(n => n));
            Assert.Subset(new HashSet<string> { "Archer", "Armor fragment x5", "Sword", "Swordsman soul x3" }, drops.ToHashSet());
            // A run collects four drop labels, or three when the last window was left open.
            Assert.Equal(Window().activeSelf ? 3 : 4, drops.Count);
            Frame.Run(0.2f);
            Assert.Equal("Victory", GameObject.Find("Reason").GetComponent<UILabel>().text);
            Assert.Empty(Names());
            Assert.False(LevelManager._IsLevelControlEnable);
            // Leaving takes the window with it, and no reward of the level is dropped in the lobby.
            UICamera.Touch(GameObject.Find("OnReturn"));
            Frame.Run(0.6f);
            Assert.True(Play.Shown<LobbyInterface>() && !Window().activeSelf && null == GameObject.Find("DropItem(Clone)"));
            // The unlock popup does not show on every return; it is closed when it does, before
            // the next seed enters.
            if (Play.Shown<FunctionUnlockInterface>())
            {
                UICamera.Touch(GameObject.Find("OnClose"));
            }
        }
        // At least one of the four seeds must end with area 2's last target being a chest.
        Assert.True(endedOnChest);
    }
}
