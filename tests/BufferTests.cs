/*
 * Exercises the module's string and growable-vector code on blocks from Native, and reads each
 * vector as three 32-bit words: first, last and end. The tests cover replacing a file extension,
 * building, growing, swapping and freeing a byte buffer, the half-again growth rule, and the size
 * limits past which allocation fails.
 */
using System;
using Xunit;

public unsafe class BufferTests
{
    static string Chars(std.basic_string* text) => new string(Module1.StringChars(text));

    [Fact]
    public void SiblingNameReplacesTheExtension()
    {
        std.basic_string* name = Native.Zeroed<std.basic_string>(24);
        Module1.ConstructEmptyString(name);
        // Everything from the last dot on is replaced, leaving "tune" plus ".str".
        Module1.ReplaceExtension(name, Native.Text("tune.mus"), Native.Text(".str"));
        Assert.Equal("tune.str", Chars(name));
        // A long name moves to the heap; a long extension grows the string while appending.
        Module1.ReplaceExtension(name, Native.Text("songs/a.long.tune.name.mus"), Native.Text(".str"));
        Assert.Equal("songs/a.long.tune.name.str", Chars(name));
        Module1.ReplaceExtension(name, Native.Text("a.b"), Native.Text(".an-extension-longer-than-the-name-was-before"));
        Assert.Equal("a.an-extension-longer-than-the-name-was-before", Chars(name));
        Module1.DestroyString(name);

        // With no dot there is no position to cut at, so ReplaceExtension throws instead of
        // writing.
        var e = Assert.Throws<ArgumentOutOfRangeException>(() => Module1.ReplaceExtension(name, Native.Text("nodot"), Native.Text(".str")));
        Assert.Contains("invalid string position", e.Message);
    }

    [Fact]
    public void ByteBufferFromRangeGrowsSwapsAndReleases()
    {
        byte[] bytes = new byte[100];
        for (int i = 0; i < bytes.Length; i++)
        {
            // Multiples of 7 wrapped to a byte give each of the 100 positions a distinct value, so
            // a shifted or short copy would fail the check below.
            bytes[i] = (byte)(i * 7);
        }
        byte* source = Native.Bytes(bytes);
        std.vector_uint8* buffer = Native.Zeroed<std.vector_uint8>(12);
        Module1.ConstructByteVector(buffer, source, source + 100, Module1.GetByteAllocator(buffer));
        int* fields = (int*)buffer;
        // Right after construction, size and capacity are both the 100 bytes of the range.
        Assert.Equal(100, fields[1] - fields[0]);
        Assert.Equal(100, fields[2] - fields[0]);

        // Past 4096 bytes the block comes from AllocateBigBlock, aligned to 32 bytes.
        Module1.ReserveBytes(buffer, 5000);
        // A reserve below the current capacity leaves the block as it is.
        Module1.ReserveBytes(buffer, 50);
        Assert.Equal(0, fields[0] & 31);
        Assert.Equal(100, fields[1] - fields[0]);
        Assert.Equal(5000, fields[2] - fields[0]);
        for (int i = 0; i < bytes.Length; i++)
        {
            Assert.Equal(bytes[i], ((byte*)fields[0])[i]);
        }

        std.vector_uint8* other = Native.Zeroed<std.vector_uint8>(12);
        // The swap exchanges all three words, so buffer takes the zeroed, empty state and other
        // holds the block.
        Module1.SwapVectorStorage((std.vector_storage*)buffer, (std.vector_storage*)other);
        int block = ((int*)other)[0];
        Assert.Equal(new[] { 0, 0, 0 }, new[] { fields[0], fields[1], fields[2] });
        Assert.Equal(100, ((int*)other)[1] - block);

        // Freed the way it was allocated, the block is handed out again.
        Module1.FreeVectorBlock(other);
        Module1.ReserveBytes(buffer, 5000);
        Assert.Equal(block, fields[0]);
    }

    [Fact]
    public void GrowthIsHalfAgainUpToEachLimit()
    {
        int* vector = Native.Zeroed<int>(12);
        // Only first (+0) and end (+8) matter here, giving a capacity of 40 bytes.
        vector[0] = 0x1000;
        vector[2] = 0x1000 + 40;
        // A capacity of 40 grows by half to 60, which covers 41; a request of 100 is larger than
        // 60 and is used as it is. Counted in elements, the same 40 bytes are 20 addresses (30
        // after growth) or 10 models (15), so 21 gives 30, 11 gives 15 and 20 gives 20.
        Assert.Equal(60u, Module1.CalculateByteGrowth((std.vector_uint8*)vector, 41));
        Assert.Equal(100u, Module1.CalculateByteGrowth((std.vector_uint8*)vector, 100));
        Assert.Equal(30u, Module1.CalculateAddressGrowth((std.vector_uint16*)vector, 21));
        Assert.Equal(15u, Module1.CalculateModelGrowth((std.vector_model_t*)vector, 11));
        Assert.Equal(20u, Module1.CalculateModelGrowth((std.vector_model_t*)vector, 20));

        // A span of 3,200,000,000 bytes is past the point where half again would pass each limit.
        vector[0] = -1600000000;
        vector[2] = 1600000000;
        // With a span that large, a request of 1 gets back the limit of its vector kind.
        Assert.Equal(2147483647u, Module1.CalculateByteGrowth((std.vector_uint8*)vector, 1));
        Assert.Equal(2147483647u, Module1.CalculateAddressGrowth((std.vector_uint16*)vector, 1));
        Assert.Equal(1073741823u, Module1.CalculateModelGrowth((std.vector_model_t*)vector, 1));
    }

    [Fact]
    public void RequestsPastTheLimitsFail()
    {
        // One past each limit seen above, 2^31 addresses and 2^30 models, the allocators throw. A
        // byte reserve past its limit throws "vector too long" from the vector instead.
        Assert.Contains("bad array new length", Assert.Throws<OverflowException>(() => Module1.AllocateAddresses(null, 2147483648u)).Message);
        Assert.Contains("bad array new length", Assert.Throws<OverflowException>(() => Module1.AllocateModels(null, 1073741824u)).Message);
        std.vector_uint8* buffer = Native.Zeroed<std.vector_uint8>(12);
        Assert.Contains("vector too long", Assert.Throws<OverflowException>(() => Module1.ReserveBytes(buffer, 2147483648u)).Message);
    }
}
