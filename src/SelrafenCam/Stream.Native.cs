/*
 * Wraps the native stream pointer impl for buffers, acquisition and events. CreateBuffer records
 * each native buffer pointer with its managed Buffer in bufferMap, and GetBuffer turns the pointer
 * the SDK hands back into that same object, so it only finds buffers recorded this way. Failed
 * status codes become SelrafenCameraException through ThrowIfFailed. ReleaseStream frees the
 * native stream, then the GCHandle that RegisterEvent allocated.
 */
namespace Velbevik.SelrafenCam
{
    using global::System;
    using global::System.Runtime.InteropServices;


    public partial class Stream
    {
        /// <summary>
        /// pPrivate is kept with the buffer: GetBuffer returns this same Buffer, whose GetUserPtr
        /// gives it back.
        /// </summary>
        public unsafe Buffer CreateBuffer(ulong size, object pPrivate)
        {
            SelrafenCamErr err;
            global::SelrafenCam.Buffer* native = Module1.SelrafenCam_StreamCreateBuffer(impl, size, &err);
            Buffer buffer = new Buffer(native, pPrivate, err);
            // Keyed by the native pointer, so GetBuffer can map the SDK's returned pointer back to
            // this object and its pPrivate.
            bufferMap.Add((IntPtr)native, buffer);
            return buffer;
        }

        public unsafe void QueueBuffer(Buffer buffer)
        {
            SelrafenCameraException.ThrowIfFailed(Module1.SelrafenCam_StreamQueueBuffer(impl, buffer.impl));
        }

        public unsafe Buffer GetBuffer(int timeoutMs)
        {
            SelrafenCamErr err;
            global::SelrafenCam.Buffer* native = Module1.SelrafenCam_StreamGetBuffer(impl, timeoutMs, &err);
            // A null result is taken as failure, and err holds the code the exception carries.
            if (native == null)
            {
                throw new SelrafenCameraException(err);
            }
            return bufferMap[(IntPtr)native];
        }

        public unsafe void StartAcquisition(Int32 iNumFramesToAcquire, Int32 iFlags)
        {
            SelrafenCameraException.ThrowIfFailed(Module1.SelrafenCam_StreamStartAcquisition(impl, iNumFramesToAcquire, iFlags));
        }

        public unsafe void StopAcquisition(Int32 iFlags)
        {
            Module1.SelrafenCam_StreamStopAcquisition(impl, iFlags);
        }

        public unsafe void RegisterEvent(uint eventType, EventHandler handler)
        {
            eventHandler[(int)eventType] = handler;
            if (!gchThis.IsAllocated)
            {
                gchThis = GCHandle.Alloc(this);
            }
            Module1.SelrafenCam_StreamRegisterEvent(impl, eventType, &Module1.OnStreamEvent, (void*)GCHandle.ToIntPtr(gchThis));
        }

        unsafe void ReleaseStream()
        {
            Module1.SelrafenCam_StreamReleaseStream(impl);
            if (gchThis.IsAllocated)
            {
                gchThis.Free();
            }
        }
    }
}
