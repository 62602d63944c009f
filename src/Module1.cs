/*
 * Holds the shared state and helpers that let managed code call a native library and keep the C++
 * module's startup and teardown in step with the app domain. Native entry points are bound by
 * P/Invoke, and many small pointer helpers return their argument, reinterpret it at offset 0, or
 * copy one 4- or 8-byte value, so native container and string layouts can be handled from C#.
 * Three UnmanagedCallersOnly callbacks copy event bytes into a managed array and pass them to a
 * handler looked up by event type on the object behind a GCHandle. Module load and unload share
 * liveDomainCount, the initialized and uninitialized flags, and a message GCHandle whose text
 * names the failing step. A reference-counted lock object guards the globals, and the exit lists
 * are 256-byte unmanaged blocks kept as encoded pointers.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Diagnostics;
using System.Threading;
using std;
using StdTemplates;
using CrtImplementationDetails;

internal partial class Module1
{
    #region "Variable Declarations"
    /// <summary>
    /// FixedAddressValueType keeps each of these statics at one address for its whole lifetime, so
    /// a pointer taken to one stays valid. DomainUnload switches uninitialized from 0 to 1 with
    /// Interlocked.Exchange, which lets its teardown run once until uninitialized is reset.
    /// </summary>
    [FixedAddressValueType]
    internal static int uninitialized;
    [FixedAddressValueType]
    internal static Progress vtablesProgress;
    [FixedAddressValueType]
    internal static Progress nativeProgress;
    /// <summary>
    /// End marker of the app-domain exit list, kept in EncodePointer form like the begin pointer.
    /// _initatexit_app_domain sets it equal to the begin value, and equal values mean the list is
    /// empty.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// DomainUnload does nothing while this is 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int initialized;
    [FixedAddressValueType]
    internal static bool isDefaultDomain;
    [FixedAddressValueType]
    internal static Progress perProcessProgress;
    [FixedAddressValueType]
    internal static Progress perAppDomainProgress;
    /// <summary>
    /// Holds the IntPtr value of a GCHandle to the lock object, or null when there is none.
    /// GetLockHandle turns it back into a GCHandle.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static void* lockHandle;
    /// <summary>
    /// Counts lock references. AddLockReference resets it to 0 when it creates a new lock object,
    /// and ReleaseLockReference frees the lock when it reaches 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int lockRefCount;
    /// <summary>
    /// Capacity figure kept beside the app-domain exit list. _initatexit_app_domain sets it to 32
    /// for its 256-byte block.
    /// </summary>
    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;
    /// <summary>
    /// Start of the app-domain exit list, stored exactly as EncodePointer returned it. It must go
    /// through DecodePointer before it is used as an address.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static delegate*<void>* __onexitbegin_app_domain;
    #endregion
    #region "Functions Declarations"
    /// <summary>
    /// DecodePointer reverses EncodePointer and gives back the pointer that was originally passed
    /// in. The exit-list fields hold encoded values, so they must pass through here before being
    /// read as addresses.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    public unsafe static extern void* DecodePointer(
        void* _Ptr
    );

    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    public unsafe static extern void* EncodePointer(
        void* _Ptr
    );

    /// <summary>
    /// SetLastError = true makes the runtime capture the thread's last error after each of these
    /// calls, where Marshal.GetLastWin32Error can read it.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "??1LanguageSupport@@QEAA@XZ", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void NativeDestroyLanguageSupport(
        sbyte* p0
    );

    [DllImport("SelrafenCam", EntryPoint = "??1__scrt_native_startup_lock@@QEAA@XZ", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void NativeDestroyStartupLock();

    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_CreateDevice", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenCam.Device* SelrafenCam_CreateDevice(
        SelrafenCam.DeviceInfo* p0,
        SelrafenCam.DeviceAccess p1,
        SelrafenCamErr* p2
    );

    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_GetSystem", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenCam.System* SelrafenCam_GetSystem();

    [DllImport("SelrafenCam", EntryPoint = "??1__crt_lock@@QEAA@XZ", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void NativeDestroyCrtLock(
        sbyte* p0
    );

    [DllImport("SelrafenCam", EntryPoint = "__CxxUnregisterExceptionObject", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void __CxxUnregisterExceptionObject(
        void* p0,
        int p1
    );

    [DllImport("SelrafenCam", EntryPoint = "__CxxQueryExceptionSize", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern int __CxxQueryExceptionSize();

    [DllImport("SelrafenCam", EntryPoint = "__CxxDetectRethrow", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern int __CxxDetectRethrow(
        void* p0
    );

    [DllImport("SelrafenCam", EntryPoint = "__CxxRegisterExceptionObject", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern int __CxxRegisterExceptionObject(
        void* p0,
        void* p1
    );

    [DllImport("SelrafenCam", EntryPoint = "__CxxExceptionFilter", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern int __CxxExceptionFilter(
        void* p0,
        void* p1,
        int p2,
        void* p3
    );

    [DllImport("SelrafenCam", EntryPoint = "_CxxThrowException", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void _CxxThrowException(
        void* p0,
        _s__ThrowInfo* p1
    );

    /// <summary>
    /// Sized delete overload. DeleteLocale and DeleteFacet pass 64uL, and its ulong type selects
    /// this overload instead of the managed delete(void*, void*) further down.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "_ZdlPvm", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void delete(
        void* p0,
        ulong p1
    );

    [DllImport("SelrafenCam", EntryPoint = "?_invalid_parameter_noinfo_noreturn@@YAXXZ", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo_noreturn();

    [DllImport("SelrafenCam", EntryPoint = "_Znwm", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void* @new(
        ulong p0
    );

    [DllImport("SelrafenCam", EntryPoint = "??_C@_13PPNGEEOM@QXBGPLFK@Aplica?$CFK?$CFO?$CFO?$AA@", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void NativeStub();

    [DllImport("SelrafenCam", EntryPoint = "__ExceptionPtrCopy", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void __ExceptionPtrCopy(
        void* p0,
        void* p1
    );

    [DllImport("SelrafenCam", EntryPoint = "__ExceptionPtrDestroy", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void __ExceptionPtrDestroy(
        void* p0
    );

    [DllImport("SelrafenCam", EntryPoint = "??3@YAXPEAX_K@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void NativeDeleteSized(
        void* p0,
        ulong p1
    );

    /// <summary>
    /// Single-argument delete. C# picks it by arity, so a call with one pointer reaches this form
    /// and never the two-argument ones.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "??3@YAXPEAX@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void delete(
        void* p0
    );

    [DllImport("SelrafenCam", EntryPoint = "__std_exception_destroy", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void __std_exception_destroy(
        __std_exception_data* p0
    );

    [DllImport("SelrafenCam", EntryPoint = "__std_exception_copy", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void __std_exception_copy(
        __std_exception_data* p0,
        __std_exception_data* p1
    );

    /// <summary>
    /// Standard C memmove: copies p2 bytes from p1 to p0, works even when the ranges overlap, and
    /// returns p0. MoveChars skips the call for a zero count.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "memmove", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void* memmove(
        void* p0,
        void* p1,
        ulong p2
    );

    [DllImport("SelrafenCam", EntryPoint = "?__get_fiber_ptr_id@@YAP6APEAXPEAX@ZXZ", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void* _getFiberPtrId();

    [DllImport("SelrafenCam", EntryPoint = "_cexit", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    [DllImport("SelrafenCam", EntryPoint = "Sleep", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(
        uint p0
    );

    [DllImport("SelrafenCam", EntryPoint = "abort", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void abort();

    [DllImport("SelrafenCam", EntryPoint = "__scrt_is_safe_for_managed_code", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    [DllImport("SelrafenCam", EntryPoint = "?__CxxFrameHandler3__FrameUnwindFilter@@YAHPEAU_EXCEPTION_POINTERS@@@Z", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern int __FrameUnwindFilter(
        _EXCEPTION_POINTERS* p0
    );

    [DllImport("SelrafenCam", EntryPoint = "?std_terminate@@YAXXZ", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();
    #endregion

    #region "Functions"

    internal unsafe static void DestroyExceptionPtr(exception_ptr* t)
    {
        __ExceptionPtrDestroy(t);
        return;
    }

    [SpecialName]
    internal unsafe static exception_ptr* CopyExceptionPtr(exception_ptr* t, exception_ptr* _Rhs)
    {
        __ExceptionPtrCopy(t, _Rhs);
        // Returning t after the copy lets the result be used the way a constructor's result is.
        return t;
    }

    /// <summary>
    /// Placement form that reserves no memory. _Size is ignored and the caller's _Where comes back
    /// unchanged, so the storage must already exist.
    /// </summary>
    internal unsafe static void* @new(ulong _Size, void* _Where)
    {
        return _Where;
    }

    /// <summary>
    /// The matching placement delete is empty, because placement new reserved nothing to release.
    /// </summary>
    internal unsafe static void delete(void* param0, void* param1)
    {
    }

    internal unsafe static sbyte* MoveChars(sbyte* _First1, sbyte* _First2, ulong _Count)
    {
        sbyte* result;
        // A zero count returns _First1 without touching memory, so only in that case may either
        // pointer be invalid. Otherwise the result is memmove's return value, which is the
        // destination.
        if (_Count == 0uL)
        {
            result = _First1;
        }
        else
        {
            result = (sbyte*)memmove(_First1, _First2, _Count);
        }
        return result;
    }

    internal unsafe static void AssignChar(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
        return;
    }

    /// <summary>
    /// This copy-construction ignores param0 and zeroes the first 8 bytes of t. The copy therefore
    /// starts with no link to anything the source held.
    /// </summary>
    [SpecialName]
    internal unsafe static _Container_base12* ConstructContainerBase(_Container_base12* t, _Container_base12* param0)
    {
        *(long*)t = 0L;
        return t;
    }

    internal unsafe static void AdoptContainer(_Iterator_base12* t, _Container_base12* _Parent)
    {
        // With a null parent, t keeps its old first 8 bytes. Otherwise t takes a copy of the
        // parent's first 8 bytes.
        if (_Parent != null)
        {
            *(long*)t = *(long*)_Parent;
        }
        return;
    }

    /// <summary>
    /// Tag copies write nothing: t is returned as it is and the source is ignored. The same holds
    /// for both ConstructTupleTag forms.
    /// </summary>
    [SpecialName]
    internal unsafe static ce* CopyTag(ce* t, ce* param0)
    {
        return t;
    }

    internal unsafe static cn* ConstructTupleTag(cn* t)
    {
        return t;
    }

    [SpecialName]
    internal unsafe static cn* ConstructTupleTag(cn* t, cn* param0)
    {
        return t;
    }

    internal static int GetIndexMONO(short chName)
    {
        int result = -1;
        // Only 89 maps to a channel, because ~(-1) is 0. So 89 gives 0, and any other value,
        // including 0 or a negative, gives -1.
        if (chName == 89)
        {
            result = ~result;
        }
        return result;
    }

    internal static int GetIndexRGB(short chName)
    {
        int result = chName;
        // Mapping: 82 gives 0, 71 gives 1, 66 gives 2, and anything else gives -1. Example: 66
        // returns 2 at once, while 82 falls through to the last branch, where ~(-1) yields 0.
        if (result == 66) 

        {
            return 2;
        }
        else if (result == 71)
        {
            return 1;
        }
        else
        {
            int index = -1;
            if (result == 82)
            {
                index = ~index;
            }
            return index;
        }
    }

    internal static int GetIndexBGR(short chName)
    {
        int result = chName;
        // Uses the same codes as GetIndexRGB with the positions of 66 and 82 swapped: 66 gives 0,
        // 71 gives 1, 82 gives 2, others give -1. The two methods agree only on 71.
        if (result == 66) 

        {
            return 0;
        }
        else if (result == 71)
        {
            return 1;
        }
        else
        {
            int index;
            if (result == 82)
            {
                index = 2;
            }
            else
            {
                index = -1;
            }
            return index;
        }
    }

    internal static int GetIndexRGBA(short chName)
    {
        int result = chName;
        // Extends GetIndexRGB by placing 65 at index 3. Example: 82 fails the 65, 66 and 71 tests
        // and reaches ~(-1), so it returns 0.
        if (result == 65) 

        {
            return 3;
        }
        else if (result == 66)
        {
            return 2;
        }
        else if (result == 71)
        {
            return 1;
        }
        else
        {
            int index = -1;
            if (result == 82)
            {
                index = ~index;
            }
            return index;
        }
    }

    internal static int GetIndexBGRA(short chName)
    {
        int result = chName;
        // BGR order plus 65 at index 3: 66 gives 0, 71 gives 1, 82 gives 2, 65 gives 3, and
        // anything else gives -1.
        if (result == 65) 

        {
            return 3;
        }
        else if (result == 66)
        {
            return 0;
        }
        else if (result == 71)
        {
            return 1;
        }
        else
        {
            int index;
            if (result == 82)
            {
                index = 2;
            }
            else
            {
                index = -1;
            }
            return index;
        }
    }

    internal static int GetIndexYUV(short chName)
    {
        int result = chName;
        // 89 gives 0 through ~(-1), 85 gives 1, 86 gives 2, and others give -1. GetIndexMONO also
        // returns 0 for 89, so both methods put that value at index 0.
        if (result == 85) 

        {
            return 1;
        }
        else if (result == 86)
        {
            return 2;
        }
        else
        {
            int index = -1;
            if (result == 89)
            {
                index = ~index;
            }
            return index;
        }
    }

    internal unsafe static void DestroyLocale(aw* t)
    {
        // The pointer is passed on reinterpreted with no offset, so the two types must share a
        // start address. DestroyFacet relies on the same thing.
        NativeDestroyLocaleImpl((dx*)t);
    }

    internal unsafe static void DestroyFacet(au* t)
    {
        NativeDestroyFacetImpl((dy*)t);
    }

    internal unsafe static void DestroyLocaleId(at* t)
    {
        NativeDestroyLocaleId(t, true, 0uL);
    }

    internal unsafe static void* DeleteLocale(aw* t, uint flags)
    {
        NativeDestroyLocaleImpl((dx*)t);
        // Only bit 0 of flags decides whether the 64-byte block is freed as well; other bits are
        // ignored. Example: flags 1 or 3 free it, while 0 or 2 only destroy. t is returned either
        // way, so after a freeing call it must not be dereferenced.
        if ((flags & 1u) != 0)
        {
            delete(t, 64uL);
        }
        return t;
    }

    internal unsafe static void* DeleteFacet(au* t, uint flags)
    {
        // Same flag rule as DeleteLocale: 64 bytes are freed only when bit 0 is set.
        NativeDestroyFacetImpl((dy*)t);
        if ((flags & 1u) != 0)
        {
            delete(t, 64uL);
        }
        return t;
    }

    internal unsafe static void DestroyLocaleImpl(dx* t)
    {
        NativeDestroyLocaleImpl(t);
        return;
    }

    internal unsafe static void DestroyFacetImpl(dy* t)
    {
        NativeDestroyFacetImpl(t);
        return;
    }

    internal unsafe static ef* SelectString(ef* t, ef* _Ptr, _Nil __unnamed001)
    {
        // Returns _Ptr, not t, and the _Nil argument is unused.
        return _Ptr;
    }

    /// <summary>
    /// These accessors return the same address under another pointer type and read no bytes. Each
    /// relies on the requested part starting at offset 0 of the object passed in.
    /// </summary>
    internal unsafe static ef* GetString(eh* t)
    {
        return (ef*)t;
    }

    internal unsafe static ef* GetConstString(eh* t)
    {
        return (ef*)t;
    }

    internal unsafe static ei* ConstructAllocator(ei* t)
    {
        return t;
    }

    internal unsafe static void* GetLocaleImplAddress(dx* t)
    {
        return t;
    }

    internal unsafe static void* GetFacetImplAddress(dy* t)
    {
        return t;
    }

    internal unsafe static ef* GetStringFromBase(ex* t)
    {
        return (ef*)t;
    }

    internal unsafe static ef* GetConstStringFromBase(ex* t)
    {
        return (ef*)t;
    }

    internal unsafe static ei* CopyAllocator(ei* t, ei* _Al)
    {
        return t;
    }

    internal unsafe static void DeallocateChars(ef* t, sbyte* _Ptr, ulong _Count)
    {
        // Passes 1 as the third argument, the same value AllocateChars passes to Allocate. t is
        // unused.
        Deallocate(_Ptr, _Count, 1uL);
    }

    internal unsafe static ef* ConstructString(ef* t, ei* _Right)
    {
        return t;
    }

    internal unsafe static ey._Bxty* GetStringBuffer(eh* t)
    {
        return (ey._Bxty*)t;
    }

    internal unsafe static ey* GetStringData(eh* t)
    {
        return (ey*)t;
    }

    internal unsafe static ey* GetConstStringData(eh* t)
    {
        return (ey*)t;
    }

    internal unsafe static void* GetConstLocaleImplAddress(dx* t)
    {
        return t;
    }

    internal unsafe static void* GetConstFacetImplAddress(dy* t)
    {
        return t;
    }

    internal unsafe static ey* GetStringDataFromBase(ex* t)
    {
        return (ey*)t;
    }

    internal unsafe static ey* GetConstStringDataFromBase(ex* t)
    {
        return (ey*)t;
    }

    internal unsafe static ulong GetLocaleIdLimit(at* t)
    {
        // Returns ulong.MaxValue - 1, one below the ulong.MaxValue that the string and allocator
        // size queries report.
        return ulong.MaxValue - 1;
    }

    [SpecialName]
    internal unsafe static ee* CopyStringIterator(ee* t, ee* param0)
    {
        return t;
    }

    internal unsafe static void DeallocateAllocatorChars(ei* t, sbyte* _Ptr, ulong _Count)
    {
        Deallocate(_Ptr, _Count, 1uL);
    }

    [SpecialName]
    internal unsafe static ei* ConstructAllocator(ei* t, ei* param0)
    {
        return t;
    }

    internal unsafe static ulong GetStringMaxSize(ef* t, _Nil __unnamed001)
    {
        return ulong.MaxValue;
    }

    internal unsafe static sbyte* AllocateChars(ef* t, ulong _Count)
    {
        return (sbyte*)Allocate(_Count, 1uL, true);
    }

    internal unsafe static ulong GetAllocatorMaxSize(ei* __unnamed000)
    {
        return ulong.MaxValue;
    }

    internal unsafe static sbyte* AllocateAllocatorChars(ei* t, ulong _Count)
    {
        return (sbyte*)Allocate(_Count, 1uL, true);
    }

    internal unsafe static ulong GetAllocatorLimit(ei* t)
    {
        return ulong.MaxValue;
    }

    /// <summary>
    /// Native callback for interface events. pPrivate must be a GCHandle made with
    /// GCHandle.ToIntPtr whose target is a Velbevik.SelrafenCam.Interface; any other object makes
    /// the cast throw.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvCdecl) })]
    internal unsafe static void OnInterfaceEvent(uint eventType, void* eventData, ulong eventSize, void* pPrivate)
    {
        byte[] managedData;
        int size;
        IntPtr unmanagedPointer;
        // A zero pPrivate makes FromIntPtr throw InvalidOperationException. The handle must stay
        // allocated for as long as native code can raise events against it.
        GCHandle gHandle = GCHandle.FromIntPtr(new IntPtr(pPrivate));
        Velbevik.SelrafenCam.Interface csTarget = (Velbevik.SelrafenCam.Interface)gHandle.Target;
        // eventSize is narrowed to int. A size of 0 gives an empty array and Marshal.Copy copies
        // nothing; for any other size, eventData must point to at least that many readable bytes.
        size = (int)eventSize;
        managedData = new byte[size];
        unmanagedPointer = new IntPtr(eventData);
        // Copying first gives the handler a managed array that does not depend on eventData, so it
        // can keep the bytes after this callback returns.
        Marshal.Copy(unmanagedPointer, managedData, 0, size);
        // eventType is the key of the handler in eventHandler; a type with no handler throws
        // KeyNotFoundException.
        csTarget.eventHandler[(int)eventType].Invoke((int)eventType, managedData);
        return;
    }

    /// <summary>
    /// Same contract as OnInterfaceEvent, except the handle's target must be a
    /// Velbevik.SelrafenCam.Device.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvCdecl) })]
    internal unsafe static void OnDeviceEvent(uint eventType, void* eventData, ulong eventSize, void* pPrivate)
    {
        byte[] managedData;
        int size;
        IntPtr unmanagedPointer;
        // The cast throws InvalidCastException if the handle points to another type. A null target
        // gets past the cast and then throws NullReferenceException at the dispatch.
        GCHandle gHandle = GCHandle.FromIntPtr(new IntPtr(pPrivate));
        Velbevik.SelrafenCam.Device csTarget = (Velbevik.SelrafenCam.Device)gHandle.Target;
        size = (int)eventSize;
        managedData = new byte[size];
        unmanagedPointer = new IntPtr(eventData);
        Marshal.Copy(unmanagedPointer, managedData, 0, size);
        // The handler is called directly, so it runs on whatever native thread raised the event.
        csTarget.eventHandler[(int)eventType].Invoke((int)eventType, managedData);
        return;
    }

    /// <summary>
    /// Same contract as OnInterfaceEvent, except the handle's target must be a
    /// Velbevik.SelrafenCam.Stream.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvCdecl) })]
    internal unsafe static void OnStreamEvent(uint eventType, void* eventData, ulong eventSize, void* pPrivate)
    {
        byte[] managedData;
        int size;
        IntPtr unmanagedPointer;
        GCHandle gHandle = GCHandle.FromIntPtr(new IntPtr(pPrivate));
        // Exceptions from the cast or the handler are not caught here. With UnmanagedCallersOnly,
        // an exception that leaves the method ends the process instead of reaching the native
        // caller.
        Velbevik.SelrafenCam.Stream csTarget = (Velbevik.SelrafenCam.Stream)gHandle.Target;
        size = (int)eventSize;
        managedData = new byte[size];
        unmanagedPointer = new IntPtr(eventData);
        Marshal.Copy(unmanagedPointer, managedData, 0, size);
        csTarget.eventHandler[(int)eventType].Invoke((int)eventType, managedData);
        return;
    }

    /// <summary>
    /// The Forward, Pass, Return and Unwrap helpers from here on return their argument unchanged.
    /// They are typed identity steps and copy nothing.
    /// </summary>
    internal unsafe static ef* ForwardString(ef* _Arg)
    {
        return _Arg;
    }

    internal unsafe static at* ForwardLocaleId(at* _Arg)
    {
        return _Arg;
    }

    internal unsafe static ei* ForwardAllocator(ei* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Destroying a plain pointer needs no work, so this and the other DestroyCharPointer forms are
    /// empty.
    /// </summary>
    internal unsafe static void DestroyCharPointer(ef* t, sbyte** _Ptr)
    {
    }

    internal unsafe static sbyte* ForwardChars(sbyte* _Val)
    {
        return _Val;
    }

    internal unsafe static void ConstructCharPointer(ef* t, sbyte** _Ptr, sbyte** _Tmp)
    {
        // A null _Ptr skips the store. Otherwise the 8-byte pointer value at _Tmp is copied into
        // _Ptr, so _Tmp must be readable whenever _Ptr is non-null.
        if (_Ptr != null)
        {
            *(long*)_Ptr = *(long*)_Tmp;
        }
        return;
    }

    [SpecialName]
    internal unsafe static ea* CopyConstStringIterator(ea* t, ea* param0)
    {
        return t;
    }

    [SpecialName]
    internal unsafe static ec* CopyStringIteratorBase(ec* t, ec* param0)
    {
        return t;
    }

    internal unsafe static fi* ForwardPairStorage(fi* _Arg)
    {
        return _Arg;
    }

    internal unsafe static SelrafenCam.System** ForwardSystem(SelrafenCam.System** _Arg)
    {
        return _Arg;
    }

    internal unsafe static SelrafenCam.InterfaceType* ForwardInterfaceType(SelrafenCam.InterfaceType* _Arg)
    {
        return _Arg;
    }

    internal unsafe static co* ForwardInterfaceList(co* _Arg)
    {
        return _Arg;
    }

    internal unsafe static fj* ForwardTupleStorage(fj* _Arg)
    {
        return _Arg;
    }

    internal unsafe static SelrafenCam.Interface** ForwardInterface(SelrafenCam.Interface** _Arg)
    {
        return _Arg;
    }

    internal unsafe static cs* ForwardInterfaceTypeList(cs* _Arg)
    {
        return _Arg;
    }

    internal unsafe static ei* ForwardAllocatorRef(ei* _Arg)
    {
        return _Arg;
    }

    internal unsafe static ei* ForwardAllocatorValue(ei* _Arg)
    {
        return _Arg;
    }

    internal unsafe static void DestroyAllocatorCharPointer(ei* _Al, sbyte** _Ptr)
    {
    }

    internal unsafe static sbyte* UnwrapChars(sbyte* _Val, bc __unnamed001)
    {
        return _Val;
    }

    internal unsafe static sbyte** ForwardCharPointer(sbyte** _Arg)
    {
        return _Arg;
    }

    internal unsafe static void ConstructAllocatorCharPointer(ei* _Al, sbyte** _Ptr, sbyte** _Tmp)
    {
        // Same null-checked 8-byte copy as ConstructCharPointer.
        if (_Ptr != null)
        {
            *(long*)_Ptr = *(long*)_Tmp;
        }
        return;
    }

    internal unsafe static fo* ConstructListAllocator(fo* t)
    {
        return t;
    }

    internal unsafe static co* ForwardInterfaceListRef(co* _Arg)
    {
        return _Arg;
    }

    internal unsafe static cs* ForwardInterfaceTypeListRef(cs* _Arg)
    {
        return _Arg;
    }

    internal unsafe static void DestroyCharPointerAt(ei* t, sbyte** _Ptr)
    {
    }

    internal unsafe static void ConstructCharPointerAt(ei* t, sbyte** _Ptr, sbyte** _Tmp)
    {
        // Same null-checked 8-byte copy as ConstructCharPointer.
        if (_Ptr != null)
        {
            *(long*)_Ptr = *(long*)_Tmp;
        }
        return;
    }

    /// <summary>
    /// Copies the 8-byte pointer stored at _This_arg into t, so t then holds the same native
    /// interface pointer.
    /// </summary>
    internal unsafe static cu* ConstructInterfaceTuple(cu* t, SelrafenCam.Interface** _This_arg)
    {
        *(long*)t = *(long*)_This_arg;
        return t;
    }

    internal unsafe static em* PlaceInterfaceNode(fp* t, void* _Where)
    {
        // Passes a default bc to NativePlaceInterfaceNode and returns its result unchanged.
        // PlaceInterfaceTypeNode does the same with its own native call.
        bc param0 = new bc();
        return NativePlaceInterfaceNode(t, _Where, param0);
    }

    internal unsafe static en* PlaceInterfaceTypeNode(fq* t, void* _Where)
    {
        bc param0 = new bc();
        return NativePlaceInterfaceTypeNode(t, _Where, param0);
    }

    internal unsafe static void DeallocateInterfaceNodes(fr* t, fp* _Ptr, ulong _Count)
    {
        // Interface nodes pass 24 as the third argument and interface-type nodes pass 32.
        // ReleaseInterfaceNodes and ReleaseInterfaceTypeNodes repeat these figures, so the two
        // names in each pair make identical calls.
        Deallocate(_Ptr, _Count, 24uL);
    }

    internal unsafe static void DeallocateInterfaceTypeNodes(fs* t, fq* _Ptr, ulong _Count)
    {
        Deallocate(_Ptr, _Count, 32uL);
    }

    /// <summary>
    /// The list and its allocator are both read at offset 0 of t, so GetInterfaceTypeList and
    /// GetInterfaceTypeListAllocator return the same address.
    /// </summary>
    internal unsafe static cs* GetInterfaceTypeList(ft* t)
    {
        return (cs*)t;
    }

    internal unsafe static cs* GetConstInterfaceTypeList(ft* t)
    {
        return (cs*)t;
    }

    internal unsafe static fo* GetInterfaceTypeListAllocator(ft* t)
    {
        return (fo*)t;
    }

    internal unsafe static void ReleaseInterfaceNodes(fu* t, fp* _Ptr, ulong _Count)
    {
        Deallocate(_Ptr, _Count, 24uL);
    }

    /// <summary>
    /// GetInterfaceList and GetInterfaceListAllocator likewise return the same address for one t.
    /// </summary>
    internal unsafe static co* GetInterfaceList(fv* t)
    {
        return (co*)t;
    }

    internal unsafe static co* GetConstInterfaceList(fv* t)
    {
        return (co*)t;
    }

    internal unsafe static fo* GetInterfaceListAllocator(fv* t)
    {
        return (fo*)t;
    }

    internal unsafe static void ReleaseInterfaceTypeNodes(fw* t, fq* _Ptr, ulong _Count)
    {
        Deallocate(_Ptr, _Count, 32uL);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsInterfaceListTrivial(co* _Arg)
    {
        // Always true for any argument, and so are the overloads that take a bc parameter.
        return true;
    }

    /// <summary>
    /// Rebinding and converting allocators copy nothing: t is returned and _Right is ignored.
    /// </summary>
    internal unsafe static fs* RebindInterfaceTypeAllocator(fs* t, fo* _Right)
    {
        return t;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsInterfaceTypeListTrivial(cs* _Arg)
    {
        return true;
    }

    internal unsafe static fr* RebindInterfaceAllocator(fr* t, fo* _Right)
    {
        return t;
    }

    /// <summary>
    /// Stores the 8-byte interface pointer. StoreSystem does the same for a system pointer.
    /// </summary>
    internal unsafe static fx* StoreInterface(fx* t, SelrafenCam.Interface** _Arg)
    {
        *(long*)t = *(long*)_Arg;
        return t;
    }

    /// <summary>
    /// Copies 4 bytes, the int width this code uses for an interface type, unlike the 8-byte
    /// pointer copies. StoreInterfaceType does the same.
    /// </summary>
    internal unsafe static cr* ConstructInterfaceTypeTuple(cr* t, SelrafenCam.InterfaceType* _This_arg)
    {
        *(int*)t = *(int*)_This_arg;
        return t;
    }

    internal unsafe static fy* StoreSystem(fy* t, SelrafenCam.System** _Arg)
    {
        *(long*)t = *(long*)_Arg;
        return t;
    }

    internal unsafe static fr* ConvertInterfaceAllocator(fr* t, fo* _Right)
    {
        return t;
    }

    internal unsafe static cs* ForwardInterfaceTypeListValue(cs* _Val)
    {
        return _Val;
    }

    internal unsafe static fo* ForwardListAllocator(fo* _Arg)
    {
        return _Arg;
    }

    internal unsafe static fs* ConvertInterfaceTypeAllocator(fs* t, fo* _Right)
    {
        return t;
    }

    internal unsafe static co* ForwardInterfaceListValue(co* _Val)
    {
        return _Val;
    }

    internal unsafe static fo* GetConstInterfaceTypeListAllocator(ft* t)
    {
        return (fo*)t;
    }

    internal unsafe static fo* GetConstInterfaceListAllocator(fv* t)
    {
        return (fo*)t;
    }

    /// <summary>
    /// Building a node allocator writes nothing, so t is returned and param0 is ignored.
    /// </summary>
    internal unsafe static fw* ConstructInterfaceTypeNodeAllocator(fw* t, fo* param0)
    {
        return t;
    }

    internal unsafe static fu* ConstructInterfaceNodeAllocator(fu* t, fo* param0)
    {
        return t;
    }

    internal unsafe static cs* PassInterfaceTypeList(cs* _Arg)
    {
        return _Arg;
    }

    internal unsafe static co* PassInterfaceList(co* _Arg)
    {
        return _Arg;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsInterfaceListTrivial(co* param0, bc __unnamed000)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsInterfaceTypeListTrivial(cs* param0, bc __unnamed000)
    {
        return true;
    }

    internal unsafe static fz* StoreInterfaceType(fz* t, SelrafenCam.InterfaceType* _Arg)
    {
        *(int*)t = *(int*)_Arg;
        return t;
    }

    internal unsafe static cs* UnwrapInterfaceTypeList(cs* _Val, bc __unnamed001)
    {
        return _Val;
    }

    internal unsafe static fo* PassListAllocator(fo* _Arg)
    {
        return _Arg;
    }

    internal unsafe static co* UnwrapInterfaceList(co* _Val, bc __unnamed001)
    {
        return _Val;
    }

    internal unsafe static fo* PassListAllocatorRef(fo* _Arg)
    {
        return _Arg;
    }

    internal unsafe static cs* ReturnInterfaceTypeList(cs* _Arg)
    {
        return _Arg;
    }

    internal unsafe static co* ReturnInterfaceList(co* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Tuple and pair storage are taken at offset 0, so these reinterpret the pointer without an
    /// offset.
    /// </summary>
    internal unsafe static fj* GetTupleStorage(ct* t)
    {
        return (fj*)t;
    }

    internal unsafe static fi* GetPairStorage(cp* t)
    {
        return (fi*)t;
    }

    internal unsafe static cn* CreateTupleTag(cn* t)
    {
        return t;
    }

    [SpecialName]
    internal unsafe static fo* ConstructListAllocator(fo* t, fo* param0)
    {
        return t;
    }

    internal unsafe static SelrafenCam.Interface** GetInterfaceFromTuple(cu* _Tuple)
    {
        // ConstructInterfaceTuple writes the element at offset 0, so the tuple address also serves
        // as the element address.
        return (SelrafenCam.Interface**)_Tuple;
    }

    internal unsafe static cn* ForwardTupleTag(cn* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// The cn argument is unused in these element getters, and _Tid comes back as given.
    /// </summary>
    internal unsafe static SelrafenCam.Interface** GetInterfaceElement(SelrafenCam.Interface** _Tid, cn* _Ut)
    {
        return _Tid;
    }

    internal unsafe static SelrafenCam.System** GetSystemElement(SelrafenCam.System** _Tid, cn* _Ut)
    {
        return _Tid;
    }

    internal unsafe static SelrafenCam.InterfaceType* GetInterfaceTypeFromTuple(cq* _Tuple)
    {
        return (SelrafenCam.InterfaceType*)_Tuple;
    }

    internal unsafe static SelrafenCam.InterfaceType* GetInterfaceTypeElement(SelrafenCam.InterfaceType* _Tid, cn* _Ut)
    {
        return _Tid;
    }

    internal unsafe static SelrafenCam.Interface** GetInterfaceElementRef(SelrafenCam.Interface** _Tid, cn* param0)
    {
        return _Tid;
    }

    internal unsafe static fj* ForwardTupleStorageRef(fj* _Arg)
    {
        return _Arg;
    }

    internal unsafe static SelrafenCam.System** GetSystemElementRef(SelrafenCam.System** _Tid, cn* param0)
    {
        return _Tid;
    }

    internal unsafe static SelrafenCam.InterfaceType* GetInterfaceTypeElementRef(SelrafenCam.InterfaceType* _Tid, cn* param0)
    {
        return _Tid;
    }

    internal unsafe static fi* ForwardPairStorageRef(fi* _Arg)
    {
        return _Arg;
    }

    internal unsafe static SelrafenCam.InterfaceType* ForwardInterfaceTypeRef(SelrafenCam.InterfaceType* _Arg)
    {
        return _Arg;
    }

    internal unsafe static gf* ForwardFirstCallback(gf* _Arg)
    {
        return _Arg;
    }

    internal unsafe static gg* ForwardSecondCallback(gg* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Always throws a fixed message carrying both exceptions, so no code after a call to it runs.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
    {
        throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    /// <summary>
    /// Both ThrowModuleLoadException forms always throw. InitializeModule uses them to end its
    /// catch blocks.
    /// </summary>
    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
    {
        throw new ModuleLoadException(errorMessage, innerException);
    }

    internal static void RegisterUnloadHandler(EventHandler handler)
    {
        ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
        return;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        // True only for a reason value of 2 or more: 0 and 1 give false, 2 and 3 give true.
        return __scrt_native_dllmain_reason > 1u;
    }

    [SecuritySafeCritical]
    internal unsafe static int DoNothing(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsInitialization()
    {
        // && binds tighter than ||, so this reads (awr() && !ahm) || (aws() && !ahs && state is
        // uninitialized). The startup-state test applies only to the second branch.
        return awr() && !ahm || aws() && !ahs && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ReadInitializedFlag()
    {
        return ahk;
    }

    /// <summary>
    /// Clearing initialized makes any later DomainUnload call return without doing anything.
    /// </summary>
    internal static void ResetInitialized()
    {
        initialized = 0;
        return;
    }

    /// <summary>
    /// Setting uninitialized back to 0 lets the next DomainUnload that finds initialized set run
    /// its teardown again.
    /// </summary>
    internal static void ResetUninitialized()
    {
        uninitialized = 0;
        return;
    }

    internal static void ResetIsDefaultDomain()
    {
        isDefaultDomain = false;
        return;
    }

    internal static void ResetPerProcessProgress()
    {
        perProcessProgress = Progress.NotStarted;
        return;
    }

    internal static void ResetVtablesProgress()
    {
        vtablesProgress = Progress.NotStarted;
        return;
    }

    internal static void ResetPerAppDomainProgress()
    {
        perAppDomainProgress = Progress.NotStarted;
        return;
    }

    internal static void ResetNativeProgress()
    {
        nativeProgress = Progress.NotStarted;
        return;
    }

    [SecuritySafeCritical]
    internal unsafe static void InitializeDefaultAppDomain(LanguageSupport* t)
    {
        // The message is set before the call, so any exception thrown here is reported with this
        // text by a handler that reads GetMessageText on the same t, as InitializeModule's catch
        // does.
        SetMessageText((jr*)t, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        NativeInitializeDefaultAppDomain();
        return;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void InitializeUninitializer(LanguageSupport* t)
    {
        // The message is set first, so a failure during registration is reported with it.
        // DomainUnload is the handler that gets registered.
        SetMessageText((jr*)t, "The C++ module failed to load during registration for the unload events.\n");
        RegisterUnloadHandler(new EventHandler(DomainUnload));
        return;
    }

    [SecurityCritical]
    internal static void UninitializeAppDomain()
    {
        _app_exit_callback();
        return;
    }

    [SecurityCritical]
    internal unsafe static int UninitializeDefaultDomain(void* cookie)
    {
        // The order matters. _exit_callback runs first, then ahm is cleared. _cexit runs only when
        // ahp is set, after which the startup state returns to uninitialized and ahp is cleared,
        // so a second call skips _cexit. ahs is cleared either way, and cookie is unused.
        _exit_callback();
        ahm = false;
        if (ahp)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            ahp = false;
        }
        ahs = false;
        return 0;
    }

    [PrePrepareMethod]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void DomainUnload(object sender, EventArgs e)
    {
        // Exchange returns the old value, so of several callers only the one that sees 0
        // continues. The others, and every call made while initialized is 0, return at once.
        if (initialized != 0 && Interlocked.Exchange(ref uninitialized, 1) == 0)
        {
            // Only the caller that takes liveDomainCount to zero runs UninitializeProcess, and it
            // does so after this domain's exit callbacks.
            bool lastDomain = Interlocked.Decrement(ref liveDomainCount) == 0;
            UninitializeAppDomain();
            if (lastDomain)
            {
                UninitializeProcess();
            }
        }
        return;
    }

    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal unsafe static void Cleanup(LanguageSupport* t, Exception innerException)
    {
        try
        {
            // Same last-domain test as DomainUnload, so a failed load gives back the count that
            // InitializeModule added.
            bool lastDomain = Interlocked.Decrement(ref liveDomainCount) == 0;
            UninitializeAppDomain();
            if (lastDomain)
            {
                UninitializeProcess();
            }
        }
        catch (Exception exception)
        {
            // A failure during cleanup is reported as a nested exception that carries both the
            // original load error and this one, so this method never returns normally on that
            // path.
            ThrowNestedModuleLoadException(innerException, exception);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
        return;
    }

    [SecurityCritical]
    internal unsafe static LanguageSupport* ConstructLanguageSupport(LanguageSupport* t)
    {
        // Must run before any SetMessageText or GetMessageText on t, because those read the handle
        // stored here. DestroyLanguageSupport frees it.
        AllocateMessageHandle((jr*)t);
        return t;
    }

    [SecurityCritical]
    internal unsafe static void DestroyLanguageSupport(LanguageSupport* t)
    {
        FreeMessageHandle((jr*)t);
        return;
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void InitializeModule(LanguageSupport* t)
    {
        // Records whether liveDomainCount was incremented, so that cleanup decrements it only when
        // it was.
        bool counted = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetMessageText((jr*)t, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            // The increment sits in the finally of an empty try. Inside a constrained region a
            // finally block is not cut short by a thread abort, so liveDomainCount and counted
            // change together.
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref liveDomainCount);
                counted = true;
            }
            // axj(t) runs after the count is taken, so a failure inside it reaches the catch with
            // counted true.
            axj(t);
        }
        catch (Exception exception)
        {
            // Cleanup runs only when the increment happened. If Cleanup itself throws, its nested
            // exception replaces the ModuleLoadException below.
            if (counted)
            {
                Cleanup(t, exception);
            }
            // GetMessageText returns the text of the last SetMessageText on t, which names the
            // step that failed.
            ThrowModuleLoadException(GetMessageText((jr*)t), exception);
        }
        catch
        {
            if (counted)
            {
                Cleanup(t, null);
            }
            ThrowModuleLoadException(GetMessageText((jr*)t), null);
        }
        return;
    }

    [SecuritySafeCritical]
    internal unsafe static string GetMessageText(jr* t)
    {
        // The first 8 bytes of t hold the GCHandle IntPtr written by AllocateMessageHandle. Once
        // FreeMessageHandle has zeroed them, this conversion throws InvalidOperationException.
        IntPtr handleValue = new IntPtr(*(long*)t);
        GCHandle handle = (GCHandle)handleValue;
        return (string)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static jr* SetMessageText(jr* t, string message)
    {
        IntPtr handleValue = new IntPtr(*(long*)t);
        GCHandle handle = (GCHandle)handleValue;
        // Changing Target keeps the same handle, so the IntPtr stored in t stays valid and needs
        // no update.
        handle.Target = message;
        return t;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeMessageHandle(jr* t)
    {
        IntPtr handleValue = new IntPtr(*(long*)t);
        GCHandle handle = (GCHandle)handleValue;
        // The slot is zeroed after Free, so a repeat call or a later read throws at the conversion
        // instead of using a freed handle.
        handle.Free();
        *(long*)t = 0;
        return;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal unsafe static jr* AllocateMessageHandle(jr* t)
    {
        // Creates a normal, unpinned handle with a null target. GetMessageText returns null until
        // SetMessageText stores a string.
        IntPtr value = (IntPtr)GCHandle.Alloc(null);
        *(long*)t = (long)value.ToPointer();
        return t;
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    internal unsafe static void __ehvec_dtor(void* ptr, ulong size, int count, delegate*<void*, void> destructor)
    {
        // Widens count to ulong and forwards to the overload that takes a ulong count.
        __ehvec_dtor(ptr, size, (ulong)count, destructor);
        return;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static ValueType GetLockHandle()
    {
        // Boxing the GCHandle as ValueType lets null signal that no handle is stored.
        if (lockHandle != null)
        {
            return GCHandle.FromIntPtr(new IntPtr(lockHandle));
        }
        return null;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void SetLockObject(object value)
    {
        // AddLockReference calls this only after IsLockInitialized has returned false.
        lockHandle = null;
        AllocateLockHandle(value);
        return;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized()
    {
        return GetLockObject() != null;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void AddLockReference()
    {
        // Example: the first call creates the object and leaves lockRefCount at 1, and the next
        // call leaves it at 2.
        if (!IsLockInitialized())
        {
            SetLockObject(new object());
            lockRefCount = 0;
        }
        lockRefCount = lockRefCount + 1;
        return;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ReleaseLockReference()
    {
        // When the count reaches zero, FreeLockHandle releases the lock. Calls must pair
        // one-for-one with AddLockReference.
        lockRefCount = lockRefCount - 1;
        // Example: after two AddLockReference calls, the first release leaves 1 and keeps the
        // lock, and the second reaches 0.
        if (lockRefCount == 0)
        {
            FreeLockHandle();
        }
        return;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EnterLock()
    {
        // Monitor.Enter throws ArgumentNullException for a null object, so callers check
        // IsLockInitialized first, as LockGlobals does.
        Monitor.Enter(GetLockObject());
        return;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ExitLock()
    {
        // Monitor.Exit throws SynchronizationLockException unless this thread holds the lock, so
        // it must follow a matching EnterLock on the same thread.
        Monitor.Exit(GetLockObject());
        return;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool LockGlobals()
    {
        bool returnValue = false;
        // Returns false without blocking when no lock object exists. A true result must be paired
        // with one UnlockGlobals call.
        if (IsLockInitialized())
        {
            EnterLock();
            returnValue = true;
        }
        return returnValue;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool UnlockGlobals()
    {
        bool returnValue = false;
        // Returns false when no lock object exists, in which case nothing is exited.
        if (IsLockInitialized())
        {
            ExitLock();
            returnValue = true;
        }
        return returnValue;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AllocateGlobalLock()
    {
        AddLockReference();
        // The result reports whether a lock object exists after the reference has been added.
        return IsLockInitialized();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void DeallocateGlobalLock()
    {
        // Every AllocateGlobalLock call adds a reference whatever it returns, so each one needs
        // one call here before the count can reach 0.
        ReleaseLockReference();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_m()
    {
        int result = 0;
        if (AllocateGlobalLock())
        {
            // 256 bytes give 32 slots of 8 bytes, which matches the size of 32 set below. The
            // block is unmanaged and is not freed in this method.
            IntPtr list = Marshal.AllocHGlobal(256);
            __onexitbegin_m = (delegate*<void>*)EncodePointer(list.ToPointer());
            // Begin and end hold the same encoded value, which marks the list as empty.
            __onexitend_m = __onexitbegin_m;
            __exit_list_size_m = 32uL;
            // 1 reports success. When AllocateGlobalLock returns false, 0 is returned and the list
            // fields are left untouched.
            result = 1;
        }
        return result;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_app_domain()
    {
        // Same setup as _initatexit_m, applied to the app-domain list, but the result is 1
        // whatever AllocateGlobalLock returns.
        if (AllocateGlobalLock())
        {
            IntPtr list = Marshal.AllocHGlobal(256);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(list.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32uL;
        }
        return 1;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        // Resolves against the module that defines ThisModule, so the tokens ResolveMethod handles
        // must belong to that module.
        return typeof(ThisModule).Module.ModuleHandle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static delegate*<void*> ResolveMethod(delegate*<void*> methodToken)
    {
        // The function-pointer value is read as a metadata token, and the int cast keeps only its
        // low 32 bits. GetFunctionPointer then returns the resolved method's callable entry
        // address.
        IntPtr returnValue = GetThisModuleHandle().ResolveMethodHandle((int)(nint)methodToken).GetFunctionPointer();
        return (delegate*<void*>)returnValue.ToPointer();
    }
    #endregion
}
