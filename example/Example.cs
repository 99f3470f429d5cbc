/*
 * Reads the tune file named by the only argument and prints what the module parses from it. The
 * path and the file's bytes stay pinned only while the name helpers and ReadTune use them. The
 * info is then read through Module1's getters, and its texts and SID lists are read straight from
 * fixed offsets. Each song is selected in turn to print its speed, and the tune is then released
 * through an owner.
 */
using System;
using System.IO;
using System.Text;

/// <summary>
/// Prints what Module1 reads from a PSID or RSID tune file: its name and extension, the tune's
/// info, and each song's speed.
/// </summary>
internal static unsafe class Example
{
    private static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: Example TUNE-FILE");
            return 2;
        }
        byte[] path = Encoding.UTF8.GetBytes(args[0] + "\0");
        byte[] file = File.ReadAllBytes(args[0]);
        libsidplayfp.SidTuneBase* tune;
        // ReadTune keeps its own copy of the file, so the tune stays usable after these bytes are
        // unpinned.
        fixed (byte* name = path)
        fixed (byte* data = file)
        {
            // FileNameWithoutPath returns the index just past the last slash or backslash, or 0
            // when there is none, so adding it to the pointer skips the directories.
            Console.WriteLine("File:      " + new string((sbyte*)name + Module1.FileNameWithoutPath((sbyte*)name)));
            // For a path with no dot the pointer lands on the terminating NUL, and an empty
            // extension is printed.
            Console.WriteLine("Extension: " + new string(Module1.FileExtensionOfPath((sbyte*)name)));
            tune = Module1.ReadTune(data, (uint)file.Length);
        }
        if (tune == null)
        {
            Console.Error.WriteLine(args[0] + ": not a PSID or RSID tune");
            return 1;
        }
        libsidplayfp.SidTuneInfoImpl* info = (libsidplayfp.SidTuneInfoImpl*)Module1.GetTuneInfo(tune);
        Console.WriteLine("Format:    " + new string(Module1.FormatString(info)));
        // +144 holds the first-element pointer of the info's string vector as a 32-bit int; the
        // strings lie 24 bytes apart.
        int* infoStrings = (int*)((nint)info + 144);
        for (uint i = 0; i < Module1.InfoStringCount(info); i++)
        {
            // The length given to the decoder is the string's size field at +16 of each string.
            std.basic_string* text = (std.basic_string*)(infoStrings[0] + sizeof(std.basic_string) * i);
            // The header's texts are Latin-1.
            Console.WriteLine("Info {0}:    {1}", i + 1, new string(Module1.StringChars(text), 0, *(int*)((nint)text + 16), Encoding.GetEncoding(28591)));
        }
        Console.WriteLine("Songs:     {0} (start song {1})", Module1.Songs(info), Module1.StartSong(info));
        Console.WriteLine("Load:      ${0:X4}  Init: ${1:X4}  Play: ${2:X4}", Module1.LoadAddress(info), Module1.InitAddress(info), Module1.PlayAddress(info));
        Console.WriteLine("Clock:     {0}  Compatibility: {1}", Module1.ClockSpeed(info), Module1.Compatibility(info));
        Console.WriteLine("File size: {0} bytes, C64 data {1} bytes", Module1.DataFileLength(info), Module1.C64DataLength(info));
        Console.WriteLine("Relocation: start page ${0:X2}, {1} pages", Module1.RelocStartPage(info), Module1.RelocPages(info));
        // The count is the model vector's byte span divided by 4. The address vector is read with
        // the same index, one entry per SID.
        int* models = (int*)((nint)info + 120);
        int* addresses = (int*)((nint)info + 132);
        for (int i = 0; i < (models[1] - models[0]) / 4; i++)
        {
            Console.WriteLine("SID {0}:     ${1:X4} {2}", i + 1, ((ushort*)addresses[0])[i], ((SidTuneInfo.model_t*)models[0])[i]);
        }
        // GetTuneInfo(tune, song) rewrites the info already held, so its return value is not kept,
        // and CurrentSong and SongSpeed then describe that song.
        for (uint song = 1; song <= Module1.Songs(info); song++)
        {
            Module1.GetTuneInfo(tune, song);
            Console.WriteLine("Song {0}:    speed {1}", Module1.CurrentSong(info), Module1.SongSpeed(info) == 0 ? "vertical blank" : "CIA timer");
        }
        // The tune is released by storing its pointer as the first word of a module-allocated
        // owner and handing that owner to DestroyTuneOwner.
        std.unique_ptr_SidTuneBase* owner = (std.unique_ptr_SidTuneBase*)Module1.@new((uint)sizeof(std.unique_ptr_SidTuneBase));
        *(int*)owner = (int)tune;
        Module1.DestroyTuneOwner(owner);
        return 0;
    }
}
