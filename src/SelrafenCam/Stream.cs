/*
 * Wraps a native stream pointer and offers shorter overloads that forward to the full
 * StartAcquisition and StopAcquisition signatures with default arguments. It also holds per-stream
 * state: event handlers by code, a GCHandle to itself, a map from native buffer addresses to
 * Buffer wrappers and a map from integer keys to private objects. Disposing calls ReleaseStream.
 */
namespace Velbevik.SelrafenCam
{
    using global::System;
    using global::System.Collections.Generic;

    using global::System.Text;

    using global::System.Runtime.InteropServices;



    public partial class Stream : IDisposable
    {
        internal unsafe global::SelrafenCam.Stream* impl;

        internal readonly Dictionary<int, EventHandler> eventHandler = new Dictionary<int, EventHandler>();
        internal GCHandle gchThis;



        internal unsafe Stream(global::SelrafenCam.Stream* stream)	// this c'tor is only for internal use!!!
        {
            impl = stream;


            if (impl == null)
            {
                throw new SelrafenCameraException(SelrafenCamErr.STP_IPXCAM_NULL_POINTER);
            }
        }


        public void StartAcquisition()
        {
            StartAcquisition(-1, 0);
        }

        public void StartAcquisition(Int32 iNumFramesToAcquire)
        {
            StartAcquisition(iNumFramesToAcquire, 0);
        }

        public void StopAcquisition()
        {
            StopAcquisition(0);
        }


        /// <summary>
        /// Keyed by native buffer address; as a Dictionary it holds at most one Buffer wrapper per
        /// address.
        /// </summary>
        private readonly Dictionary<IntPtr, Buffer> bufferMap = new Dictionary<IntPtr, Buffer>();
        private readonly Dictionary<int, object> privateMap = new Dictionary<int, object>();



        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // ReleaseStream is reached only through Dispose(true).
            if (disposing)  //automatic
            {
                //Managed objects cleanup code.
                ReleaseStream();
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
