/*
 * Forwards System's calls to the native library: listing the interfaces of one type, opening a
 * device on a listed camera with an access mode, and closing the native system.
 */
using System.Collections.Generic;


namespace Velbevik.SelrafenCam
{
    public partial class System
    {
        public unsafe IEnumerable<Interface> GetInterfaceList(InterfaceType type)
        {
            return new InterfaceEnumerable(impl, type);
        }

        /// <summary>
        /// A refused open throws with the native reason, such as STP_IPXCAM_ACCESS_DENIED.
        /// </summary>
        public unsafe Device CreateDevice(DeviceInfo deviceInfo, DeviceAccess access)
        {
            SelrafenCamErr err;
            // The access value is cast straight to the native enum, so both enums must keep the
            // same numbers; err is filled by the native call and handed to Device along with the
            // pointer.
            global::SelrafenCam.Device* device = Module1.SelrafenCam_CreateDevice(deviceInfo.impl, (global::SelrafenCam.DeviceAccess)access, &err);
            return new Device(device, err);
        }

        unsafe void CloseSystem()
        {
            Module1.SelrafenCam_SystemCloseSystem(impl);
        }
    }
}
