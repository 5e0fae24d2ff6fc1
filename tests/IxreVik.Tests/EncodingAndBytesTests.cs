/*
 * Tests for encoding detection and conversion in EncodingHelper and for the hex and array helpers
 * in BytesHelper. The static constructor registers the code-page provider so that code pages 936,
 * 950 and 932 can be used on .NET. Each test instance gets its own temp directory, which Dispose
 * removes. Write encodes text into a file under that directory, optionally after the preamble, and
 * creates subfolders as needed.
 */
using System.Text;
using IxreVik.Security;
using Xunit;

namespace IxreVik.Tests;

public class EncodingAndBytesTests : IDisposable
{
    private const string Chinese = "中国象棋是一种古老的棋类游戏，红方先走，黑方后走，将死对方的帅或将者获胜。";
    private readonly string _dir = TestSupport.NewTempDirectory();

    static EncodingAndBytesTests()
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }

    public void Dispose() => Directory.Delete(_dir, true);

    private string Write(string name, string text, Encoding encoding, bool bom = false)
    {
        var path = Path.Combine(_dir, name);
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        var bytes = encoding.GetBytes(text);
        File.WriteAllBytes(path, bom ? encoding.GetPreamble().Concat(bytes).ToArray() : bytes);
        return path;
    }

    [Fact]
    public void GetFileEncoding_ReadsTheBom()
    {
        // UTF-8, UTF-16 in both byte orders and UTF-32 in both byte orders. All write to the same
        // file, and each writes its own preamble before the text.
        var cases = new[] { Encoding.UTF8, Encoding.Unicode, Encoding.BigEndianUnicode, Encoding.UTF32, new UTF32Encoding(true, true) };
        foreach (var encoding in cases)
        {
            var found = EncodingHelper.GetFileEncoding(Write("bom.txt", Chinese, encoding, bom: true), out var hasBOM);
            Assert.True(hasBOM);
            Assert.Equal(encoding.CodePage, found.CodePage);
        }
    }

    [Fact]
    public void GetFileEncoding_WithoutBom_MapsTheGuessThroughMyEncoding()
    {
        // GBK text is expected back as 54936, the GB18030 code page. The other files map to their
        // own pages, with plain ASCII reported as 20127.
        var cases = new (string Name, string Text, Encoding Encoding, int CodePage)[]
        {
            ("gbk.txt", Chinese, Encoding.GetEncoding(936), 54936),
            ("big5.txt", "中國象棋是一種古老的棋類遊戲，紅方先走，黑方後走，將死對方的帥或將者獲勝。", Encoding.GetEncoding(950), 950),
            ("utf8.txt", Chinese, new UTF8Encoding(false), 65001),
            ("sjis.txt", string.Concat(Enumerable.Repeat("日本語のテキストです。今日はとても良い天気ですね。", 4)), Encoding.GetEncoding(932), 932),
            ("ascii.txt", "plain ascii text, nothing more than that.", Encoding.ASCII, 20127),
        };
        foreach (var c in cases)
        {
            var found = EncodingHelper.GetFileEncoding(Write(c.Name, c.Text, c.Encoding), out var hasBOM);
            Assert.False(hasBOM);
            // The file name is part of the tuple so a failure shows which file was misread.
            Assert.Equal((c.Name, c.CodePage), (c.Name, found.CodePage));
        }
        // An empty file gives a null encoding.
        Assert.Null(EncodingHelper.GetFileEncoding(Write("empty.txt", "", Encoding.ASCII), out _));
    }

    [Fact]
    public void ConvertEncoding_RewritesTheMatchingFilesOfATree()
    {
        var gbk = Encoding.GetEncoding(936);
        var top = Write("a.txt", Chinese, gbk);
        var nested = Write("sub/b.TXT", Chinese, gbk);
        var skipped = Write("skip/c.txt", Chinese, gbk);
        var other = Write("d.md", Chinese, gbk);

        // SKIP excludes the skip folder and txt matches b.TXT, so both comparisons ignore case.
        // Converted files get a UTF-8 BOM, while the rest keep their GBK bytes.
        IxreVik.EncodingHelper.ConvertEncodingForAllFile(_dir, new[] { "SKIP" }, new[] { "txt" }, Encoding.UTF8);
        foreach (var converted in new[] { top, nested })
        {
            Assert.Equal(Encoding.UTF8.GetPreamble(), File.ReadAllBytes(converted).Take(3));
            Assert.Equal(Chinese, File.ReadAllText(converted));
        }
        Assert.Equal(gbk.GetBytes(Chinese), File.ReadAllBytes(skipped));
        Assert.Equal(gbk.GetBytes(Chinese), File.ReadAllBytes(other));

        var entries = TestSupport.CaptureLog();
        // A * extension pattern takes all four files, and one hasBOM= line with the path is logged
        // per file.
        IxreVik.EncodingHelper.GetEncodingForAllFile(_dir, null, new[] { "*" });
        Assert.Equal(4, entries.Count(e => e.Message.StartsWith("hasBOM=") && e.Message.Contains(_dir)));

        // Converts one file in place; reading it back as UTF-16 gives the text again.
        IxreVik.EncodingHelper.ConvertEncodingTo(top, Encoding.Unicode);
        Assert.Equal(Chinese, File.ReadAllText(top, Encoding.Unicode));
    }

    [Fact]
    public void BytesHelper_HexAndBack()
    {
        // Surrounding whitespace and dashes between bytes are ignored, and lower-case digits are
        // accepted.
        var data = BytesHelper.FromHex(" 00-1B-21-a0-33 ");
        Assert.Equal(new byte[] { 0x00, 0x1B, 0x21, 0xA0, 0x33 }, data);
        Assert.Equal("001B21A033", BytesHelper.ToHex(data));
        // The second argument is the group size in bytes, with a dash between groups. A group of 5
        // covers all five bytes, so no dash appears.
        Assert.Equal("001B-21A0-33", BytesHelper.ToHex(data, 2));
        Assert.Equal("001B21A033", BytesHelper.ToHex(data, 5));
        // Each four-digit group is a 16-bit value whose two bytes come out low byte first, so 001B
        // gives 1B then 00.
        Assert.Equal(new byte[] { 0x1B, 0x00, 0xA0, 0x21 }, BytesHelper.FromUInt16Hex("001B-21A0"));
        Assert.Equal(Encoding.UTF8.GetBytes("象"), BytesHelper.GetBytesFromString("象"));
    }

    [Fact]
    public void BytesHelper_OddLengthsAndArrayEquality()
    {
        // An odd number of digits throws IndexOutOfRangeException, and non-hex digits throw
        // FormatException.
        Assert.Throws<IndexOutOfRangeException>(() => BytesHelper.FromHex("ABC"));
        Assert.Throws<IndexOutOfRangeException>(() => BytesHelper.FromUInt16Hex("001B21"));
        Assert.Throws<FormatException>(() => BytesHelper.FromHex("ZZ"));

        // Two nulls are equal but one null is not. Arrays of different element types are unequal
        // even with the same values.
        Assert.True(BytesHelper.ArrayEqual(null!, null!));
        Assert.True(BytesHelper.ArrayEqual(new byte[] { 1, 2 }, new byte[] { 1, 2 }));
        Assert.False(BytesHelper.ArrayEqual(new byte[] { 1, 2 }, new byte[] { 1, 3 }));
        Assert.False(BytesHelper.ArrayEqual(new byte[] { 1 }, new byte[] { 1, 2 }));
        Assert.False(BytesHelper.ArrayEqual(new byte[] { 1 }, new int[] { 1 }));
        Assert.False(BytesHelper.ArrayEqual(new byte[] { 1 }, null!));
    }
}
