/*
 * Tests the user's heroes, equipment and fragments against a local GameServer started for each
 * test, and the records each change leaves in CoreContext's recorder. The constructor resets the
 * world, points GlobalConfigs._ServerAddress at the new server, takes the user from FriendManager
 * and clears old records; Dispose stops the server. Ask turns a request's callback into a return
 * value by stepping frames with 5 ms sleeps between them, so server replies can arrive. Records
 * reads and clears the record list, so each check sees only the changes since the last one.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using Game.Context;
using Game.Context.Friend;
using Game.Context.Item;
using Game.Data;
using Game.Extension.Utils;
using UnityEngine;
using Xunit;
using static Game.Context.Item.FRAGMENT_TYPE;

public class ItemsTests : IDisposable
{
    readonly GameServer server = new GameServer();
    /// <summary>
    /// Kept so a test that switches to another server can switch back.
    /// </summary>
    readonly string address;
    readonly UserData user;

    public ItemsTests()
    {
        Frame.Reset();
        address = GlobalConfigs._ServerAddress = Url(server);
        user = FriendManager._Get.userData;
        Records();
    }

    public void Dispose() => server.Stop();

    // Steps frames until the request's callback runs; -1 if it never does.
    static int Ask(Action<Action<int>> request, int frames = 1000)
    {
        var got = -1;
        request(n => got = n);
        // With frames 0 the loop never runs, so the result stays -1 unless the callback ran during
        // the request call itself; the tests use that to show an answer given at once.
        for (var i = 0; got < 0 && i < frames; i++, Thread.Sleep(5))
            Frame.Step();
        return got;
    }

    // The records since the last call, "op unique" each.
    static string Records()
    {
        var records = CoreContext._Get._Recorder._Records;
        var text = string.Join(",", records.Select(r => r["op"] + " " + r["unique"]));
        records.Clear();
        return text;
    }

    /// <summary>
    /// The value from Start is used as the port of a loopback URL.
    /// </summary>
    static string Url(GameServer s) => "http://127.0.0.1:" + s.Start() + "/";

    static HeroDataBase Hero(uint id, uint uniqueID) => new HeroDataBase { _ID = id, _UniqueID = uniqueID };

    static ArrayList L(params object[] values) => new ArrayList(values);

    static Hashtable T(params object[] kv) => new Hashtable(HashParameters.Build(kv));

    [Fact]
    public void HeroesArePagedInFromTheServer()
    {
        var heros = user._MyHeros;
        // Pages of 2, 2 and 1 heroes come from the server, then 0 at once, for either argument.
        Assert.Equal(2, Ask(d => heros.RequestHeroInfo(0, d)));
        Assert.Equal(new uint[] { 4, 5 }, heros.Keys.OrderBy(k => k));
        Assert.Equal(2, Ask(d => heros.RequestHeroInfo(0, d)));
        Assert.Equal(1, Ask(d => heros.RequestHeroInfo(0, d)));
        Assert.Equal(0, Ask(d => heros.RequestHeroInfo(0, d), 0));
        Assert.Equal(0, Ask(d => heros.RequestHeroInfo(1, d), 0));
        var hero = heros.GetCharacter(2);
        Assert.Equal(new uint[] { 102, 9, 10, 0 }, new[] { hero._ID, hero._Level, hero._Exp, hero._StrengthenLevel });
        // Paged-in heroes are not counted in _Count and leave no records.
        Assert.Equal(0u, heros._Count);
        Assert.Equal("", Records());
    }

    [Fact]
    public void AnEmptyHeroReplyAsksTheSamePageAgain()
    {
        var file = Path.GetTempFileName();
        // A reply of "{}" holds no heroes, so the request ends with 0.
        File.WriteAllText(file, "{}");
        var empty = new GameServer(file);
        GlobalConfigs._ServerAddress = Url(empty);
        var heros = user._MyHeros;
        Assert.Equal(0, Ask(d => heros.RequestHeroInfo(1, d)));
        empty.Stop();
        GlobalConfigs._ServerAddress = address;
        // Asked again against the real server, the request returns the first page, heroes 4 and 5,
        // so the empty reply did not move on a page.
        Assert.Equal(2, Ask(d => heros.RequestHeroInfo(1, d)));
        Assert.True(heros.ContainsCharacter(4) && heros.ContainsCharacter(5));
    }

    [Fact]
    public void HeroesAddedRemovedAndReplacedAreCountedAndRecorded()
    {
        var heros = user._MyHeros;
        var hero = Hero(101, 7);
        // Only the plain AddCharacter counts and records (ADD with config id 101); the user-level
        // add with true is stored but neither counted nor recorded, and a taken key, key 0 or
        // SyncCharacter on a taken key each give false.
        Assert.True(heros.AddCharacter(7, hero));
        Assert.True(user.AddCharacter(8, Hero(102, 8), true));
        Assert.False(heros.AddCharacter(7, Hero(103, 7)));
        Assert.False(heros.AddCharacter(0, Hero(103, 0)));
        Assert.False(heros.SyncCharacter(8, Hero(103, 8)));
        Assert.Equal(1u, heros._Count);
        Assert.Equal("ADD 101", Records());
        // IsMyCharacter compares the stored object, not its ids.
        Assert.True(heros.IsMyCharacter(hero));
        Assert.False(heros.IsMyCharacter(Hero(101, 7)));
        Assert.True(heros.ContainsCharacterWithConfigId(102));
        Assert.False(heros.ContainsCharacterWithConfigId(103));

        // Replacing 7 by 9 with config 103 records the old config removed and the new one added.
        heros.ReplaceCharacter(7, 9, 103);
        Assert.Equal("REMOVE 101,ADD 103", Records());
        Assert.Null(heros.GetCharacter(7));
        // Replacing into key 0 records nothing and 9 is still there to remove, which records
        // REMOVE 103.
        heros.ReplaceCharacter(9, 0, 104);
        heros.RemoveCharacter(9);
        Assert.Equal("REMOVE 103", Records());
        Assert.Equal(0u, heros._Count);
        Assert.Equal(new uint[] { 8 }, heros.Keys);
    }

    [Fact]
    public void EquipmentIsPagedInAndWornItemsAttached()
    {
        var (one, two) = (Hero(101, 1), Hero(102, 2));
        user.AddCharacter(1, one, true);
        user.AddCharacter(2, two, true);
        var items = user._MyEquipments;
        // Pages of 2 and 2 items, then 0 without waiting.
        Assert.Equal(2, Ask(d => items.RequestEquipmentInfo(d)));
        Assert.Equal(2, Ask(d => items.RequestEquipmentInfo(d)));
        Assert.Equal(0, Ask(d => items.RequestEquipmentInfo(d), 0));
        Assert.Equal(new uint[] { 1, 2, 3, 4 }, items.Keys.OrderBy(k => k));
        // Worn items are attached to their heroes' slots: item 4 in slot 2 and item 1 in slot 0 of
        // hero 1, while hero 2's slot 0 stays empty.
        Assert.Equal(new uint[] { 4, 1, 0 }, new[] { one._Equipments[2], one._Equipments[0], two._Equipments[0] });
        Assert.True(items.IsInventoryEquipped(4) && !items.IsInventoryEquipped(2));
        // As with heroes, paged-in items are not counted and leave no records.
        Assert.Equal(0u, items._Count);
        Assert.Equal("", Records());
    }

    [Fact]
    public void EquippingDiscardsTheWornItemAndBagChangesAreRecorded()
    {
        var hero = Hero(102, 2);
        user.AddCharacter(2, hero, true);
        var items = user._MyEquipments;
        var info = T("UniqueID", L(5, 6, 0), "BUID", L(2, 0, 0), "EquipMentID", L(201, 202, 201), "FristType", L(1, 1, 1), "Property_1", L(1, 1, 1), "Property_2", L(1, 1, 1));
        // Read gives 2 because the row with UniqueID 0 is not taken; item 5 goes to slot 0 of hero
        // 2, and only item 6, left in the bag, is counted.
        Assert.Equal(2, items.ReadEquipmentsFromOthers(T("EquipMentInfo", info)));
        Assert.Equal(1u, items._Count);
        Assert.Equal(5u, hero._Equipments[0]);
        var suite = DataManager._Get.GetEquipSuiteData(1);
        // Suite 1 is not fired while only item 5 is worn.
        Assert.False(items.IsSuiteFired(hero, ref suite));

        // Equipping 6 on hero 2 takes it out of the bag (REMOVE 6) and fires suite 1.
        items.PerformEquip(2, items.GetEquipment(6));
        Assert.True(items.IsSuiteFired(hero, ref suite));
        // Reading id 7 twice gives the same object; a row without EquipMentID gives null.
        var item7 = items.ReadOneEquipmentInfo(T("UniqueID", 7, "EquipMentID", 203));
        Assert.Same(item7, items.ReadOneEquipmentInfo(T("UniqueID", 7, "EquipMentID", 203)));
        Assert.Null(items.ReadOneEquipmentInfo(T("UniqueID", 8)));
        // Item 7 takes slot 0 and the worn item 5 is discarded, not returned to the bag; the slots
        // then read 7, 0, 6 and the suite no longer fires.
        items.PerformEquip(2, item7);
        Assert.Equal(new uint[] { 7, 0, 6 }, hero._Equipments.Take(3));
        Assert.Null(items.GetEquipment(5));
        Assert.False(items.IsSuiteFired(hero, ref suite));
        Assert.True(items.ContainsInventory(2, EQUIP_SLOT_TYPE.WEAPON));
        Assert.False(items.ContainsInventory(2, EQUIP_SLOT_TYPE.RING) || items.ContainsInventory(1, EQUIP_SLOT_TYPE.WEAPON));

        items.ReadOneEquipmentInfo(T("UniqueID", 8, "EquipMentID", 201));
        // Discarding 8 from the bag records REMOVE 8; discarding 0 changes nothing.
        items.DiscardInventory(8);
        items.DiscardInventory(0);
        Assert.False(items.ContainsKey(8));
        Assert.Equal(0u, items._Count);
        Assert.Equal("ADD 6,REMOVE 6,ADD 7,REMOVE 7,ADD 8,REMOVE 8", Records());
    }

    [Fact]
    public void FragmentsAreReadOnceFromInfoType16()
    {
        var fragments = user._MyFragments;
        // RequestFragments calls back without a count, so the wrapper passes 1 once the fragments
        // arrive.
        Assert.Equal(1, Ask(d => fragments.RequestFragments(() => d(1))));
        Assert.Equal(3u, fragments.GetFragment(HERO, 5)._Count);
        Assert.Equal(12u, fragments.GetFragment(EQUIPMENT, 7)._Count);
        // A second request calls back at once, without reading again.
        Assert.Equal(1, Ask(d => fragments.RequestFragments(() => d(1)), 0));
        Assert.Equal("", Records());
    }

    [Fact]
    public void FragmentIdsSplitCountsReplaceAndZeroRemoves()
    {
        var fragments = user._MyFragments;
        // A table without ItemPiece reads as false.
        Assert.False(fragments.ReadFragments(new Hashtable()));
        // Hero fragment 5 starts at 9, which is not enough to exchange.
        fragments.AddFragment(HERO, 5, 9, true);
        Assert.False(fragments.CanExchange(HERO, 5));
        // The 0x8000 bit marks a hero fragment: 0x8005 is hero 5, 0x0005 equipment 5, 0x8006 hero
        // 6. Counts replace, so hero 5 goes from 9 to 10 and can be exchanged; records name new
        // fragments by full id (0x8006 is 32774), and hero 5, already present, gets none.
        Assert.True(fragments.ReadFragments(T("ItemPiece", T("ID", L(0x8005, 0x0005, 0x8006), "Num", L(10, 2, 1)))));
        var hero5 = fragments.GetFragment(HERO, 5);
        Assert.Equal(10u, hero5._Count);
        Assert.True(fragments.CanExchange(HERO, 5));
        Assert.False(fragments.CanExchange(EQUIPMENT, 5) || fragments.CanExchange(HERO, 9));
        Assert.Equal("ADD 5,ADD 32774", Records());
        // Index 0 of each kind holds its first fragment: hero 5, and equipment 5 with a count of
        // 2.
        Assert.Same(hero5, fragments.GetFragmentByIndex(HERO, 0));
        Assert.Equal(2u, fragments.GetFragmentByIndex(EQUIPMENT, 0)._Count);

        // A count of 0 removes hero 5 (REMOVE 32773, which is 0x8005), and hero 6 moves to index
        // 0.
        fragments.ReadFragments(T("ItemPiece", T("ID", L(0x8005), "Num", L(0))));
        Assert.Null(fragments.GetFragment(HERO, 5));
        Assert.Equal(32774u, fragments.GetFragmentByIndex(HERO, 0)._UniqueID);
        Assert.Equal("REMOVE 32773", Records());
    }
}
