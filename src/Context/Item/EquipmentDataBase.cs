namespace Game.Context.Item
{
    /// <summary>
    /// An item of equipment; _HeroUniqueID is its wearer, 0 when it lies in the bag.
    /// </summary>
    public class EquipmentDataBase
    {
        public CharacterData _Owner;
        public uint _ID;
        public uint _UniqueID;
        public uint _HeroUniqueID;
        public byte _FirstType;
        public ushort[] _Properties = new ushort[2];
    }
}
