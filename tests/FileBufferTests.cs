using System.IO;
using System.Text;
using Xunit;

public unsafe class FileBufferTests
{
    static std.md* Bind(std.md* buffer, string text)
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, text);
        Module1.ConstructFileBuffer(buffer);
        Module1.cuv(buffer, (int)Module1.dbe(Native.Text(path), 1, 64), std.md._Initfl._Openfl);
        return buffer;
    }

    static std.md* NewBuffer() => Module1.ConstructFileBuffer((std.md*)Module1.@new(88));

    static std.db* Iterator(std.md* buffer)
    {
        std.db* iterator = Native.Zeroed<std.db>(8);
        *(int*)iterator = (int)buffer;
        return iterator;
    }

    static string ReadToEnd(std.db* iterator)
    {
        std.db* end = Native.Zeroed<std.db>(8);
        var text = new StringBuilder();
        for (; !Module1.cvl(iterator, end); Module1.cvc(iterator))
        {
            text.Append((char)Module1.cvb(iterator));
        }
        return text.ToString();
    }

    static void Release(std.md* buffer)
    {
        std.me* owner = Native.Zeroed<std.me>(4);
        *(int*)owner = (int)buffer;
        Module1.cvp(owner);
    }

    static int OpenFiles() => Directory.GetFileSystemEntries("/proc/self/fd").Length;

    [Fact]
    public void ReadsAFileToTheEndWithAPutBackThenClosesIt()
    {
        int openBefore = OpenFiles();
        std.mb* stream = (std.mb*)Module1.@new(200);
        std.md* buffer = Bind((std.md*)((nint)stream + 112), "hello");
        std.db* iterator = Iterator(buffer);
        Assert.Equal((sbyte)'h', Module1.cvb(iterator));
        Module1.cvc(iterator);
        Assert.Equal((sbyte)'e', Module1.cvb(iterator));
        Module1.cvc(iterator);
        // No converter: the file itself takes the character back (ungetc).
        Assert.Equal('e', Module1.cug(buffer, 'e'));
        Assert.Equal("ello", ReadToEnd(iterator));

        std.ly* owner = Native.Zeroed<std.ly>(4);
        *(int*)owner = (int)stream;
        Module1.cro(owner);
        Assert.Equal(openBefore, OpenFiles());
    }

    [Fact]
    public void SetbufLocaleAndLockOnABoundFile()
    {
        std.md* buffer = NewBuffer();
        Assert.True(Module1.ctz(buffer, null, 0) == null);
        Bind(buffer, "abc");
        Assert.True(Module1.ctz(buffer, null, 0) == (std.dk*)buffer);
        Assert.True(Module1.ctz(buffer, (sbyte*)Module1.@new(512), 512) == (std.dk*)buffer);
        Module1.ctx(buffer, Native.Zeroed<std.locale>(4));
        Assert.Equal(0, *(int*)((nint)buffer + 56));
        Module1.cuj(buffer);
        Assert.Equal("abc", ReadToEnd(Iterator(buffer)));
        Module1.cui(buffer);
        Release(buffer);
    }

    [Fact]
    public void AMissingFileGivesNoFileAndTheEndAtOnce()
    {
        Assert.True(Module1.dbe(Native.Text("/nonexistent/tune.sid"), 1, 64) == null);
        std.md* buffer = NewBuffer();
        Assert.Equal("", ReadToEnd(Iterator(buffer)));
        Release(buffer);
    }

    [Fact]
    public void BackSlotHoldsOneCharacterUntilItIsRead()
    {
        std.md* buffer = Bind(NewBuffer(), "xyz");
        // With a converter stored, cug does not try ungetc and uses the one-byte slot.
        *(int*)((nint)buffer + 56) = 1;
        Assert.Equal('Q', Module1.cug(buffer, 'Q'));
        Assert.True(Module1.czo((std.dk*)buffer) == (sbyte*)((nint)buffer + 60));
        Assert.Equal(-1, Module1.cug(buffer, 'R'));
        *(int*)((nint)buffer + 56) = 0;
        Assert.Equal('Q', Module1.dba((std.dk*)buffer));
        // The character just read from the slot is put back by stepping back over it.
        Assert.Equal('Q', Module1.cug(buffer, 'Q'));
        Assert.Equal("Qxyz", ReadToEnd(Iterator(buffer)));
        Release(buffer);
    }
}
