// The native calls of the SelrafenCam SDK that the wrapper's classes make.
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;

internal partial class Module1
{
    #region "Functions Declarations"
    /// <summary>
    /// Closes the native system that p0 points to; it returns nothing, so the caller gets no report
    /// of how the close went.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_SystemCloseSystem", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void SelrafenCam_SystemCloseSystem(
        SelrafenCam.System* p0
    );

    /// <summary>
    /// Returns nothing and takes the retriever as a pointer, so the retriever's state lives at p0
    /// and is built for system p1 and interface type p2.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_InterfaceRetrieverConstruct", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void SelrafenCam_InterfaceRetrieverConstruct(
        SelrafenCam.InterfaceRetriever* p0,
        SelrafenCam.System* p1,
        SelrafenCam.InterfaceType p2
    );

    /// <summary>
    /// Named begin and overloaded with the device-info begin below: which entry point is called
    /// depends only on whether the pointer passed is an InterfaceRetriever or a
    /// DeviceInfoRetriever.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_InterfaceRetrieverBegin", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenCam.InterfaceEnumerator* begin(
        SelrafenCam.InterfaceRetriever* p0
    );

    /// <summary>
    /// destroy is overloaded the same way as begin, so passing an InterfaceRetriever pointer picks
    /// SelrafenCam_InterfaceRetrieverDestroy.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_InterfaceRetrieverDestroy", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void destroy(
        SelrafenCam.InterfaceRetriever* p0
    );

    /// <summary>
    /// Each call yields one Interface pointer from the enumerator that begin produced.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_InterfaceEnumeratorNext", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenCam.Interface* SelrafenCam_InterfaceEnumeratorNext(
        SelrafenCam.InterfaceEnumerator* p0
    );

    /// <summary>
    /// The enumerator has its own release call, separate from the retriever's destroy.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_InterfaceEnumeratorReleaseEnumerator", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void SelrafenCam_InterfaceEnumeratorReleaseEnumerator(
        SelrafenCam.InterfaceEnumerator* p0
    );

    /// <summary>
    /// Builds a device-info retriever for the interface at p1; unlike the interface retriever, it
    /// takes no type argument.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_DeviceInfoRetrieverConstruct", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void SelrafenCam_DeviceInfoRetrieverConstruct(
        SelrafenCam.DeviceInfoRetriever* p0,
        SelrafenCam.Interface* p1
    );

    /// <summary>
    /// The begin overload for device-info retrievers; its enumerator is walked with
    /// SelrafenCam_DeviceInfoEnumeratorNext.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_DeviceInfoRetrieverBegin", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenCam.DeviceInfoEnumerator* begin(
        SelrafenCam.DeviceInfoRetriever* p0
    );

    /// <summary>
    /// The destroy overload chosen when a DeviceInfoRetriever pointer is passed.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_DeviceInfoRetrieverDestroy", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void destroy(
        SelrafenCam.DeviceInfoRetriever* p0
    );

    /// <summary>
    /// Each call yields one DeviceInfo pointer from the enumerator.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_DeviceInfoEnumeratorNext", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenCam.DeviceInfo* SelrafenCam_DeviceInfoEnumeratorNext(
        SelrafenCam.DeviceInfoEnumerator* p0
    );

    /// <summary>
    /// Releases a device-info enumerator, apart from its retriever.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_DeviceInfoEnumeratorReleaseEnumerator", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void SelrafenCam_DeviceInfoEnumeratorReleaseEnumerator(
        SelrafenCam.DeviceInfoEnumerator* p0
    );

    /// <summary>
    /// p2 must be an unmanaged Cdecl function pointer taking (uint, void*, ulong, void*), so its
    /// target is a static method marked UnmanagedCallersOnly; p3 is an opaque pointer passed along
    /// with it.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_InterfaceRegisterEvent", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void SelrafenCam_InterfaceRegisterEvent(
        SelrafenCam.Interface* p0,
        uint p1,
        delegate* unmanaged[Cdecl]<uint, void*, ulong, void*, void> p2,
        void* p3
    );

    /// <summary>
    /// Deletes the native device; Device.DeleteDevice calls this before it frees its GCHandle.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_DeviceDeleteDevice", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void SelrafenCam_DeviceDeleteDevice(
        SelrafenCam.Device* p0
    );

    /// <summary>
    /// Returns the parameter array and writes a status code through p1; Device.GetCameraParameters
    /// passes the address of a stack local and hands both results to the Array wrapper.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_DeviceGetCameraParameters", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenGenParam.Array* SelrafenCam_DeviceGetCameraParameters(
        SelrafenCam.Device* p0,
        SelrafenCamErr* p1
    );

    /// <summary>
    /// Takes no status argument, so the Stream wrapper gets whatever pointer comes back.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_DeviceGetStream", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenCam.Stream* SelrafenCam_DeviceGetStream(
        SelrafenCam.Device* p0
    );

    /// <summary>
    /// Same callback shape as SelrafenCam_InterfaceRegisterEvent; Device.RegisterEvent passes
    /// &amp;Module1.OnDeviceEvent and a GCHandle for the Device as p3, and that handle is freed in
    /// DeleteDevice.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_DeviceRegisterEvent", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void SelrafenCam_DeviceRegisterEvent(
        SelrafenCam.Device* p0,
        uint p1,
        delegate* unmanaged[Cdecl]<uint, void*, ulong, void*, void> p2,
        void* p3
    );

    /// <summary>
    /// The name crosses as a null-terminated UTF-8 copy that the marshaler makes for the call; a
    /// status code comes back through p2.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_ArrayGetParam", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenGenParam.Param* SelrafenCam_ArrayGetParam(
        SelrafenGenParam.Array* p0,
        [MarshalAs(UnmanagedType.LPUTF8Str)] string p1,
        SelrafenCamErr* p2
    );

    /// <summary>
    /// Each ParamTo call takes and returns the same Param pointer type, with a status code through
    /// p1; the typed GetValue and SetValue calls below also take a Param pointer.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_ParamToBooleanParam", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenGenParam.Param* SelrafenCam_ParamToBooleanParam(
        SelrafenGenParam.Param* p0,
        SelrafenCamErr* p1
    );

    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_ParamToCommandParam", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenGenParam.Param* SelrafenCam_ParamToCommandParam(
        SelrafenGenParam.Param* p0,
        SelrafenCamErr* p1
    );

    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_ParamToEnumParam", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenGenParam.Param* SelrafenCam_ParamToEnumParam(
        SelrafenGenParam.Param* p0,
        SelrafenCamErr* p1
    );

    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_ParamToFloatParam", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenGenParam.Param* SelrafenCam_ParamToFloatParam(
        SelrafenGenParam.Param* p0,
        SelrafenCamErr* p1
    );

    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_ParamToIntParam", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenGenParam.Param* SelrafenCam_ParamToIntParam(
        SelrafenGenParam.Param* p0,
        SelrafenCamErr* p1
    );

    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_ParamToStringParam", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenGenParam.Param* SelrafenCam_ParamToStringParam(
        SelrafenGenParam.Param* p0,
        SelrafenCamErr* p1
    );

    /// <summary>
    /// The getters return only the value, with no status argument, while the setters return a
    /// SelrafenCamErr.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_IntParamGetValue", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern long SelrafenCam_IntParamGetValue(
        SelrafenGenParam.Param* p0
    );

    /// <summary>
    /// The status code is returned, not written through a pointer; Stream's calls check codes like
    /// this with SelrafenCameraException.ThrowIfFailed.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_IntParamSetValue", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenCamErr SelrafenCam_IntParamSetValue(
        SelrafenGenParam.Param* p0,
        long p1
    );

    /// <summary>
    /// Float values cross as double in both directions; the example sets ExposureTime to 7500
    /// through this pair and reads it back.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_FloatParamGetValue", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern double SelrafenCam_FloatParamGetValue(
        SelrafenGenParam.Param* p0
    );

    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_FloatParamSetValue", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenCamErr SelrafenCam_FloatParamSetValue(
        SelrafenGenParam.Param* p0,
        double p1
    );

    /// <summary>
    /// The bool result here, and the bool argument of the setter below, each cross as one byte
    /// through MarshalAs U1.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_BooleanParamGetValue", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static extern bool SelrafenCam_BooleanParamGetValue(
        SelrafenGenParam.Param* p0
    );

    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_BooleanParamSetValue", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenCamErr SelrafenCam_BooleanParamSetValue(
        SelrafenGenParam.Param* p0,
        [MarshalAs(UnmanagedType.U1)] bool p1
    );

    /// <summary>
    /// Returns a raw char pointer rather than a marshaled string, so the caller does the
    /// conversion.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_StringParamGetValue", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern sbyte* SelrafenCam_StringParamGetValue(
        SelrafenGenParam.Param* p0
    );

    /// <summary>
    /// The new value goes as a UTF-8 copy, as names do in SelrafenCam_ArrayGetParam.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_StringParamSetValue", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenCamErr SelrafenCam_StringParamSetValue(
        SelrafenGenParam.Param* p0,
        [MarshalAs(UnmanagedType.LPUTF8Str)] string p1
    );

    /// <summary>
    /// Enum values are read as strings and set by string below, so an enum value crosses as text,
    /// not as an integer.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_EnumParamGetValue", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern sbyte* SelrafenCam_EnumParamGetValue(
        SelrafenGenParam.Param* p0
    );

    /// <summary>
    /// The enum entry is given by name and marshaled to UTF-8 like the string setter.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_EnumParamSetValue", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenCamErr SelrafenCam_EnumParamSetValue(
        SelrafenGenParam.Param* p0,
        [MarshalAs(UnmanagedType.LPUTF8Str)] string p1
    );

    /// <summary>
    /// Runs a command parameter and reports back only a status code.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_CommandParamExecute", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenCamErr SelrafenCam_CommandParamExecute(
        SelrafenGenParam.Param* p0
    );

    /// <summary>
    /// p1 is the size that Stream.CreateBuffer passes and the status goes through p2; the returned
    /// pointer is the key under which Stream stores the managed Buffer.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_StreamCreateBuffer", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenCam.Buffer* SelrafenCam_StreamCreateBuffer(
        SelrafenCam.Stream* p0,
        ulong p1,
        SelrafenCamErr* p2
    );

    /// <summary>
    /// Stream.QueueBuffer passes the Buffer's impl pointer and throws when the status shows
    /// failure.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_StreamQueueBuffer", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenCamErr SelrafenCam_StreamQueueBuffer(
        SelrafenCam.Stream* p0,
        SelrafenCam.Buffer* p1
    );

    /// <summary>
    /// p1 is a timeout in milliseconds from Stream.GetBuffer, which treats a null return as failure
    /// with the reason in p2 and looks up any other pointer in its bufferMap.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_StreamGetBuffer", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenCam.Buffer* SelrafenCam_StreamGetBuffer(
        SelrafenCam.Stream* p0,
        int p1,
        SelrafenCamErr* p2
    );

    /// <summary>
    /// p1 and p2 come from the frame count and flags of Stream.StartAcquisition; the status code is
    /// returned.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_StreamStartAcquisition", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern SelrafenCamErr SelrafenCam_StreamStartAcquisition(
        SelrafenCam.Stream* p0,
        int p1,
        int p2
    );

    /// <summary>
    /// Returns nothing, so Stream.StopAcquisition has no status to check.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_StreamStopAcquisition", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void SelrafenCam_StreamStopAcquisition(
        SelrafenCam.Stream* p0,
        int p1
    );

    /// <summary>
    /// Stream.ReleaseStream calls this before it frees its GCHandle.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_StreamReleaseStream", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void SelrafenCam_StreamReleaseStream(
        SelrafenCam.Stream* p0
    );

    /// <summary>
    /// Stream.RegisterEvent passes &amp;Module1.OnStreamEvent and a GCHandle for the Stream as p3.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_StreamRegisterEvent", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void SelrafenCam_StreamRegisterEvent(
        SelrafenCam.Stream* p0,
        uint p1,
        delegate* unmanaged[Cdecl]<uint, void*, ulong, void*, void> p2,
        void* p3
    );

    /// <summary>
    /// The example reads width, height and imageData through a _SelrafenImage pointer of this type.
    /// </summary>
    [DllImport("SelrafenCam", EntryPoint = "SelrafenCam_BufferGetImage", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern _SelrafenImage* SelrafenCam_BufferGetImage(
        SelrafenCam.Buffer* p0
    );
    #endregion
}
