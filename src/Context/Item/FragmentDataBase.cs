using Game.Data;
using Game.Extension.Utils;

namespace Game.Context.Item
{
    public enum FRAGMENT_TYPE
    {
        EQUIPMENT,
        HERO,
    }

    /// <summary>
    /// A fragment kept in compact form: _ID is the 16-bit unique id (type in the top bit, id in the
    /// low 15 bits) shifted up 16 bits, over the count in the low 16 bits.
    /// </summary>
    public class FragmentDataBase
    {
        public uint _ID;

        public uint _UniqueID
        {
            get { return ExtractUniqueID(_ID); }
        }

        public uint _Count
        {
            get { return ExtractCount(_ID); }
            set { _ID = (_ID & 0xFFFF0000u) | (value & 0xFFFFu); }
        }

        /// <summary>
        /// True when the fragment's data names a number to exchange and at least that many are held.
        /// </summary>
        public bool _CanExchange
        {
            get
            {
                var data = TSingleton<DataManager>._Get.GetFragmentData(_UniqueID);
                return data.exchangeCount > 0 && _Count >= data.exchangeCount;
            }
        }

        public static uint CompactUniqueID(FRAGMENT_TYPE type, uint id)
        {
            return ((uint)type << 15) | (id & 0x7FFFu);
        }

        public static uint CompactFragment(FRAGMENT_TYPE type, uint id, uint count)
        {
            return (CompactUniqueID(type, id) << 16) | (count & 0xFFFFu);
        }

        public static uint ExtractUniqueID(uint fragment)
        {
            return fragment >> 16;
        }

        public static FRAGMENT_TYPE ExtractType(uint fragment)
        {
            return (FRAGMENT_TYPE)(fragment >> 31);
        }

        public static uint ExtractCount(uint fragment)
        {
            return fragment & 0xFFFFu;
        }
    }
}
