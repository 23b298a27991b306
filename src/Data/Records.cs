/*
 * Plain record types for heroes and monsters, equipment, equipment suites and fragment exchanges,
 * plus the equipment slot enum. All four records are structs, so assigning one copies its fields,
 * but the copies still share the same List objects.
 */
using System.Collections.Generic;
using Game.Context.Item;

namespace Game.Data
{
    /// <summary>
    /// Equipment slots; values start at 1.
    /// </summary>
    public enum EQUIP_SLOT_TYPE
    {
        WEAPON = 1,
        HELMET,
        ARMOR,
        SHOES,
        NECKLACE,
        /// <summary>
        /// RING is 6, so the named slots run 1 to 6, and a zero default slotType matches none of
        /// them.
        /// </summary>
        RING,
    }

    public struct ActorData
    {
        public uint id;
        public string RoleName;
        public uint RolePID;
        public int hp;
        public int attack;
        public int RoleQuality;
        public string RoleUIAtlas, RoleUISprite;
        public float scale;
        public int RoleExpID;
        /// <summary>
        /// The list is shared between copies of the struct, so changing it through one copy changes
        /// it for every copy.
        /// </summary>
        public List<uint> skills;
        public uint normalSkill;
    }

    public struct EquipData
    {
        public uint id;
        public EQUIP_SLOT_TYPE slotType;
        public string name, atlasName, spriteName;
        public int quality;
        public int statusType1;
        public int statusType2;
        public uint suiteID;
    }

    public struct EquipSuiteData
    {
        public uint id;
        public List<uint> suitePartList;
        public List<uint> statusTypeList;
    }

    /// <summary>
    /// How many fragments of a kind exchange for the whole hero or item.
    /// </summary>
    public struct FragmentData
    {
        public FRAGMENT_TYPE type;
        public uint id;
        public uint exchangeCount;
    }
}
