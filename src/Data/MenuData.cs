using System.Collections.Generic;

namespace Game.Data
{
    public enum PROFESSIONAL
    {
        ATTACK = 1,
        DEFENCE,
        TREATMENT,
        COMPLEX,
    }

    public enum FORMATION_BONUS_TYPE
    {
        STAR_LEVEL,
        PROFESSIONAL,
    }

    public enum SHOP_MONEY_TYPE
    {
        COIN,
        DIAMOND,
        FRIENDPOINT,
        RMB,
        HONOR,
    }

    public enum SHOP_ITEM_CATEGORY
    {
        ITEM,
        DIAMOND,
        SILVER,
        RAIDSKEY,
    }

    /// <summary>
    /// An item the shop sells in a category, priced in moneyType.
    /// </summary>
    public struct ShopItemData
    {
        public uint id;
        public SHOP_ITEM_CATEGORY category;
        public string name;
        public SHOP_MONEY_TYPE moneyType;
        public uint price;
    }

    public enum SORT_CHARACTER_TYPE
    {
        SORTBY_LEVEL,
        SORTBY_STARLEVEL,
    }

    /// <summary>
    /// A property an item of equipment gives; desc is a format string of its value.
    /// </summary>
    public struct EquipStatusData
    {
        public uint id;
        public string desc;
        public int minValue;
        public int maxValue;
    }

    public struct SkillData
    {
        public uint id;
        public string Skill_Name;
        public string Skill_Des;
        public string uiAtlasName;
        public string uiSpriteName;
    }

    /// <summary>
    /// The total experience that ends each level, level 1 first.
    /// </summary>
    public struct RoleExpData
    {
        public uint id;
        public List<int> maxExp;
    }

    /// <summary>
    /// The chance of an enhancement to succeed, by star level (star level 1 first).
    /// </summary>
    public struct EnhanceData
    {
        public float[] succRates;
    }

    /// <summary>
    /// A bonus a team formation gives; condition1 is the profession a PROFESSIONAL bonus asks for.
    /// </summary>
    public struct FormationBonusData
    {
        public FORMATION_BONUS_TYPE bonusType;
        public int condition1;
        public List<int> results;
    }
}
