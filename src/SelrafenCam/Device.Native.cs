/*
 * Wraps the native device pointer impl: GetCameraParameters and GetStream turn what the SDK
 * returns into wrapper objects, and the status code goes along to the Array. RegisterEvent stores
 * the handler under its event number, allocates one GCHandle to this object on first use and
 * passes it to the SDK with Module1.OnDeviceEvent. DeleteDevice deletes the native device first
 * and then frees that handle.
 */
namespace Velbevik.SelrafenCam
{
    using global::System.Runtime.InteropServices;


    public partial class Device
    {
        public unsafe Velbevik.SelrafenGenParam.Array GetCameraParameters()
        {
            SelrafenCamErr err;
            global::SelrafenGenParam.Array* array = Module1.SelrafenCam_DeviceGetCameraParameters(impl, &err);
            return new Velbevik.SelrafenGenParam.Array(array, err);
        }

        public unsafe Stream GetStream()
        {
            return new Stream(Module1.SelrafenCam_DeviceGetStream(impl));
        }

        public unsafe void RegisterEvent(uint eventType, EventHandler handler)
        {
            eventHandler[(int)eventType] = handler;
            if (!gchThis.IsAllocated)
            {
                gchThis = GCHandle.Alloc(this);
            }
            Module1.SelrafenCam_DeviceRegisterEvent(impl, eventType, &Module1.OnDeviceEvent, (void*)GCHandle.ToIntPtr(gchThis));
        }

        unsafe void DeleteDevice()
        {
            Module1.SelrafenCam_DeviceDeleteDevice(impl);
            if (gchThis.IsAllocated)
            {
                gchThis.Free();
            }
        }
    }
}
