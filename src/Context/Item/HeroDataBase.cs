using System;
using Game.Data;

namespace Game.Context.Item
{
    /// <summary>
    /// A hero the player owns. _Equipments holds the unique id worn in each slot (slot - 1), 0 when empty.
    /// </summary>
    public class HeroDataBase : ActorDataBase
    {
        public CharacterData _Owner;
        public uint _Exp;
        public uint _StrengthenLevel;
        public uint[] _Equipments = new uint[Enum.GetValues(typeof(EQUIP_SLOT_TYPE)).Length];
    }
}
