/*
 * Drives the module's file stream buffer over temporary files. The tests cover binding an opened
 * FILE, reading through an input iterator, putting characters back, setbuf, the converter, locking
 * and closing. Open descriptors are counted under /proc/self/fd, so the close check needs Linux.
 */
using System.IO;
using System.Text;
using Xunit;

public unsafe class FileBufferTests
{
    /// <summary>
    /// The buffer is constructed first and only then given the FILE from _Fiopen, marked _Openfl.
    /// </summary>
    static std.filebuf* Bind(std.filebuf* buffer, string text)
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, text);
        Module1.ConstructFileBuffer(buffer);
        Module1.InitFileBuffer(buffer, (int)Module1._Fiopen(Native.Text(path), 1, 64), std.filebuf._Initfl._Openfl);
        return buffer;
    }

    /// <summary>
    /// 88 bytes is the filebuf's size; the buffer is constructed with no file bound.
    /// </summary>
    static std.filebuf* NewBuffer() => Module1.ConstructFileBuffer((std.filebuf*)Module1.@new(88));

    /// <summary>
    /// The iterator's first word is the buffer, and the zeroed rest means no character is cached
    /// yet.
    /// </summary>
    static std.istreambuf_iterator* Iterator(std.filebuf* buffer)
    {
        std.istreambuf_iterator* iterator = Native.Zeroed<std.istreambuf_iterator>(8);
        *(int*)iterator = (int)buffer;
        return iterator;
    }

    static string ReadToEnd(std.istreambuf_iterator* iterator)
    {
        // An iterator whose buffer is null is the end. The reading iterator compares equal to it
        // once its buffer has no more input.
        std.istreambuf_iterator* end = Native.Zeroed<std.istreambuf_iterator>(8);
        var text = new StringBuilder();
        for (; !Module1.IteratorEqual(iterator, end); Module1.IteratorIncrement(iterator))
        {
            text.Append((char)Module1.IteratorPeek(iterator));
        }
        return text.ToString();
    }

    static void Release(std.filebuf* buffer)
    {
        std.unique_ptr_filebuf* owner = Native.Zeroed<std.unique_ptr_filebuf>(4);
        *(int*)owner = (int)buffer;
        Module1.DestroyFileBufferOwner(owner);
    }

    static int OpenFiles() => Directory.GetFileSystemEntries("/proc/self/fd").Length;

    [Fact]
    public void ReadsAFileToTheEndWithAPutBackThenClosesIt()
    {
        int openBefore = OpenFiles();
        // The stream's own filebuf at +112 is bound, so destroying the stream has to close the
        // file, and the descriptor count at the end checks this.
        std.ifstream* stream = (std.ifstream*)Module1.@new(200);
        std.filebuf* buffer = Bind((std.filebuf*)((nint)stream + 112), "hello");
        std.istreambuf_iterator* iterator = Iterator(buffer);
        // Peeking does not advance; only the increment moves past 'h'.
        Assert.Equal((sbyte)'h', Module1.IteratorPeek(iterator));
        Module1.IteratorIncrement(iterator);
        Assert.Equal((sbyte)'e', Module1.IteratorPeek(iterator));
        Module1.IteratorIncrement(iterator);
        // No converter: the file itself takes the character back (ungetc).
        Assert.Equal('e', Module1.PutBack(buffer, 'e'));
        Assert.Equal("ello", ReadToEnd(iterator));

        std.unique_ptr_ifstream* owner = Native.Zeroed<std.unique_ptr_ifstream>(4);
        *(int*)owner = (int)stream;
        Module1.DestroyStreamOwner(owner);
        Assert.Equal(openBefore, OpenFiles());
    }

    [Fact]
    public void SetbufLocaleAndLockOnABoundFile()
    {
        std.filebuf* buffer = NewBuffer();
        // With no file bound, SetBuffer returns null. Once a file is bound it returns the buffer
        // itself, with or without a block of its own.
        Assert.True(Module1.SetBuffer(buffer, null, 0) == null);
        Bind(buffer, "abc");
        Assert.True(Module1.SetBuffer(buffer, null, 0) == (std.streambuf*)buffer);
        Assert.True(Module1.SetBuffer(buffer, (sbyte*)Module1.@new(512), 512) == (std.streambuf*)buffer);
        // A zeroed locale leaves no converter stored at +56.
        Module1.InitConverter(buffer, Native.Zeroed<std.locale>(4));
        Assert.Equal(0, *(int*)((nint)buffer + 56));
        Module1.LockFile(buffer);
        Assert.Equal("abc", ReadToEnd(Iterator(buffer)));
        Module1.UnlockFile(buffer);
        Release(buffer);
    }

    [Fact]
    public void AMissingFileGivesNoFileAndTheEndAtOnce()
    {
        // A missing file gives a null FILE, and an unbound buffer reads as empty at once.
        Assert.True(Module1._Fiopen(Native.Text("/nonexistent/tune.sid"), 1, 64) == null);
        std.filebuf* buffer = NewBuffer();
        Assert.Equal("", ReadToEnd(Iterator(buffer)));
        Release(buffer);
    }

    [Fact]
    public void BackSlotHoldsOneCharacterUntilItIsRead()
    {
        std.filebuf* buffer = Bind(NewBuffer(), "xyz");
        // With a converter stored, PutBack does not try ungetc and uses the one-byte slot.
        *(int*)((nint)buffer + 56) = 1;
        Assert.Equal('Q', Module1.PutBack(buffer, 'Q'));
        // The read position now points at the back slot, +60 in the buffer.
        Assert.True(Module1.gptr((std.streambuf*)buffer) == (sbyte*)((nint)buffer + 60));
        // The slot is already full, so a second put back fails with -1.
        Assert.Equal(-1, Module1.PutBack(buffer, 'R'));
        *(int*)((nint)buffer + 56) = 0;
        Assert.Equal('Q', Module1.sbumpc((std.streambuf*)buffer));
        // The character just read from the slot is put back by stepping back over it.
        Assert.Equal('Q', Module1.PutBack(buffer, 'Q'));
        // The Q comes from the slot, and the file's own text follows it.
        Assert.Equal("Qxyz", ReadToEnd(Iterator(buffer)));
        Release(buffer);
    }
}
