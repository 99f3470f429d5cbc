using System;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>Test data in blocks from the module's own allocator, below 2 GB as it needs them.</summary>
internal static unsafe class Native
{
    internal static byte* Bytes(byte[] bytes)
    {
        byte* block = (byte*)Module1.@new((uint)bytes.Length + 1);
        Marshal.Copy(bytes, 0, (IntPtr)block, bytes.Length);
        return block;
    }

    internal static sbyte* Text(string text)
    {
        return (sbyte*)Bytes(Encoding.ASCII.GetBytes(text + "\0"));
    }

    internal static T* Zeroed<T>(int size) where T : unmanaged
    {
        return (T*)Bytes(new byte[size]);
    }
}
