using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

// The native types that Module1 reaches through pointers. Each is sized by the offsets its callers
// use; the fields themselves are read at those offsets, as Module1 does. Types that are only ever
// pointed at, never laid out here, stay empty.

namespace std
{
	internal struct ios_base { }

	internal struct di { }

	internal struct dj { }

	/// <summary>
	/// The stream-buffer base: +0 the table of the buffer's underflow and uflow, +4 the read area
	/// (first, next, end). The runtime replacement works on it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 56)]
	internal struct streambuf { }

	internal struct dh { }

	internal struct dg { }

	internal struct codecvt { }

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct locale
	{
		internal struct facet { }

		internal struct _Locimp { }

		internal struct id { }
	}

	internal struct _Lockit { }

	internal struct codecvt_base { }

	internal struct ka { }

	/// <summary>Owns a SidTuneInfoImpl: +0 the pointer.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct unique_ptr_SidTuneInfoImpl { }

	/// <summary>Vector of 16-bit SID chip addresses: +0 first, +4 last, +8 end.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct vector_uint16 { }

	/// <summary>Vector of SID models, laid out as vector_uint16.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct vector_model_t { }

	/// <summary>Vector of bytes, laid out as vector_uint16.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct vector_uint8 { }

	internal struct allocator_uint8 { }

	internal struct allocator_uint16 { }

	internal struct allocator_model_t { }

	/// <summary>Owns a tune (libsidplayfp.SidTuneBase).</summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct unique_ptr_SidTuneBase { }

	/// <summary>Owns an md5Internal.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct unique_ptr_md5Internal { }

	/// <summary>Owns an input file stream (ifstream).</summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct unique_ptr_ifstream { }

	/// <summary>Owns a file stream buffer (filebuf).</summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct unique_ptr_filebuf { }

	/// <summary>
	/// String: +0 a 16-byte inline buffer, or the heap pointer once the capacity reaches 16; +16
	/// size; +20 capacity.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct basic_string { }

	/// <summary>Input file stream: its file stream buffer sits at +112.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 200)]
	internal struct ifstream { }

	/// <summary>
	/// File stream buffer: +0 the stream-buffer base, +56 converter, +60 the one-byte back slot,
	/// +72 whether it closes its file, +76 the FILE, +80/+84 the saved read area.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 88)]
	internal struct filebuf
	{
		internal enum _Initfl
		{
			_Newfl,
			_Openfl,
			_Closefl
		}
	}

	/// <summary>Vector storage as swapped: +0 first, +4 last, +8 end.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct vector_storage { }

	/// <summary>Stream-buffer iterator: +0 the stream buffer (0 = end), +4 "got" flag, +5 cached char.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct istreambuf_iterator { }

	internal struct forward_iterator_tag { }
}

namespace libsidplayfp
{
	/// <summary>Tune info; the layout is given at Module1's getters (LoadAddress, Songs, ...).</summary>
	[StructLayout(LayoutKind.Sequential, Size = 196)]
	internal struct SidTuneInfoImpl { }

	/// <summary>
	/// A tune: +4 the owner of its info, +8 the tune's own copy of the file (a byte vector), +20
	/// the header's speed bits.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct SidTuneBase { }

	/// <summary>+4 an MD5.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 108)]
	internal struct md5Internal { }
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct SidTuneInfo
{
	internal enum model_t
	{
		Unknown,
		MOS6581,
		MOS8580,
		Both
	}

	internal enum compatibility_t
	{
		C64,
		PSID,
		R64,
		BASIC
	}

	internal enum clock_t
	{
		Unknown,
		PAL,
		NTSC,
		Both
	}
}

/// <summary>
/// MD5 state: +0 bit count (two words), +8 the four state words, +24 a 64-byte block, +88 the
/// digest.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 104)]
internal struct MD5 { }

internal struct _iobuf { }

internal struct __std_exception_data { }

internal struct _Mbstatet { }

/// <summary>+0 the exception record, +4 the context.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct _EXCEPTION_POINTERS { }

/// <summary>+0 the exception code.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct EHExceptionRecord { }

/// <summary>+0 a GCHandle, kept in an int.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct gcroot { }

internal struct _s__ThrowInfo { }

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _GUID { }

internal enum __scrt_native_startup_state
{
	uninitialized,
	initializing,
	initialized
}

namespace CrtImplementationDetails
{
	internal enum Progress
	{
		NotStarted,
		Started,
		Finished
	}

	/// <summary>+0 a gcroot holding the message that a failing load reports.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct LanguageSupport { }

	internal class ModuleLoadException : Exception
	{
		internal ModuleLoadException(string message) : base(message)
		{
		}

		internal ModuleLoadException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	/// <summary>A failure while undoing a failed load: keeps the nested failure beside the first.</summary>
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		internal ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
		{
			NestedException = nestedException;
		}

		internal Exception NestedException { get; }
	}

	/// <summary>
	/// Runs the module's unload handlers, last added first, once: at domain unload or process
	/// exit, whichever comes first.
	/// </summary>
	internal class ModuleUninitializer
	{
		internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

		private readonly Stack<EventHandler> handlers = new Stack<EventHandler>();

		private ModuleUninitializer()
		{
			AppDomain.CurrentDomain.DomainUnload += SingletonDomainUnload;
			AppDomain.CurrentDomain.ProcessExit += SingletonDomainUnload;
		}

		internal void AddHandler(EventHandler handler)
		{
			lock (handlers)
			{
				handlers.Push(handler);
			}
		}

		internal void SingletonDomainUnload(object source, EventArgs arguments)
		{
			lock (handlers)
			{
				while (handlers.Count != 0)
				{
					handlers.Pop()(source, arguments);
				}
			}
		}
	}
}
