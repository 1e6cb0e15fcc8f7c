// Opaque stand-ins for the types of the absent native host that Module1.cs names: Qt (QString,
// QListData, QMapNodeBase, ...), the MSVC runtime (std.*, f.*, p.*, msclr.*, ...), the host's own
// Mso* types, ExcelInterface, PowerPointInterface and the host's list and map layouts. They only
// carry the nested types and enum members that Module1.cs uses; sizes follow what the file reads.
// The second part of Module1 below declares the members Module1.cs uses but does not hold. The
// natives live in the host process: they are not rebuilt and do not bind here.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

[assembly: InternalsVisibleTo("Tests")]

/// <summary>
/// No fields are declared, so nothing inside can be read from C#. Size = 8 still makes sizeof and
/// any copy by value span eight bytes, and a QString* advances eight bytes per element.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct QString
{
}

/// <summary>
/// Size = 2 gives QChar a two-byte width, so a QChar* advances two bytes per element.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 2)]
internal struct QChar
{
}

/// <summary>
/// A single byte wide; an empty struct without Size would also be one byte, so the attribute only
/// pins what the default already gives.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct QLatin1Char
{
}

/// <summary>
/// Sixteen bytes, twice the width of QString, so a local of this type reserves that much space.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct QVariant
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct QStringList
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct QListData
{
    /// <summary>
    /// Data has no fields and no Size, so it occupies one byte; it is named only behind pointers,
    /// as in bsy and cbj, where its size plays no part.
    /// </summary>
    internal struct Data
    {
    }
}

/// <summary>
/// Without a StructLayout Size an empty struct is one byte, so QHashData and the other unsized
/// types here work only as pointer targets; a copy by value would move a single byte.
/// </summary>
internal struct QHashData
{
    internal struct Node
    {
    }
}

internal struct QMapDataBase
{
}

internal struct QMapNodeBase
{
    /// <summary>
    /// An enum with no members still has int as its underlying type, accepts any int by cast, and
    /// defaults to 0.
    /// </summary>
    internal enum Color
    {
    }
}

internal struct QSettings
{
    /// <summary>
    /// QSettings and QImage each nest their own Format enum, and the nesting keeps them distinct
    /// types, so each must be named through its outer struct.
    /// </summary>
    internal enum Format
    {
    }
}

internal struct QImage
{
    internal enum Format
    {
    }
}

internal struct QObject
{
}

internal struct QWindow
{
}

internal struct QPaintDevice
{
}

internal struct QFileInfo
{
}

internal struct MsoKey
{
    /// <summary>
    /// Type, Origin and Orientation have no members, so values reach them only by cast from int,
    /// and each defaults to 0.
    /// </summary>
    internal enum Type
    {
    }

    internal enum Origin
    {
    }

    internal enum Orientation
    {
    }
}

internal struct MsoFont
{
}

/// <summary>
/// MsoUtil is the only Mso type given a Size; the static field ayl and the externs bya, byb and bxl
/// take or hold a pointer to it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct MsoUtil
{
}

internal struct MsoPages
{
}

internal struct MsoPageData
{
}

internal struct MsoPlaceholderData
{
}

internal struct MsoImageData
{
}

internal struct MsoTableData
{
}

internal struct MsoStrData
{
}

internal struct MsoBoolData
{
}

internal struct ExcelInterface
{
}

internal struct PowerPointInterface
{
}

/// <summary>
/// The list layouts from here to ValueMap share one shape: an eight-byte head, eight-byte iterator
/// types, and where present a one-byte Node that is only pointed to.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct StringNodeList
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct iterator
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct const_iterator
    {
    }

    internal struct Node
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NamedList
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct iterator
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct const_iterator
    {
    }

    internal struct Node
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PageList
{
    /// <summary>
    /// PageList carries an iterator but no const_iterator, unlike the list layouts around it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct iterator
    {
    }

    internal struct Node
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PlaceholderList
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct iterator
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct const_iterator
    {
    }

    internal struct Node
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct TableList
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct iterator
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct const_iterator
    {
    }

    internal struct Node
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeLayout119
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct iterator
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct const_iterator
    {
    }

    internal struct Node
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeLayout125
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct iterator
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct const_iterator
    {
    }

    internal struct Node
    {
    }
}

/// <summary>
/// ListCursorOwner has a const_iterator and a Node but no mutable iterator.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ListCursorOwner
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct const_iterator
    {
    }

    internal struct Node
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NodeCursor
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct const_iterator
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ValueList
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct iterator
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct const_iterator
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ValueMap
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct iterator
    {
    }
}

/// <summary>
/// fs and jc hold only an eight-byte const_iterator, while the outer struct, having no Size, is one
/// byte.
/// </summary>
internal struct fs
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct const_iterator
    {
    }
}

internal struct jc
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct const_iterator
    {
    }
}

internal struct MapNodeA
{
}

internal struct MapNodeB
{
}

internal struct MapNodeC
{
}

/// <summary>
/// Four bytes wide; bna and bmz below take a pointer to it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct NativeLayout33
{
}

/// <summary>
/// Eight bytes wide; bqo below takes a pointer to it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeLayout101
{
}

internal struct NativeLayout109
{
}

internal struct iw
{
}

internal struct nr
{
}

internal struct ns
{
}

internal struct nu
{
}

internal struct zd
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct abs
{
}

internal struct _Cvtvec
{
}

internal struct _Mbstatet
{
}

internal struct _s__ThrowInfo
{
}

internal struct _EXCEPTION_POINTERS
{
}

internal struct __std_exception_data
{
}

/// <summary>
/// The sole member, uninitialized, has value 0, the same as the enum's default, so the static field
/// of this type below starts out as uninitialized without any assignment.
/// </summary>
internal enum __scrt_native_startup_state
{
    uninitialized
}

namespace QtPrivate
{
    /// <summary>
    /// Four bytes wide, like the std types gq, gn and se below.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct RefCount
    {
    }
}

namespace std
{
    /// <summary>
    /// memory_order_relaxed is 0, so a default memory_order equals it.
    /// </summary>
    internal enum memory_order
    {
        memory_order_relaxed
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct gq
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct gn
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct se
    {
    }

    internal struct _Locinfo
    {
    }

    internal struct exception_ptr
    {
    }

    internal struct fe
    {
    }

    internal struct _Container_base0
    {
    }

    internal struct _Fake_allocator
    {
    }

    /// <summary>
    /// Eight bytes wide; the other std types here without a Size are one byte each.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct _Iterator_base12
    {
    }

    internal struct _Fake_proxy_ptr_impl
    {
    }

    internal struct ff
    {
    }

    internal struct cu
    {
    }

    internal struct oq
    {
    }

    internal struct nj
    {
    }

    internal struct ng
    {
    }

    internal struct ni
    {
    }

    /// <summary>
    /// nh and ks each nest their own _Bxty. bon takes an std.nh* and returns a C# char*, which
    /// points to two-byte UTF-16 code units.
    /// </summary>
    internal struct nh
    {
        internal struct _Bxty
        {
        }
    }

    internal struct ks
    {
        internal struct _Bxty
        {
        }
    }

    internal struct of
    {
    }

    internal struct og
    {
    }

    internal struct oh
    {
    }

    internal struct op
    {
    }
}

namespace f
{
    /// <summary>
    /// NotStarted is 0, so a default Progress value equals it.
    /// </summary>
    internal enum Progress
    {
        NotStarted
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct LanguageSupport
    {
    }

    internal struct ThisModule
    {
    }

    /// <summary>
    /// Both constructors hand their arguments straight to Exception, so Message and InnerException
    /// are exactly what the caller passed.
    /// </summary>
    internal class ModuleLoadException : Exception
    {
        internal ModuleLoadException(string message)
            : base(message)
        {
        }

        internal ModuleLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Derives from ModuleLoadException, so a catch of the base type also catches this one; message
    /// and innerException reach the base constructor.
    /// </summary>
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        internal ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
        }
    }

    internal sealed class ModuleUninitializer
    {
        /// <summary>
        /// Static, so one instance reference is shared per application domain; it is null until
        /// assigned.
        /// </summary>
        internal static ModuleUninitializer _ModuleUninitializer;

        /// <summary>
        /// AddHandler is an instance extern, so it must be called on an object, such as the one the
        /// static field holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        [SuppressUnmanagedCodeSecurity]
        internal extern void AddHandler(EventHandler handler);
    }
}

namespace msclr.interop.details
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct mt
    {
    }
}

namespace p
{
    /// <summary>
    /// p, g and h each declare a struct named __clr_placement_new_t, and the namespaces keep them
    /// as three distinct types that cannot stand in for one another.
    /// </summary>
    internal struct __clr_placement_new_t
    {
    }
}

namespace g
{
    internal struct __clr_placement_new_t
    {
    }
}

namespace h
{
    internal struct __clr_placement_new_t
    {
    }
}

internal static partial class Module1
{
    /// <summary>
    /// A static pointer, null until set. bxl returns the same pointer type, so its result can be
    /// stored here or handed on to bya and byb.
    /// </summary>
    internal static unsafe MsoUtil* ayl;

    /// <summary>
    /// Static fields are zeroed before first use: this starts at 0, and the startup state field
    /// below starts as uninitialized.
    /// </summary>
    internal static uint __scrt_native_dllmain_reason;

    internal static __scrt_native_startup_state __scrt_current_native_startup_state;

    /// <summary>
    /// bec, bee, beh and bek start false and bef starts at 0 for the same reason.
    /// </summary>
    internal static bool bec;

    internal static bool bee;

    internal static bool beh;

    internal static bool bek;

    internal static int bef;

    /// <summary>
    /// Points at a slot holding a managed function pointer that takes nothing and returns nothing;
    /// bgl has the same type.
    /// </summary>
    internal static unsafe delegate*<void>* bgh;

    internal static unsafe delegate*<void>* bgl;

    internal static ulong bgi;

    /// <summary>
    /// In every extern below, Unmanaged marks the body as native code, PreserveSig keeps the
    /// signature as declared with no HRESULT translation, and SuppressUnmanagedCodeSecurity drops
    /// the runtime's per-call stack walk for the unmanaged-code permission.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bna(NativeLayout33* p0);

    /// <summary>
    /// MarshalAs U1 reads the bool return as a single byte, where an unmarked bool return would be
    /// marshalled as a four-byte value.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool bmz(NativeLayout33* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bqc(StringNodeList* p0, StringNodeList* p1);

    /// <summary>
    /// Takes an MsoUtil* together with a double and returns a double.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double bya(MsoUtil* p0, double p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool byb(MsoUtil* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe MsoUtil* bxl(MsoUtil* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bql(ValueList* p0);

    /// <summary>
    /// bns, bsp and bwy each take a single 64-bit signed argument and return nothing.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void bns(long p0);

    /// <summary>
    /// Takes an untyped pointer and a 64-bit unsigned count; bva below returns an untyped pointer
    /// for a 64-bit unsigned argument.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void brl(void* p0, ulong p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bqo(NativeLayout101* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bsy(StringNodeList* p0, QListData.Data* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void bsp(long p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void bik();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* bva(ulong p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void bwy(long p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void cak(ValueMap* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* bon(std.nh* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void cbj(NamedList* p0, QListData.Data* p1);

    /// <summary>
    /// cbv and cbw return their bool as one byte, like bmz and byb.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool cbv();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool cbw();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void cbz();

    /// <summary>
    /// _app_exit_callback and _exit_callback take no arguments and return nothing.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _app_exit_callback();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _exit_callback();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void ccq();

    /// <summary>
    /// Takes a pointer to the eight-byte f.LanguageSupport.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ccn(f.LanguageSupport* p0);

    /// <summary>
    /// Within Module1, cdc and cdd are the only externs that take or return a managed object
    /// reference.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void cdc(object p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern object cdd();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void cde();
}
