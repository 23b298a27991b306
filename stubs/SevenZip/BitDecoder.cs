// Stand-in for the LZMA range coder's adaptive bit model, written from the LZMA format's description.
namespace SevenZip.Compression.RangeCoder
{
    public struct BitDecoder
    {
        uint prob;

        public void Init()
        {
            prob = 1024;
        }

        public uint Decode(Decoder rangeDecoder)
        {
            uint bit = rangeDecoder.DecodeBit(prob);
            if (bit == 0)
                prob += (2048 - prob) >> 5;
            else
                prob -= prob >> 5;
            return bit;
        }
    }
}
