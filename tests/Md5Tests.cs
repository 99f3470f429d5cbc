/*
 * Computes MD5 digests through the module: reset, append each piece, finish, then read the 16
 * digest bytes as lowercase hex. The state is freed through its owner.
 */
using System.Linq;
using System.Text;
using Xunit;

public unsafe class Md5Tests
{
    static string Digest(params string[] pieces)
    {
        // 108 bytes is md5Internal's size, and Md5Reset must run before the first append.
        libsidplayfp.md5Internal* md5 = (libsidplayfp.md5Internal*)Module1.@new(108);
        Module1.Md5Reset(md5);
        foreach (string piece in pieces)
        {
            // ASCII has one byte per character, so piece.Length is the byte count.
            Module1.Md5Append(md5, Native.Bytes(Encoding.ASCII.GetBytes(piece)), piece.Length);
        }
        Module1.Md5Finish(md5);
        byte* digest = Module1.Md5Digest(md5);
        string hex = string.Concat(Enumerable.Range(0, 16).Select(i => digest[i].ToString("x2")));
        std.unique_ptr_md5Internal* owner = Native.Zeroed<std.unique_ptr_md5Internal>(4);
        *(int*)owner = (int)md5;
        Module1.DestroyMd5Owner(owner);
        return hex;
    }

    [Theory]
    [InlineData("", "d41d8cd98f00b204e9800998ecf8427e")]
    [InlineData("a", "0cc175b9c0f1b6a831c399e269772661")]
    [InlineData("abc", "900150983cd24fb0d6963f7d28e17f72")]
    [InlineData("message digest", "f96b697d7cb7938d525a2f31aaf161d0")]
    [InlineData("abcdefghijklmnopqrstuvwxyz", "c3fcd3d76192e4007dfb496cca67e13b")]
    [InlineData("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789", "d16d604df7ca152656fd5eb070dd5976")]
    [InlineData("12345678901234567890123456789012345678901234567890123456789012345678901234567890", "57edf4a22be3c955ac49da2e2107b67a")]
    public void Rfc1321TestSuite(string message, string expected)
    {
        Assert.Equal(expected, Digest(message));
    }

    [Fact]
    public void PiecesAcrossBlocksGiveTheSameDigest()
    {
        string digits = "1234567890";
        // The pieces are 7, 53, 0, 17 and 3 characters, 80 in all, the same digits as the last row
        // above. The first 64-byte block ends inside the fourth piece, and the empty append must
        // change nothing.
        Assert.Equal("57edf4a22be3c955ac49da2e2107b67a", Digest(digits.Substring(0, 7), string.Concat(Enumerable.Repeat(digits, 6)).Substring(7), "", digits + digits.Substring(0, 7), digits.Substring(7)));
    }
}
