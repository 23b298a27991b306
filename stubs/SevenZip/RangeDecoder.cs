// Stand-in for the LZMA range coder (decoder side), written from the LZMA format's description.
using System.IO;

namespace SevenZip.Compression.RangeCoder
{
    /// <summary>
    /// Only decodes modelled bits; the SDK decoder also decodes direct bits and releases its
    /// stream.
    /// </summary>
    public class Decoder
    {
        uint range;
        uint code;
        Stream stream;

        public void Init(Stream stream)
        {
            this.stream = stream;
            range = 0xFFFFFFFF;
            for (int i = 0; i < 5; i++)
                code = (code << 8) | (byte)stream.ReadByte();
        }

        internal uint DecodeBit(uint prob)
        {
            uint bound = (range >> 11) * prob;
            uint bit = 0;
            if (code < bound)
                range = bound;
            else
            {
                range -= bound;
                code -= bound;
                bit = 1;
            }
            if (range < (1u << 24))
            {
                range <<= 8;
                code = (code << 8) | (byte)stream.ReadByte();
            }
            return bit;
        }
    }
}
