using System.IO;
using SevenZip.Compression.RangeCoder;
using Xunit;

public class SevenZipTests
{
    // "LZMA" as a raw LZMA1 stream, lc=0 lp=0 pb=0, dictionary 4096 (python3 lzma, FORMAT_RAW).
    static readonly byte[] Lzma = { 0x00, 0x26, 0x17, 0xEA, 0xE9, 0x58, 0xD3, 0x69, 0xFF, 0xFF, 0xF8, 0xE0, 0xA0, 0x00 };

    static Decoder Open()
    {
        var d = new Decoder();
        d.Init(new MemoryStream(Lzma));
        return d;
    }

    [Fact]
    public void BitTreeDecodesTheLiteralsOfARealStream()
    {
        // State 0, posState 0: one is-match model; lc=0: one 8-level literal tree for every literal.
        var d = Open();
        var isMatch = new BitDecoder();
        isMatch.Init();
        var literal = new BitTreeDecoder(8);
        literal.Init();
        Assert.Equal(0u, isMatch.Decode(d));
        Assert.Equal((uint)'L', literal.Decode(d));
        Assert.Equal(0u, isMatch.Decode(d));
        Assert.Equal((uint)'Z', literal.Decode(d));

        // The same bits read least significant first: 'L' = 01001100 reversed is 00110010.
        d = Open();
        isMatch.Init();
        literal.Init();
        Assert.Equal(0u, isMatch.Decode(d));
        Assert.Equal(0x32u, literal.ReverseDecode(d));

        // Shared array: the is-match model sits at 1, the tree from 2 on (start index 1).
        d = Open();
        var models = new BitDecoder[257];
        for (int i = 0; i < models.Length; i++)
            models[i].Init();
        Assert.Equal(0u, models[1].Decode(d));
        Assert.Equal(0x32u, BitTreeDecoder.ReverseDecode(models, 1, d, 8));
    }
}
