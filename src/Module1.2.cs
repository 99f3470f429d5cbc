internal unsafe partial class Module1
{
    /// <summary>
    /// The size handed to the sized delete must match the size the info object was allocated with.
    /// A null stored pointer frees nothing.
    /// </summary>
    internal static void cpi(std.la* self)
    {
        uint stored = (uint)(*(int*)self);
        if (stored != 0)
        {
            libsidplayfp.SidTuneInfoImpl* info = (libsidplayfp.SidTuneInfoImpl*)stored;
            cpw(info);
            uint size = 196;
            // cpw runs on the object before its memory is released, so it must come first.
            delete((void*)info, size);
        }
    }

    internal static void cpl(std.lb* self)
    {
        cpt(self);
    }

    internal static void cpm(std.lc* self)
    {
        cpv(self);
    }

    internal static void cps(std.kz* self, byte* _First, byte* _Last)
    {
    }

    internal static std.lf* cpx(std.kz* self)
    {
        return (std.lf*)self;
    }

    internal static void cpz(std.lb* self, ushort* _First, ushort* _Last)
    {
    }

    internal static void cqb(std.lc* self, SidTuneInfo.model_t* _First, SidTuneInfo.model_t* _Last)
    {
    }

    internal static uint cqi(std.lb* self, uint _Newsize)
    {
        // Capacity is counted in 2-byte elements, which is why the byte span is shifted right by
        // one.
        uint capacity = (uint)(*(int*)((nint)self + 8L) - *(int*)self) >> 1;
        uint grown;
        uint growth = capacity >> 1;
        // Growth is 1.5 times the current capacity. If that would pass the element limit, the
        // limit is returned instead. For example, capacity 10 gives 15. A request for 20 gets 20,
        // since the larger of the two wins.
        if (capacity > 2147483647u - growth)
        {
            return 2147483647u;
        }
        else
        {
            grown = growth + capacity;
            uint result;
            if (grown >= _Newsize)
            {
                result = grown;
            }
            else
            {
                result = _Newsize;
            }
            return result;
        }
    }

    internal static ushort* cqj(std.ld* self, uint _Count)
    {
        // Counts above this limit would overflow the doubled byte count, so baz() is reached
        // before any multiplication.
        if (_Count > 2147483647u)
        {
            baz();
        }
        uint byteCount = _Count * 2;
        void* memory;
        // Blocks of 4096 bytes or more go through bcx and smaller ones through @new. Which
        // function allocated a block decides how it must be freed. A zero count allocates nothing
        // and yields null.
        if (byteCount >= 4096u)
        {
            memory = bcx(byteCount);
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

    internal static ushort* cql(ushort* _First, ushort* _Last, ushort* _Dest, std.ld* _Al)
    {
        int byteCount = (int)((nint)_Last - (nint)_First);
        memmove((void*)_Dest, (void*)_First, (uint)byteCount);
        // The result points just past the last copied element. The byte count is rounded down to
        // whole 2-byte elements.
        return (ushort*)((byteCount >> 1) * 2 + (nint)_Dest);
    }

    internal static void cqm(std.kz* self, byte* _First, byte* _Last)
    {
    }

    internal static uint cqp(std.kz* self, uint _Newsize)
    {
        // This buffer holds bytes, so the capacity is the raw span and the limit is 2147483647
        // bytes.
        uint capacity = (uint)(*(int*)((nint)self + 8) - *(int*)self);
        uint grown;
        uint growth = capacity >> 1;
        if (capacity > 2147483647u - growth)
        {
            return 2147483647u;
        }
        else
        {
            grown = growth + capacity;
            uint result;
            if (grown >= _Newsize)
            {
                result = grown;
            }
            else
            {
                result = _Newsize;
            }
            return result;
        }
    }

    internal static byte* cqq(std.kz* self, byte* _First, byte* _Last, byte* _Dest)
    {
        return cqt(_First, _Last, _Dest, (std.lf*)self);
    }

    internal static byte* cqr(byte* _First, byte* _Last, byte* _Dest)
    {
        uint byteCount = (uint)(int)((nint)_Last - (nint)_First);
        // This copies backward: the block ends at _Dest and the returned pointer is its new start.
        // memmove is needed because source and destination may overlap.
        return (byte*)memmove((void*)((nint)_Dest - (int)byteCount), (void*)_First, byteCount);
    }

    internal static byte* cqs(byte* _First, byte* _Last, byte* _Dest)
    {
        uint byteCount = (uint)(int)((nint)_Last - (nint)_First);
        memmove((void*)_Dest, (void*)_First, byteCount);
        return (byte*)((int)byteCount + (nint)_Dest);
    }

    internal static byte* cqt(byte* _First, byte* _Last, byte* _Dest, std.lf* _Al)
    {
        int byteCount = (int)((nint)_Last - (nint)_First);
        memmove((void*)_Dest, (void*)_First, (uint)byteCount);
        return (byte*)(byteCount + (nint)_Dest);
    }

    internal static byte* cqu(byte* _First, byte* _Last, byte* _Dest, std.lf* _Al)
    {
        int byteCount = (int)((nint)_Last - (nint)_First);
        memmove((void*)_Dest, (void*)_First, (uint)byteCount);
        return (byte*)(byteCount + (nint)_Dest);
    }

    internal static void cqz(std.lv* self)
    {
        uint stored = (uint)(*(int*)self);
        if (stored != 0)
        {
            cqw(stored, 1u);
        }
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool crd(sbyte* s1, sbyte* s2)
    {
        return _stricmp(s1, s2) == 0;
    }

    internal static void crf(std.lw* self)
    {
        uint stored = (uint)(*(int*)self);
        if (stored != 0)
        {
            crb(stored, 1u);
        }
    }

    internal static uint endian_32(byte hihi, byte hilo, byte hi, byte lo)
    {
        // The first argument becomes the most significant byte. Bytes 0x12, 0x34, 0x56, 0x78 give
        // 0x12345678.
        return (uint)((ushort)(hihi << 8) | hilo) << 16 | ((uint)hi << 8 | lo) & 65535;
    }

    internal static uint endian_big32(byte* ptr)
    {
        // ptr[0] is the high byte, so the four bytes are read as big-endian whatever the host
        // order.
        return endian_32(*ptr, *(ptr + 1L), *(ptr + 2L), *(ptr + 3L));
    }

    internal static void cro(std.ly* self)
    {
        uint stored = (uint)(*(int*)self);
        if (stored != 0)
        {
            crh(stored, 1u);
        }
    }

    internal static uint crx(std.lc* self, uint _Newsize)
    {
        // Elements here are 4 bytes wide, so the span is shifted by two and the cap is 1073741823
        // elements.
        uint capacity = (uint)(*(int*)((nint)self + 8L) - *(int*)self) >> 2;
        uint grown;
        uint growth = capacity >> 1;
        if (capacity > 1073741823u - growth)
        {
            return 1073741823u;
        }
        else
        {
            grown = growth + capacity;
            uint result;
            if (grown >= _Newsize)
            {
                result = grown;
            }
            else
            {
                result = _Newsize;
            }
            return result;
        }
    }

    internal static SidTuneInfo.model_t* cry(std.le* self, uint _Count)
    {
        // This limit keeps the byte count (_Count * 4) within 32 bits.
        if (_Count > 1073741823u)
        {
            baz();
        }
        uint byteCount = _Count * 4;
        void* memory;
        if (byteCount >= 4096u)
        {
            memory = bcx(byteCount);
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

    internal static SidTuneInfo.model_t* crz(SidTuneInfo.model_t* _First, SidTuneInfo.model_t* _Last, SidTuneInfo.model_t* _Dest, std.le* _Al)
    {
        int byteCount = (int)((nint)_Last - (nint)_First);
        memmove((void*)_Dest, (void*)_First, (uint)byteCount);
        return (SidTuneInfo.model_t*)((byteCount >> 2) * 4 + (nint)_Dest);
    }

    internal static ushort csc(libsidplayfp.SidTuneInfoImpl* self)
    {
        return *(ushort*)((nint)self + 40L);
    }

    internal static ushort csd(libsidplayfp.SidTuneInfoImpl* self)
    {
        return *(ushort*)((nint)self + 42L);
    }

    internal static ushort cse(libsidplayfp.SidTuneInfoImpl* self)
    {
        return *(ushort*)((nint)self + 44L);
    }

    internal static uint csf(libsidplayfp.SidTuneInfoImpl* self)
    {
        return (uint)(*(int*)((nint)self + 8L));
    }

    internal static uint csg(libsidplayfp.SidTuneInfoImpl* self)
    {
        return (uint)(*(int*)((nint)self + 12L));
    }

    internal static uint csh(libsidplayfp.SidTuneInfoImpl* self)
    {
        return (uint)(*(int*)((nint)self + 16L));
    }

    internal static int csj(libsidplayfp.SidTuneInfoImpl* self)
    {
        return *(int*)((nint)self + 20L);
    }

    internal static byte csk(libsidplayfp.SidTuneInfoImpl* self)
    {
        return *(byte*)((nint)self + 46L);
    }

    internal static byte csl(libsidplayfp.SidTuneInfoImpl* self)
    {
        return *(byte*)((nint)self + 47L);
    }

    internal static SidTuneInfo.compatibility_t csn(libsidplayfp.SidTuneInfoImpl* self)
    {
        return (SidTuneInfo.compatibility_t)(*(int*)((nint)self + 28L));
    }

    internal static uint cso(libsidplayfp.SidTuneInfoImpl* self)
    {
        // This is the element count of the vector whose begin and end pointers sit at offsets 144
        // and 148. Each element is 24 bytes.
        return (uint)((*(int*)((nint)self + 144L + 4L) - *(int*)((nint)self + 144L)) / 24);
    }

    internal static uint csq(libsidplayfp.SidTuneInfoImpl* self)
    {
        return (uint)((*(int*)((nint)self + 156L + 4L) - *(int*)((nint)self + 156L)) / 24);
    }

    internal static sbyte* css(libsidplayfp.SidTuneInfoImpl* self)
    {
        std.az* text = (std.az*)((nint)self + 168L);
        sbyte* result;
        sbyte* chars;
        // Small-string layout: once the capacity at offset 20 reaches 16, the characters live on
        // the heap and the first word points to them. Below that they are stored inline.
        if (16u <= (uint)(*(int*)((nint)text + 20L)))
        {
            chars = (sbyte*)(*(int*)text);
        }
        else
        {
            chars = (sbyte*)text;
        }
        result = chars;
        return result;
    }

    internal static uint cst(libsidplayfp.SidTuneInfoImpl* self)
    {
        return (uint)(*(int*)((nint)self + 32L));
    }

    internal static uint csu(libsidplayfp.SidTuneInfoImpl* self)
    {
        return (uint)(*(int*)((nint)self + 36L));
    }

    internal static SidTuneInfo.clock_t csv(libsidplayfp.SidTuneInfoImpl* self)
    {
        return (SidTuneInfo.clock_t)(*(int*)((nint)self + 24L));
    }

    internal static sbyte* csw(libsidplayfp.SidTuneInfoImpl* self)
    {
        return (sbyte*)(*(int*)((nint)self + 4L));
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool csx(libsidplayfp.SidTuneInfoImpl* self)
    {
        return *(byte*)((nint)self + 192L) != 0;
    }

    internal static sbyte* csy(libsidplayfp.SidTuneInfoImpl* self)
    {
        std.az* text = (std.az*)((nint)self + 48L);
        sbyte* result;
        sbyte* chars;
        if (16u <= (uint)(*(int*)((nint)text + 20L)))
        {
            chars = (sbyte*)(*(int*)text);
        }
        else
        {
            chars = (sbyte*)text;
        }
        result = chars;
        return result;
    }

    internal static sbyte* csz(libsidplayfp.SidTuneInfoImpl* self)
    {
        std.az* text = (std.az*)((nint)self + 72L);
        sbyte* result;
        sbyte* chars;
        if (16u <= (uint)(*(int*)((nint)text + 20L)))
        {
            chars = (sbyte*)(*(int*)text);
        }
        else
        {
            chars = (sbyte*)text;
        }
        result = chars;
        return result;
    }

    internal static sbyte* cta(libsidplayfp.SidTuneInfoImpl* self)
    {
        sbyte* result;
        // Offset 112 is the length word of the string at offset 96. An empty string yields null
        // rather than a pointer to "".
        if (*(int*)((nint)self + 112L) != 0)
        {
            std.az* text = (std.az*)((nint)self + 96L);
            sbyte* chars;
            if (16u <= (uint)(*(int*)((nint)text + 20L)))
            {
                chars = (sbyte*)(*(int*)text);
            }
            else
            {
                chars = (sbyte*)text;
            }
            result = chars;
            return result;
        }
        result = null;
        return result;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool crd(sbyte* s1, sbyte* s2, uint n)
    {
        bool result;
        // The same pointer, or a limit of zero, counts as equal. A single null pointer never
        // matches.
        if (s1 != s2 && n != 0)
        {
            if (s1 == null || s2 == null)
            {
                result = false;
            }
            else
            {
                // Only s2 advances. s1's character is reached through the fixed distance between
                // the two pointers.
                nint offset = (nint)s1 - (nint)s2;
                result = true;
                do
                {
                    n--;
                    sbyte left = *(sbyte*)(offset + (nint)s2);
                    // The strings match once both reach the terminator together. If only one ends,
                    // its 0 differs from the other's lowercased character and the result is false.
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

    internal static libsidplayfp.SidTuneBase* cte(byte* sourceBuffer, uint bufferLen)
    {
        return ctm(sourceBuffer, bufferLen);
    }

    internal static SidTuneInfo* ctf(libsidplayfp.SidTuneBase* self)
    {
        return (SidTuneInfo*)(*(int*)((nint)self + 4L));
    }

    internal static SidTuneInfo* ctf(libsidplayfp.SidTuneBase* self, uint songNum)
    {
        // ctg selects the song first, so the returned info describes songNum.
        ctg(self, songNum);
        return (SidTuneInfo*)(*(int*)((nint)self + 4L));
    }

    internal static void ctj(std.mb* self)
    {
        std.mb* inner = (std.mb*)((nint)self + 112L);
        cum(inner);
        czd((std.dj*)inner);
    }

    internal static void cto(std.az* destString, sbyte* sourceName, sbyte* sourceExt)
    {
        sbyte* nameEnd = sourceName;
        if (*sourceName != 0)
        {
            do
            {
                nameEnd = nameEnd + 1;
            }
            while (*nameEnd != 0);
        }
        uint nameLength = (uint)((int)((nint)nameEnd - (nint)sourceName));
        bcd(destString, sourceName, nameLength);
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
        // Finds the last '.' in the copied name. The name is then cut there and sourceExt
        // appended, so "tune.mus" with ".str" becomes "tune.str".
        uint dotPosition = cvi(chars, size, 4294967295u, 46);
        // The cut position must not exceed the length. A name with no '.' yields 4294967295 and
        // reaches crs().
        if ((uint)(*(int*)((nint)destString + 16L)) < dotPosition)
        {
            crs();
        }
        ciw(destString, dotPosition);
        sbyte* extEnd = sourceExt;
        if (*sourceExt != 0)
        {
            do
            {
                extEnd = extEnd + 1;
            }
            while (*extEnd != 0);
        }
        uint extLength = (uint)((int)((nint)extEnd - (nint)sourceExt));
        bce(destString, sourceExt, extLength);
    }

    internal static void ctx(std.md* self, std.locale* _Loc)
    {
        std.dl* converter = cvg(_Loc);
        // When dah reports true, the converter slot is cleared. cug relies on a zero slot to push
        // characters straight back with ungetc.
        if (dah((std.codecvt_base*)converter))
        {
            *(int*)((nint)self + 56L) = 0;
        }
        else
        {
            *(int*)((nint)self + 56L) = (int)converter;
            day((std.dk*)self);
        }
    }

    internal static std.dk* ctz(std.md* self, sbyte* _Buffer, long _Count)
    {
        int mode;
        // A null buffer with zero count selects a different setvbuf mode than a supplied buffer
        // does.
        if (_Buffer == null && _Count == 0)
        {
            mode = 4;
        }
        else
        {
            mode = 0;
        }
        uint file = (uint)(*(int*)((nint)self + 76L));
        std.dk* result;
        if (file != 0 && setvbuf(file, _Buffer, mode, (uint)_Count) == 0)
        {
            // Only after setvbuf succeeds is the stream reinitialised on the same file. On
            // failure, or with no file, null is returned.
            cuv(self, *(int*)((nint)self + 76L), std.md._Initfl._Openfl);
            result = (std.dk*)self;
        }
        else
        {
            result = null;
        }
        return result;
    }

    internal static int cug(std.md* self, int _Meta)
    {
        // If a character already lies before the read position and it equals _Meta (or _Meta is
        // end-of-file), the position simply steps back.
        if (czo((std.dk*)self) != null && (nuint)(nint)czp((std.dk*)self) < (nuint)(nint)czo((std.dk*)self))
        {
            if (_Meta == -1 || (byte)(*(sbyte*)((nint)czo((std.dk*)self) - 1)) == _Meta)
            {
                dav((std.dk*)self);
                int result;
                if (_Meta == -1)
                {
                    // Putting back end-of-file reports 0 rather than -1, so the caller sees
                    // success.
                    result = 0;
                }
                else
                {
                    result = _Meta;
                }
                return result;
            }
        }
        uint file = (uint)(*(int*)((nint)self + 76L));
        if (file != 0 && _Meta != -1)
        {
            // ungetc is tried only when no converter is stored, because converted bytes would not
            // match the file's raw bytes.
            if (*(int*)((nint)self + 56L) == 0)
            {
                int handle = (int)file;
                if (ungetc((byte)_Meta, handle) != -1)
                {
                    return _Meta;
                }
            }
            std.md* backChar = (std.md*)((nint)self + 60L);
            // The one-byte slot at offset 60 holds a single put-back character. If the read area
            // already points at it, a second character is refused with -1.
            if ((nint)czo((std.dk*)self) != (nint)backChar)
            {
                *(sbyte*)backChar = (sbyte)_Meta;
                cus(self);
                return _Meta;
            }
            return -1;
        }
        return -1;
    }

    internal static void cui(std.md* self)
    {
        uint file = (uint)(*(int*)((nint)self + 76L));
        if (file != 0)
        {
            _unlock_file(file);
        }
    }

    internal static void cuj(std.md* self)
    {
        uint file = (uint)(*(int*)((nint)self + 76L));
        if (file != 0)
        {
            _lock_file(file);
        }
    }

    internal static void cuo(std.kz* self, uint _Newcapacity)
    {
        // Capacity only ever grows here. A request at or below the current size does nothing.
        if (_Newcapacity > (uint)(*(int*)((nint)self + 8) - *(int*)self))
        {
            // Requests above 2147483647 bytes reach cqn() before any reallocation.
            if (_Newcapacity > 2147483647u)
            {
                cqn();
            }
            cuz(self, _Newcapacity);
        }
    }

    internal static void cus(std.md* self)
    {
        std.md* backChar = (std.md*)((nint)self + 60L);
        // The real read area is saved at offsets 80 and 84 only when it is not already the slot.
        // This keeps a repeated call from overwriting the saved range with the slot itself.
        if ((nint)czp((std.dk*)self) != (nint)backChar)
        {
            *(int*)((nint)self + 80L) = (int)czp((std.dk*)self);
            *(int*)((nint)self + 84L) = (int)czm((std.dk*)self);
        }
        // The read area becomes the single byte at offset 60, ending at 61.
        czk((std.dk*)self, (sbyte*)backChar, (sbyte*)backChar, (sbyte*)((nint)self + 61L));
    }

    internal static void cut(std.md* self)
    {
        // Restores the saved read area only while the one-byte slot is active.
        if ((nint)czp((std.dk*)self) == (nint)self + 60L)
        {
            int savedBegin = *(int*)((nint)self + 80L);
            czk((std.dk*)self, (sbyte*)savedBegin, (sbyte*)savedBegin, (sbyte*)(*(int*)((nint)self + 84L)));
        }
    }

    /// <summary>
    /// Swaps all three pointers (first, last, end) so both buffers stay consistent.
    /// </summary>
    internal static void cuy(std.li* self, std.li* _Right)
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

    internal static sbyte* cva(std.az* self)
    {
        sbyte* result;
        sbyte* chars;
        if (16u <= (uint)(*(int*)((nint)self + 20L)))
        {
            chars = (sbyte*)(*(int*)self);
        }
        else
        {
            chars = (sbyte*)self;
        }
        result = chars;
        return result;
    }

    internal static sbyte cvb(std.db* self)
    {
        // A zero file pointer marks the end iterator. Reaching end-of-file turns this iterator
        // into one.
        uint file = (uint)(*(int*)self);
        bool gotChar = false;
        if (file != 0)
        {
            int ch = daz(file);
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

    internal static void cvc(std.db* self)
    {
        uint file = (uint)(*(int*)self);
        // A failed advance turns the iterator into the end iterator. Otherwise the cached
        // character is marked stale.
        if (file == 0 || dba(file) == -1)
        {
            *(int*)self = 0;
            *(sbyte*)((nint)self + 4L) = 1;
        }
        else
        {
            *(sbyte*)((nint)self + 4L) = 0;
        }
    }

    internal static std.kz* cvf(std.kz* self, byte* _First, byte* _Last, std.lf* _Al)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4L) = 0;
        *(int*)((nint)self + 8L) = 0;
        std.forward_iterator_tag tag = default(std.forward_iterator_tag);
        cvo(self, _First, _Last, tag);
        return self;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool cvl(std.db* self, std.db* _Right)
    {
        // Any pending read is forced first, so an iterator sitting at end-of-file compares equal
        // to the end iterator.
        if (*(byte*)((nint)self + 4L) == 0)
        {
            cvb(self);
        }
        if (*(byte*)((nint)_Right + 4L) == 0)
        {
            cvb(_Right);
        }
        bool selfAtEnd = *(int*)self == 0;
        bool rightAtEnd = *(int*)_Right == 0;
        // Two iterators are equal when both, or neither, are at the end. Their positions are not
        // compared.
        return selfAtEnd == rightAtEnd;
    }

    internal static void cvp(std.me* self)
    {
        uint stored = (uint)(*(int*)self);
        if (stored != 0)
        {
            cpr(stored);
        }
    }

    internal static void cvq(std.kz* self, uint _Newcapacity)
    {
        byte** lastPtr = (byte**)((nint)self + 4L);
        nint endAddress = (nint)self + 8L;
        void* memory;
        if (_Newcapacity >= 4096u)
        {
            memory = bcx(_Newcapacity);
        }
        else if (_Newcapacity != 0)
        {
            memory = @new(_Newcapacity);
        }
        else
        {
            memory = null;
        }
        // first and last both start at the block, so the buffer begins empty. end marks the full
        // capacity.
        void* block = memory;
        *(int*)self = (int)block;
        *(int*)lastPtr = (int)block;
        *(int*)endAddress = (int)((nint)block + (int)_Newcapacity);
    }

    internal static byte* cvs(byte* _First, byte* _Last, byte* _Dest, std.lf* _Al)
    {
        int byteCount = (int)((nint)_Last - (nint)_First);
        memmove((void*)_Dest, (void*)_First, (uint)byteCount);
        return (byte*)(byteCount + (nint)_Dest);
    }

    internal static uint cvu(sbyte* s)
    {
        uint result;
        sbyte* end = s;
        if (*s != 0)
        {
            do
            {
                end = end + 1;
            }
            while (*end != 0);
        }
        uint length = (uint)((int)((nint)end - (nint)s));
        uint index = 0;
        // Starts at 4294967295 so that adding 1 wraps to 0 when no separator is found. An empty
        // string also gives 0.
        uint lastSeparator = uint.MaxValue;
        if (0u >= length)
        {
            result = lastSeparator + 1;
            return result;
        }
        do
        {
            sbyte ch = *(sbyte*)((nint)s + (int)index);
            switch (ch)
            {
            // ':' , '\\' and '/' all count as separators. "C:\dir\a.sid" returns 7, the index of
            // "a".
            case 58:
            case 92:
            case 47:
                lastSeparator = index;
                break;
            }
            index++;
        }
        while (index < length);
        result = lastSeparator + 1;
        return result;
    }

    internal static uint cvv(sbyte* s)
    {
        uint result;
        sbyte* end = s;
        if (*s != 0)
        {
            do
            {
                end = end + 1;
            }
            while (*end != 0);
        }
        uint length = (uint)((int)((nint)end - (nint)s));
        uint index = 0;
        uint lastSeparator = uint.MaxValue;
        if (0u >= length)
        {
            result = lastSeparator + 1;
            return result;
        }
        do
        {
            uint candidate;
            // Only '/' counts here. "dir/a.sid" returns 4, and a string without '/' returns 0.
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
        result = lastSeparator + 1;
        return result;
    }

    internal static sbyte* cvw(sbyte* s)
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
        uint length = (uint)((int)((nint)end - (nint)s));
        uint dotIndex = length;
        if (length > 0)
        {
            // before[position] reads s[position - 1], so the scan runs from the last character
            // back to the first.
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
        // Points at the last '.', or at the terminator when there is none. "a.b.sid" points at
        // index 3 and "tune" at index 4.
        return (sbyte*)((int)dotIndex + (nint)s);
    }

    internal static void cvz(libsidplayfp.md5Internal* self, void* data, int nbytes)
    {
        // The MD5 state sits 4 bytes into the wrapper. All four forwarders depend on that offset.
        cwo((MD5*)((nint)self + 4L), data, nbytes);
    }

    internal static void cwa(libsidplayfp.md5Internal* self)
    {
        cwp((MD5*)((nint)self + 4L));
    }

    internal static byte* cwb(libsidplayfp.md5Internal* self)
    {
        return cwq((MD5*)((nint)self + 4L));
    }

    internal static void cwc(libsidplayfp.md5Internal* self)
    {
        cwm((MD5*)((nint)self + 4L));
    }

    /// <summary>
    /// These four are the MD5 round functions, applied to the three state words for each step.
    /// </summary>
    internal static uint cwg(MD5* self, uint x, uint y, uint z)
    {
        return ~x & z | x & y;
    }

    internal static uint cwh(MD5* self, uint x, uint y, uint z)
    {
        return ~z & y | x & z;
    }

    internal static uint cwi(MD5* self, uint x, uint y, uint z)
    {
        return x ^ y ^ z;
    }

    internal static uint cwj(MD5* self, uint x, uint y, uint z)
    {
        return (~z | x) ^ y;
    }

    internal static MD5* cwl(MD5* self)
    {
        cwm(self);
        return self;
    }

    internal static byte* cwq(MD5* self)
    {
        return (byte*)((nint)self + 88L);
    }

    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCritical]
    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode = true)]
    internal static int cwr(_EXCEPTION_POINTERS* pExPtrs)
    {
        int result;
        EHExceptionRecord* record = (EHExceptionRecord*)(*(int*)pExPtrs);
        // Only records whose code equals this value are recorded as the current exception before
        // terminate(). Any other code returns 0 and is left alone.
        long isCppException = *(int*)record == -529697949 ? 1 : 0;
        if (isCppException == 0)
        {
            result = 0;
        }
        else
        {
            EHExceptionRecord* current = record;
            *(void**)__current_exception() = current;
            int context = *(int*)((nint)pExPtrs + 4L);
            *(int*)__current_exception_context() = context;
            terminate();
            result = 0;
        }
        return result;
    }

    internal static void cws(System.Exception innerException, System.Exception nestedException)
    {
        throw new g.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void cwt(string errorMessage)
    {
        throw new g.ModuleLoadException(errorMessage);
    }

    internal static void cwt(string errorMessage, System.Exception innerException)
    {
        throw new g.ModuleLoadException(errorMessage, innerException);
    }

    internal static void cwu(System.EventHandler handler)
    {
        g.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    [System.Security.SecuritySafeCritical]
    internal static System.Guid cwv(_GUID* guid)
    {
        long data1 = *(int*)guid;
        long data2 = *(ushort*)((nint)guid + 4L);
        long data3 = *(ushort*)((nint)guid + 6L);
        long byte0 = *(byte*)((nint)guid + 8L);
        long byte1 = *(byte*)((nint)guid + 9L);
        long byte2 = *(byte*)((nint)guid + 10L);
        long byte3 = *(byte*)((nint)guid + 11L);
        long byte4 = *(byte*)((nint)guid + 12L);
        long byte5 = *(byte*)((nint)guid + 13L);
        long byte6 = *(byte*)((nint)guid + 14L);
        long byte7 = *(byte*)((nint)guid + 15L);
        // The native fields are copied one by one in GUID layout order: a 4-byte field, two 2-byte
        // fields, then eight single bytes.
        System.Guid result = new System.Guid((uint)data1, (ushort)data2, (ushort)data3, (byte)byte0, (byte)byte1, (byte)byte2, (byte)byte3, (byte)byte4, (byte)byte5, (byte)byte6, (byte)byte7);
        return result;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        uint reason = __scrt_native_dllmain_reason;
        // While the native entry reason is 0 or 1, managed code is refused.
        if (reason == 0 || reason == 1)
        {
            return false;
        }
        return true;
    }

    [System.Security.SecuritySafeCritical]
    internal static int cwy(void* cookie)
    {
        System.GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [System.Security.SecuritySafeCritical]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool cxb()
    {
        int needsInit;
        if (cwz() && !azl || cxa() && !azs && (int)__scrt_current_native_startup_state == 0)
        {
            needsInit = 1;
        }
        else
        {
            needsInit = 0;
        }
        return (byte)needsInit != 0;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool cxc()
    {
        return azj;
    }

    internal static void cxe()
    {
        azn = 0;
    }

    internal static void cxf()
    {
        azh = 0;
    }

    internal static void cxg()
    {
        azq = false;
    }

    internal static void cxh()
    {
        azr = g.Progress.NotStarted;
    }

    internal static void cxi()
    {
        azo = g.Progress.NotStarted;
    }

    internal static void cxj()
    {
        azf = g.Progress.NotStarted;
    }

    internal static void cxk()
    {
        azi = g.Progress.NotStarted;
    }

    [System.Security.SecuritySafeCritical]
    internal static void cxm(g.LanguageSupport* self)
    {
        // Each step first records its own failure message, so a failure names the stage that
        // broke.
        cyb((mp*)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        cxd();
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void cxq(g.LanguageSupport* self)
    {
        cyb((mp*)self, "The C++ module failed to load during registration for the unload events.\n");
        cwu(cxv);
    }

    [System.Security.SecurityCritical]
    internal static void cxs()
    {
        _app_exit_callback();
    }

    [System.Security.SecurityCritical]
    internal static int cxt(void* cookie)
    {
        // The exit callbacks run before any flag is cleared.
        _exit_callback();
        azl = false;
        // _cexit runs only when azp is set. The startup state is then reset to uninitialized so a
        // later load can start native code again.
        if (azp)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            azp = false;
        }
        azs = false;
        return 0;
    }

    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCritical]
    [System.Runtime.ConstrainedExecution.PrePrepareMethod]
    internal static void cxv(object sender, System.EventArgs e)
    {
        // The exchange on azh lets only one unload event run the cleanup, even if several events
        // fire.
        if (azn != 0 && System.Threading.Interlocked.Exchange(ref azh, 1) == 0)
        {
            // azm counts registered users. Only the caller that brings it to zero runs cxu.
            bool isLast = System.Threading.Interlocked.Decrement(ref azm) == 0;
            cxs();
            if (isLast)
            {
                cxu();
            }
        }
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static void cxw(g.LanguageSupport* self, System.Exception innerException)
    {
        try
        {
            // This undoes the registration made in cxz after a failed load. A failure here is
            // reported together with the original exception.
            bool isLast = System.Threading.Interlocked.Decrement(ref azm) == 0;
            cxs();
            if (isLast)
            {
                cxu();
            }
        }
        catch (System.Exception nestedException)
        {
            cws(innerException, nestedException);
        }
        catch
        {
            cws(innerException, null);
        }
    }

    [System.Security.SecurityCritical]
    internal static g.LanguageSupport* cxx(g.LanguageSupport* self)
    {
        cyd((mp*)self);
        return self;
    }

    [System.Security.SecurityCritical]
    internal static void cxy(g.LanguageSupport* self)
    {
        cyc((mp*)self);
    }

    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void cxz(g.LanguageSupport* self)
    {
        bool registered = false;
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // cyb records the message that is used if loading fails. cya reads it back in the
            // catch blocks.
            cyb((mp*)self, "The C++ module failed to load.\n");
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                System.Threading.Interlocked.Increment(ref azm);
                registered = true;
            }
            cxr(self);
        }
        catch (System.Exception exception)
        {
            // The count is undone only if it was actually incremented.
            if (registered)
            {
                cxw(self, exception);
            }
            cwt(cya((mp*)self), exception);
        }
        catch
        {
            if (registered)
            {
                cxw(self, null);
            }
            cwt(cya((mp*)self), null);
        }
    }

    [System.Security.SecuritySafeCritical]
    internal static string cya(mp* self)
    {
        // The first word holds a GCHandle to the stored message string.
        return (string)((System.Runtime.InteropServices.GCHandle)(new System.IntPtr(*(int*)self))).Target;
    }
}
