/*
 * Shared base for game UI screens. It holds static helpers that turn game data into NGUI sprites,
 * labels and tooltip text. It also holds instance helpers that open other interfaces, run
 * function-unlock popups and fades, and filter or sort hero and equipment lists. Most helpers read
 * the global singletons CoreContext, DataManager and FriendManager instead of state kept on the
 * screen. HandleNotifyEvent ties each screen's TipsSource widgets to the tips panel of the page
 * that holds the screen.
 */
using Game.Context;
using Game.Context.Team;
using Game.Context.Item;
using Game.Context.Friend;
using Game.Data;
using Game.Extension;
using Game.Extension.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Screens derive from this class to get the tips routing in HandleNotifyEvent and the protected
/// helpers below.
/// </summary>
public class GameLayerInterface : Interface {
    /// <summary>
    /// Bit flag tested in CopyEquipments; callers pass it cast to int inside the options argument.
    /// </summary>
    protected enum COPY_EQUIPMENT_OPTION {
        OPTION_IGNORE_EQUIPPED = 1 << 0,
    }

    /// <summary>
    /// Each member is a distinct bit, so callers combine them with bitwise OR into the int options
    /// of CopyCharacters.
    /// </summary>
    protected enum COPY_CHARACTER_OPTION {
        OPTION_IGNORE_IN_TEAM = 1 << 0,
        OPTION_IGNORE_COMPOSE_INCONDITION = 1 << 1,
        OPTION_IGNORE_DIFFERENT_STARLEVEL = 1 << 2,
    }

    /// <summary>
    /// Checks the dungeon unlocks in a fixed priority order, and only the first match shows a
    /// popup. For example, if both (1, 4) and (1, 9) report a first unlock, only the endless-mode
    /// popup appears. In each popup case onComplete goes to the unlock interface inside the event
    /// parameters rather than being invoked here.
    /// </summary>
    protected void CheckGameModeUnlock(System.Action onComplete) {
        if (CoreContext._Get.IsDungeonFirstUnlocked(1, 4)) {
            ActivateUnlock(
                Localization.Localize("UI_FUNCTIONUNLOCK_GAMEMODE_TITLE"),
                Localization.Localize("UI_FUNCTIONUNLOCK_ENDLESS"),
                "PVPAtlas", "wujinmoshi",
                onComplete);
        }
        else if (CoreContext._Get.IsDungeonFirstUnlocked(1, 7)) {
            ActivateUnlock(
                Localization.Localize("UI_FUNCTIONUNLOCK_GAMEMODE_TITLE"),
                Localization.Localize("UI_FUNCTIONUNLOCK_PVPNEW"),
                "PVPAtlas", "xinshoudazhan",
                onComplete);
        }
        else if (CoreContext._Get.IsDungeonFirstUnlocked(1, 9)) {
            ActivateUnlock(
                Localization.Localize("UI_FUNCTIONUNLOCK_GAMEMODE_TITLE"),
                Localization.Localize("UI_FUNCTIONUNLOCK_BOSS"),
                "PVPAtlas", "bosszhan1",
                onComplete);
        }
        else if (CoreContext._Get.IsDungeonFirstUnlocked(2, 14)) {
            ActivateUnlock(
                Localization.Localize("UI_FUNCTIONUNLOCK_GAMEMODE_TITLE"),
                Localization.Localize("UI_FUNCTIONUNLOCK_PVPMASTER"),
                "PVPAtlas", "wujinmoshi",
                onComplete);
        }
        else {
            // No unlock applies, so the callback is handed straight to GeneralUtils.Invoke and the
            // caller carries on without a popup.
            GeneralUtils.Invoke(ref onComplete, true);
        }
    }

    /// <summary>
    /// Shows FunctionUnlockInterface first, then sends it the title, content, sprite and callback
    /// through the "Activate.Content" event.
    /// </summary>
    private void ActivateUnlock(string title, string content, string atlas, string sprite, System.Action onComplete) {
        InterfaceManager.ShowInterface<FunctionUnlockInterface>(true);
        InterfaceManager.DispatchEvent("Activate.Content",
            HashParameters.Build("title", title,
            "content", content,
            "atlas", atlas,
            "sprite", sprite,
            "onComplete", onComplete));

        // Every unlock popup copies the current level ID into _PrevLevelID.
        CoreContext._Get._PrevLevelID = CoreContext._Get._CurrentLevelID;
    }

    /// <summary>
    /// The base result is kept unless a tips source handles the click, in which case ShowTips
    /// decides the return value. Only OnClick and OnPress are handled, and only while the screen
    /// sits in a page.
    /// </summary>
    public override bool HandleNotifyEvent(GameObject go, string funcName, object obj) {
        bool handled = base.HandleNotifyEvent(go, funcName, obj);
        bool onClick = GeneralUtils.IsStringEqual(funcName, "OnClick");
        bool onPress = GeneralUtils.IsStringEqual(funcName, "OnPress");

        // Without a resident page there is no tips panel to show or hide, so only the base
        // handling applies.
        if (null == _ResidesPage || (!onClick && !onPress)) {
            return handled;
        }

        TipsSource tipsSource = null;
        if (null != go) {
            tipsSource = go.GetComponent<TipsSource>();
        }

        if (onClick && null != tipsSource && tipsSource.enabled) {
            // For a modal screen, the nearest GameLayerInterface above the tips source must be
            // this screen. This keeps a tip that belongs to a nested interface from being shown
            // here.
            if (isModal) {
                GameLayerInterface topInterface = NGUITools.FindInParents<GameLayerInterface>(tipsSource._CachedTransform);
                if (this == topInterface) {
                    handled = _ResidesPage.ShowTips(tipsSource, go.transform);
                }
            }
            else {
                // For a non-modal screen, the tips source only has to sit under the same page.
                InterfacePage page = NGUITools.FindInParents<InterfacePage>(tipsSource._CachedTransform);
                if (page == _ResidesPage) {
                    handled = _ResidesPage.ShowTips(tipsSource, go.transform);
                }
            }            
        }

        // A press on any object without a TipsSource, including a null object, closes the open
        // tips.
        if (onPress && null == tipsSource) {
            _ResidesPage.HideTips();
        }

        return handled;
    }

    /// <summary>
    /// Only themes 1 to 6 map to CommonAtlas sprites; any other value leaves the sprite as it was.
    /// </summary>
    public static void SetThemeSprite(UISprite sprite, int theme) {
        switch (theme) {
            case 1:
                ChangeSprite(sprite, "CommonAtlas", "huangjin");
                break;
            case 2:
                ChangeSprite(sprite, "CommonAtlas", "dongzhuo");
                break;
            case 3:
                ChangeSprite(sprite, "CommonAtlas", "guandu");
                break;
            case 4:
                ChangeSprite(sprite, "CommonAtlas", "chibi");
                break;
            case 5:
                ChangeSprite(sprite, "CommonAtlas", "sanfentianxia");
                break;
            case 6:
                ChangeSprite(sprite, "CommonAtlas", "yingxiong");
                break;
        }
    }

    public static void SetHeroQualitySprite(UISprite sprite, int quality) {
        // Builds the sprite name from the number; for example, quality 3 gives "Quality_3" in the
        // ItemQuality atlas.
        ChangeSprite(sprite, "ItemQuality", "Quality_" + quality);
    }

    public static void SetHeroLightSprite(UISprite sprite, int quality) {
        // Uses the ChangeSprite overload that takes only a name; for example, quality 2 gives
        // "Light_2".
        ChangeSprite(sprite, "Light_" + quality);
    }

    public static void SetMoneySprite(UISprite sprite, SHOP_MONEY_TYPE type) {
        // Money types not listed leave the sprite unchanged.
        switch (type) {
            case SHOP_MONEY_TYPE.FRIENDPOINT:
                ChangeSprite(sprite, "CommonAtlas", "xin");
                break;
            case SHOP_MONEY_TYPE.COIN:
                ChangeSprite(sprite, "ShopAtlas", "jinbi2");
                break;
            case SHOP_MONEY_TYPE.DIAMOND:
                ChangeSprite(sprite, "ShopAtlas", "zuanshi3");
                break;
            case SHOP_MONEY_TYPE.RMB:
                ChangeSprite(sprite, "CommonAtlas", "RMB");
                break;
            case SHOP_MONEY_TYPE.HONOR:
                ChangeSprite(sprite, "CommonAtlas", "rongyu2");
                break;
        }
    }

    public static void SetActorProfessionalSprite(UISprite sprite, PROFESSIONAL professional, bool makePixelPerfect) {
        switch (professional) {
            // ATTACK and COMPLEX share the same sprite.
            case PROFESSIONAL.ATTACK:
                ChangeSprite(sprite, "CommonAtlas", "biaozhi2");
                break;
            case PROFESSIONAL.COMPLEX:
                ChangeSprite(sprite, "CommonAtlas", "biaozhi2");
                break;
            case PROFESSIONAL.DEFENCE:
                ChangeSprite(sprite, "CommonAtlas", "biaozhi3");
                break;
            case PROFESSIONAL.TREATMENT:
                ChangeSprite(sprite, "CommonAtlas", "biaozhi1");
                break;
        }
        // Runs even when no profession matched, so the sprite is resized to whatever it showed
        // before.
        if (makePixelPerfect) {
            sprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Hides every sprite, then shows one sprite for each nonzero result, filling sprites from the
    /// front. The name comes from the bonus table at the result's own index, not the sprite's
    /// index. For example, a STAR_LEVEL bonus with results [0, 5] shows only sprites[0], set to
    /// "hp", and sprites[1] stays hidden.
    /// </summary>
    public static void SetBonusSprites(UISprite[] sprites, ref FormationBonusData bonus) {
        FORMATION_BONUS_TYPE bonusType = bonus.bonusType;
        for (int spriteIndex = 0; spriteIndex < sprites.Length; ++spriteIndex) {
            NGUITools.SetActiveSelf(sprites[spriteIndex].cachedGameObject, false);
        }

        // With no results, all sprites stay hidden.
        if (null == bonus.results) {
            return;
        }

        // Every result must have a sprite it could fill.
        GeneralUtils.Assert(bonus.results.Count <= sprites.Length);

        // Each table holds two names and is indexed by result position.
        string[] spriteNames = null;
        switch (bonusType) {
            case FORMATION_BONUS_TYPE.STAR_LEVEL: {
                    spriteNames = new string[] { "gongji", "hp" };
                }
                break;
            case FORMATION_BONUS_TYPE.PROFESSIONAL: {
                    PROFESSIONAL prof = (PROFESSIONAL)bonus.condition1;
                    switch (prof) {
                        case PROFESSIONAL.ATTACK: {
                                spriteNames = new string[] { "gongji", "sudu" };
                            }
                            break;
                        case PROFESSIONAL.DEFENCE: {
                                spriteNames = new string[] { "fangyu2", "sudu" };
                            }
                            break;
                        case PROFESSIONAL.TREATMENT: {
                                spriteNames = new string[] { "hp", "sudu" };
                            }
                            break;
                        case PROFESSIONAL.COMPLEX: {
                                spriteNames = new string[] { "gongji", "fangyu2" };
                            }
                            break;
                    }
                }
                break;
        }

        // Counts the sprites shown so far; it moves forward only for enabled results.
        int index = 0;
        for (int bonusIndex = 0; bonusIndex < bonus.results.Count; ++bonusIndex) {
            bool enabled = bonus.results[bonusIndex] != 0;
            if (enabled) {
                NGUITools.SetActiveSelf(sprites[index].cachedGameObject, true);
                UISprite sprite = sprites[index++];
                ChangeSprite(sprite, spriteNames[bonusIndex]);
            }
        }
    }

    /// <summary>
    /// Values of 0 and ushort.MaxValue both show "--". Times of 60 seconds or more show minutes and
    /// seconds; for example 125 shows 2 and 5, and 3725 shows 62 and 5.
    /// </summary>
    public static void SetDungeonTimeLabel(UILabel label, ushort useTime) {
        if (useTime == 0 || useTime == ushort.MaxValue) {
            SetLabelText(label, "--");
        }
        else {
            TimeSpan time = TimeSpan.FromSeconds(useTime);
            if (useTime >= 60) {
                // TotalMinutes is cut to a whole number, so hours fold into the minute count.
                SetLabelText(label, string.Format(Localization.Localize("UI_DUNGEON_TIME_MINUTES"), (int)time.TotalMinutes, time.Seconds));
            }
            else {
                SetLabelText(label, string.Format(Localization.Localize("UI_DUNGEON_TIME_SECONDS"), time.Seconds));
            }
        }
    }

    /// <summary>
    /// Elapsed seconds are the friend manager's client time minus lastLoginTime, and the largest
    /// whole unit picks the format. For example, 90000 seconds is 1 day and 1 hour and shows the
    /// day format with 1 and 1, while 4000 seconds shows the hour format with 1 hour and 6 minutes.
    /// </summary>
    public static void SetLastLoginTimeLabel(UILabel label, uint lastLoginTime) {
        uint totalSeconds = FriendManager._Get.userData._ClientTime - lastLoginTime;
        TimeSpan timeSpan = TimeSpan.FromSeconds(totalSeconds);
        if (timeSpan.Days > 0) {
            SetLabelText(label, string.Format(Localization.Localize("UI_LAST_LOGIN_DAY"), timeSpan.Days, timeSpan.Hours));
        }
        else if (timeSpan.Hours > 0) {
            SetLabelText(label, string.Format(Localization.Localize("UI_LAST_LOGIN_HOUR"), timeSpan.Hours, timeSpan.Minutes));
        }
        else {
            // Anything under a minute, including zero, shows as 1 minute.
            int minutes = timeSpan.Minutes > 0 ? timeSpan.Minutes : 1;
            SetLabelText(label, string.Format(Localization.Localize("UI_LAST_LOGIN_MINUTES"), minutes));
        }
    }

    public static void SetMoney(UILabel label, uint count) {
        // "N0" adds group separators for the current culture and drops decimals; for example,
        // 1234567 shows as "1,234,567" under an English culture.
        SetLabelText(label, string.Format("{0:N0}", count));
    }

    public static void SetFriendpoint(UILabel label, uint count) {
        // Shows the count over the fixed maximum, for example "25/" followed by
        // Constant._Max_FriendPoint.
        SetLabelText(label, string.Format("{0}/{1}", count, Constant._Max_FriendPoint));
    }

    /// <summary>
    /// Overload for an owned equipment instance. Each rolled property value is passed as both min
    /// and max, so the tip shows single numbers, not ranges. _Properties must hold at least two
    /// entries.
    /// </summary>
    public static void SetEquipmentTips(CharacterData characterData, HeroDataBase hero, TipsSource tips, EquipmentDataBase equipmentData) {
        EquipData equip = DataManager._Get.GetEquipData(equipmentData._ID);
        SetEquipmentTips(characterData, hero, tips, ref equip, equipmentData._Properties[0], equipmentData._Properties[0], equipmentData._Properties[1], equipmentData._Properties[1]);
    }

    /// <summary>
    /// Overload for template data. It takes the value ranges from the status table and passes no
    /// character or hero, so the suite never counts as fired and no suite part counts as equipped.
    /// </summary>
    public static void SetEquipmentTips(TipsSource tips, ref EquipData equip) {
        EquipStatusData status1 = DataManager._Get.GetEquipStatusData((uint)equip.statusType1);
        EquipStatusData status2 = DataManager._Get.GetEquipStatusData((uint)equip.statusType2);

        SetEquipmentTips(null, null, tips, ref equip, (ushort)status1.minValue, (ushort)status1.maxValue, (ushort)status2.minValue, (ushort)status2.maxValue);
    }

    /// <summary>
    /// Fills the TipsSource title from the name and quality. The body holds up to two property
    /// lines, each a single value or "min~max", then an optional suite block. That block uses NGUI
    /// inline colour markup, where "[rrggbb]" starts a colour and "[-]" ends it. The finished body
    /// is wrapped in the UI_EQUIPMENT_TIPS text.
    /// </summary>
    public static void SetEquipmentTips(CharacterData characterData, HeroDataBase hero,
        TipsSource tips, ref EquipData equipment, ushort property1Min, ushort property1Max, ushort property2Min, ushort property2Max) {
        // Widgets without a TipsSource are logged and skipped, with no exception thrown.
        if (null == tips) {
            Debug.Log("#Equipments contains no tips source!");
            return;
        }

        EquipStatusData status1 = DataManager._Get.GetEquipStatusData((uint)equipment.statusType1);
        EquipStatusData status2 = DataManager._Get.GetEquipStatusData((uint)equipment.statusType2);

        tips._TipsTitle = string.Format(Localization.Localize("UI_EQUIPMENT_TIPS_TITLE"), equipment.name, equipment.quality);

        string prop = string.Empty;
        if (property1Min > 0) {
            // For example, min 10 and max 10 formats the description with "10", while min 10 and
            // max 20 formats it with "10~20".
            if (property1Min == property1Max) {
                prop += string.Format(status1.desc, property1Min);
            }
            else {
                prop += string.Format(status1.desc, string.Format("{0}~{1}", property1Min, property1Max));
            }
        }

        // A second property needs both a description and a positive minimum, and it is appended
        // after a "/" separator.
        if (!string.IsNullOrEmpty(status2.desc) && property2Min > 0) {
            if (property2Min == property2Max) {
                prop += "/" + string.Format(status2.desc, property2Min);
            }
            else {
                prop += "/" + string.Format(status2.desc, string.Format("{0}~{1}", property2Min, property2Max));
            }
        }

        // A suiteID of 0 means the item belongs to no suite.
        if (equipment.suiteID > 0) {
            EquipSuiteData suite = DataManager._Get.GetEquipSuiteData(equipment.suiteID);
            // Without characterData the suite is always shown as not fired.
            bool isSuiteFired = null != characterData ? characterData._MyEquipments.IsSuiteFired(hero, ref suite) : false;

            // The suite header is pale yellow when the suite is fired and grey when it is not.
            prop += string.Format("\n[{0}]{1}[-]", isSuiteFired ? "fff8b0" : "7f7f7f", Localization.Localize("UI_EQUIPMENT_SUITE"));

            // Suite bonuses are green when fired and grey otherwise. Each one is formatted with
            // the status table's minValue only.
            for (int index = 0; index < suite.statusTypeList.Count; ++index) {
                EquipStatusData suiteStatus = DataManager._Get.GetEquipStatusData(suite.statusTypeList[index]);
                prop += string.Format("\n[{0}]{1}[-]", isSuiteFired ? "00aa00" : "7f7f7f",
                    string.Format(suiteStatus.desc, suiteStatus.minValue));
            }

            // Lists every part of the suite, with parts the hero has equipped in bright green and
            // the others in grey.
            for (int index = 0; index < suite.suitePartList.Count; ++index) {
                EquipData suitePart = DataManager._Get.GetEquipData(suite.suitePartList[index]);
                bool isSuitePartEquipped = null != characterData ? characterData._MyEquipments.IsInventoryEquipped(hero, ref suitePart) : false;
                prop += string.Format("\n[{0}]{1}[-]", isSuitePartEquipped ? "00ff00" : "7f7f7f", suitePart.name);
            }
        }

        tips._Tips = string.Format(Localization.Localize("UI_EQUIPMENT_TIPS"), prop);
    }

    /// <summary>
    /// Slot i of hero._Equipments drives equipmentSprites[i]. A slot with no matching equipment
    /// hides its sprite, and a filled slot gets its tips and atlas sprite. If hero or characterData
    /// is null, nothing is changed, not even visibility.
    /// </summary>
    protected void SetEquipments(CharacterData characterData, UISprite[] equipmentSprites, HeroDataBase hero) {
        if (null == hero || null == characterData) {
            return;
        }

        uint[] heroEquipmentIds = hero._Equipments;
        for (int equipmentIndex = 0; equipmentIndex < heroEquipmentIds.Length; ++equipmentIndex) {
            EquipmentDataBase equipment = characterData._MyEquipments.GetEquipment(heroEquipmentIds[equipmentIndex]);
            // The lookup runs before this bound check; ids beyond the sprite count are ignored.
            if (equipmentIndex >= equipmentSprites.Length) {
                break;
            }
            NGUITools.SetActiveSelf(equipmentSprites[equipmentIndex].cachedGameObject, null != equipment);

            if (null == equipment) {
                continue;
            }

            EquipData equipmentData = DataManager._Get.GetEquipData(equipment._ID);
            TipsSource equipTips = equipmentSprites[equipmentIndex].cachedGameObject.GetComponent<TipsSource>();
            // Uses the instance overload, so the tips show this item's rolled values rather than
            // template ranges.
            SetEquipmentTips(characterData, hero, equipTips, equipment);

            ChangeSprite(equipmentSprites[equipmentIndex], equipmentData.atlasName, equipmentData.spriteName);
        }
    }

    /// <summary>
    /// Fills the sprites in order, one per skill, and stops when the sprites run out. For example,
    /// 5 skills and 3 sprites enable 3 images. No skill is skipped here, so realIndex always
    /// matches index.
    /// </summary>
    public static void SetSkillGrouper(ImageGrouper grouper, UISprite[] skillSprites, List<uint> skillIds) {
        int realIndex = 0;
        for (int index = 0; index < skillIds.Count; ++index) {
            SkillData skillData = DataManager._Get.GetSkillData(skillIds[index]);

            if (index >= skillSprites.Length) {
                break;
            }

            ChangeSprite(skillSprites[realIndex], skillData.uiAtlasName, skillData.uiSpriteName);
            ++realIndex;
        }

        // The grouper shows only the first realIndex images.
        grouper.SetEnabledCount(realIndex);
    }

    /// <summary>
    /// Same as the list overload, but the actor's normal skill is left out and each sprite's
    /// TipsSource gets the skill's name and description. Because of the skip, realIndex can fall
    /// behind index, and the loop stops once the skill index reaches the sprite count.
    /// </summary>
    public static void SetSkillGrouper(ImageGrouper grouper, UISprite[] skillSprites, ActorData actorData) {
        int realIndex = 0;
        for (int index = 0; index < actorData.skills.Count; ++index) {
            SkillData skillData = DataManager._Get.GetSkillData(actorData.skills[index]);

            if (index >= skillSprites.Length) {
                break;
            }

            // Don't show normal skill.
            if (actorData.normalSkill == actorData.skills[index]) {
                continue;
            }

            TipsSource skillTips = skillSprites[realIndex].cachedGameObject.GetComponent<TipsSource>();
            // A missing TipsSource is only logged; the sprite is still set and counted.
            if (null == skillTips) {
                Debug.Log("#Skill grouper contains no TipsSource!");
            }
            else {
                skillTips._TipsTitle = string.Format(Localization.Localize("UI_SKILL_TIPS_TITLE"), skillData.Skill_Name);
                skillTips._Tips = string.Format(Localization.Localize("UI_SKILL_TIPS"), skillData.Skill_Des);
            }

            ChangeSprite(skillSprites[realIndex], skillData.uiAtlasName, skillData.uiSpriteName);
            ++realIndex;
        }

        grouper.SetEnabledCount(realIndex);
    }

    /// <summary>
    /// Star level n reads succRates[n - 1] as a fraction and returns it as a whole percent rounded
    /// down. For example, 0.755 gives 75. A star level of 0 or below returns 0.
    /// </summary>
    protected int GetEnhanceRate(int starLevel, ref EnhanceData enhanceData) {
        int index = starLevel - 1;
        if (index < 0) {
            return 0;
        }

        return Mathf.FloorToInt(enhanceData.succRates[index] * 100);
    }

    /// <summary>
    /// Works out to half the lucky points, rounded down; for example, 37 points give 18.
    /// </summary>
    protected int GetEnhanceAddonRate(uint luckyPoint) {
        return Mathf.FloorToInt((float)luckyPoint / 100f * 0.5f * 100);
    }

    /// <summary>
    /// Every label setter here goes through this method, so all of them accept a null label.
    /// </summary>
    public static void SetLabelText(UILabel label, string text) {
        if (null == label) {
            return;
        }
        label.text = text;
    }

    /// <summary>
    /// Level 30 always shows a full bar. At lower levels, progress is measured within the current
    /// level, using the experience totals for the previous and current level. For example, previous
    /// 100, current 300 and exp 250 give 0.75: the label shows "75%" and the sprite fill is 0.75.
    /// At level 1 the previous total is 0.
    /// </summary>
    public static void SetExpLabelText(UILabel expLabel, UISprite expSprite, HeroDataBase hero) {
        if (30u == hero._Level) {
            if (null != expSprite) {
                expSprite.fillAmount = 1f;
            }
            SetLabelText(expLabel, "100%");
        }
        else {
            int lastExp = 0;
            if (hero._Level > 1) {
                lastExp = DataManager._Get.GetMaxExpByLevel(hero._ActorData.RoleExpID, (int)hero._Level - 1);
            }

            int nextLevelMaxExp = DataManager._Get.GetMaxExpByLevel(hero._ActorData.RoleExpID, (int)hero._Level);
            float progress = (float)(hero._Exp - lastExp) / (float)(nextLevelMaxExp - lastExp);
            // The label shows the percent rounded down, while the fill amount keeps the unrounded
            // value.
            SetLabelText(expLabel, Mathf.FloorToInt(progress * 100) + "%");
            if (null != expSprite) {
                expSprite.fillAmount = progress;
            }
        }
    }

    /// <summary>
    /// Same calculation as the sprite overload, but it drives a slider value instead of a sprite
    /// fill.
    /// </summary>
    public static void SetExpLabelText(UILabel expLabel, UISlider expSlider, HeroDataBase hero) {
        if (30u == hero._Level) {
            if (null != expSlider) {
                expSlider.value = 1f;
            }
            SetLabelText(expLabel, "100%");
        }
        else {
            int lastExp = 0;
            if (hero._Level > 1) {
                lastExp = DataManager._Get.GetMaxExpByLevel(hero._ActorData.RoleExpID, (int)hero._Level - 1);
            }

            int nextLevelMaxExp = DataManager._Get.GetMaxExpByLevel(hero._ActorData.RoleExpID, (int)hero._Level);
            float progress = (float)(hero._Exp - lastExp) / (float)(nextLevelMaxExp - lastExp);
            SetLabelText(expLabel, Mathf.FloorToInt(progress * 100) + "%");
            if (null != expSlider) {
                expSlider.value = progress;
            }
        }
    }

    public static void SetLevelLabelText(UILabel label, uint level) {
        // For example, level 5 shows "LV5".
        SetLabelText(label, string.Format("LV{0}", level));
    }

    public static void SetEnhanceLevelLabelText(UILabel label, uint level, bool showZero) {
        // The level is unsigned, so this catches only 0, which shows as empty unless showZero is
        // set. Other levels show as "+3" in yellow NGUI markup.
        if (level <= 0 && !showZero) {
            SetLabelText(label, string.Empty);
        }
        else {
            SetLabelText(label, string.Format("[fbff00]+{0}[-]", level));
        }
    }

    protected void OnHide() {
        Show(false);
    }

    protected void OnChat() {
        // Toggles the chat screen: it shows the screen with a scale tween when hidden and hides it
        // when shown.
        InterfaceManager.ShowInterface<ChatInterface, TweenScaleShowEffect>(
            !InterfaceManager.IsInterfaceShown<ChatInterface>());
    }

    protected void OnSystemConfig() {
        InterfaceManager.ShowInterface<SystemConfigInterface, TweenScaleShowEffect>(
            !InterfaceManager.IsInterfaceShown<SystemConfigInterface>());
    }

    protected void OnMail() {
        InterfaceManager.ShowInterface<MailInterface, TweenScaleShowEffect>(
            !InterfaceManager.IsInterfaceShown<MailInterface>());
    }

    protected void OnPVP() {
        InterfaceManager.ToggleInterface<PVPSelectionInterface>(true);
    }

    /// <summary>
    /// Each shop handler toggles ShopInterface first and then sends "Activate.Shop" with the
    /// category to open.
    /// </summary>
    protected void OnBuyGameCount() {
        InterfaceManager.ToggleInterface<ShopInterface>(true);
        InterfaceManager.DispatchEvent("Activate.Shop",
            HashParameters.Build("category", SHOP_ITEM_CATEGORY.RAIDSKEY));
    }

    protected void OnBuyVIP() {
        InterfaceManager.ToggleInterface<ShopInterface>(true);
        // Passes a list of shop item ids to focus on, along with the diamond category.
        List<uint> focusOnList = new List<uint>();
        focusOnList.Add(16);
        focusOnList.Add(15);
        InterfaceManager.DispatchEvent("Activate.Shop",
            HashParameters.Build("category", SHOP_ITEM_CATEGORY.DIAMOND,
            "focusOnList", focusOnList));
    }

    protected void OnBuySolution() {
        InterfaceManager.ToggleInterface<ShopInterface>(true);
        InterfaceManager.DispatchEvent("Activate.Shop",
            HashParameters.Build("category", SHOP_ITEM_CATEGORY.ITEM,
            "focusOn", 6u));
    }

    protected void OnBuyGold() {
        InterfaceManager.ToggleInterface<ShopInterface>(true);
        InterfaceManager.DispatchEvent("Activate.Shop",
            HashParameters.Build("category", SHOP_ITEM_CATEGORY.SILVER));
    }

    protected void OnBuyDiamond() {
        InterfaceManager.ToggleInterface<ShopInterface>(true);
        InterfaceManager.DispatchEvent("Activate.Shop",
            HashParameters.Build("category", SHOP_ITEM_CATEGORY.DIAMOND));
    }

    /// <summary>
    /// Opens the shop without sending a category event.
    /// </summary>
    protected void OnFriendpoint() {
        InterfaceManager.ToggleInterface<ShopInterface>(true);
    }

    protected void OnShop() {
        InterfaceManager.ToggleInterface<ShopInterface>(true);
    }

    protected void OnEmbattle() {
        InterfaceManager.ToggleInterface<EmbattleInterface>(true);
    }

    protected void OnReturnToLobby() {
        // Stays within the current scene and pops back to the lobby interface.
        InterfaceManager.PopInterface<LobbyInterface>();
    }

    protected void OnReturnToLobbyFromOtherScenes() {
        // Leaves the current level, with "LOBBY" as the target state.
        CoreContext._Get.ExitLevel(HashParameters.Build("state", "LOBBY"));
    }

    protected void OnReturnToTitle() {
        // Leaves the current level, with "LAUNCH" as the target state.
        CoreContext._Get.ExitLevel(HashParameters.Build("state", "LAUNCH"));
    }

    /// <summary>
    /// The message is ignored; the handler only returns to the title.
    /// </summary>
    protected void OnFailedToTitle(Hashtable message) {
        OnReturnToTitle();
    }

    /// <summary>
    /// The message is ignored; the handler only returns to the lobby.
    /// </summary>
    protected void OnFailedToLobby(Hashtable message) {
        OnReturnToLobbyFromOtherScenes();
    }

    /// <summary>
    /// Starts a half-second full-screen fade-out. When the fade ends, the callback is invoked
    /// first, then the effect's callbacks are cleared and the effect is destroyed by hand.
    /// </summary>
    protected void FadeOutFromScene(System.Action callback) {
        var effect = GlobalMonoSingleton<ScreenEffectController>._Get.AddEffect(HashParameters.Build(
            "effect", "ScreenFade",
            "fade", TextureFadeInOutScreenEffect.FadeType.FadeOut,
            "time", 0.5f,
            "onEffectEnd", new System.Action<object>((what) => {
                GeneralUtils.Invoke(ref callback, true);
                ScreenEffectBase fade = what as ScreenEffectBase;
                fade.ClearCallback();
                GlobalMonoSingleton<ScreenEffectController>._Get.DestroyEffectManually(fade);
            })));
        // Automatic destruction is turned off, so the effect lives until the end handler destroys
        // it.
        effect._DestroyAutomatically = false;
    }

    /// <summary>
    /// Clears target, then copies source in order, skipping items the current user has equipped
    /// when that flag is set. Target must be a different list from source, because Clear runs
    /// first.
    /// </summary>
    protected void CopyEquipments(List<EquipmentDataBase> source, List<EquipmentDataBase> target, int options) {
        target.Clear();
        for (int index = 0; index < source.Count; ++index) {
            EquipmentDataBase item = source[index];

            // Only count unequipped ones.
            if ((options & (int)COPY_EQUIPMENT_OPTION.OPTION_IGNORE_EQUIPPED) > 0
                && FriendManager._Get.userData._MyEquipments.IsInventoryEquipped(item._UniqueID)) {
                continue;
            }

            target.Add(item);
        }
    }

    /// <summary>
    /// Loads the character grid prefab under pivot with zero local position and unit scale. It then
    /// removes the prefab's UIDragScrollView and UIGridItem components.
    /// </summary>
    protected CharacterGridItem CreateCharacterGridItem(Transform pivot) {
        CharacterGridItem character = UnityUtils.LoadGenerate<CharacterGridItem>("GUI/Widget/CharacterGridItem");
        character.transform.parent = pivot;
        character.transform.localPosition = Vector3.zero;
        character.transform.localScale = Vector3.one;
        UnityUtils.Destroy(character.GetComponent<UIDragScrollView>());
        UnityUtils.Destroy(character.GetComponent<UIGridItem>());
        return character;
    }

    protected void CopyCharacters(List<HeroDataBase> source, List<HeroDataBase> target, int options) {
        // Passes no test hero, so the star-level filter never removes anything.
        CopyCharacters(null, source, target, options);
    }

    /// <summary>
    /// Clears target, then copies each source hero that passes every enabled filter. The filters
    /// drop heroes in the current user's teams, heroes whose RoleQuality differs from the test
    /// hero, and heroes that cannot be composed. As with CopyEquipments, target and source must be
    /// different lists.
    /// </summary>
    protected void CopyCharacters(HeroDataBase test, List<HeroDataBase> source, List<HeroDataBase> target, int options) {
        target.Clear();
        for (int index = 0; index < source.Count; ++index) {
            HeroDataBase item = source[index];

            // Only count unembattled (formation).
            if ((options & (int)COPY_CHARACTER_OPTION.OPTION_IGNORE_IN_TEAM) > 0
                && FriendManager._Get.userData._MyTeams.InTeam(item._UniqueID)) {
                continue;
            }

            // Only count characters with the same star level as the test character.
            if ((options & (int)COPY_CHARACTER_OPTION.OPTION_IGNORE_DIFFERENT_STARLEVEL) > 0 && null != test
                && test._ActorData.RoleQuality != item._ActorData.RoleQuality) {
                continue;
            }

            // Only count valid ones compiled with requirements.
            if ((options & (int)COPY_CHARACTER_OPTION.OPTION_IGNORE_COMPOSE_INCONDITION) > 0) {
                string prompt = string.Empty;
                // The prompt text is thrown away; only the yes or no result filters the list.
                if (IsComposeIncondition(item, out prompt)) {
                    continue;
                }
            }
            target.Add(source[index]);
        }
    }

    /// <summary>
    /// Returns true when the hero cannot be composed, and sets a prompt saying why. For example,
    /// level 30 with strengthen level 4 fails the first check and gets UI_COMPOSE_CONDITION.
    /// </summary>
    protected bool IsComposeIncondition(HeroDataBase character, out string prompt) {
        prompt = string.Empty;
        if (character._Level < 30u || character._StrengthenLevel < 5u) {
            prompt = Localization.Localize("UI_COMPOSE_CONDITION");
            return true;
        }

        // Heroes at or above the synthesis quality cap cannot be composed further.
        if (character._ActorData.RoleQuality >= Constant._Constraint_Synthesis_Quality) {
            prompt = string.Format(Localization.Localize("UI_COMPOSE_MAXLV_REACHED"), Constant._Constraint_Synthesis_Quality);
            return true;
        }

        return false;
    }

    protected void SortCharacters(List<HeroDataBase> sortTarget, SORT_CHARACTER_TYPE sortType) {
        // Any other sort type leaves the list in its current order.
        switch (sortType) {
            case SORT_CHARACTER_TYPE.SORTBY_LEVEL:
                sortTarget.Sort(SortCharacterByLevel);
                break;
            case SORT_CHARACTER_TYPE.SORTBY_STARLEVEL:
                sortTarget.Sort(SortCharacterByStarLevel);
                break;
        }
    }

    /// <summary>
    /// Puts nulls last, then heroes in a battle team, then heroes in any team, then higher levels
    /// first. Ties are broken by role name using string.Compare. Team membership is checked through
    /// each hero's own _Owner, not through the current user.
    /// </summary>
    private static int SortCharacterByLevel(HeroDataBase a, HeroDataBase b) {
        if (null == a) {
            return 1;
        }

        if (null == b) {
            return -1;
        }

        if (a == b) {
            return 0;
        }

        if (a._Owner._MyTeams.InBattleTeam(a._UniqueID) && !b._Owner._MyTeams.InBattleTeam(b._UniqueID)) {
            return -1;
        }

        if (b._Owner._MyTeams.InBattleTeam(b._UniqueID) && !a._Owner._MyTeams.InBattleTeam(a._UniqueID)) {
            return 1;
        }

        if (a._Owner._MyTeams.InTeam(a._UniqueID) && !b._Owner._MyTeams.InTeam(b._UniqueID)) {
            return -1;
        }

        if (b._Owner._MyTeams.InTeam(b._UniqueID) && !a._Owner._MyTeams.InTeam(a._UniqueID)) {
            return 1;
        }

        if (a._Level > b._Level) {
            return -1;
        }

        if (a._Level < b._Level) {
            return 1;
        }

        return string.Compare(a._ActorData.RoleName, b._ActorData.RoleName);
    }

    /// <summary>
    /// Uses the same order as SortCharacterByLevel, but ranks by RoleQuality (star level) instead
    /// of level.
    /// </summary>
    private static int SortCharacterByStarLevel(HeroDataBase a, HeroDataBase b) {
        if (null == a) {
            return 1;
        }

        if (null == b) {
            return -1;
        }

        if (a == b) {
            return 0;
        }

        if (a._Owner._MyTeams.InBattleTeam(a._UniqueID) && !b._Owner._MyTeams.InBattleTeam(b._UniqueID)) {
            return -1;
        }

        if (b._Owner._MyTeams.InBattleTeam(b._UniqueID) && !a._Owner._MyTeams.InBattleTeam(a._UniqueID)) {
            return 1;
        }

        if (a._Owner._MyTeams.InTeam(a._UniqueID) && !b._Owner._MyTeams.InTeam(b._UniqueID)) {
            return -1;
        }

        if (b._Owner._MyTeams.InTeam(b._UniqueID) && !a._Owner._MyTeams.InTeam(a._UniqueID)) {
            return 1;
        }

        if (a._ActorData.RoleQuality > b._ActorData.RoleQuality) {
            return -1;
        }

        if (a._ActorData.RoleQuality < b._ActorData.RoleQuality) {
            return 1;
        }

        return string.Compare(a._ActorData.RoleName, b._ActorData.RoleName);
    }
}
