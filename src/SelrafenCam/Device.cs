/*
 * Wraps a native device pointer as a disposable object and publishes the numeric event codes that
 * callers pass when they register events. Construction throws with the supplied native error code
 * on a null pointer, and disposing calls DeleteDevice.
 */
namespace Velbevik.SelrafenCam
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using global::System.Runtime.InteropServices;


    public partial class Device : IDisposable
    {
		public static uint
			GenICamEvent,
			CameraConnected,
			CameraDisconnected;


		/// <summary>
		/// The codes are set once, before the class is first used; they are public static fields,
		/// not constants, so any code can overwrite them.
		/// </summary>
		static Device()
        {
            CameraDisconnected = 1004;
            CameraConnected = 1003;
            GenICamEvent = 1002;
        }


        internal unsafe global::SelrafenCam.Device* impl;

        internal readonly Dictionary<int, EventHandler> eventHandler = new Dictionary<int, EventHandler>();
		internal GCHandle gchThis;

        internal unsafe Device(global::SelrafenCam.Device* device, SelrafenCamErr err ) 
        {
            impl = device;
            if (impl == null)
            {
				throw new SelrafenCameraException(err);
			}
		}


		
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // DeleteDevice is reached only through Dispose(true), so this class never releases a
            // Device that is not disposed.
            if (disposing)  //automatic
            {
                //Managed objects cleanup code.
                DeleteDevice();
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
