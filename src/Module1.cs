/*
 * Declares the native functions and fixed-address static state that managed code here uses to
 * reach native code: P/Invoke bindings to the KERNEL32 pointer-encoding pair, to C runtime memory,
 * stdio, character, math and time functions, to C++ exception and runtime helpers, and to many C++
 * standard stream member functions called with the thiscall convention. Every method is extern, so
 * the class has no logic of its own; each call goes straight to native code, and call order
 * follows that code's rules, such as pairing a file lock with its unlock. Methods taking a std.*
 * pointer act on that native C++ object, so callers must pass a pointer to a live native object
 * that does not move during the call. The static fields at the end are shared with native code and
 * are kept at fixed addresses.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module1
{
	/// <summary>
	/// Reverses EncodePointer: a value made by EncodePointer in this same process comes back as the
	/// original pointer. The ReliabilityContract states that the call succeeds and does not corrupt
	/// state, which lets it run inside a constrained execution region.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	public unsafe static extern void* DecodePointer(void* _Ptr);

	/// <summary>
	/// Combines the pointer with a per-process secret, so the stored value is only usable after
	/// DecodePointer in the same process; for any p, DecodePointer(EncodePointer(p)) equals p.
	/// SuppressUnmanagedCodeSecurity skips the runtime's per-call stack walk for the unmanaged-code
	/// permission, as on every other import here.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* EncodePointer(void* _Ptr);

	/// <summary>
	/// As its name says, this does not return to the caller, so no statement after a call to it
	/// runs. Cdecl means the caller removes arguments from the stack.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _invalid_parameter_noinfo_noreturn();

	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern int __CxxQueryExceptionSize();

	/// <summary>
	/// Declared StdCall, unlike the Cdecl runtime imports around it, so on x86 the callee pops its
	/// two pointer arguments; the declared convention must match the native function or the stack
	/// is left unbalanced.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxDetectRethrow(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void delete(void* p0, uint p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void cyx(sbyte* p0);

	/// <summary>
	/// The @ prefix lets the C# keyword new be the method name; with no EntryPoint set, DllImport
	/// looks up the export by that name. The uint parameter caps a single request at 4,294,967,295
	/// bytes.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void* @new(uint p0);

	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

	/// <summary>
	/// Copies p2 bytes from p1 to p0 and returns p0. Overlapping ranges are handled: moving bytes 0
	/// to 3 of a buffer to positions 2 to 5 copies the original four values instead of repeating
	/// the first two.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void* memmove(void* p0, void* p1, uint p2);

	/// <summary>
	/// No DllImport names a library for this extern method, so unlike most declarations here it is
	/// not bound to msvcrt by name; the one-argument overload of cyy is declared the same way.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void cyy(void* p0, uint p1);

	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __std_exception_destroy(__std_exception_data* p0);

	/// <summary>
	/// MarshalAs U1 reads a one-byte native bool. Default bool marshaling would read a four-byte
	/// Win32 BOOL, so stray upper bytes in the return register could turn false into true. ThisCall
	/// passes p0 as the C++ this pointer.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool cyz(std.ios_base* p0);

	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern int cza(std.ios_base* p0);

	/// <summary>
	/// czb has two overloads. C# picks czb(p) or czb(p, n) by argument count, and both look up the
	/// same export name because neither sets EntryPoint. cza and czu follow the same pattern
	/// further down.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	internal static extern long czb(std.ios_base* p0);

	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern long czb(std.ios_base* p0, long p1);

	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void czc(std.di* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void czd(std.dj* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	internal static extern void cze(std.streambuf* p0);

	/// <summary>
	/// The bool argument is marshaled as one byte (U1), matching a native one-byte bool rather than
	/// a four-byte BOOL.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern std.di* czf(std.di* p0, std.streambuf* p1, [MarshalAs(UnmanagedType.U1)] bool p2, int p3);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	internal static extern std.dj* czg(std.dj* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern sbyte* czh(std.streambuf* p0);

	/// <summary>
	/// This four-pointer form and the three-pointer czi below share one name; the number of sbyte*
	/// arguments picks the overload.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void czi(std.streambuf* p0, sbyte* p1, sbyte* p2, sbyte* p3);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	internal static extern sbyte* czj(std.streambuf* p0);

	/// <summary>
	/// Sets a streambuf's get area to begin p1, current p2 and end p3, which must lie in one buffer
	/// with p1 &lt;= p2 &lt;= p3. For example, setg(sb, b, b, b + 10) makes ten characters readable
	/// from b.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void setg(std.streambuf* p0, sbyte* p1, sbyte* p2, sbyte* p3);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void czl(std.streambuf* p0, int p1);

	/// <summary>
	/// Returns the end of the get area; egptr minus gptr is the count of unread characters. After
	/// setg(sb, b, b, b + 10) and three reads, that difference is 7.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	internal static extern sbyte* egptr(std.streambuf* p0);

	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern sbyte* czn(std.streambuf* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	internal static extern sbyte* gptr(std.streambuf* p0);

	/// <summary>
	/// Returns the start of the get area, the lowest address to which characters can be put back.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern sbyte* eback(std.streambuf* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	internal static extern void czi(std.streambuf* p0, sbyte* p1, sbyte* p2);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern std.streambuf* czq(std.streambuf* p0);

	/// <summary>
	/// Both the int and the U1-marshaled bool are passed after the this pointer p0.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	internal static extern void czr(std.dj* p0, int p1, [MarshalAs(UnmanagedType.U1)] bool p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	internal static extern sbyte* czs(std.streambuf* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern int czt(std.streambuf* p0, sbyte p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	internal static extern sbyte czu(std.dj* p0);

	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern std.streambuf* czv(std.dj* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern long czw(std.streambuf* p0, sbyte* p1, long p2);

	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.di* czx(std.di* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void czy(std.di* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	internal static extern std.di* czz(std.dj* p0);

	/// <summary>
	/// Returns the hyperbolic tangent, always in the range from -1 to 1. For large magnitudes it
	/// rounds to exactly -1 or 1; tanh(20) already prints as 1.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern double tanh(double p0);

	/// <summary>
	/// Like cyy, this lacks a DllImport, and so do dac, _getFiberPtrId, __security_init_cookie and
	/// the four _Init_thread_ methods; they are not bound to msvcrt by name.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void* daa(uint p0);

	/// <summary>
	/// Takes no arguments; the U1 attribute makes the runtime read only the low byte of the native
	/// result as the bool.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool dab();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void cyy(void* p0);

	/// <summary>
	/// Computes ln(1 + x) without forming 1 + x first, so small inputs keep their digits:
	/// log1p(1e-10) gives about 1e-10, whereas log(1 + 1e-10) loses most significant digits. Valid
	/// for x &gt; -1; x = -1 yields negative infinity.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern double log1p(double p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern int dac(short* p0, short* p1, int p2);

	/// <summary>
	/// The two dad overloads differ only in the second argument. dad(p, 5) picks the int form;
	/// dad(p, 5.0) and dad(p, 5f) pick the double form, since float converts implicitly to double
	/// but not to int.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.di* dad(std.di* p0, double p1);

	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.di* dad(std.di* p0, int p1);

	/// <summary>
	/// In the C runtime, index 0, 1 or 2 selects stdin, stdout or stderr.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern _iobuf* __acrt_iob_func(uint p0);

	/// <summary>
	/// Returns 0 on success and EOF on failure. A null stream flushes every output stream.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern int fflush(_iobuf* p0);

	/// <summary>
	/// Returns a value from 0 to RAND_MAX, which is 32767 in the Microsoft runtime. rand() % 6
	/// gives 0 to 5, but since 32768 leaves remainder 2 when divided by 6, the values 0 and 1 come
	/// up slightly more often.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int rand();

	/// <summary>
	/// The one-argument cza above and this two-argument form are told apart by the extra int.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern int cza(std.ios_base* p0, int p1);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern sbyte czu(std.dj* p0, sbyte p1);

	/// <summary>
	/// Returns seconds since the Unix epoch and also stores that value in *p0 when p0 is not null;
	/// it returns -1 if the time is unavailable.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern long _time64(long* p0);

	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.ka* dae(std.ka* p0, long p1);

	/// <summary>
	/// Returns nonzero only for the characters '0' to '9'. Like toupper and tolower, it needs an
	/// argument that is EOF or fits in an unsigned char, so a signed byte must be widened through
	/// byte: byte 0xE9 arrives as (sbyte)-23 and should be passed as 233.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern int isdigit(int p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern int toupper(int p0);

	/// <summary>
	/// Compares two null-terminated strings ignoring ASCII case. It returns 0 when they are equal,
	/// so "ABC" and "abc" compare as 0, and a negative or positive value for ordering otherwise.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern int _stricmp(sbyte* p0, sbyte* p1);

	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void daf(sbyte* p0);

	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern uint dag(std.locale.id* p0);

	/// <summary>
	/// U1 matches the one-byte C++ bool returned by the member function called on the codecvt_base
	/// this pointer.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool always_noconv(std.codecvt_base* p0);

	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool dai(std.ios_base* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool daj(std.ios_base* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern std.dg* dak(std.dh* p0, std.dg* p1);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern std.dh* dal(std.dh* p0, long p1, int p2);

	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.dh* dam(std.dh* p0, sbyte* p1);

	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void dan(std.dh* p0);

	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern long dao(std.streambuf* p0, sbyte* p1, long p2);

	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern long dap(std.streambuf* p0, sbyte* p1, long p2);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	internal static extern std.dh* daq(std.dh* p0, std.streambuf* p1, [MarshalAs(UnmanagedType.U1)] bool p2, int p3);

	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern long dar(std.streambuf* p0);

	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void das(std.streambuf* p0, int p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	internal static extern long dat(std.streambuf* p0);

	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern sbyte* dau(std.streambuf* p0);

	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern sbyte* _Gndec(std.streambuf* p0);

	/// <summary>
	/// The sbyte** arguments let the callee write pointers back into the caller's variables, so
	/// callers pass the addresses of local pointer variables, not the buffers themselves. The same
	/// holds for dax and dbc.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	internal static extern int daw(std.codecvt* p0, _Mbstatet* p1, sbyte* p2, sbyte* p3, sbyte** p4, sbyte* p5, sbyte* p6, sbyte** p7);

	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int dax(std.codecvt* p0, _Mbstatet* p1, sbyte* p2, sbyte* p3, sbyte** p4, sbyte* p5, sbyte* p6, sbyte** p7);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void _Init(std.streambuf* p0, sbyte** p1, sbyte** p2, int* p3, sbyte** p4, sbyte** p5, int* p6);

	/// <summary>
	/// This one-argument _Init and the seven-argument form above are chosen by argument count.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _Init(std.streambuf* p0);

	/// <summary>
	/// Returns the current character without advancing, while sbumpc returns it and advances. Both
	/// return an int so that EOF (-1) stays distinct from byte 0xFF, which comes back as 255.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int sgetc(std.streambuf* p0);

	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern int sbumpc(std.streambuf* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern std.locale* dbb(std.streambuf* p0, std.locale* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	internal static extern int dbc(std.codecvt* p0, _Mbstatet* p1, sbyte* p2, sbyte* p3, sbyte** p4);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern uint _Getcat(std.locale.facet** p0, std.locale* p1);

	/// <summary>
	/// Each output argument is one pointer level deeper than the value it receives, so the caller
	/// passes the addresses of its own sbyte** and int* variables for the function to fill.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern int _get_stream_buffer_pointers(_iobuf* p0, sbyte*** p1, sbyte*** p2, int** p3);

	/// <summary>
	/// Moves the file position by a 64-bit offset, so files past 2 GiB can be reached; p2 is the C
	/// origin 0, 1 or 2 (start, current, end), and 0 is returned on success.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern int _fseeki64(_iobuf* p0, long p1, int p2);

	/// <summary>
	/// Returns the number of whole elements read, not bytes. fread(buf, 4, 10, f) with 30 bytes
	/// left returns 7, and the last two bytes form a partial element whose contents are
	/// indeterminate.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern uint fread(void* p0, uint p1, uint p2, _iobuf* p3);

	/// <summary>
	/// Restores a position from fgetpos; treat the long as opaque and only pass back values that
	/// fgetpos stored.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int fsetpos(_iobuf* p0, long* p1);

	/// <summary>
	/// Pushes one character back onto the stream, and only one is guaranteed; passing EOF changes
	/// nothing and returns EOF.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern int ungetc(int p0, _iobuf* p1);

	/// <summary>
	/// Must be called before any other operation on the stream; it returns 0 on success.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern int setvbuf(_iobuf* p0, sbyte* p1, int p2, uint p3);

	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int fgetpos(_iobuf* p0, long* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern uint fwrite(void* p0, uint p1, uint p2, _iobuf* p3);

	/// <summary>
	/// Each _lock_file call must be matched by _unlock_file on the same stream, or other threads
	/// using that stream stay blocked.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern void _lock_file(_iobuf* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern void _unlock_file(_iobuf* p0);

	/// <summary>
	/// Returns the byte as 0 to 255 or EOF (-1), so the int must be checked for EOF before
	/// narrowing it to a byte.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int fgetc(_iobuf* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern int tolower(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern _iobuf* _Fiopen(sbyte* p0, int p1, int p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern std.locale._Locimp* dbf();

	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern std._Lockit* dbg(std._Lockit* p0, int p1);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void dbh(std._Lockit* p0);

	/// <summary>
	/// Once fclose returns, whether or not it succeeds, the stream is closed and the _iobuf pointer
	/// must not be used again.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern int fclose(_iobuf* p0);

	/// <summary>
	/// Returns the character written, converted to unsigned char, or EOF on error.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int fputc(int p0, _iobuf* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void** __current_exception_context();

	/// <summary>
	/// Neither this nor abort below returns to the caller.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern void terminate();

	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void** __current_exception();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern void* _getFiberPtrId();

	/// <summary>
	/// Runs the C runtime's exit-time cleanup but returns to the caller instead of ending the
	/// process.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void _cexit();

	/// <summary>
	/// Declared StdCall, so the callee pops the single uint argument on x86.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void abort();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern void _Init_thread_wait(uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _Init_thread_notify();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern void _Init_thread_unlock();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern void _Init_thread_lock();

	/// <summary>
	/// [FixedAddressValueType] keeps this static at one address for the life of the application
	/// domain, so native code and pointers taken earlier can keep using it without pinning; every
	/// field below has the same attribute.
	/// </summary>
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress azf;

	[FixedAddressValueType]
	internal static int domainUninitialized;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress azi;

	[FixedAddressValueType]
	internal static int domainInitialized;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress azo;

	/// <summary>
	/// Like the other bool fields here, this starts false; no code in this class assigns it.
	/// </summary>
	[FixedAddressValueType]
	internal static bool isDefaultDomain;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress azr;

	/// <summary>
	/// Starts null, as do the other pointer fields; no code in this class assigns them, so their
	/// values come from code that uses this class.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void** __onexitend_app_domain;

	[FixedAddressValueType]
	internal unsafe static void* bae;

	[FixedAddressValueType]
	internal static int baf;

	/// <summary>
	/// Starts at 0, like every int and uint field here; __scrt_native_dllmain_reason is the only
	/// field with an explicit initializer.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	[FixedAddressValueType]
	internal unsafe static void** __onexitbegin_app_domain;

	[FixedAddressValueType]
	internal static bool defaultDomainStarted;

	[FixedAddressValueType]
	internal static bool perProcessInitialized;

	[FixedAddressValueType]
	internal static int loadedModuleCount;

	[FixedAddressValueType]
	internal static bool nativeExitPending;

	[FixedAddressValueType]
	internal static bool nativeInitialized;

	/// <summary>
	/// The reason the native entry point is running; uint.MaxValue while it is not.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __scrt_native_dllmain_reason = uint.MaxValue;

	/// <summary>
	/// Starts at the zero value of its type, since it has no initializer.
	/// </summary>
	[FixedAddressValueType]
	internal static __scrt_native_startup_state __scrt_current_native_startup_state;
}
