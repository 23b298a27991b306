/*
 * Unit tests of core helpers: Teams and their Team slots with one battle team, GeneralUtils.Invoke
 * on a ref delegate, typed reads from Hashtable, ArrayList and HashParameters, InterfaceManager's
 * named events, and GlobalMonoSingleton. Only the singleton test needs the scene, and it calls
 * Frame.Reset to destroy the singleton's object between looks.
 */
using System;
using System.Collections;
using Game.Extension.Utils;
using UnityEngine;
using Xunit;

public class CoreTests
{
    [Fact]
    public void TeamsHoldHeroesInSlotsAndOneBattleTeam()
    {
        CharacterData owner = new CharacterData();
        Teams teams = owner._MyTeams;
        Team first = teams.CreateTeam();
        Team second = teams.CreateTeam();
        // The indexer puts a hero id into a slot: 11 into slot 0 of team 0 and 22 into slot 4 of
        // team 1, which SetBattleTeam(1) makes the battle team.
        first[0] = 11u;
        second[4] = 22u;
        teams.SetBattleTeam(1);

        Assert.Same(owner, teams._Owner);
        Assert.Same(teams, second._Owner);
        // A team has Constant._Max_TeamHerosCount slots from creation, filled or not.
        Assert.Equal(Constant._Max_TeamHerosCount, second.Count);
        Assert.Equal(22u, teams.GetTeam(1).GetTeamMember(4));
        Assert.True(teams.InTeam(11u) && teams.InTeam(22u));
        Assert.False(teams.InTeam(33u));
        Assert.True(teams.InBattleTeam(22u));
        Assert.False(teams.InBattleTeam(11u));

        // Removing a team twice is allowed and the second call changes nothing; the remaining team
        // moves to position 0 in the list while its _Index still reads 1.
        teams.RemoveTeam(first);
        teams.RemoveTeam(first);
        Assert.False(teams.InTeam(11u));
        Assert.Same(second, teams.GetTeam(0));
        Assert.Equal(1, second._Index);
    }

    [Fact]
    public void TeamsAssertOnMissingBattleTeamAndBadIndex()
    {
        Teams teams = new CharacterData()._MyTeams;
        // Each misuse throws InvalidOperationException: no battle team set, index 1 with a single
        // team, and a negative battle index.
        Assert.Throws<InvalidOperationException>(() => teams.InBattleTeam(1u));
        teams.CreateTeam();
        Assert.Throws<InvalidOperationException>(() => teams.GetTeam(1));
        Assert.Throws<InvalidOperationException>(() => teams.SetBattleTeam(-1));
    }

    [Fact]
    public void InvokeClearsBeforeCallingSoTheCallMaySetANewOne()
    {
        // Trace: the first Invoke runs action (1), which sets action to again, and since Invoke
        // clears first, again stays; the false call runs again (11) and keeps it; the first true
        // call on withArg adds 100 and clears it, so the second adds nothing: 111.
        int calls = 0;
        Action action = null;
        Action again = () => calls += 10;
        action = () => { calls++; action = again; };
        GeneralUtils.Invoke(ref action);
        Assert.Same(again, action);
        GeneralUtils.Invoke(ref action, false);
        Assert.Same(again, action);
        Action<int> withArg = n => calls += n;
        GeneralUtils.Invoke(ref withArg, 100, true);
        GeneralUtils.Invoke(ref withArg, 1000, true);
        Assert.Equal(111, calls);
    }

    [Fact]
    public void TablesConvertNumberWidthsAndFallBackToDefaults()
    {
        // Numbers are stored as long (7L, 65535L) and read back as uint and ushort; a missing key
        // gives the default passed in.
        Hashtable table = new Hashtable { { "HeroNum", 7L }, { "Over", true }, { "list", new ArrayList { 65535L } } };
        Assert.Equal(7u, table.Get<uint>("HeroNum"));
        Assert.Equal(3u, table.Get("missing", 3u));
        Assert.True(table.Get<bool>("Over"));
        Assert.Equal((ushort)65535, table.Get<ArrayList>("list").Get<ushort>(0));
        HashParameters parameters = HashParameters.Build("enableLink", false, "count", 2);
        Assert.False(parameters.Get("enableLink", true));
        // An int stored as 2 reads back as 2L, an unknown key falls back to "x", and ToInt gives 0
        // for text that is not a number.
        Assert.Equal(2L, parameters.Get("count", 0L));
        Assert.Equal("x", parameters.Get("name", "x"));
        Assert.Equal(5, "5".ToInt());
        Assert.Equal(0, "five".ToInt());
    }

    [Fact]
    public void EventsReachEveryRegisteredHandlerUntilRemoved()
    {
        int calls = 0;
        Action<HashParameters> handler = p => calls += p.Get("n", 1);
        InterfaceManager.AddEventHandler("Test.Event", handler);
        InterfaceManager.AddEventHandler("Test.Event", p => calls += 100);
        // The first dispatch runs handler with n = 2 and the lambda with 100 (102); after removal
        // only the lambda runs (202), and an event with no handlers does nothing.
        InterfaceManager.DispatchEvent("Test.Event", HashParameters.Build("n", 2));
        InterfaceManager.RemoveEventHandler("Test.Event", handler);
        InterfaceManager.DispatchEvent("Test.Event", null);
        InterfaceManager.DispatchEvent("Other.Event", null);
        Assert.Equal(202, calls);
    }

    [Fact]
    public void GlobalSingletonIsMadeOnceAndRemadeAfterItsObjectIsDestroyed()
    {
        // Frame.Reset destroys the singleton's object, so _Get makes a new one named after the
        // type; after the next reset a different instance comes back.
        Frame.Reset();
        ScreenEffectController first = GlobalMonoSingleton<ScreenEffectController>._Get;
        Assert.Same(first, ScreenEffectController._Get);
        Assert.Same(first.gameObject, GameObject.Find("ScreenEffectController"));
        Frame.Reset();
        Assert.NotSame(first, ScreenEffectController._Get);
    }
}
