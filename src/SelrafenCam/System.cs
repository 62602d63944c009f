/*
 * Provides the entry point of the camera API. Constructing System obtains the native system
 * pointer from Module1.SelrafenCam_GetSystem and throws if it is null, and GetInterfaceList with
 * no argument asks for all interface types. Disposing calls CloseSystem.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace Velbevik.SelrafenCam
{
    public partial class System : IDisposable
    {
        internal unsafe global::SelrafenCam.System* impl;

        public unsafe System()
        {

            impl = Module1.SelrafenCam_GetSystem();
            if (impl == null)
            {
                throw new SelrafenCameraException(SelrafenCamErr.STP_IPXCAM_NULL_POINTER);
            }

        }

        public IEnumerable<Interface> GetInterfaceList()
        {
            return GetInterfaceList(InterfaceType.AllInterfaces);
        }

        public unsafe DeviceInfo newDeviceInfo(void* di)
        {
            // The untyped pointer is cast without any type check; only a null value is caught, by
            // the DeviceInfo constructor.
            return new DeviceInfo((global::SelrafenCam.DeviceInfo*)di);
        }

        public unsafe void* GetImpl()
        {
            return impl;
        }


        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)  //automatic
            {
                //Managed objects cleanup code.
                CloseSystem();
            }


        }


        public void Dispose()
        {
            // Dispose of the managed and native resources.
            Dispose(true);

            GC.SuppressFinalize(this);
        }

    }
}
