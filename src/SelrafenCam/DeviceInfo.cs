/*
 * Wraps a native device-info pointer and rejects null at construction. Dispose releases nothing,
 * so this wrapper never frees the pointer it holds.
 */
namespace Velbevik.SelrafenCam
{


    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using global::System.Runtime.InteropServices;

    public class DeviceInfo : IDisposable
    {

        internal unsafe global::SelrafenCam.DeviceInfo* impl;


       unsafe internal  DeviceInfo(global::SelrafenCam.DeviceInfo* devInfo )
        {
            impl = devInfo;
            if (impl == null)
            {
				// No error code is passed in, unlike Buffer and Device, so a null pointer is
				// always reported as STP_IPXCAM_NULL_POINTER.
				throw new SelrafenCameraException(SelrafenCamErr.STP_IPXCAM_NULL_POINTER);
			}
		}

        void release()
        {
        }

       

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }


        public void Dispose()
        {
            // Dispose of the managed and native resources.
            Dispose(true);

            GC.SuppressFinalize(this);
        }


    }

}
