internal unsafe partial class Module1
{
    /// <summary>
    /// Tears down the info object that a unique_ptr holds. The owner's first 32-bit word is the
    /// pointer, and zero means the owner is empty, so nothing is touched. DestroyInfo releases only
    /// what the info owns. The delete below then frees the object itself with its full size.
    /// </summary>
    internal static void DestroyInfoOwner(std.unique_ptr_SidTuneInfoImpl* self)
    {
        uint stored = (uint)(*(int*)self);
        if (stored != 0)
        {
            libsidplayfp.SidTuneInfoImpl* info = (libsidplayfp.SidTuneInfoImpl*)stored;
            DestroyInfo(info);
            // DestroyInfo runs on the object before its memory is released, so it must come first.
            delete((void*)info, (uint)sizeof(libsidplayfp.SidTuneInfoImpl));
        }
    }

    /// <summary>
    /// TidyAddressVector frees the block and zeroes all three pointer words. A second call then
    /// finds a zero first pointer and frees nothing.
    /// </summary>
    internal static void DestroyAddressVector(std.vector_uint16* self)
    {
        TidyAddressVector(self);
    }

    /// <summary>
    /// Works like DestroyAddressVector, for the model vector: the block goes back through FreeBlock
    /// and the vector is left empty.
    /// </summary>
    internal static void DestroyModelVector(std.vector_model_t* self)
    {
        TidyModelVector(self);
    }

    /// <summary>
    /// Byte elements need no teardown of their own, so the range is left as it is. FreeVectorBlock
    /// releases the storage, and ReallocateBytes and DeleteTune call it right after this.
    /// </summary>
    internal static void DestroyBytes(std.vector_uint8* self, byte* _First, byte* _Last)
    {
    }

    /// <summary>
    /// The allocator is taken to sit at the vector's own address. CopyBytes and the other helpers
    /// that receive it never read it, so nothing depends on what lies there.
    /// </summary>
    internal static std.allocator_uint8* GetByteAllocator(std.vector_uint8* self)
    {
        return (std.allocator_uint8*)self;
    }

    /// <summary>
    /// Addresses are plain 16-bit values with no teardown. TidyAddressVector calls this before it
    /// frees the block.
    /// </summary>
    internal static void DestroyAddresses(std.vector_uint16* self, ushort* _First, ushort* _Last)
    {
    }

    /// <summary>
    /// Model values need no teardown either. TidyModelVector calls this before it frees the block.
    /// </summary>
    internal static void DestroyModels(std.vector_model_t* self, SidTuneInfo.model_t* _First, SidTuneInfo.model_t* _Last)
    {
    }

    /// <summary>
    /// Picks the new element count for a full address vector. Capacity is (end - first) / 2
    /// elements, grown by half. The request wins when it is larger, and the result stops at
    /// 2147483647 instead of overflowing. Example: capacity 4 gives 4 + 2 = 6, enough for a request
    /// of 5; an empty vector gives 0, so a request of 1 returns 1.
    /// </summary>
    internal static uint CalculateAddressGrowth(std.vector_uint16* self, uint _Newsize)
    {
        uint capacity = (uint)(*(int*)((nint)self + 8L) - *(int*)self) >> 1;
        uint growth = capacity >> 1;
        if (capacity > 2147483647u - growth)
        {
            return 2147483647u;
        }
        else
        {
            uint grown = growth + capacity;
            return grown >= _Newsize ? grown : _Newsize;
        }
    }

    /// <summary>
    /// Returns an uninitialised block for _Count 16-bit elements. It must later go to FreeBlock
    /// with the same byte count, _Count * 2, so that the same allocator is chosen. Example: 2048
    /// elements are 4096 bytes and take the aligned big-block path.
    /// </summary>
    internal static ushort* AllocateAddresses(std.allocator_uint16* self, uint _Count)
    {
        // Counts above this limit would overflow the doubled byte count, so ThrowBadArrayNewLength() is reached
        // before any multiplication.
        if (_Count > 2147483647u)
        {
            ThrowBadArrayNewLength();
        }
        uint byteCount = _Count * 2;
        void* memory;
        // Blocks of 4096 bytes or more go through AllocateBigBlock and smaller ones through @new. Which
        // function allocated a block decides how it must be freed. A zero count allocates nothing
        // and yields null.
        if (byteCount >= 4096u)
        {
            memory = AllocateBigBlock(byteCount);
        }
        else if (byteCount != 0)
        {
            memory = @new(byteCount);
        }
        else
        {
            memory = null;
        }
        return (ushort*)memory;
    }

    /// <summary>
    /// Moves the whole range with memmove, so the source and destination may overlap. It returns
    /// the position just past the last copied element, counting the bytes in whole 2-byte elements
    /// so the result stays on an element boundary.
    /// </summary>
    internal static ushort* CopyAddresses(ushort* _First, ushort* _Last, ushort* _Dest, std.allocator_uint16* _Al)
    {
        int byteCount = (int)((nint)_Last - (nint)_First);
        memmove((void*)_Dest, (void*)_First, (uint)byteCount);
        return (ushort*)((byteCount >> 1) * 2 + (nint)_Dest);
    }

    internal static void cqm(std.vector_uint8* self, byte* _First, byte* _Last)
    {
    }

    /// <summary>
    /// Applies CalculateAddressGrowth's rule to 1-byte elements. Capacity is end - first bytes,
    /// grown by half, raised to _Newsize when that is larger, and capped at 2147483647. Example:
    /// capacity 10 gives 15, and a request of 20 gives 20.
    /// </summary>
    internal static uint CalculateByteGrowth(std.vector_uint8* self, uint _Newsize)
    {
        uint capacity = (uint)(*(int*)((nint)self + 8) - *(int*)self);
        uint growth = capacity >> 1;
        if (capacity > 2147483647u - growth)
        {
            return 2147483647u;
        }
        else
        {
            uint grown = growth + capacity;
            return grown >= _Newsize ? grown : _Newsize;
        }
    }

    /// <summary>
    /// Copies into the vector's storage from _Dest on, passing the vector as the allocator. It
    /// returns where the copied bytes end, which InitializeByteVector stores as the vector's last
    /// pointer.
    /// </summary>
    internal static byte* CopyIntoByteVector(std.vector_uint8* self, byte* _First, byte* _Last, byte* _Dest)
    {
        return CopyBytes(_First, _Last, _Dest, (std.allocator_uint8*)self);
    }

    /// <summary>
    /// _Dest is the end of the target range: the bytes land in the byteCount bytes just before it,
    /// and memmove's result, the start of that range, is returned. Example: 8 bytes with _Dest at
    /// 0x2008 are written to 0x2000..0x2007, and 0x2000 comes back.
    /// </summary>
    internal static byte* CopyBytesBackward(byte* _First, byte* _Last, byte* _Dest)
    {
        uint byteCount = (uint)((nint)_Last - (nint)_First);
        return (byte*)memmove((void*)((nint)_Dest - (int)byteCount), (void*)_First, byteCount);
    }

    /// <summary>
    /// Copies [_First, _Last) to _Dest and returns _Dest plus the byte count, the end of the
    /// written range. memmove keeps overlapping ranges correct.
    /// </summary>
    internal static byte* CopyBytesForward(byte* _First, byte* _Last, byte* _Dest)
    {
        uint byteCount = (uint)((nint)_Last - (nint)_First);
        memmove((void*)_Dest, (void*)_First, byteCount);
        return (byte*)((int)byteCount + (nint)_Dest);
    }

    /// <summary>
    /// The byte version of CopyAddresses; the allocator argument is not read. ReallocateBytes and
    /// CopyIntoByteVector store the returned end as the new last pointer.
    /// </summary>
    internal static byte* CopyBytes(byte* _First, byte* _Last, byte* _Dest, std.allocator_uint8* _Al)
    {
        int byteCount = (int)((nint)_Last - (nint)_First);
        memmove((void*)_Dest, (void*)_First, (uint)byteCount);
        return (byte*)(byteCount + (nint)_Dest);
    }

    /// <summary>
    /// Makes the same copy as CopyBytes and returns the end of the written range.
    /// </summary>
    internal static byte* cqu(byte* _First, byte* _Last, byte* _Dest, std.allocator_uint8* _Al)
    {
        int byteCount = (int)((nint)_Last - (nint)_First);
        memmove((void*)_Dest, (void*)_First, (uint)byteCount);
        return (byte*)(byteCount + (nint)_Dest);
    }

    /// <summary>
    /// Deletes the tune that a unique_ptr owns. Flags 1 makes DeleteTune free the tune's own memory
    /// after its info and its data copy. A zero stored pointer means the owner is empty.
    /// </summary>
    internal static void DestroyTuneOwner(std.unique_ptr_SidTuneBase* self)
    {
        uint stored = (uint)(*(int*)self);
        if (stored != 0)
        {
            DeleteTune(stored, 1u);
        }
    }

    /// <summary>
    /// Compares two NUL-terminated strings in full, ignoring letter case. _stricmp gives 0 exactly
    /// when they match apart from case.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool EqualIgnoringCase(sbyte* s1, sbyte* s2)
    {
        return _stricmp(s1, s2) == 0;
    }

    /// <summary>
    /// Has the shape of DestroyTuneOwner, for an md5Internal: DeleteMd5 with flags 1 frees the
    /// object, and an empty owner is skipped.
    /// </summary>
    internal static void DestroyMd5Owner(std.unique_ptr_md5Internal* self)
    {
        uint stored = (uint)(*(int*)self);
        if (stored != 0)
        {
            DeleteMd5(stored, 1u);
        }
    }

    /// <summary>
    /// Joins four bytes, most significant first, into one 32-bit value. LoadPsid passes two zero
    /// high bytes to read a big-endian 16-bit word. Example: endian_32(0, 0, 0x10, 0x00) gives
    /// 0x1000.
    /// </summary>
    internal static uint endian_32(byte hihi, byte hilo, byte hi, byte lo)
    {
        return (uint)((ushort)(hihi << 8) | hilo) << 16 | ((uint)hi << 8 | lo) & 65535;
    }

    /// <summary>
    /// Reads the four bytes at ptr as a big-endian number. LoadPsid uses it for the magic and for
    /// the 32-bit speed word at offset 0x12.
    /// </summary>
    internal static uint endian_big32(byte* ptr)
    {
        return endian_32(*ptr, *(ptr + 1L), *(ptr + 2L), *(ptr + 3L));
    }

    /// <summary>
    /// DeleteStream with flags 1 destroys the stream's file buffer and frees the stream. A zero
    /// stored pointer means the owner is empty.
    /// </summary>
    internal static void DestroyStreamOwner(std.unique_ptr_ifstream* self)
    {
        uint stored = (uint)(*(int*)self);
        if (stored != 0)
        {
            DeleteStream(stored, 1u);
        }
    }

    /// <summary>
    /// Growth rule for the model vector, whose elements are 4 bytes. Capacity is (end - first) / 4
    /// and the cap is 1073741823 elements. Example: capacity 3 gives 3 + 1 = 4, and an empty vector
    /// asked for 1 element gives 1.
    /// </summary>
    internal static uint CalculateModelGrowth(std.vector_model_t* self, uint _Newsize)
    {
        uint capacity = (uint)(*(int*)((nint)self + 8L) - *(int*)self) >> 2;
        uint growth = capacity >> 1;
        if (capacity > 1073741823u - growth)
        {
            return 1073741823u;
        }
        else
        {
            uint grown = growth + capacity;
            return grown >= _Newsize ? grown : _Newsize;
        }
    }

    /// <summary>
    /// Follows AllocateAddresses with 4-byte elements. Counts above 1073741823 throw before the
    /// multiply, 1024 or more elements (4096 bytes) take the aligned big-block path, and zero
    /// yields null.
    /// </summary>
    internal static SidTuneInfo.model_t* AllocateModels(std.allocator_model_t* self, uint _Count)
    {
        if (_Count > 1073741823u)
        {
            ThrowBadArrayNewLength();
        }
        uint byteCount = _Count * 4;
        void* memory;
        if (byteCount >= 4096u)
        {
            memory = AllocateBigBlock(byteCount);
        }
        else if (byteCount != 0)
        {
            memory = @new(byteCount);
        }
        else
        {
            memory = null;
        }
        return (SidTuneInfo.model_t*)memory;
    }

    /// <summary>
    /// Copies model values with memmove and returns the element just past the last one written. The
    /// byte count is taken in whole 4-byte elements.
    /// </summary>
    internal static SidTuneInfo.model_t* CopyModels(SidTuneInfo.model_t* _First, SidTuneInfo.model_t* _Last, SidTuneInfo.model_t* _Dest, std.allocator_model_t* _Al)
    {
        int byteCount = (int)((nint)_Last - (nint)_First);
        memmove((void*)_Dest, (void*)_First, (uint)byteCount);
        return (SidTuneInfo.model_t*)((byteCount >> 2) * 4 + (nint)_Dest);
    }

    /// <summary>
    /// These accessors read fields at fixed offsets in the info object, each written by LoadPsid.
    /// The load, init and play addresses are 16-bit values, and a zero init address has already
    /// been replaced by the load address.
    /// </summary>
    internal static ushort LoadAddress(libsidplayfp.SidTuneInfoImpl* self)
    {
        return *(ushort*)((nint)self + 40L);
    }

    internal static ushort InitAddress(libsidplayfp.SidTuneInfoImpl* self)
    {
        return *(ushort*)((nint)self + 42L);
    }

    internal static ushort PlayAddress(libsidplayfp.SidTuneInfoImpl* self)
    {
        return *(ushort*)((nint)self + 44L);
    }

    /// <summary>
    /// Holds the header's song count, 1 to 256 after LoadPsid's checks. StartSong lies between 1
    /// and that count.
    /// </summary>
    internal static uint Songs(libsidplayfp.SidTuneInfoImpl* self)
    {
        return (uint)(*(int*)((nint)self + 8L));
    }

    internal static uint StartSong(libsidplayfp.SidTuneInfoImpl* self)
    {
        return (uint)(*(int*)((nint)self + 12L));
    }

    /// <summary>
    /// SelectSong sets this, so once a tune is loaded it is between 1 and Songs.
    /// </summary>
    internal static uint CurrentSong(libsidplayfp.SidTuneInfoImpl* self)
    {
        return (uint)(*(int*)((nint)self + 16L));
    }

    /// <summary>
    /// Either 0 or 60, as SelectSong derives it from the tune's speed bits for the current song.
    /// </summary>
    internal static int SongSpeed(libsidplayfp.SidTuneInfoImpl* self)
    {
        return *(int*)((nint)self + 20L);
    }

    /// <summary>
    /// Both relocation bytes stay zero for version 1 tunes. LoadPsid reads them only from version 2
    /// on, and the info starts zero-filled.
    /// </summary>
    internal static byte RelocStartPage(libsidplayfp.SidTuneInfoImpl* self)
    {
        return *(byte*)((nint)self + 46L);
    }

    internal static byte RelocPages(libsidplayfp.SidTuneInfoImpl* self)
    {
        return *(byte*)((nint)self + 47L);
    }

    /// <summary>
    /// Ranges from 0 to 3: LoadPsid adds 2 for an RSID tune, plus flag bit 1.
    /// </summary>
    internal static SidTuneInfo.compatibility_t Compatibility(libsidplayfp.SidTuneInfoImpl* self)
    {
        return (SidTuneInfo.compatibility_t)(*(int*)((nint)self + 28L));
    }

    /// <summary>
    /// Counts the strings in the vector at +144: the byte distance between its first and last
    /// pointers, divided by the string size. LoadPsid stores exactly three there.
    /// </summary>
    internal static uint InfoStringCount(libsidplayfp.SidTuneInfoImpl* self)
    {
        return (uint)((*(int*)((nint)self + 144L + 4L) - *(int*)((nint)self + 144L)) / sizeof(std.basic_string));
    }

    /// <summary>
    /// Counts the vector at +156 the same way. LoadPsid leaves that vector zeroed, so the count is
    /// 0 for a loaded tune.
    /// </summary>
    internal static uint CommentStringCount(libsidplayfp.SidTuneInfoImpl* self)
    {
        return (uint)((*(int*)((nint)self + 156L + 4L) - *(int*)((nint)self + 156L)) / sizeof(std.basic_string));
    }

    /// <summary>
    /// Returns the characters of the string at +168. They are inline while its capacity word at +20
    /// is below 16, and otherwise at the pointer in its first word. LoadPsid constructs this string
    /// empty.
    /// </summary>
    internal static sbyte* css(libsidplayfp.SidTuneInfoImpl* self)
    {
        std.basic_string* text = (std.basic_string*)((nint)self + 168L);
        sbyte* chars;
        if (16u <= (uint)(*(int*)((nint)text + 20L)))
        {
            chars = (sbyte*)(*(int*)text);
        }
        else
        {
            chars = (sbyte*)text;
        }
        return chars;
    }

    /// <summary>
    /// The length of the whole buffer LoadPsid read, header included.
    /// </summary>
    internal static uint DataFileLength(libsidplayfp.SidTuneInfoImpl* self)
    {
        return (uint)(*(int*)((nint)self + 32L));
    }

    /// <summary>
    /// The buffer length minus the start of the program data, so an embedded load address is not
    /// counted. Example: a version 2 header ends at 0x7C, so with an embedded address a 4096-byte
    /// file gives 4096 - 0x7E = 3970.
    /// </summary>
    internal static uint C64DataLength(libsidplayfp.SidTuneInfoImpl* self)
    {
        return (uint)(*(int*)((nint)self + 36L));
    }

    /// <summary>
    /// Comes from flag bits 2 and 3, so 0 to 3. Version 1 tunes have no flags and give 0.
    /// </summary>
    internal static SidTuneInfo.clock_t ClockSpeed(libsidplayfp.SidTuneInfoImpl* self)
    {
        return (SidTuneInfo.clock_t)(*(int*)((nint)self + 24L));
    }

    /// <summary>
    /// The 8-byte text that LoadPsid builds from the magic and the version digit. It belongs to the
    /// info, and DestroyInfo frees it.
    /// </summary>
    internal static sbyte* FormatString(libsidplayfp.SidTuneInfoImpl* self)
    {
        return (sbyte*)(*(int*)((nint)self + 4L));
    }

    /// <summary>
    /// Tests the byte at +192. LoadPsid's zero fill leaves it at 0, so this is false for loaded
    /// tunes.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool csx(libsidplayfp.SidTuneInfoImpl* self)
    {
        return *(byte*)((nint)self + 192L) != 0;
    }

    /// <summary>
    /// TunePath and DataFileName read the strings at +48 and +72 the way StringChars does. LoadPsid
    /// leaves both empty, so they yield an empty text, never null.
    /// </summary>
    internal static sbyte* TunePath(libsidplayfp.SidTuneInfoImpl* self)
    {
        std.basic_string* text = (std.basic_string*)((nint)self + 48L);
        sbyte* chars;
        if (16u <= (uint)(*(int*)((nint)text + 20L)))
        {
            chars = (sbyte*)(*(int*)text);
        }
        else
        {
            chars = (sbyte*)text;
        }
        return chars;
    }

    internal static sbyte* DataFileName(libsidplayfp.SidTuneInfoImpl* self)
    {
        std.basic_string* text = (std.basic_string*)((nint)self + 72L);
        sbyte* chars;
        if (16u <= (uint)(*(int*)((nint)text + 20L)))
        {
            chars = (sbyte*)(*(int*)text);
        }
        else
        {
            chars = (sbyte*)text;
        }
        return chars;
    }

    /// <summary>
    /// The word at +112 is the size of the string at +96, so an empty info file name gives null
    /// instead of an empty text.
    /// </summary>
    internal static sbyte* InfoFileName(libsidplayfp.SidTuneInfoImpl* self)
    {
        if (*(int*)((nint)self + 112L) != 0)
        {
            std.basic_string* text = (std.basic_string*)((nint)self + 96L);
            sbyte* chars;
            if (16u <= (uint)(*(int*)((nint)text + 20L)))
            {
                chars = (sbyte*)(*(int*)text);
            }
            else
            {
                chars = (sbyte*)text;
            }
            return chars;
        }
        return null;
    }

    /// <summary>
    /// Compares at most n characters, ignoring case. The same pointer, or an n of 0, counts as
    /// equal; a null on only one side counts as unequal. Only s2 advances, and s1's character is
    /// read at a fixed offset from it. When both strings end together the loop stops as a match.
    /// Example: "PSID" and "psidx" are equal for n 4; for n 5, the NUL and 'x' differ.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool EqualIgnoringCase(sbyte* s1, sbyte* s2, uint n)
    {
        bool result;
        if (s1 != s2 && n != 0)
        {
            if (s1 == null || s2 == null)
            {
                result = false;
            }
            else
            {
                nint offset = (nint)s1 - (nint)s2;
                result = true;
                do
                {
                    n--;
                    sbyte left = *(sbyte*)(offset + (nint)s2);
                    if (left == 0 && *s2 == 0)
                    {
                        break;
                    }
                    sbyte right = *s2;
                    if (tolower((int)left) != tolower((int)right))
                    {
                        result = false;
                        break;
                    }
                    s2++;
                }
                while (n != 0);
            }
        }
        else
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// LoadPsid is the only format tried, so anything that is not a valid PSID or RSID image gives
    /// null.
    /// </summary>
    internal static libsidplayfp.SidTuneBase* ReadTune(byte* sourceBuffer, uint bufferLen)
    {
        return LoadPsid(sourceBuffer, bufferLen);
    }

    /// <summary>
    /// The info pointer sits in the tune's second word, where LoadPsid stores it.
    /// </summary>
    internal static SidTuneInfo* GetTuneInfo(libsidplayfp.SidTuneBase* self)
    {
        return (SidTuneInfo*)(*(int*)((nint)self + 4L));
    }

    internal static SidTuneInfo* GetTuneInfo(libsidplayfp.SidTuneBase* self, uint songNum)
    {
        // SelectSong selects the song first, so the returned info describes songNum.
        SelectSong(self, songNum);
        return (SidTuneInfo*)(*(int*)((nint)self + 4L));
    }

    /// <summary>
    /// The stream's file buffer lies 112 bytes into it. DestroyFileBuffer closes any file the
    /// buffer opened and resets it before czd receives the same address.
    /// </summary>
    internal static void DestroyStream(std.ifstream* self)
    {
        std.ifstream* inner = (std.ifstream*)((nint)self + 112L);
        DestroyFileBuffer(inner);
        czd((std.dj*)inner);
    }

    /// <summary>
    /// Writes sourceName into destString with its extension replaced by sourceExt. The copy is cut
    /// at its last '.', dot included, and sourceExt is appended as given, so it must carry its own
    /// dot. Example: "tune.sid" with ".mus" gives "tune.mus".
    /// </summary>
    internal static void ReplaceExtension(std.basic_string* destString, sbyte* sourceName, sbyte* sourceExt)
    {
        // A hand-written strlen: nameEnd stops on the terminating NUL.
        sbyte* nameEnd = sourceName;
        if (*sourceName != 0)
        {
            do
            {
                nameEnd = nameEnd + 1;
            }
            while (*nameEnd != 0);
        }
        uint nameLength = (uint)((nint)nameEnd - (nint)sourceName);
        AssignString(destString, sourceName, nameLength);
        uint size = (uint)(*(int*)((nint)destString + 16L));
        sbyte* chars;
        if (16u <= (uint)(*(int*)((nint)destString + 20L)))
        {
            chars = (sbyte*)(*(int*)destString);
        }
        else
        {
            chars = (sbyte*)destString;
        }
        // Searches the whole copy back from its end for '.'. A start of uint.MaxValue means the
        // search begins at the last character.
        uint dotPosition = FindLastChar(chars, size, uint.MaxValue, 46);
        // The cut position must not exceed the length. A name with no '.' yields 4294967295 and
        // reaches ThrowInvalidStringPosition().
        if ((uint)(*(int*)((nint)destString + 16L)) < dotPosition)
        {
            ThrowInvalidStringPosition();
        }
        TruncateString(destString, dotPosition);
        sbyte* extEnd = sourceExt;
        if (*sourceExt != 0)
        {
            do
            {
                extEnd = extEnd + 1;
            }
            while (*extEnd != 0);
        }
        uint extLength = (uint)((nint)extEnd - (nint)sourceExt);
        AppendString(destString, sourceExt, extLength);
    }

    internal static void InitConverter(std.filebuf* self, std.locale* _Loc)
    {
        std.codecvt* converter = GetConverter(_Loc);
        // When always_noconv reports true, the converter slot is cleared. PutBack relies on a zero slot to push
        // characters straight back with ungetc.
        if (always_noconv((std.codecvt_base*)converter))
        {
            *(int*)((nint)self + 56L) = 0;
        }
        else
        {
            *(int*)((nint)self + 56L) = (int)converter;
            _Init((std.streambuf*)self);
        }
    }

    /// <summary>
    /// Passes _Buffer and _Count to setvbuf on the bound file. The mode argument depends only on
    /// whether the buffer is null and the count zero. On success the buffer is bound again to the
    /// same file with _Openfl, which sets the word at +72, so DestroyFileBuffer will later fclose
    /// that file. With no file, or when setvbuf fails, null is returned.
    /// </summary>
    internal static std.streambuf* SetBuffer(std.filebuf* self, sbyte* _Buffer, long _Count)
    {
        int mode;
        if (_Buffer == null && _Count == 0)
        {
            mode = 4;
        }
        else
        {
            mode = 0;
        }
        uint file = (uint)(*(int*)((nint)self + 76L));
        if (file != 0 && setvbuf((_iobuf*)file, _Buffer, mode, (uint)_Count) == 0)
        {
            InitFileBuffer(self, *(int*)((nint)self + 76L), std.filebuf._Initfl._Openfl);
            return (std.streambuf*)self;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Puts _Meta back so that the next read sees it again, with -1 standing for end of file. The
    /// first choice is to step the read pointer back when the character before it matches, or when
    /// _Meta is -1, which returns 0. Otherwise, for a real character and a bound file, ungetc
    /// pushes it into the file when there is no converter. Failing that it goes to the one-byte
    /// back slot, unless the read area already is that slot, in which case -1 reports failure.
    /// </summary>
    internal static int PutBack(std.filebuf* self, int _Meta)
    {
        if (gptr((std.streambuf*)self) != null && eback((std.streambuf*)self) < gptr((std.streambuf*)self))
        {
            // The previous character is compared as an unsigned byte, matching the 0 to 255 values
            // that fgetc returns for characters.
            if (_Meta == -1 || (byte)(*(sbyte*)((nint)gptr((std.streambuf*)self) - 1)) == _Meta)
            {
                _Gndec((std.streambuf*)self);
                return _Meta == -1 ? 0 : _Meta;
            }
        }
        uint file = (uint)(*(int*)((nint)self + 76L));
        if (file != 0 && _Meta != -1)
        {
            if (*(int*)((nint)self + 56L) == 0)
            {
                if (ungetc((byte)_Meta, (_iobuf*)file) != -1)
                {
                    return _Meta;
                }
            }
            std.filebuf* backChar = (std.filebuf*)((nint)self + 60L);
            if ((nint)gptr((std.streambuf*)self) != (nint)backChar)
            {
                *(sbyte*)backChar = (sbyte)_Meta;
                SetBackSlot(self);
                return _Meta;
            }
            return -1;
        }
        return -1;
    }

    /// <summary>
    /// Both lock helpers do nothing while no file is bound.
    /// </summary>
    internal static void UnlockFile(std.filebuf* self)
    {
        uint file = (uint)(*(int*)((nint)self + 76L));
        if (file != 0)
        {
            _unlock_file((_iobuf*)file);
        }
    }

    internal static void LockFile(std.filebuf* self)
    {
        uint file = (uint)(*(int*)((nint)self + 76L));
        if (file != 0)
        {
            _lock_file((_iobuf*)file);
        }
    }

    /// <summary>
    /// Grows the byte vector only when the request exceeds its current capacity, end - first. A
    /// smaller request never shrinks it.
    /// </summary>
    internal static void ReserveBytes(std.vector_uint8* self, uint _Newcapacity)
    {
        if (_Newcapacity > (uint)(*(int*)((nint)self + 8) - *(int*)self))
        {
            // Requests above 2147483647 bytes reach ThrowVectorTooLong() before any reallocation.
            if (_Newcapacity > 2147483647u)
            {
                ThrowVectorTooLong();
            }
            ReallocateBytes(self, _Newcapacity);
        }
    }

    /// <summary>
    /// Switches the read area to the one byte at +60 that holds a put-back character. The current
    /// area is first saved in +80 and +84, unless it already is the slot, so a second put-back
    /// cannot overwrite the saved area with the slot itself.
    /// </summary>
    internal static void SetBackSlot(std.filebuf* self)
    {
        std.filebuf* backChar = (std.filebuf*)((nint)self + 60L);
        if ((nint)eback((std.streambuf*)self) != (nint)backChar)
        {
            *(int*)((nint)self + 80L) = (int)eback((std.streambuf*)self);
            *(int*)((nint)self + 84L) = (int)egptr((std.streambuf*)self);
        }
        setg((std.streambuf*)self, (sbyte*)backChar, (sbyte*)backChar, (sbyte*)((nint)self + 61L));
    }

    /// <summary>
    /// Leaves the back slot. If the read area is the slot, the saved area is restored with its read
    /// position at its start; otherwise nothing changes.
    /// </summary>
    internal static void ResetBackSlot(std.filebuf* self)
    {
        if ((nint)eback((std.streambuf*)self) == (nint)self + 60L)
        {
            int savedBegin = *(int*)((nint)self + 80L);
            setg((std.streambuf*)self, (sbyte*)savedBegin, (sbyte*)savedBegin, (sbyte*)(*(int*)((nint)self + 84L)));
        }
    }

    /// <summary>
    /// Swaps the first, last and end words of two vectors. ReallocateBytes uses it to move the new
    /// block in and the emptied old storage out.
    /// </summary>
    internal static void SwapVectorStorage(std.vector_storage* self, std.vector_storage* _Right)
    {
        int first = *(int*)self;
        *(int*)self = *(int*)_Right;
        *(int*)_Right = first;
        int last = *(int*)((nint)self + 4L);
        *(int*)((nint)self + 4L) = *(int*)((nint)_Right + 4L);
        *(int*)((nint)_Right + 4L) = last;
        int end = *(int*)((nint)self + 8L);
        *(int*)((nint)self + 8L) = *(int*)((nint)_Right + 8L);
        *(int*)((nint)_Right + 8L) = end;
    }

    /// <summary>
    /// Every string here has this layout: size at +16, and capacity at +20, counted without the
    /// NUL. The characters are inline in the first 16 bytes while the capacity is below 16;
    /// otherwise the first word points to them.
    /// </summary>
    internal static sbyte* StringChars(std.basic_string* self)
    {
        sbyte* chars;
        if (16u <= (uint)(*(int*)((nint)self + 20L)))
        {
            chars = (sbyte*)(*(int*)self);
        }
        else
        {
            chars = (sbyte*)self;
        }
        return chars;
    }

    /// <summary>
    /// Returns the current character without consuming it. The iterator holds the stream-buffer
    /// pointer at +0, a flag at +4 that is set once a peek has run, and the peeked character at +5.
    /// At end of file the value returned is whatever +5 held before.
    /// </summary>
    internal static sbyte IteratorPeek(std.istreambuf_iterator* self)
    {
        // A zero stream-buffer pointer marks the end iterator. Reaching end-of-file turns this iterator
        // into one.
        uint buffer = (uint)(*(int*)self);
        bool gotChar = false;
        if (buffer != 0)
        {
            int ch = sgetc((std.streambuf*)buffer);
            if (ch != -1)
            {
                *(sbyte*)((nint)self + 5L) = (sbyte)ch;
                gotChar = true;
            }
        }
        if (!gotChar)
        {
            *(int*)self = 0;
        }
        *(sbyte*)((nint)self + 4L) = 1;
        return *(sbyte*)((nint)self + 5L);
    }

    /// <summary>
    /// Consumes one character with sbumpc. At end of file, or for an end iterator, it becomes the
    /// end iterator. Otherwise the flag at +4 is cleared so that the next peek reads the new
    /// current character.
    /// </summary>
    internal static void IteratorIncrement(std.istreambuf_iterator* self)
    {
        uint buffer = (uint)(*(int*)self);
        if (buffer == 0 || sbumpc((std.streambuf*)buffer) == -1)
        {
            *(int*)self = 0;
            *(sbyte*)((nint)self + 4L) = 1;
        }
        else
        {
            *(sbyte*)((nint)self + 4L) = 0;
        }
    }

    /// <summary>
    /// Zeroes first, last and end before InitializeByteVector, so an empty range leaves a valid
    /// empty vector with no block.
    /// </summary>
    internal static std.vector_uint8* ConstructByteVector(std.vector_uint8* self, byte* _First, byte* _Last, std.allocator_uint8* _Al)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4L) = 0;
        *(int*)((nint)self + 8L) = 0;
        std.forward_iterator_tag tag = default(std.forward_iterator_tag);
        InitializeByteVector(self, _First, _Last, tag);
        return self;
    }

    /// <summary>
    /// Two iterators are equal when both or neither are at the end; nothing else is compared. Each
    /// side is peeked first if it has not been, so one that has just run into end of file counts as
    /// the end.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IteratorEqual(std.istreambuf_iterator* self, std.istreambuf_iterator* _Right)
    {
        if (*(byte*)((nint)self + 4L) == 0)
        {
            IteratorPeek(self);
        }
        if (*(byte*)((nint)_Right + 4L) == 0)
        {
            IteratorPeek(_Right);
        }
        bool selfAtEnd = *(int*)self == 0;
        bool rightAtEnd = *(int*)_Right == 0;
        return selfAtEnd == rightAtEnd;
    }

    /// <summary>
    /// Destroys and frees a filebuf owned by a unique_ptr. An empty owner is skipped.
    /// </summary>
    internal static void DestroyFileBufferOwner(std.unique_ptr_filebuf* self)
    {
        uint stored = (uint)(*(int*)self);
        if (stored != 0)
        {
            DeleteFileBuffer(stored);
        }
    }

    /// <summary>
    /// Sets first and last to the new block and end to block + _Newcapacity, leaving the vector
    /// empty with that capacity. The old three words are overwritten, not freed, and each shown
    /// caller passes fresh or zero-filled storage. A zero capacity leaves all three words null.
    /// </summary>
    internal static void AllocateByteVector(std.vector_uint8* self, uint _Newcapacity)
    {
        byte** lastPtr = (byte**)((nint)self + 4L);
        nint endAddress = (nint)((nint)self + 8L);
        void* memory;
        if (_Newcapacity >= 4096u)
        {
            memory = AllocateBigBlock(_Newcapacity);
        }
        else if (_Newcapacity != 0)
        {
            memory = @new(_Newcapacity);
        }
        else
        {
            memory = null;
        }
        void* block = memory;
        *(int*)self = (int)block;
        *(int*)lastPtr = (int)block;
        *(int*)endAddress = (int)((nint)block + (int)_Newcapacity);
    }

    /// <summary>
    /// Makes the same copy as CopyBytes and returns the end of the written range.
    /// </summary>
    internal static byte* cvs(byte* _First, byte* _Last, byte* _Dest, std.allocator_uint8* _Al)
    {
        int byteCount = (int)((nint)_Last - (nint)_First);
        memmove((void*)_Dest, (void*)_First, (uint)byteCount);
        return (byte*)(byteCount + (nint)_Dest);
    }

    /// <summary>
    /// Returns the index where the file name starts: one past the last ':', '\' or '/'. With no
    /// separator, or an empty string, uint.MaxValue + 1 wraps to 0. Example: "a/b:c.sid" has
    /// separators at 1 and 3, so 4 is returned.
    /// </summary>
    internal static uint FileNameWithoutPath(sbyte* s)
    {
        sbyte* end = s;
        if (*s != 0)
        {
            do
            {
                end = end + 1;
            }
            while (*end != 0);
        }
        uint length = (uint)((nint)end - (nint)s);
        uint index = 0;
        uint lastSeparator = uint.MaxValue;
        if (length == 0)
        {
            return lastSeparator + 1;
        }
        do
        {
            sbyte ch = *(sbyte*)((nint)s + (int)index);
            switch (ch)
            {
            case 58:
            case 92:
            case 47:
                lastSeparator = index;
                break;
            }
            index++;
        }
        while (index < length);
        return lastSeparator + 1;
    }

    /// <summary>
    /// Works like FileNameWithoutPath, but only '/' separates. Example: "a\b/c" gives 4.
    /// </summary>
    internal static uint SlashedFileNameWithoutPath(sbyte* s)
    {
        sbyte* end = s;
        if (*s != 0)
        {
            do
            {
                end = end + 1;
            }
            while (*end != 0);
        }
        uint length = (uint)((nint)end - (nint)s);
        uint index = 0;
        uint lastSeparator = uint.MaxValue;
        if (length == 0)
        {
            return lastSeparator + 1;
        }
        do
        {
            uint candidate;
            if (*(sbyte*)((nint)s + (int)index) != 47)
            {
                candidate = lastSeparator;
            }
            else
            {
                candidate = index;
            }
            lastSeparator = candidate;
            index++;
        }
        while (index < length);
        return lastSeparator + 1;
    }

    /// <summary>
    /// Returns a pointer to the last '.' in s, or to its terminating NUL when there is none, so the
    /// result is always a valid string, possibly empty. Example: "x.sid" gives ".sid".
    /// </summary>
    internal static sbyte* FileExtensionOfPath(sbyte* s)
    {
        sbyte* end = s;
        if (*s != 0)
        {
            do
            {
                end = end + 1;
            }
            while (*end != 0);
        }
        uint length = (uint)((nint)end - (nint)s);
        uint dotIndex = length;
        if (length > 0)
        {
            // before is s - 1, so before + position addresses s[position - 1] as position counts
            // down from length to 1.
            sbyte* before = (sbyte*)((nint)s - 1);
            uint position = length;
            do
            {
                if (*(sbyte*)((nint)before + (int)position) == 46)
                {
                    dotIndex = position - 1;
                    break;
                }
                position--;
            }
            while (position > 0);
        }
        return (sbyte*)((int)dotIndex + (nint)s);
    }

    /// <summary>
    /// The four md5Internal wrappers forward to the MD5 state, which sits 4 bytes into the object.
    /// </summary>
    internal static void Md5Append(libsidplayfp.md5Internal* self, void* data, int nbytes)
    {
        Md5Append((MD5*)((nint)self + 4L), data, nbytes);
    }

    internal static void Md5Finish(libsidplayfp.md5Internal* self)
    {
        Md5Finish((MD5*)((nint)self + 4L));
    }

    internal static byte* Md5Digest(libsidplayfp.md5Internal* self)
    {
        return Md5Digest((MD5*)((nint)self + 4L));
    }

    internal static void Md5Reset(libsidplayfp.md5Internal* self)
    {
        Md5Reset((MD5*)((nint)self + 4L));
    }

    internal static uint Md5F(MD5* self, uint x, uint y, uint z)
    {
        return ~x & z | x & y;
    }

    internal static uint Md5G(MD5* self, uint x, uint y, uint z)
    {
        return ~z & y | x & z;
    }

    internal static uint Md5H(MD5* self, uint x, uint y, uint z)
    {
        return x ^ y ^ z;
    }

    internal static uint Md5I(MD5* self, uint x, uint y, uint z)
    {
        return (~z | x) ^ y;
    }

    /// <summary>
    /// Constructing means resetting, so a new MD5 is ready for Md5Append.
    /// </summary>
    internal static MD5* ConstructMd5(MD5* self)
    {
        Md5Reset(self);
        return self;
    }

    /// <summary>
    /// The 16 digest bytes at +88 hold a result only after Md5Finish has written them.
    /// </summary>
    internal static byte* Md5Digest(MD5* self)
    {
        return (byte*)((nint)self + 88L);
    }

    /// <summary>
    /// Exception filter. When the record's first word, its exception code, equals the one value
    /// tested, the exception and its context are made current and terminate() ends the process. Any
    /// other exception returns 0 and is left to other handlers.
    /// </summary>
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCritical]
    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
    internal static int TerminateOnCxxException(_EXCEPTION_POINTERS* pExPtrs)
    {
        EHExceptionRecord* record = (EHExceptionRecord*)(*(int*)pExPtrs);
        if (*(int*)record == -529697949)
        {
            *(void**)__current_exception() = record;
            *(int*)__current_exception_context() = *(int*)((nint)pExPtrs + 4L);
            terminate();
        }
        return 0;
    }

    /// <summary>
    /// Thrown when CleanupFailedLoad fails itself. It carries both the first failure and the later
    /// one.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException)
    {
        throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
    }

    /// <summary>
    /// InitializeLanguageSupport calls this with the message of the stage that failed.
    /// </summary>
    internal static void ThrowModuleLoadException(string errorMessage, System.Exception innerException)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Adds the handler to the runtime's module uninitializer. InitializeUninitializer registers
    /// OnDomainUnload this way.
    /// </summary>
    internal static void RegisterModuleUninitializer(System.EventHandler handler)
    {
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Reads the GUID layout in order into System.Guid: a 32-bit word, two 16-bit words, then eight
    /// bytes.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static System.Guid ToGuid(_GUID* guid)
    {
        return new System.Guid(*(uint*)guid, *(ushort*)((nint)guid + 4L), *(ushort*)((nint)guid + 6L), *(byte*)((nint)guid + 8L), *(byte*)((nint)guid + 9L), *(byte*)((nint)guid + 10L), *(byte*)((nint)guid + 11L), *(byte*)((nint)guid + 12L), *(byte*)((nint)guid + 13L), *(byte*)((nint)guid + 14L), *(byte*)((nint)guid + 15L));
    }

    /// <summary>
    /// Returns false while __scrt_native_dllmain_reason is 0 or 1, and true for any other value.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        uint reason = __scrt_native_dllmain_reason;
        if (reason == 0 || reason == 1)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Ignores cookie and returns 0.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static int DoNothing(void* cookie)
    {
        System.GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// HasPerProcessInitializers returns false, so only the native half decides. The result is true
    /// while native code has not started here and the native startup state is still uninitialized.
    /// StartDefaultDomain uses it to decide whether to mark native startup.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool NeedsInitialization()
    {
        return HasPerProcessInitializers() && !perProcessInitialized || HasNativeRuntime() && !nativeInitialized && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsDefaultDomainStarted()
    {
        return defaultDomainStarted;
    }

    /// <summary>
    /// These reset helpers, and cxh to cxk, return the module's state to its start values before
    /// RunInitializationSteps sets it again.
    /// </summary>
    internal static void ResetDomainInitialized()
    {
        domainInitialized = 0;
    }

    internal static void ResetDomainUninitialized()
    {
        domainUninitialized = 0;
    }

    internal static void ResetIsDefaultDomain()
    {
        isDefaultDomain = false;
    }

    internal static void cxh()
    {
        azr = CrtImplementationDetails.Progress.NotStarted;
    }

    internal static void cxi()
    {
        azo = CrtImplementationDetails.Progress.NotStarted;
    }

    internal static void cxj()
    {
        azf = CrtImplementationDetails.Progress.NotStarted;
    }

    internal static void cxk()
    {
        azi = CrtImplementationDetails.Progress.NotStarted;
    }

    /// <summary>
    /// Stores the message that a failure at this stage reports, then starts the default domain.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* self)
    {
        SetGcRootTarget((gcroot*)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        StartDefaultDomain();
    }

    /// <summary>
    /// Stores this stage's failure message, then registers OnDomainUnload for the unload events.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void InitializeUninitializer(CrtImplementationDetails.LanguageSupport* self)
    {
        SetGcRootTarget((gcroot*)self, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(OnDomainUnload);
    }

    /// <summary>
    /// Runs the domain's exit list and clears it.
    /// </summary>
    [System.Security.SecurityCritical]
    internal static void UninitializeAppDomain()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Ends what StartDefaultDomain began. It runs the exit list, clears the per-process flag and,
    /// when StartDefaultDomain marked native startup, runs _cexit. It always returns 0.
    /// </summary>
    [System.Security.SecurityCritical]
    internal static int EndDefaultDomain(void* cookie)
    {
        _exit_callback();
        perProcessInitialized = false;
        // _cexit runs only when nativeExitPending is set. The startup state is then reset to uninitialized so a
        // later load can start native code again.
        if (nativeExitPending)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            nativeExitPending = false;
        }
        nativeInitialized = false;
        return 0;
    }

    /// <summary>
    /// Runs at domain unload. A domain whose RunInitializationSteps did not reach its end still has
    /// domainInitialized at 0, so it is skipped here.
    /// </summary>
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCritical]
    [System.Runtime.ConstrainedExecution.PrePrepareMethod]
    internal static void OnDomainUnload(object sender, System.EventArgs e)
    {
        // The exchange on domainUninitialized lets only one unload event run the cleanup, even if several events
        // fire.
        if (domainInitialized != 0 && System.Threading.Interlocked.Exchange(ref domainUninitialized, 1) == 0)
        {
            // loadedModuleCount counts registered users. Only the caller that brings it to zero runs UninitializeDefaultDomain.
            bool isLast = System.Threading.Interlocked.Decrement(ref loadedModuleCount) == 0;
            UninitializeAppDomain();
            if (isLast)
            {
                UninitializeDefaultDomain();
            }
        }
    }

    /// <summary>
    /// Called only when the load count was raised. It takes the same steps as OnDomainUnload,
    /// without its domainInitialized and exchange checks, since initialization never finished.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static void CleanupFailedLoad(CrtImplementationDetails.LanguageSupport* self, System.Exception innerException)
    {
        try
        {
            // This undoes the registration made in InitializeLanguageSupport after a failed load. A failure here is
            // reported together with the original exception.
            bool isLast = System.Threading.Interlocked.Decrement(ref loadedModuleCount) == 0;
            UninitializeAppDomain();
            if (isLast)
            {
                UninitializeDefaultDomain();
            }
        }
        catch (System.Exception nestedException)
        {
            ThrowNestedModuleLoadException(innerException, nestedException);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    /// <summary>
    /// The language support object is a single GC handle root. Constructing it allocates that
    /// handle with no target.
    /// </summary>
    [System.Security.SecurityCritical]
    internal static CrtImplementationDetails.LanguageSupport* ConstructLanguageSupport(CrtImplementationDetails.LanguageSupport* self)
    {
        ConstructGcRoot((gcroot*)self);
        return self;
    }

    /// <summary>
    /// Frees the handle. The static constructor does this in its finally block, after
    /// InitializeLanguageSupport has already read the message into any ModuleLoadException it
    /// throws.
    /// </summary>
    [System.Security.SecurityCritical]
    internal static void DestroyLanguageSupport(CrtImplementationDetails.LanguageSupport* self)
    {
        DestroyGcRoot((gcroot*)self);
    }

    /// <summary>
    /// Counts the module as loaded, then runs the initialization steps. Any failure undoes the
    /// count and is rethrown as a ModuleLoadException carrying the message of the stage that
    /// failed.
    /// </summary>
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void InitializeLanguageSupport(CrtImplementationDetails.LanguageSupport* self)
    {
        bool registered = false;
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // SetGcRootTarget records the message that is used if loading fails. GetGcRootTarget reads it back in the
            // catch blocks.
            SetGcRootTarget((gcroot*)self, "The C++ module failed to load.\n");
            // The increment and the registered flag sit in the finally of an empty try inside a
            // constrained region. An asynchronous exception therefore cannot land between them and
            // leave the count raised without the flag.
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                System.Threading.Interlocked.Increment(ref loadedModuleCount);
                registered = true;
            }
            RunInitializationSteps(self);
        }
        catch (System.Exception exception)
        {
            if (registered)
            {
                CleanupFailedLoad(self, exception);
            }
            ThrowModuleLoadException(GetGcRootTarget((gcroot*)self), exception);
        }
        catch
        {
            if (registered)
            {
                CleanupFailedLoad(self, null);
            }
            ThrowModuleLoadException(GetGcRootTarget((gcroot*)self), null);
        }
    }

    /// <summary>
    /// Reads back the string stored by SetGcRootTarget; the handle value is the root's first word.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static string GetGcRootTarget(gcroot* self)
    {
        return (string)((System.Runtime.InteropServices.GCHandle)(new System.IntPtr(*(int*)self))).Target;
    }

    /// <summary>
    /// The module's start: the language support runs once a domain, before any member is used.
    /// </summary>
    static Module1()
    {
        // This object lives on the stack only for the constructor, and its handle is freed in
        // finally whether initialization succeeds or throws.
        CrtImplementationDetails.LanguageSupport languageSupport;
        ConstructLanguageSupport(&languageSupport);
        try
        {
            InitializeLanguageSupport(&languageSupport);
        }
        finally
        {
            DestroyLanguageSupport(&languageSupport);
        }
    }

    /// <summary>
    /// Resets all domain state and records whether this is the default domain, starting it if so.
    /// It then marks the four progress fields finished and registers unload handling.
    /// domainInitialized is set last, so OnDomainUnload acts only on a domain whose steps all
    /// completed.
    /// </summary>
    [System.Security.SecurityCritical]
    internal static void RunInitializationSteps(CrtImplementationDetails.LanguageSupport* self)
    {
        ResetDomainInitialized();
        ResetDomainUninitialized();
        ResetIsDefaultDomain();
        cxh();
        cxi();
        cxj();
        cxk();
        isDefaultDomain = System.AppDomain.CurrentDomain.IsDefaultAppDomain();
        if (isDefaultDomain)
        {
            InitializeDefaultAppDomain(self);
        }
        // There are no vtables to fix up and no per-process or per-domain initialisers to run, so
        // the steps that these fields track finish as soon as they are reached.
        azr = CrtImplementationDetails.Progress.Finished;
        azo = CrtImplementationDetails.Progress.Finished;
        azf = CrtImplementationDetails.Progress.Finished;
        azi = CrtImplementationDetails.Progress.Finished;
        InitializeUninitializer(self);
        domainInitialized = 1;
    }

    /// <summary>
    /// Marks native startup only when NeedsInitialization reports it is needed. It sets
    /// nativeExitPending with it, so EndDefaultDomain later runs _cexit.
    /// </summary>
    [System.Security.SecurityCritical]
    internal static void StartDefaultDomain()
    {
        // The default domain starts the native runtime pieces, once a process; EndDefaultDomain ends them.
        defaultDomainStarted = true;
        if (NeedsInitialization())
        {
            __scrt_current_native_startup_state = __scrt_native_startup_state.initialized;
            nativeInitialized = true;
            nativeExitPending = true;
        }
    }

    [System.Security.SecurityCritical]
    internal static void UninitializeDefaultDomain()
    {
        // Only a domain that ran the default domain's start (StartDefaultDomain) ends it.
        if (IsDefaultDomainStarted())
        {
            EndDefaultDomain(null);
        }
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool HasPerProcessInitializers()
    {
        // No per-process initialisers: all managed state of the module is per domain.
        return false;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool HasNativeRuntime()
    {
        // The module carries native runtime pieces, whose start belongs to the default domain.
        return true;
    }

    /// <summary>
    /// The handle's value goes into the root's first 32-bit word, and its target starts as null.
    /// </summary>
    [System.Security.SecurityCritical]
    internal static gcroot* ConstructGcRoot(gcroot* self)
    {
        *(int*)self = (int)(System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        return self;
    }

    /// <summary>
    /// Replaces the handle's target. InitializeLanguageSupport and the two stage methods each store
    /// the message that a failure at their point reports.
    /// </summary>
    [System.Security.SecurityCritical]
    internal static void SetGcRootTarget(gcroot* self, string message)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(new System.IntPtr(*(int*)self));
        handle.Target = message;
    }

    /// <summary>
    /// After this, the word in the root names a freed handle and must not be used again.
    /// </summary>
    [System.Security.SecurityCritical]
    internal static void DestroyGcRoot(gcroot* self)
    {
        ((System.Runtime.InteropServices.GCHandle)(new System.IntPtr(*(int*)self))).Free();
    }

    [System.Security.SecurityCritical]
    internal static void _app_exit_callback()
    {
        void** begin = __onexitbegin_app_domain;
        void** end = __onexitend_app_domain;
        // The list is taken before it runs, so each entry runs once, last registered first.
        __onexitbegin_app_domain = null;
        __onexitend_app_domain = null;
        __exit_list_size_app_domain = 0;
        // Walks from the end toward begin and skips null entries. Each entry is called as a
        // parameterless function.
        while (end > begin)
        {
            end--;
            if (*end != null)
            {
                ((delegate*<void>)*end)();
            }
        }
    }

    [System.Security.SecurityCritical]
    internal static void _exit_callback()
    {
        // The domain's list is the only one the module holds: what the last unload finds left of
        // it runs here.
        _app_exit_callback();
    }

    /// <summary>
    /// An empty string has size 0, capacity 15 (the inline buffer minus the NUL) and a NUL as its
    /// first byte.
    /// </summary>
    internal static void ConstructEmptyString(std.basic_string* self)
    {
        *(int*)((nint)self + 16L) = 0;
        *(int*)((nint)self + 20L) = 15;
        *(sbyte*)self = 0;
    }

    /// <summary>
    /// After freeing, resets to the empty inline state, so the string can be reused or destroyed
    /// again.
    /// </summary>
    internal static void DestroyString(std.basic_string* self)
    {
        // From a capacity of 16 on, the characters live in a block of capacity + 1 bytes.
        uint capacity = (uint)(*(int*)((nint)self + 20L));
        if (capacity >= 16u)
        {
            FreeBlock((void*)(*(int*)self), capacity + 1);
        }
        ConstructEmptyString(self);
    }

    /// <summary>
    /// Moves the string to a new heap block that holds at least _Newsize characters, keeping its
    /// size and content. Example: with capacity 15, size 10 and a request of 20, 20 | 15 = 31 beats
    /// 15 + 7 = 22, so a 32-byte block is taken and the capacity becomes 31.
    /// </summary>
    internal static void StringGrow(std.basic_string* self, uint _Newsize)
    {
        uint size = (uint)(*(int*)((nint)self + 16L));
        uint capacity = (uint)(*(int*)((nint)self + 20L));
        // Growth is 1.5 times the capacity, or the request rounded up to 16n - 1 if that is more.
        uint grown = _Newsize | 15;
        if (grown < capacity + (capacity >> 1))
        {
            grown = capacity + (capacity >> 1);
        }
        std.vector_uint8 block;
        // One byte more for the NUL, matching the capacity + 1 that DestroyString frees.
        AllocateByteVector(&block, grown + 1);
        sbyte* chars = (sbyte*)(*(int*)&block);
        // size + 1 copies the NUL too. The old characters are read here, before DestroyString
        // frees them.
        memmove((void*)chars, (void*)StringChars(self), size + 1);
        // DestroyString resets to the empty state; the three words are then overwritten with the
        // new block.
        DestroyString(self);
        *(int*)self = (int)chars;
        *(int*)((nint)self + 16L) = (int)size;
        *(int*)((nint)self + 20L) = (int)grown;
    }

    /// <summary>
    /// Sets the content to _Count bytes from _Ptr, growing first only when _Count exceeds the
    /// capacity. The capacity excludes the NUL, so the block always has room for it.
    /// </summary>
    internal static std.basic_string* AssignString(std.basic_string* self, sbyte* _Ptr, uint _Count)
    {
        if (_Count > (uint)(*(int*)((nint)self + 20L)))
        {
            StringGrow(self, _Count);
        }
        sbyte* chars = StringChars(self);
        memmove((void*)chars, (void*)_Ptr, _Count);
        *(int*)((nint)self + 16L) = (int)_Count;
        *(sbyte*)((nint)chars + (int)_Count) = 0;
        return self;
    }

    /// <summary>
    /// Appends _Count bytes and grows to size + _Count when the free room, capacity - size, is too
    /// small. Example: size 10 and capacity 15 with 8 more bytes need 18, which StringGrow rounds
    /// up to 31.
    /// </summary>
    internal static std.basic_string* AppendString(std.basic_string* self, sbyte* _Ptr, uint _Count)
    {
        uint size = (uint)(*(int*)((nint)self + 16L));
        if (_Count > (uint)(*(int*)((nint)self + 20L)) - size)
        {
            StringGrow(self, size + _Count);
        }
        sbyte* chars = StringChars(self);
        memmove((void*)((nint)chars + (int)size), (void*)_Ptr, _Count);
        size += _Count;
        *(int*)((nint)self + 16L) = (int)size;
        *(sbyte*)((nint)chars + (int)size) = 0;
        return self;
    }

    internal static void TruncateString(std.basic_string* self, uint _Newsize)
    {
        // Cuts the string at _Newsize; the caller has checked that it lies within the string.
        *(int*)((nint)self + 16L) = (int)_Newsize;
        *(sbyte*)((nint)StringChars(self) + (int)_Newsize) = 0;
    }

    /// <summary>
    /// Returns the last index at or before the start that holds _Ch, or uint.MaxValue when there is
    /// none or the text is empty. Example: "a.b.c" with size 5 and a start of uint.MaxValue begins
    /// at 4 and finds 3.
    /// </summary>
    internal static uint FindLastChar(sbyte* _Haystack, uint _Hay_size, uint _Start_at, sbyte _Ch)
    {
        // The search runs back from _Start_at, or from the last character when that lies past it.
        if (_Hay_size != 0)
        {
            uint position = _Start_at < _Hay_size ? _Start_at : _Hay_size - 1;
            // The loop test uses the value before the decrement, so index 0 is checked and the
            // loop then stops without wrapping around.
            do
            {
                if (*(sbyte*)((nint)_Haystack + (int)position) == _Ch)
                {
                    return position;
                }
            }
            while (position-- != 0);
        }
        return uint.MaxValue;
    }

    internal static void ThrowInvalidStringPosition()
    {
        throw new System.ArgumentOutOfRangeException(null, "invalid string position");
    }

    /// <summary>
    /// Thrown for element counts whose byte size would overflow, and by AllocateBigBlock when
    /// adding the padding overflows.
    /// </summary>
    internal static void ThrowBadArrayNewLength()
    {
        throw new System.OverflowException("bad array new length");
    }

    /// <summary>
    /// Thrown by ReserveBytes for requests past 2147483647 bytes.
    /// </summary>
    internal static void ThrowVectorTooLong()
    {
        throw new System.OverflowException("vector too long");
    }

    internal static void* AllocateBigBlock(uint _Bytes)
    {
        // Big blocks are aligned to 32 bytes. The block @new gave sits just before, and its
        // address in the word before the aligned block, for FreeBlock.
        uint blockSize = _Bytes + 39;
        // Adding 39 can wrap for sizes near uint.MaxValue, and a wrapped sum is never larger than
        // _Bytes.
        if (blockSize <= _Bytes)
        {
            ThrowBadArrayNewLength();
        }
        uint container = (uint)@new(blockSize);
        // Example: a container at 0x1004 gives 0x102B, rounded down to 0x1020, and the container
        // address goes to 0x101C. The aligned block starts at least 8 bytes into the container and
        // ends within it.
        uint aligned = (container + 39) & ~31u;
        *(uint*)((nint)aligned - 4) = container;
        return (void*)aligned;
    }

    /// <summary>
    /// Frees a block from AllocateAddresses, AllocateModels or AllocateByteVector. The byte count tells which allocator it came from, so
    /// it must be the count the block was allocated with.
    /// </summary>
    internal static void FreeBlock(void* block, uint byteCount)
    {
        if (byteCount >= 4096u)
        {
            // Reads back the container address that AllocateBigBlock stored just before the block,
            // and frees the container with the padded size it was given.
            delete((void*)(*(uint*)((nint)block - 4)), byteCount + 39);
        }
        else
        {
            delete(block, byteCount);
        }
    }

    /// <summary>
    /// Passes end - first, the capacity in bytes, which equals what AllocateByteVector,
    /// AllocateAddresses or AllocateModels was asked for, so FreeBlock picks the same allocator.
    /// Afterwards the vector is empty and holds no block.
    /// </summary>
    internal static void FreeVectorBlock(std.vector_uint8* self)
    {
        int first = *(int*)self;
        if (first != 0)
        {
            FreeBlock((void*)first, (uint)(*(int*)((nint)self + 8L) - first));
            *(int*)self = 0;
            *(int*)((nint)self + 4L) = 0;
            *(int*)((nint)self + 8L) = 0;
        }
    }

    /// <summary>
    /// The address and model vectors share the byte vector's layout of first, last and end, so
    /// FreeVectorBlock can free them.
    /// </summary>
    internal static void TidyAddressVector(std.vector_uint16* self)
    {
        DestroyAddresses(self, (ushort*)(*(int*)self), (ushort*)(*(int*)((nint)self + 4L)));
        FreeVectorBlock((std.vector_uint8*)self);
    }

    internal static void TidyModelVector(std.vector_model_t* self)
    {
        DestroyModels(self, (SidTuneInfo.model_t*)(*(int*)self), (SidTuneInfo.model_t*)(*(int*)((nint)self + 4L)));
        FreeVectorBlock((std.vector_uint8*)self);
    }

    /// <summary>
    /// Allocates exactly the range's length and copies it. An empty range allocates nothing, and
    /// the vector stays as ConstructByteVector zeroed it.
    /// </summary>
    internal static void InitializeByteVector(std.vector_uint8* self, byte* _First, byte* _Last, std.forward_iterator_tag _Tag)
    {
        uint count = (uint)((nint)_Last - (nint)_First);
        if (count != 0)
        {
            AllocateByteVector(self, count);
            *(int*)((nint)self + 4L) = (int)CopyIntoByteVector(self, _First, _Last, (byte*)(*(int*)self));
        }
    }

    internal static void ReallocateBytes(std.vector_uint8* self, uint _Newcapacity)
    {
        // The bytes move to a block of exactly the new capacity, and the old block is freed.
        byte* first = (byte*)(*(int*)self);
        byte* last = (byte*)(*(int*)((nint)self + 4L));
        std.vector_uint8 grown;
        AllocateByteVector(&grown, _Newcapacity);
        *(int*)((nint)(&grown) + 4L) = (int)CopyBytes(first, last, (byte*)(*(int*)&grown), GetByteAllocator(self));
        DestroyBytes(self, first, last);
        FreeVectorBlock(self);
        // After the swap, self holds the new block and grown holds the zeroed words left by
        // FreeVectorBlock, so nothing is freed twice.
        SwapVectorStorage((std.vector_storage*)self, (std.vector_storage*)&grown);
    }

    /// <summary>
    /// Appends one address, growing when last has reached end. Growth goes through
    /// CalculateAddressGrowth with the current size + 1: an empty vector gets 1 element, then 2, 3,
    /// 4, 6 and 9.
    /// </summary>
    internal static void PushSidAddress(std.vector_uint16* self, ushort address)
    {
        ushort* last = (ushort*)(*(int*)((nint)self + 4L));
        if ((nint)last == *(int*)((nint)self + 8L))
        {
            ushort* first = (ushort*)(*(int*)self);
            uint capacity = CalculateAddressGrowth(self, (uint)(((nint)last - (nint)first) >> 1) + 1);
            ushort* grown = AllocateAddresses((std.allocator_uint16*)self, capacity);
            // The elements are copied to the new block before TidyAddressVector frees the old one
            // and zeroes the words. Then first and end are set to the new block, and last is set
            // after the store below.
            last = CopyAddresses(first, last, grown, (std.allocator_uint16*)self);
            TidyAddressVector(self);
            *(int*)self = (int)grown;
            *(int*)((nint)self + 8L) = (int)(grown + capacity);
        }
        *last = address;
        *(int*)((nint)self + 4L) = (int)(last + 1);
    }

    /// <summary>
    /// Takes the growth steps of PushSidAddress with 4-byte models, through CalculateModelGrowth
    /// and AllocateModels.
    /// </summary>
    internal static void PushSidModel(std.vector_model_t* self, SidTuneInfo.model_t model)
    {
        SidTuneInfo.model_t* last = (SidTuneInfo.model_t*)(*(int*)((nint)self + 4L));
        if ((nint)last == *(int*)((nint)self + 8L))
        {
            SidTuneInfo.model_t* first = (SidTuneInfo.model_t*)(*(int*)self);
            uint capacity = CalculateModelGrowth(self, (uint)(((nint)last - (nint)first) >> 2) + 1);
            SidTuneInfo.model_t* grown = AllocateModels((std.allocator_model_t*)self, capacity);
            last = CopyModels(first, last, grown, (std.allocator_model_t*)self);
            TidyModelVector(self);
            *(int*)self = (int)grown;
            *(int*)((nint)self + 8L) = (int)(grown + capacity);
        }
        *last = model;
        *(int*)((nint)self + 4L) = (int)(last + 1);
    }

    /// <summary>
    /// Reads a PSID or RSID tune; anything that is not a whole one gives null.
    /// </summary>
    internal static libsidplayfp.SidTuneBase* LoadPsid(byte* sourceBuffer, uint bufferLen)
    {
        // A buffer shorter than a version 1 header has no field that can be read.
        if (bufferLen < 0x76u)
        {
            return null;
        }
        // The header's 16-bit words are big-endian too: endian_32 reads them with two zero bytes.
        uint magic = endian_big32(sourceBuffer);
        // The magic decides the format: one value sets isRsid, and anything other than it or the
        // PSID value is rejected below.
        bool isRsid = magic == 0x52534944u;
        uint version = endian_32(0, 0, sourceBuffer[4], sourceBuffer[5]);
        // The header word at offset 6 must equal the data offset its version implies: 0x76 for
        // version 1, and 0x7C from version 2 on.
        uint dataOffset = version == 1 ? 0x76u : 0x7Cu;
        uint loadAddress = endian_32(0, 0, sourceBuffer[8], sourceBuffer[9]);
        uint songs = endian_32(0, 0, sourceBuffer[0x0E], sourceBuffer[0x0F]);
        uint startSong = endian_32(0, 0, sourceBuffer[0x10], sourceBuffer[0x11]);
        // A zero load address is the first two data bytes, little-endian.
        uint dataStart = loadAddress == 0 ? dataOffset + 2 : dataOffset;
        // Only bytes below 0x12 are read before this check, all inside the 0x76 bytes already
        // required. It accepts PSID versions 1 to 4, RSID versions 2 to 4, a header word that
        // matches dataOffset, at least one byte past dataStart, and 1 to 256 songs with a start
        // song among them. Passing bufferLen > dataStart also makes bytes up to 0x7B readable from
        // version 2 on, along with the embedded load address.
        if (!isRsid && magic != 0x50534944u || version < (isRsid ? 2u : 1u) || version > 4
            || endian_32(0, 0, sourceBuffer[6], sourceBuffer[7]) != dataOffset || bufferLen <= dataStart
            || songs == 0 || songs > 256 || startSong == 0 || startSong > songs)
        {
            return null;
        }
        if (loadAddress == 0)
        {
            // Little-endian: the byte at dataOffset + 1 is passed as the high byte. Example: the
            // bytes 0x00 0x10 give 0x1000.
            loadAddress = endian_32(0, 0, sourceBuffer[dataOffset + 1], sourceBuffer[dataOffset]);
        }
        uint initAddress = endian_32(0, 0, sourceBuffer[0x0A], sourceBuffer[0x0B]);
        // Version 1 has no flags word, so flags stay 0 and every field derived from them below is
        // 0.
        uint flags = version >= 2 ? endian_32(0, 0, sourceBuffer[0x76], sourceBuffer[0x77]) : 0;

        // The tune and its info come from @new, and DeleteTune and DestroyInfoOwner free both with
        // delete and their full sizes. The zero fill makes every info field not written below
        // zero, such as the vectors at +120, +132 and +156 and the byte at +192.
        libsidplayfp.SidTuneBase* tune = (libsidplayfp.SidTuneBase*)@new((uint)sizeof(libsidplayfp.SidTuneBase));
        libsidplayfp.SidTuneInfoImpl* info = (libsidplayfp.SidTuneInfoImpl*)@new((uint)sizeof(libsidplayfp.SidTuneInfoImpl));
        for (int offset = 0; offset < sizeof(libsidplayfp.SidTuneInfoImpl); offset += 4)
        {
            *(int*)((nint)info + offset) = 0;
        }
        *(int*)tune = 0;
        *(int*)((nint)tune + 4L) = (int)info;
        std.vector_uint8* data = (std.vector_uint8*)((nint)tune + 8L);
        // The tune keeps its own copy of the whole buffer, header included, at +8, plus the 32-bit
        // speed word from offset 0x12 at +20 for SelectSong. No pointer into sourceBuffer is kept.
        ConstructByteVector(data, sourceBuffer, sourceBuffer + bufferLen, GetByteAllocator(data));
        *(uint*)((nint)tune + 20L) = endian_big32(sourceBuffer + 0x12);

        // The format text, "PSID v2" and the like, is the info's own block.
        sbyte* format = (sbyte*)@new(8);
        // The first four header bytes are the magic. Version is at most 4 here, so one digit and
        // the NUL fill the 8 bytes, the size DestroyInfo frees.
        memmove((void*)format, (void*)sourceBuffer, 4);
        format[4] = (sbyte)' ';
        format[5] = (sbyte)'v';
        format[6] = (sbyte)('0' + version);
        format[7] = 0;
        *(int*)((nint)info + 4L) = (int)format;
        *(int*)((nint)info + 8L) = (int)songs;
        *(int*)((nint)info + 12L) = (int)startSong;
        *(int*)((nint)info + 24L) = (int)((flags >> 2) & 3);
        // PSID gives C64 or PSID-specific, RSID gives R64 or BASIC, by flag bit 1.
        *(int*)((nint)info + 28L) = (int)((isRsid ? 2u : 0u) + ((flags >> 1) & 1));
        *(int*)((nint)info + 32L) = (int)bufferLen;
        *(int*)((nint)info + 36L) = (int)(bufferLen - dataStart);
        *(ushort*)((nint)info + 40L) = (ushort)loadAddress;
        *(ushort*)((nint)info + 42L) = (ushort)(initAddress == 0 ? loadAddress : initAddress);
        *(ushort*)((nint)info + 44L) = (ushort)endian_32(0, 0, sourceBuffer[0x0C], sourceBuffer[0x0D]);
        // The relocation start page and page count come from bytes 0x78 and 0x79, from version 2
        // on only.
        if (version >= 2)
        {
            *(byte*)((nint)info + 46L) = sourceBuffer[0x78];
            *(byte*)((nint)info + 47L) = sourceBuffer[0x79];
        }
        // The tune path, data file name, info file name and the string at +168 start empty, and
        // DestroyInfo destroys all four.
        ConstructEmptyString((std.basic_string*)((nint)info + 48L));
        ConstructEmptyString((std.basic_string*)((nint)info + 72L));
        ConstructEmptyString((std.basic_string*)((nint)info + 96L));
        ConstructEmptyString((std.basic_string*)((nint)info + 168L));

        // The first chip always gets flag bits 4 and 5 as its model and the address 0xD400.
        std.vector_model_t* models = (std.vector_model_t*)((nint)info + 120L);
        std.vector_uint16* addresses = (std.vector_uint16*)((nint)info + 132L);
        PushSidModel(models, (SidTuneInfo.model_t)((flags >> 4) & 3));
        PushSidAddress(addresses, 0xD400);
        // The second SID comes with v3, the third with v4: an address byte that is even and
        // within $42..$7F or $E0..$FE gives $Dxx0, any other means no such chip.
        for (uint chip = 1; chip < 3 && version >= chip + 2; chip++)
        {
            // Example: a chip byte of 0x42 gives 0xD420 and 0xE0 gives 0xDE00, while 0x43, which
            // is odd, or 0x80 adds nothing. The second chip's model comes from flag bits 6 and 7,
            // the third's from bits 8 and 9.
            byte addressByte = sourceBuffer[0x79 + chip];
            if ((addressByte & 1) == 0 && (addressByte >= 0x42 && addressByte <= 0x7F || addressByte >= 0xE0))
            {
                PushSidModel(models, (SidTuneInfo.model_t)((flags >> (int)(4 + 2 * chip)) & 3));
                PushSidAddress(addresses, (ushort)(0xD000 | addressByte << 4));
            }
        }

        // Name, author and released: 32 bytes each, NUL-padded.
        std.vector_uint8* infoStrings = (std.vector_uint8*)((nint)info + 144L);
        // Exactly three strings' worth of bytes, so the three constructions below fill the vector
        // without growing it, and DestroyStrings later frees the same byte count.
        AllocateByteVector(infoStrings, 3 * (uint)sizeof(std.basic_string));
        for (uint field = 0; field < 3; field++)
        {
            sbyte* text = (sbyte*)(sourceBuffer + 0x16 + 32 * field);
            uint length = 0;
            // A field of 32 bytes with no NUL gives a 32-character string.
            while (length < 32 && text[length] != 0)
            {
                length++;
            }
            // Each string is constructed in place at the vector's last pointer, which then moves
            // on by one string.
            std.basic_string* infoString = (std.basic_string*)(*(int*)((nint)infoStrings + 4L));
            ConstructEmptyString(infoString);
            AssignString(infoString, text, length);
            *(int*)((nint)infoStrings + 4L) += sizeof(std.basic_string);
        }
        // Song 0 is out of range, so SelectSong picks the start song and sets its speed.
        SelectSong(tune, 0);
        return tune;
    }

    /// <summary>
    /// Makes songNum the current song, sets its speed and returns the song actually chosen.
    /// Example: with speed bits 0b100, song 3 tests bit 2 and gets 60, while song 1 tests bit 0 and
    /// gets 0.
    /// </summary>
    internal static uint SelectSong(libsidplayfp.SidTuneBase* self, uint songNum)
    {
        libsidplayfp.SidTuneInfoImpl* info = (libsidplayfp.SidTuneInfoImpl*)(*(int*)((nint)self + 4L));
        if (songNum == 0 || songNum > Songs(info))
        {
            songNum = StartSong(info);
        }
        *(int*)((nint)info + 16L) = (int)songNum;
        // A set speed bit means the CIA timer (60 Hz unless the tune sets it), a clear one the
        // vertical blank (0). Songs past 32 share bit 31.
        uint speedBits = *(uint*)((nint)self + 20L);
        int bit = songNum > 32 ? 31 : (int)songNum - 1;
        *(int*)((nint)info + 20L) = ((speedBits >> bit) & 1) != 0 ? 60 : 0;
        return songNum;
    }

    /// <summary>
    /// Destroys each string between first and last, then frees the block with the byte count it was
    /// allocated with.
    /// </summary>
    internal static void DestroyStrings(std.vector_uint8* self)
    {
        for (int text = *(int*)self; text != *(int*)((nint)self + 4L); text += sizeof(std.basic_string))
        {
            DestroyString((std.basic_string*)text);
        }
        FreeVectorBlock(self);
    }

    /// <summary>
    /// Frees what the info owns, but not the info itself. The format text goes back with the 8
    /// bytes LoadPsid allocated. The vector at +156, zeroed by LoadPsid, has no block and frees
    /// nothing.
    /// </summary>
    internal static void DestroyInfo(libsidplayfp.SidTuneInfoImpl* self)
    {
        delete((void*)(*(int*)((nint)self + 4L)), 8);
        DestroyString((std.basic_string*)((nint)self + 48L));
        DestroyString((std.basic_string*)((nint)self + 72L));
        DestroyString((std.basic_string*)((nint)self + 96L));
        DestroyString((std.basic_string*)((nint)self + 168L));
        DestroyStrings((std.vector_uint8*)((nint)self + 144L));
        DestroyStrings((std.vector_uint8*)((nint)self + 156L));
        DestroyModelVector((std.vector_model_t*)((nint)self + 120L));
        DestroyAddressVector((std.vector_uint16*)((nint)self + 132L));
    }

    /// <summary>
    /// The owners' deleting destructors: bit 0 of flags frees the object after it is destroyed.
    /// DeleteTune takes a tune, with its info and its copy of the file.
    /// </summary>
    internal static void DeleteTune(uint self, uint flags)
    {
        // The info owner at +4 deletes the info, then the data copy at +8 is released, and the
        // tune itself only when bit 0 of flags is set.
        DestroyInfoOwner((std.unique_ptr_SidTuneInfoImpl*)((nint)self + 4L));
        std.vector_uint8* data = (std.vector_uint8*)((nint)self + 8L);
        DestroyBytes(data, (byte*)(*(int*)data), (byte*)(*(int*)((nint)data + 4L)));
        FreeVectorBlock(data);
        if ((flags & 1) != 0)
        {
            delete((void*)self, (uint)sizeof(libsidplayfp.SidTuneBase));
        }
    }

    internal static void DeleteMd5(uint self, uint flags)
    {
        // An md5Internal owns nothing beyond itself.
        if ((flags & 1) != 0)
        {
            delete((void*)self, (uint)sizeof(libsidplayfp.md5Internal));
        }
    }

    /// <summary>
    /// Closes and resets the stream's file buffer, then frees the stream when bit 0 of flags is
    /// set.
    /// </summary>
    internal static void DeleteStream(uint self, uint flags)
    {
        DestroyStream((std.ifstream*)self);
        if ((flags & 1) != 0)
        {
            delete((void*)self, (uint)sizeof(std.ifstream));
        }
    }

    /// <summary>
    /// Unlike the other deleters it takes no flags, and it always frees the buffer after destroying
    /// it.
    /// </summary>
    internal static void DeleteFileBuffer(uint self)
    {
        DestroyFileBuffer((std.ifstream*)self);
        czd((std.dj*)self);
        delete((void*)self, (uint)sizeof(std.filebuf));
    }

    /// <summary>
    /// The MD5 layout: +0 and +4 hold the message length in bits, low word first; +8 to +20 hold
    /// the four state words; +24 is a 64-byte buffer; +88 holds the 16-byte digest.
    /// </summary>
    internal static void Md5Reset(MD5* self)
    {
        // RFC 1321: no bits counted, and the four state words' starting values.
        *(uint*)self = 0;
        *(uint*)((nint)self + 4L) = 0;
        *(uint*)((nint)self + 8L) = 0x67452301u;
        *(uint*)((nint)self + 12L) = 0xefcdab89u;
        *(uint*)((nint)self + 16L) = 0x98badcfeu;
        *(uint*)((nint)self + 20L) = 0x10325476u;
    }

    /// <summary>
    /// Feeds nbytes more bytes into the hash. offset counts the bytes already waiting in the
    /// buffer, read from the bit count before it grows. Example: with 60 bytes waiting and 10
    /// appended, 4 complete the buffered block, it is processed, and the other 6 wait at the
    /// buffer's start.
    /// </summary>
    internal static void Md5Append(MD5* self, void* data, int nbytes)
    {
        byte* input = (byte*)data;
        uint left = (uint)nbytes;
        uint offset = (*(uint*)self >> 3) & 63;
        // The bit count is 64 bits wide, kept as two words, low first.
        uint bits = left << 3;
        *(uint*)((nint)self + 4L) += left >> 29;
        *(uint*)self += bits;
        // left >> 29 carries the part of left * 8 that does not fit 32 bits into the high word. A
        // low word that wrapped adds one more.
        if (*(uint*)self < bits)
        {
            *(uint*)((nint)self + 4L) += 1;
        }
        // Bytes wait in the block at +24 until it holds 64; whole blocks of the input are
        // processed where they lie.
        byte* block = (byte*)((nint)self + 24L);
        if (offset != 0)
        {
            uint copy = offset + left > 64 ? 64 - offset : left;
            memmove((void*)(block + offset), (void*)input, copy);
            // While still short of a full block, all input is buffered and nothing is processed.
            if (offset + copy < 64)
            {
                return;
            }
            input += copy;
            left -= copy;
            ProcessBlock(self, block);
        }
        for (; left >= 64; left -= 64, input += 64)
        {
            ProcessBlock(self, input);
        }
        if (left != 0)
        {
            memmove((void*)block, (void*)input, left);
        }
    }

    /// <summary>
    /// The padding count brings the byte count to 56 modulo 64. With 0 bytes hashed, 56 padding
    /// bytes and the 8-byte length make one block. With 56 bytes, ((55 - 56) &amp; 63) + 1 = 64
    /// padding bytes are needed to reach the next 56.
    /// </summary>
    internal static void Md5Finish(MD5* self)
    {
        // 0x80 and zeros up to 56 bytes into a block, then the bit count from before the padding.
        byte* padding = stackalloc byte[64];
        byte* length = stackalloc byte[8];
        padding[0] = 0x80;
        // The length goes low word first, each word least significant byte first.
        for (int i = 0; i < 8; i++)
        {
            length[i] = (byte)(*(uint*)((nint)self + (i >> 2) * 4) >> ((i & 3) * 8));
        }
        Md5Append(self, padding, (int)(((55 - (*(uint*)self >> 3)) & 63) + 1));
        Md5Append(self, length, 8);
        byte* digest = Md5Digest(self);
        // The digest is the four state words in order, each least significant byte first.
        for (int i = 0; i < 16; i++)
        {
            digest[i] = (byte)(*(uint*)((nint)self + 8 + (i >> 2) * 4) >> ((i & 3) * 8));
        }
    }

    /// <summary>
    /// One additive constant per step, indexed by the step, 0 to 63, in ProcessBlock.
    /// </summary>
    internal static readonly uint[] Md5Constants =
    {
        0xd76aa478u, 0xe8c7b756u, 0x242070dbu, 0xc1bdceeeu, 0xf57c0fafu, 0x4787c62au, 0xa8304613u, 0xfd469501u,
        0x698098d8u, 0x8b44f7afu, 0xffff5bb1u, 0x895cd7beu, 0x6b901122u, 0xfd987193u, 0xa679438eu, 0x49b40821u,
        0xf61e2562u, 0xc040b340u, 0x265e5a51u, 0xe9b6c7aau, 0xd62f105du, 0x02441453u, 0xd8a1e681u, 0xe7d3fbc8u,
        0x21e1cde6u, 0xc33707d6u, 0xf4d50d87u, 0x455a14edu, 0xa9e3e905u, 0xfcefa3f8u, 0x676f02d9u, 0x8d2a4c8au,
        0xfffa3942u, 0x8771f681u, 0x6d9d6122u, 0xfde5380cu, 0xa4beea44u, 0x4bdecfa9u, 0xf6bb4b60u, 0xbebfbc70u,
        0x289b7ec6u, 0xeaa127fau, 0xd4ef3085u, 0x04881d05u, 0xd9d4d039u, 0xe6db99e5u, 0x1fa27cf8u, 0xc4ac5665u,
        0xf4292244u, 0x432aff97u, 0xab9423a7u, 0xfc93a039u, 0x655b59c3u, 0x8f0ccc92u, 0xffeff47du, 0x85845dd1u,
        0x6fa87e4fu, 0xfe2ce6e0u, 0xa3014314u, 0x4e0811a1u, 0xf7537e82u, 0xbd3af235u, 0x2ad7d2bbu, 0xeb86d391u
    };

    /// <summary>
    /// Four rotation amounts per round, picked by step &amp; 3 within that round's group of four.
    /// </summary>
    internal static readonly int[] Md5Shifts = { 7, 12, 17, 22, 5, 9, 14, 20, 4, 11, 16, 23, 6, 10, 15, 21 };

    /// <summary>
    /// One 64-byte block through the four rounds of RFC 1321, with the round functions Md5F..Md5I.
    /// </summary>
    internal static void ProcessBlock(MD5* self, byte* block)
    {
        // The state words are updated only at the end, by adding the working values, so each step
        // reads the values from before this block.
        uint* state = (uint*)((nint)self + 8L);
        uint a = state[0];
        uint b = state[1];
        uint c = state[2];
        uint d = state[3];
        for (int step = 0; step < 64; step++)
        {
            uint f;
            int word;
            // Round 1 takes the words in order; round 2 takes word 5 * step + 1, round 3 word 3 *
            // step + 5 and round 4 word 7 * step, all modulo 16. Example: step 17 reads word (85 +
            // 1) & 15 = 6.
            switch (step >> 4)
            {
            case 0:
                f = Md5F(self, b, c, d);
                word = step;
                break;
            case 1:
                f = Md5G(self, b, c, d);
                word = (5 * step + 1) & 15;
                break;
            case 2:
                f = Md5H(self, b, c, d);
                word = (3 * step + 5) & 15;
                break;
            default:
                f = Md5I(self, b, c, d);
                word = (7 * step) & 15;
                break;
            }
            byte* x = block + 4 * word;
            // Message words are read little-endian, byte by byte, so the block need not be 4-byte
            // aligned.
            uint sum = a + f + Md5Constants[step] + (uint)(x[0] | x[1] << 8 | x[2] << 16 | x[3] << 24);
            int shift = Md5Shifts[(step >> 4) * 4 + (step & 3)];
            a = d;
            d = c;
            c = b;
            // The shift is never 0 or 32, so both shifts of the rotation stay in range.
            b += sum << shift | sum >> (32 - shift);
        }
        state[0] += a;
        state[1] += b;
        state[2] += c;
        state[3] += d;
    }

    /// <summary>
    /// The file buffer's underflow and uflow, as the runtime calls them through the table at +0.
    /// </summary>
    [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
    internal delegate int FileBufferVirtual(std.filebuf* self);

    // Kept alive for as long as the table that the runtime calls them through.
    internal static readonly FileBufferVirtual fileBufferUnderflow = FileBufferUnderflow;

    internal static readonly FileBufferVirtual fileBufferUflow = FileBufferUflow;

    /// <summary>
    /// Built once when the class is initialised. Static fields initialise in textual order, so both
    /// delegates exist by the time MakeFileBufferTable reads them.
    /// </summary>
    internal static readonly int fileBufferTable = MakeFileBufferTable();

    /// <summary>
    /// A 16-byte table with the underflow entry at offset 0 and the uflow entry at offset 8.
    /// </summary>
    internal static int MakeFileBufferTable()
    {
        int table = (int)@new(16);
        *(nint*)table = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(fileBufferUnderflow);
        *(nint*)((nint)table + 8L) = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(fileBufferUflow);
        return table;
    }

    /// <summary>
    /// Makes a file stream buffer, bound to no file yet, in a block from @new.
    /// </summary>
    internal static std.filebuf* ConstructFileBuffer(std.filebuf* self)
    {
        *(int*)self = fileBufferTable;
        // _Newfl leaves the close flag at +72 at zero and binds no file.
        InitFileBuffer(self, 0, std.filebuf._Initfl._Newfl);
        return self;
    }

    internal static int FileBufferUflow(std.filebuf* self)
    {
        // The runtime calls this once the read area is empty: a back slot that was in use is left
        // (ResetBackSlot) before the file is read.
        uint file = (uint)(*(int*)((nint)self + 76L));
        if (file == 0)
        {
            return -1;
        }
        ResetBackSlot(self);
        // fgetc's result is returned unchanged, end of file included.
        return fgetc((_iobuf*)file);
    }

    internal static int FileBufferUnderflow(std.filebuf* self)
    {
        // A peek takes the next character and puts it back (PutBack), so the next take finds it again.
        int meta = FileBufferUflow(self);
        // End of file is returned without any put-back.
        if (meta != -1)
        {
            PutBack(self, meta);
        }
        return meta;
    }

    internal static void InitFileBuffer(std.filebuf* self, int _File, std.filebuf._Initfl _Which)
    {
        // Binds the buffer to _File afresh: no converter, the back slot unused, nothing saved, and
        // the file closed by this buffer only when it was opened for it.
        _Init((std.streambuf*)self);
        *(int*)((nint)self + 56L) = 0;
        *(int*)((nint)self + 60L) = 0;
        *(int*)((nint)self + 72L) = _Which == std.filebuf._Initfl._Openfl ? 1 : 0;
        *(int*)((nint)self + 76L) = _File;
        *(int*)((nint)self + 80L) = 0;
        *(int*)((nint)self + 84L) = 0;
    }

    internal static void DestroyFileBuffer(std.ifstream* self)
    {
        // DestroyStream hands in the stream's file buffer itself.
        std.filebuf* buffer = (std.filebuf*)self;
        uint file = (uint)(*(int*)((nint)buffer + 76L));
        if (file != 0)
        {
            ResetBackSlot(buffer);
            if (*(int*)((nint)buffer + 72L) != 0)
            {
                fclose((_iobuf*)file);
            }
        }
        // Resetting with _Closefl clears the file word and the close flag, so a second call finds
        // no file and closes nothing.
        InitFileBuffer(buffer, 0, std.filebuf._Initfl._Closefl);
    }

    internal static std.codecvt* GetConverter(std.locale* _Loc)
    {
        // The runtime makes the locale's converter (_Getcat).
        std.locale.facet* converter = null;
        _Getcat(&converter, _Loc);
        return (std.codecvt*)converter;
    }
}
