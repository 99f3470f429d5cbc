/*
 * Builds PSID and RSID files byte by byte and reads them with ReadTune from module memory. The
 * tests check the info getters, the raw vectors inside the info, and the tune's copy of the file.
 * Further tests cover song selection and its speed bits, inputs that must be refused, and running
 * the example's Main through reflection on a file written to disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Xunit;

public unsafe class TuneTests
{
    /// <summary>A tune as the PSID/RSID header lays it out, big-endian words, then the C64 data.</summary>
    static byte[] Tune(string magic, int version, int load, int init, int songs, int start, uint speed, int flags, byte[] data, byte secondSid = 0, byte thirdSid = 0)
    {
        // A version 1 header is 0x76 bytes; later versions add the flags, relocation and SID bytes
        // up to 0x7C. The word at 6 tells the reader where the data starts.
        int offset = version == 1 ? 0x76 : 0x7C;
        var bytes = new byte[offset + data.Length];
        // Words are big-endian: 0x1003 is written as 0x10, then 0x03.
        void Word(int at, int value)
        {
            bytes[at] = (byte)(value >> 8);
            bytes[at + 1] = (byte)value;
        }
        Encoding.ASCII.GetBytes(magic).CopyTo(bytes, 0);
        Word(4, version);
        Word(6, offset);
        Word(8, load);
        Word(0x0A, init);
        Word(0x0C, 0x1006);
        Word(0x0E, songs);
        Word(0x10, start);
        // The 32-bit speed is written as two words, high word first.
        Word(0x12, (int)(speed >> 16));
        Word(0x14, (int)speed);
        // The three texts sit 32 bytes apart from 0x16. The name fills its field with no NUL, and
        // the reader still returns all 32 characters.
        Encoding.ASCII.GetBytes("A name that fills all 32 bytes!!").CopyTo(bytes, 0x16);
        Encoding.ASCII.GetBytes("Someone").CopyTo(bytes, 0x36);
        Encoding.ASCII.GetBytes("2026 Nobody").CopyTo(bytes, 0x56);
        if (version >= 2)
        {
            Word(0x76, flags);
            // 0x78 and 0x79 are the relocation start page and page count, which read back as $20
            // and $10.
            bytes[0x78] = 0x20;
            bytes[0x79] = 0x10;
            bytes[0x7A] = secondSid;
            bytes[0x7B] = thirdSid;
        }
        data.CopyTo(bytes, offset);
        return bytes;
    }

    /// <summary>
    /// The bytes are copied into a module block because the module keeps pointers as 32-bit words.
    /// </summary>
    static libsidplayfp.SidTuneBase* Read(byte[] bytes) => Module1.ReadTune(Native.Bytes(bytes), (uint)bytes.Length);

    static libsidplayfp.SidTuneInfoImpl* Info(libsidplayfp.SidTuneBase* tune) => (libsidplayfp.SidTuneInfoImpl*)Module1.GetTuneInfo(tune);

    /// <summary>
    /// A vector is read as its first and last pointer words, and its count is the byte span over
    /// the element width. Width 2 reads addresses; any other width reads ints.
    /// </summary>
    static int[] Vector(libsidplayfp.SidTuneInfoImpl* info, int at, int width)
    {
        int* fields = (int*)((nint)info + at);
        return Enumerable.Range(0, (fields[1] - fields[0]) / width).Select(i => width == 2 ? ((ushort*)fields[0])[i] : ((int*)fields[0])[i]).ToArray();
    }

    static void Release(libsidplayfp.SidTuneBase* tune)
    {
        std.unique_ptr_SidTuneBase* owner = Native.Zeroed<std.unique_ptr_SidTuneBase>(4);
        *(int*)owner = (int)tune;
        Module1.DestroyTuneOwner(owner);
    }

    [Fact]
    public void ReadsEveryFieldOfAPsidTune()
    {
        byte[] data = { 0xA9, 0x00, 0x60, 0xEE, 0x20, 0xD0, 0x60, 0x4C, 0x06, 0x10 };
        byte[] bytes = Tune("PSID", 3, 0x1000, 0x1003, 40, 2, 0x80000002u, 0x66, data, 0x42, 0xE0);
        libsidplayfp.SidTuneBase* tune = Read(bytes);
        libsidplayfp.SidTuneInfoImpl* info = Info(tune);

        Assert.Equal("PSID v3", new string(Module1.FormatString(info)));
        Assert.Equal(new uint[] { 40, 2, 2 }, new[] { Module1.Songs(info), Module1.StartSong(info), Module1.CurrentSong(info) });
        // Song 2 takes bit 1 of 0x80000002, which is set, so its speed is 60; the example prints
        // this as CIA timer.
        Assert.Equal(60, Module1.SongSpeed(info));
        Assert.Equal(SidTuneInfo.clock_t.PAL, Module1.ClockSpeed(info));
        Assert.Equal(SidTuneInfo.compatibility_t.PSID, Module1.Compatibility(info));
        // The file length includes the header, while the C64 data is only the 10 bytes after it.
        Assert.Equal((uint)bytes.Length, Module1.DataFileLength(info));
        Assert.Equal(10u, Module1.C64DataLength(info));
        Assert.Equal(new[] { 0x1000, 0x1003, 0x1006 }, new int[] { Module1.LoadAddress(info), Module1.InitAddress(info), Module1.PlayAddress(info) });
        Assert.Equal(new[] { 0x20, 0x10 }, new int[] { Module1.RelocStartPage(info), Module1.RelocPages(info) });
        Assert.Equal(new uint[] { 3, 0 }, new[] { Module1.InfoStringCount(info), Module1.CommentStringCount(info) });
        Assert.Equal("", new string(Module1.css(info)));
        Assert.False(Module1.csx(info));
        Assert.Equal("", new string(Module1.TunePath(info)));
        Assert.Equal("", new string(Module1.DataFileName(info)));
        // A tune read from memory has no path and no file names.
        Assert.True(Module1.InfoFileName(info) == null);

        int* strings = (int*)((nint)info + 144);
        string[] texts = Enumerable.Range(0, 3).Select(i => new string(Module1.StringChars((std.basic_string*)(strings[0] + 24 * i)))).ToArray();
        Assert.Equal(new[] { "A name that fills all 32 bytes!!", "Someone", "2026 Nobody" }, texts);
        // A v3 header has a second SID only: the third address byte is not read.
        Assert.Equal(new[] { (int)SidTuneInfo.model_t.MOS8580, (int)SidTuneInfo.model_t.MOS6581 }, Vector(info, 120, 4));
        // The second address is $D000 plus 16 times the byte: 0x42 gives $D420, and in the RSID
        // test 0xE0 gives $DE00.
        Assert.Equal(new[] { 0xD400, 0xD420 }, Vector(info, 132, 2));
        int* copy = (int*)((nint)tune + 8);
        // The tune's copy at +8 holds the whole file, header included.
        Assert.Equal(bytes, Enumerable.Range(0, copy[1] - copy[0]).Select(i => ((byte*)copy[0])[i]).ToArray());
        Release(tune);
    }

    [Fact]
    public void ReadsAnRsidTuneWithItsLoadAddressInTheData()
    {
        byte[] data = { 0x00, 0x10, 0x78, 0x60 };
        // The header's load address is 0, so the first two data bytes, 0x00 0x10, are the load
        // address $1000 in low-high order. Only the remaining 2 bytes count as C64 data.
        libsidplayfp.SidTuneBase* tune = Read(Tune("RSID", 4, 0, 0, 1, 1, 0, 0x13A, data, 0x43, 0xE0));
        libsidplayfp.SidTuneInfoImpl* info = Info(tune);

        Assert.Equal("RSID v4", new string(Module1.FormatString(info)));
        Assert.Equal(0x1000, Module1.LoadAddress(info));
        // An init address of 0 takes the load address.
        Assert.Equal(0x1000, Module1.InitAddress(info));
        Assert.Equal(2u, Module1.C64DataLength(info));
        Assert.Equal(SidTuneInfo.compatibility_t.BASIC, Module1.Compatibility(info));
        Assert.Equal(SidTuneInfo.clock_t.NTSC, Module1.ClockSpeed(info));
        // An odd second address byte means no second SID; the third is at $DE00.
        Assert.Equal(new[] { (int)SidTuneInfo.model_t.Both, (int)SidTuneInfo.model_t.MOS6581 }, Vector(info, 120, 4));
        Assert.Equal(new[] { 0xD400, 0xDE00 }, Vector(info, 132, 2));
        Release(tune);
    }

    [Fact]
    public void SelectsSongsAndTheirSpeed()
    {
        libsidplayfp.SidTuneBase* tune = Read(Tune("PSID", 1, 0x1000, 0, 3, 3, 0x1, 0, new byte[] { 0x60 }));
        libsidplayfp.SidTuneInfoImpl* info = Info(tune);
        Assert.Equal(3u, Module1.CurrentSong(info));
        // Start song 3 uses bit 2 of speed 1, which is clear, so its speed is 0. Song 1 uses bit
        // 0, which is set, giving 60.
        Assert.Equal(0, Module1.SongSpeed(info));
        // Selecting a song rewrites the same info and returns it.
        Assert.True((libsidplayfp.SidTuneInfoImpl*)Module1.GetTuneInfo(tune, 1) == info);
        Assert.Equal(new uint[] { 1, 60 }, new[] { Module1.CurrentSong(info), (uint)Module1.SongSpeed(info) });
        Module1.GetTuneInfo(tune, 0);
        // Song 0 falls back to the start song, 3; song 4, past the 3 songs, also leaves song 3
        // current.
        Assert.Equal(3u, Module1.CurrentSong(info));
        Module1.GetTuneInfo(tune, 4);
        Assert.Equal(3u, Module1.CurrentSong(info));
        Release(tune);

        // Songs past 32 take bit 31.
        tune = Read(Tune("PSID", 2, 0x1000, 0, 40, 1, 0x80000000u, 0, new byte[] { 0x60 }));
        info = Info(tune);
        Module1.GetTuneInfo(tune, 32);
        Assert.Equal(60, Module1.SongSpeed(info));
        Module1.GetTuneInfo(tune, 35);
        Assert.Equal(60, Module1.SongSpeed(info));
        Module1.GetTuneInfo(tune, 31);
        // Song 31 reads bit 30, which is clear, so only songs from 32 on get 60.
        Assert.Equal(0, Module1.SongSpeed(info));
        Release(tune);
    }

    [Fact]
    public void RefusesWhatIsNotAWholeTune()
    {
        byte[] whole = Tune("PSID", 2, 0, 0, 1, 1, 0, 0, new byte[] { 0x00, 0x10, 0x60 });
        // The file is refused when cut off mid-header, after the header alone, or after just the
        // two-byte load address. An unknown magic, an RSID of version 1 and a start song past the
        // song count are refused too.
        Assert.True(Read(whole.Take(0x70).ToArray()) == null);
        Assert.True(Read(whole.Take(0x7C).ToArray()) == null);
        Assert.True(Read(whole.Take(0x7E).ToArray()) == null);
        Assert.True(Read(Tune("PSIX", 2, 0x1000, 0, 1, 1, 0, 0, new byte[] { 0x60 })) == null);
        Assert.True(Read(Tune("RSID", 1, 0x1000, 0, 1, 1, 0, 0, new byte[] { 0x60 })) == null);
        Assert.True(Read(Tune("PSID", 2, 0x1000, 0, 2, 3, 0, 0, new byte[] { 0x60 })) == null);
        Assert.False(Read(whole) == null);
    }

    [Fact]
    public void TheExampleShowsTheHeadersLatin1Texts()
    {
        byte[] bytes = Tune("PSID", 2, 0x1000, 0, 1, 1, 0, 0, new byte[] { 0x60 });
        // The second text field, at 0x36, gets bytes above 0x7F, which Main prints as Info 2.
        Encoding.GetEncoding(28591).GetBytes("Søren Jürgen").CopyTo(bytes, 0x36);
        string path = Path.GetTempFileName();
        File.WriteAllBytes(path, bytes);
        TextWriter console = Console.Out;
        var output = new StringWriter();
        // Main writes to Console.Out, so its output is captured, and the real writer is restored
        // in finally even if Main throws.
        Console.SetOut(output);
        try
        {
            MethodInfo main = Assembly.Load("Example").GetType("Example").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.Equal(0, main.Invoke(null, new object[] { new[] { path } }));
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("Info 2:    Søren Jürgen" + Environment.NewLine, output.ToString());
    }
}
