/*
 * Drives the lobby and the screens behind its buttons with simulated touches, and calls the
 * lobby's non-public helpers by reflection, packing each outcome into one string that is compared
 * with an expected literal. Each test starts from Lobby, which goes through Play.SignIn and so
 * resets the frame clock and the core context singleton before signing in as "alice". The small
 * helpers turn state into text: On gives one digit per component, Sprite gives an "atlas:sprite"
 * pair, and Show gives a sprite and a label on fresh widgets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Game.Context;
using Game.Context.Friend;
using Game.Context.Item;
using Game.Data;
using Game.Extension.Utils;
using UnityEngine;
using Xunit;
using static Xunit.Assert;
using static GameLayerInterface;

public class ScreensTests
{
    static LobbyInterface Lobby()
    {
        // Play.SignIn already asserts that the lobby is shown, so this lookup finds a live
        // interface.
        Play.SignIn();
        return InterfaceManager.GetInterface<LobbyInterface>();
    }
    /// <summary>
    /// Finds a direct child of UIRoot by screen name plus "Interface", so "Chat" looks up
    /// "ChatInterface". A missing screen gives null, and the caller's next member access throws.
    /// </summary>
    static Transform Screen(string name) => GameObject.Find("UIRoot").transform.Find(name + "Interface");
    /// <summary>
    /// The child argument is a path under the screen, so nested names such as "Skills/Skill" work.
    /// </summary>
    static void Touch(Component screen, string child) => UICamera.Touch(screen.transform.Find(child).gameObject);
    /// <summary>
    /// Gives one digit per component, 1 when its own active flag is set, so a shown popup over a
    /// shown lobby reads "11". It reads activeSelf, so a child under a hidden parent still counts
    /// as 1.
    /// </summary>
    static string On(params Component[] all) => string.Concat(all.Select(c => c.gameObject.activeSelf ? 1 : 0));
    /// <summary>
    /// Takes the first non-public instance method of GameLayerInterface with this name and argument
    /// count, and invokes it on the lobby's Interface component. The args array is passed as is, so
    /// by-ref results are written back into it.
    /// </summary>
    static object Call(string name, params object[] args) => typeof(GameLayerInterface).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
        .First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(Screen("Lobby").GetComponent<Interface>(), args);
    /// <summary>
    /// Every widget made here sits on its own child named "w" that carries a TipsSource, which the
    /// tip helpers later read from the same object.
    /// </summary>
    static T New<T>(Component parent = null) where T : Component
        => UnityUtils.AddComponentAsChild<TipsSource>("w", (parent ?? Screen("Lobby")).gameObject).gameObject.AddComponent<T>();
    /// <summary>
    /// A sprite without an atlas prints as ":name", as in ":Light_2".
    /// </summary>
    static string Sprite(UISprite s) => s.atlas?.name + ":" + s.spriteName;
    static string Show(Action<UISprite, UILabel> set)
    {
        // Fresh widgets on each call keep one setter's sprite or text from leaking into the next
        // result.
        var s = New<UISprite>();
        var l = New<UILabel>();
        set(s, l);
        return Sprite(s) + l.text;
    }
    /// <summary>
    /// Looks heroes up by unique id in the signed-in user's hero collection.
    /// </summary>
    static HeroDataBase Hero(uint uid) => FriendManager._Get.userData._MyHeros.GetCharacter(uid);

    [Fact]
    public void ButtonsOpenScreensAndComeBack()
    {
        var lobby = Lobby();
        foreach (string name in "Chat SystemConfig Mail".Split())
        {
            // Each of these three opens as a popup over the lobby: "11", with the popup at scale
            // 0.5, then scale 1 after 0.3 s. A second touch of the same button closes it, which
            // gives "110.510".
            Touch(lobby, "On" + name);
            Transform popup = Screen(name);
            string log = On(popup, lobby) + popup.localScale.x;
            Frame.Run(0.3f);
            log += popup.localScale.x;
            Touch(lobby, "On" + name);
            Equal("110.510", log + On(popup));
        }
        string listed = "";
        // Each entry is a button name and a screen name, or one word when the two match. These
        // screens replace the lobby, so each logs "10" on opening and "01" after OnReturnToLobby.
        foreach (string pair in "PVP PVPSelection,Shop,Embattle,Friendpoint Shop,BuyGameCount Shop,BuyVIP Shop,BuySolution Shop,BuyGold Shop,BuyDiamond Shop".Split(','))
        {
            Touch(lobby, "On" + pair.Split(' ')[0]);
            Transform screen = Screen(pair.Split(' ').Last());
            string log = On(screen, lobby);
            // Grid items with a negative index are left out. The rest are listed in index order as
            // the shop item id and whether its Focus child is active.
            listed += string.Concat(screen.GetComponentsInChildren<UIGridItem>().Where(i => i.index >= 0).OrderBy(i => i.index)
                .Select(i => i.GetComponent<ShopGridItem>()._Data.id + ":" + On(i.transform.Find("Focus")) + " ")) + "|";
            Touch(screen, "OnReturnToLobby");
            Equal("1001", log + On(screen, lobby));
        }
        // The first four screens list no indexed shop items. The same ids 15 to 17 come up in the
        // VIP and the diamond shop, with different Focus flags.
        Equal("||||1:0 |15:1 16:1 17:0 |6:1 |11:0 |15:0 16:0 17:0 |", listed);
        // OnHide hides the lobby itself.
        Touch(lobby, "OnHide");
        Equal("0", On(lobby));
    }

    [Fact]
    public void ALevelFromTheLobbyEndsAndLeadsBackWithItsUnlockOnce()
    {
        var lobby = Lobby();
        Transform end, popup, tips = lobby.transform.Find("Tips");
        // Opens PVP selection and picks level 3001, after which both the lobby and the selection
        // are hidden: "00".
        string Enter()
        {
            Touch(lobby, "OnPVP");
            Touch(Screen("PVPSelection"), "3001");
            return On(lobby, Screen("PVPSelection"));
        }
        string Lose()
        {
            // Play.Until gives the level up to 900 frames to end. After OnReturn, 0.6 s pass
            // before the log reads "01": end screen hidden, lobby shown.
            string shown = Enter();
            Play.Until(Play.Shown<LevelEndInterface>);
            end = Screen("LevelEnd");
            shown += end.Find("Reason").GetComponent<UILabel>().text;
            Touch(end, "OnReturn");
            Frame.Run(0.6f);
            return shown + On(end, lobby) + " ";
        }
        string log = Lose();
        // After the first defeat, the unlock popup shows the endless mode text and its PVPAtlas
        // icon, and the core context keeps 3001 as the previous level.
        popup = Screen("FunctionUnlock");
        log += On(popup) + popup.Find("Content").GetComponent<UILabel>().text + Sprite(popup.GetComponentInChildren<UISprite>()) + CoreContext._Get._PrevLevelID;
        // Over the modal popup, the lobby still shows its own skill's tip (the leader, hero 102, is in the battle team's second slot).
        Touch(lobby, "Skills/Skill");
        // The skill touch gives "10". The icon touch then shows both tips, "11", with "Volley" in
        // the lobby tip and the unlock title and text in the popup's. Closing hides all three:
        // "000".
        log += On(tips, popup.Find("Tips"));
        Touch(popup, "Icon");
        log += On(tips, popup.Find("Tips")) + tips.GetComponentInChildren<UILabel>().text + string.Concat(popup.Find("Tips").GetComponentsInChildren<UILabel>().Select(l => l.text));
        Touch(popup, "OnClose");
        log += On(tips, popup.Find("Tips"), popup) + " ";
        // Left during the start prompt: the prompt, the control it would give and the music end with the level.
        log += Enter();
        Frame.Run(5f);
        // Leaves the level through ExitLevel with state LOBBY, five seconds after entering.
        CoreContext._Get.ExitLevel(HashParameters.Build("state", "LOBBY"));
        Frame.Run(2f);
        // Expected "10False ": the lobby is back, the prompt is gone, level control is off and the
        // music reads empty.
        log += On(lobby, Screen("StartPrompt")) + LevelManager._IsLevelControlEnable + AudioManager._Get._BGM + " ";
        // The closing "0" for the popup after a second defeat shows that the unlock popup comes
        // only once.
        Equal("00Defeat01 1Endless mode opensPVPAtlas:wujinmoshi30011011VolleyNew game modeEndless mode opens000 0010False 00Defeat01 0", log + Lose() + On(popup));
    }

    [Fact]
    public void HelpersShowSpritesLabelsAndTips()
    {
        Lobby();
        // The client time anchors the last-login label: 93600 s before it is 26 h, shown as "1d 2h
        // ago".
        uint now = FriendManager._Get.userData._ClientTime;
        // Among the outputs, 125 s of dungeon time reads "2m 5s", and enhance level 0 gives the
        // colour markup "[fbff00]+0[-]" next to a sprite with no atlas.
        Equal("CommonAtlas:chibi2m 5s|ItemQuality:Quality_31d 2h ago|:Light_2999|ShopAtlas:zuanshi35/1000|CommonAtlas:biaozhi336LV7|:[fbff00]+0[-]", string.Join("|",
            Show((s, l) => { SetThemeSprite(s, 4); SetDungeonTimeLabel(l, 125); }), Show((s, l) => { SetHeroQualitySprite(s, 3); SetLastLoginTimeLabel(l, now - 93600); }),
            Show((s, l) => { SetHeroLightSprite(s, 2); SetMoney(l, 999); }), Show((s, l) => { SetMoneySprite(s, SHOP_MONEY_TYPE.DIAMOND); SetFriendpoint(l, 5); }),
            Show((s, l) => { SetActorProfessionalSprite(s, PROFESSIONAL.DEFENCE, true); s.spriteName += s.width; SetLevelLabelText(l, 7); }),
            Show((s, l) => SetEnhanceLevelLabelText(l, 0, true))));
        UISprite[] slots = { New<UISprite>(), New<UISprite>(), New<UISprite>() };
        var bonus = new FormationBonusData { results = new List<int> { 0, 5 } };
        // With bonus results 0 and 5, only the first of the three slots stays shown: "100".
        SetBonusSprites(slots, ref bonus);
        var label = New<UILabel>();
        var slider = New<UISlider>();
        var hero = Hero(1);
        SetExpLabelText(label, slots[0], hero);
        string log = On(slots) + Sprite(slots[0]) + label.text + slots[0].fillAmount;
        // Hero 1's experience shows "50%" on a ":hp" sprite filled to 0.5. Hero 5's shows "100%"
        // and puts the slider at 1.
        SetExpLabelText(label, slider, Hero(5));
        Equal("100:hp50%0.5100%1", log + label.text + slider.value);
        // SetEquipments shows slots one and three, "101". The first slot's tip carries a title and
        // stats, with its suite lines in colour markup.
        Call("SetEquipments", hero._Owner, slots, hero);
        var tips = slots[0].GetComponent<TipsSource>();
        log = On(slots) + Sprite(slots[2]) + tips._TipsTitle + tips._Tips;
        var blade = DataManager._Get.GetEquipData(201);
        // For equipment 201, the same tip shows ranged stats and greys every suite line with
        // [7f7f7f].
        SetEquipmentTips(tips, ref blade);
        Equal("101Icons:Icon_ArmorSword (2)ATK+11/DEF+12\n[fff8b0]Suite[-]\n[00aa00]HP+50[-]\n[00ff00]Sword[-]\n[00ff00]Armor[-]|ATK+3~7/DEF+2\n[7f7f7f]Suite[-]\n[7f7f7f]HP+50[-]\n[7f7f7f]Sword[-]\n[7f7f7f]Armor[-]",
            log + "|" + tips._Tips);
        var grouper = New<ImageGrouper>();
        UISprite[] icons = { New<UISprite>(grouper), New<UISprite>(grouper) };
        // Shows only the first icon, "10", with title "Gale". Given skill ids 1 and 2 but one
        // icon, that icon switches to "zhan".
        SetSkillGrouper(grouper, icons, hero._ActorData);
        tips = icons[0].GetComponent<TipsSource>();
        log = On(icons) + Sprite(icons[0]) + tips._TipsTitle + tips._Tips;
        SetSkillGrouper(grouper, icons.Take(1).ToArray(), new List<uint> { 1, 2 });
        Equal("10SkillAtlas:fengGaleHits all foes10SkillAtlas:zhan", log + On(icons) + Sprite(icons[0]));
    }

    [Fact]
    public void ListsFilterAndSort()
    {
        Lobby();
        var (a, b, c, d, e) = (Hero(1), Hero(2), Hero(3), Hero(4), Hero(5));
        var all = new List<HeroDataBase> { null, a, b, c, d, e };
        var heroes = all.Skip(1).ToList();
        var result = new List<HeroDataBase>();
        // The Call argument is ignored; passing it only makes the helper run before result is
        // read. Each copy call refills result rather than appending, giving "45", then "13", then
        // "4".
        Func<object, string> copy = x => string.Concat(result.Select(h => h._UniqueID)) + " ";
        // Invoke writes by-ref arguments back into this array, so compose[1] holds the message set
        // by the check.
        object[] compose = { c, null };
        Equal("45 13 4 TrueNeeds level 30 and +5", copy(Call("CopyCharacters", null, heroes, result, 1))
            + copy(Call("CopyCharacters", c, heroes, result, 4)) + copy(Call("CopyCharacters", heroes, result, 2)) + Call("IsComposeIncondition", compose) + compose[1]);
        // Sorts by level, keeps a copy, sorts by star level, then by level again. Level order is b
        // a c d e, and star order swaps d and e. Null stays last each time, and the second level
        // sort restores the first order.
        Call("SortCharacters", all, SORT_CHARACTER_TYPE.SORTBY_LEVEL);
        result = all.ToList();
        Call("SortCharacters", all, SORT_CHARACTER_TYPE.SORTBY_STARLEVEL);
        Equal(new[] { b, a, c, d, e, null, b, a, c, e, d, null }, result.Concat(all));
        Call("SortCharacters", all, SORT_CHARACTER_TYPE.SORTBY_LEVEL);
        Equal(result, all);
        var items = a._Owner._MyEquipments;
        var equipments = new List<EquipmentDataBase> { items.GetEquipment(1), items.GetEquipment(2) };
        var bag = new List<EquipmentDataBase> { null };
        // The bag starts with one null and ends equal to the equipment list past its first
        // element, so the helper replaces the bag's content.
        Call("CopyEquipments", equipments, bag, 1);
        Equal(equipments.Skip(1), bag);
        var enhance = new EnhanceData { succRates = new[] { 0.35f } };
        // A success rate of 0.35 reads as 35 at level 1 and as 0 at level 0. An input of 150 gives
        // an addon rate of 75.
        Equal("35 0 75", $"{Call("GetEnhanceRate", 1, enhance)} {Call("GetEnhanceRate", 0, enhance)} {Call("GetEnhanceAddonRate", 150u)}");
        var item = (CharacterGridItem)Call("CreateCharacterGridItem", Screen("Lobby"));
        // One frame later, the new grid item sits under LobbyInterface with two components.
        Frame.Step();
        Equal("LobbyInterface2", item.transform.parent.name + item.GetComponents<Component>().Length);
    }
}
