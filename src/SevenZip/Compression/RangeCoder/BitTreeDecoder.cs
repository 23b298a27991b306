/*
 * Decodes fixed-width symbols from a range decoder through a binary tree of adaptive BitDecoder
 * models, one per node. Decode reads the most significant bit first, ReverseDecode the least
 * significant first, and the static overload walks a slice of a shared model array. Call Init
 * before decoding.
 */
namespace SevenZip.Compression.RangeCoder
{
    using System;

    internal struct BitTreeDecoder
    {
        BitDecoder[] Models;
        int NumBitLevels;
        public BitTreeDecoder(int numBitLevels)
        {
            NumBitLevels = numBitLevels;
            // Node indices run from 1 to 2^n - 1, so slot 0 is never used and Init skips it.
            Models = new BitDecoder[1 << numBitLevels];
        }

        public void Init()
        {
            for (uint i = 1; i < (1 << NumBitLevels); i++)
                Models[i].Init();
        }

        public UInt32 Decode(Decoder rangeDecoder)
        {
            UInt32 m = 1;
            for (int bitIndex = NumBitLevels; bitIndex > 0; bitIndex--)
                m = (m << 1) + Models[m].Decode(rangeDecoder);
            // After n bits m lies in [2^n, 2^(n+1)); for example n=3 with bits 1,0,1 gives
            // m=1,3,6,13 and a result of 13-8=5.
            return m - ((uint)1 << NumBitLevels);
        }

        public UInt32 ReverseDecode(Decoder rangeDecoder)
        {
            UInt32 m = 1;
            UInt32 symbol = 0;
            for (int bitIndex = 0; bitIndex < NumBitLevels; bitIndex++)
            {
                UInt32 bit = Models[m].Decode(rangeDecoder);
                m <<= 1;
                m += bit;
                // Bit k of the input becomes bit k of the result, so the bits 1,0,1 give 1+4=5.
                symbol |= (bit << bitIndex);
            }
            return symbol;
        }

        public static UInt32 ReverseDecode(BitDecoder[] Models, UInt32 startIndex,
            Decoder rangeDecoder, int NumBitLevels)
        {
            UInt32 m = 1;
            UInt32 symbol = 0;
            for (int bitIndex = 0; bitIndex < NumBitLevels; bitIndex++)
            {
                // The models used are startIndex+1 through startIndex+2^n-1.
                UInt32 bit = Models[startIndex + m].Decode(rangeDecoder);
                m <<= 1;
                m += bit;
                symbol |= (bit << bitIndex);
            }
            return symbol;
        }
    }
}
