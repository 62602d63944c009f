// The C++ runtime part of the module that Module1.cs names. The wrapper's classes do not call it,
// so each piece has the smallest form that fits its callers in Module1.cs.
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using std;
using StdTemplates;
using CrtImplementationDetails;

/// <summary>
/// These empty structs give native types a name, so pointers and parameters of those types can be
/// declared; no code here reads a field of them.
/// </summary>
internal struct _s__ThrowInfo { }
internal struct __std_exception_data { }
internal struct _EXCEPTION_POINTERS { }

namespace std
{
    internal struct exception_ptr { }
    internal struct _Container_base12 { }
    internal struct _Iterator_base12 { }
    internal struct _Nil { }
}

// Instances of C++ standard library templates (string, list, tuple, locale) that Module1 takes by
// pointer.
namespace StdTemplates
{
    internal struct ce { }
    internal struct cn { }
    internal struct aw { }
    internal struct au { }
    internal struct at { }
    internal struct dx { }
    internal struct dy { }
    internal struct ef { }
    internal struct eh { }
    internal struct ei { }
    internal struct ex { }
    /// <summary>
    /// The nested struct lets ey._Bxty be named as a type; like the others, it holds no fields.
    /// </summary>
    internal struct ey
    {
        internal struct _Bxty { }
    }
    internal struct ee { }
    internal struct fi { }
    internal struct co { }
    internal struct fj { }
    internal struct cs { }
    internal struct bc { }
    internal struct ea { }
    internal struct ec { }
    internal struct fo { }
    internal struct cu { }
    internal struct em { }
    internal struct fp { }
    internal struct en { }
    internal struct fq { }
    internal struct fr { }
    internal struct fs { }
    internal struct ft { }
    internal struct fu { }
    internal struct fv { }
    internal struct fw { }
    internal struct fx { }
    internal struct cr { }
    internal struct fy { }
    internal struct fz { }
    internal struct ct { }
    internal struct cp { }
    internal struct cq { }
    internal struct gf { }
    internal struct gg { }
}

namespace CrtImplementationDetails
{
    internal struct LanguageSupport { }
    internal struct jr { }

    /// <summary>
    /// Both enums have a single member, the zero default, so a field of either type, such as
    /// __scrt_current_native_startup_state, starts in that state.
    /// </summary>
    internal enum Progress
    {
        NotStarted
    }

    internal enum __scrt_native_startup_state
    {
        uninitialized
    }

    /// <summary>
    /// Both constructors pass straight to Exception, so Message and InnerException are its only
    /// state.
    /// </summary>
    internal class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message) : base(message)
        {
        }

        public ModuleLoadException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Carries two causes: InnerException from the base constructor and a separate NestedException,
    /// which only this constructor sets.
    /// </summary>
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        public Exception NestedException { get; }

        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
        {
            NestedException = nestedException;
        }
    }

    internal class ModuleUninitializer
    {
        /// <summary>
        /// One shared instance, created once during type initialization; AddHandler is reached
        /// through it.
        /// </summary>
        internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        /// <summary>
        /// Each call adds one more subscription to AppDomain.ProcessExit, so the same handler added
        /// twice runs twice.
        /// </summary>
        internal void AddHandler(EventHandler handler)
        {
            // The handler runs when the process exits.
            AppDomain.CurrentDomain.ProcessExit += handler;
        }
    }

    internal class ThisModule
    {
    }
}

internal partial class Module1
{
    #region "Variable Declarations"
    /// <summary>
    /// FixedAddressValueType keeps each of these static value-type fields at one address for its
    /// whole life, so a pointer taken to it stays valid.
    /// </summary>
    [FixedAddressValueType]
    internal static bool ahm;
    [FixedAddressValueType]
    internal static bool ahs;
    [FixedAddressValueType]
    internal static bool ahk;
    [FixedAddressValueType]
    internal static bool ahp;
    [FixedAddressValueType]
    internal static int liveDomainCount;
    /// <summary>
    /// Typed as pointers to delegate*&lt;void&gt;, so each can address a slot that holds a
    /// parameterless function pointer.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static delegate*<void>* __onexitbegin_m;
    [FixedAddressValueType]
    internal unsafe static delegate*<void>* __onexitend_m;
    [FixedAddressValueType]
    internal static ulong __exit_list_size_m;
    [FixedAddressValueType]
    internal static uint __scrt_native_dllmain_reason;
    [FixedAddressValueType]
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;
    #endregion
    #region "Functions Declarations"
    /// <summary>
    /// Every import binds to the SelrafenCam library with Cdecl; SetLastError = true has the
    /// runtime save the native last error after each call, for Marshal.GetLastWin32Error to read.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "NativeDestroyLocaleImpl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void NativeDestroyLocaleImpl(
        dx* p0
    );

    [DllImport("SelrafenCam", EntryPoint = "NativeDestroyFacetImpl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void NativeDestroyFacetImpl(
        dy* p0
    );

    /// <summary>
    /// MarshalAs U1 passes the bool as one byte, matching a C++ bool rather than the four-byte
    /// Win32 BOOL that bool marshals to by default.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "NativeDestroyLocaleId", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void NativeDestroyLocaleId(
        at* p0,
        [MarshalAs(UnmanagedType.U1)] bool p1,
        ulong p2
    );

    [DllImport("SelrafenCam", EntryPoint = "Deallocate", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void Deallocate(
        void* p0,
        ulong p1,
        ulong p2
    );

    /// <summary>
    /// Returns an untyped void* that the caller has to cast; the bool argument also crosses as one
    /// byte.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "Allocate", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void* Allocate(
        ulong p0,
        ulong p1,
        [MarshalAs(UnmanagedType.U1)] bool p2
    );

    [DllImport("SelrafenCam", EntryPoint = "NativePlaceInterfaceNode", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern em* NativePlaceInterfaceNode(
        fp* p0,
        void* p1,
        bc p2
    );

    [DllImport("SelrafenCam", EntryPoint = "NativePlaceInterfaceTypeNode", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern en* NativePlaceInterfaceTypeNode(
        fq* p0,
        void* p1,
        bc p2
    );

    /// <summary>
    /// Both return their bool as a single byte through MarshalAs U1, not as the default four-byte
    /// form.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "awr", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool awr();

    [DllImport("SelrafenCam", EntryPoint = "aws", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool aws();

    [DllImport("SelrafenCam", EntryPoint = "NativeInitializeDefaultAppDomain", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void NativeInitializeDefaultAppDomain();

    [DllImport("SelrafenCam", EntryPoint = "UninitializeProcess", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void UninitializeProcess();

    /// <summary>
    /// LanguageSupport has no fields, so the managed side can only pass an address here and cannot
    /// build the contents.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "axj", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void axj(
        LanguageSupport* p0
    );

    [DllImport("SelrafenCam", EntryPoint = "_exit_callback", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _exit_callback();

    [DllImport("SelrafenCam", EntryPoint = "_app_exit_callback", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _app_exit_callback();
    #endregion

    #region "Functions"

    /// <summary>
    /// The lock object kept through the GCHandle in lockHandle; null when none is kept.
    /// </summary>
    internal unsafe static object GetLockObject()
    {
        // A null lockHandle means no handle is held: AllocateLockHandle has not run yet, or
        // FreeLockHandle has cleared it.
        if (lockHandle == null)
        {
            return null;
        }
        // The raw pointer is turned back into an IntPtr and then into the GCHandle that
        // AllocateLockHandle made, whose Target is the object.
        return GCHandle.FromIntPtr(new IntPtr(lockHandle)).Target;
    }

    /// <summary>
    /// GCHandle.Alloc makes a Normal handle, which keeps value alive even with no other reference
    /// until FreeLockHandle frees it; only the handle's IntPtr form is stored, as a raw pointer.
    /// </summary>
    internal unsafe static void AllocateLockHandle(object value)
    {
        lockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
    }

    /// <summary>
    /// Needs a handle from AllocateLockHandle; with lockHandle null, GCHandle.FromIntPtr gets
    /// IntPtr.Zero and throws InvalidOperationException.
    /// </summary>
    internal unsafe static void FreeLockHandle()
    {
        GCHandle.FromIntPtr(new IntPtr(lockHandle)).Free();
        // Clearing the pointer makes GetLockObject return null rather than read a freed handle.
        lockHandle = null;
    }

    /// <summary>
    /// Runs destructor on each of count elements of size bytes starting at ptr; for count 3 and
    /// size 16, it is called on ptr+32, then ptr+16, then ptr.
    /// </summary>
    internal unsafe static void __ehvec_dtor(void* ptr, ulong size, ulong count, delegate*<void*, void> destructor)
    {
        // Elements are destroyed last to first, as C++ destroys an array.
        while (count > 0)
        {
            // Decrementing before the address is computed makes the first element reached index
            // count-1, not one past the end; count 0 makes no call.
            count--;
            // The address is computed in ulong arithmetic because C# allows no pointer arithmetic
            // on void*.
            destructor((void*)((ulong)ptr + count * size));
        }
    }
    #endregion
}
