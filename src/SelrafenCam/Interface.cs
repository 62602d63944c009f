/*
 * Wraps a native interface pointer, lists the device infos reachable through it, and registers
 * native interface events. RegisterEvent stores the handler under its event code and passes a
 * GCHandle to this object as the context pointer for the Module1.OnInterfaceEvent callback.
 */
namespace Velbevik.SelrafenCam
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using global::System.Runtime.InteropServices;


    public class Interface : IDisposable
    {
        internal unsafe global::SelrafenCam.Interface* impl;

        internal readonly Dictionary<int, EventHandler> eventHandler = new Dictionary<int, EventHandler>();

        internal global::System.Runtime.InteropServices.GCHandle gchThis;

        internal unsafe Interface(global::SelrafenCam.Interface* iface)
        {
            impl = iface;



            if (impl == null)
            {
                throw new SelrafenCameraException(SelrafenCamErr.STP_IPXCAM_NULL_POINTER);
            }
        }



        void release()
        {
        }


        public unsafe IEnumerable<DeviceInfo> GetDeviceInfoList()
        {
            // Each call builds a new DeviceInfoEnumerable with its own native retriever, which is
            // freed only when that enumerable is disposed.
            return new DeviceInfoEnumerable(impl);
        }


        public unsafe void RegisterEvent(uint eventType, EventHandler handler)
        {
            // Indexer assignment replaces any earlier handler for the same code instead of
            // throwing on a duplicate.
            eventHandler[(int)eventType] = handler;
            // One handle is allocated on the first registration and reused later, so every
            // registration passes the same context pointer.
            if (!gchThis.IsAllocated)
            {
                gchThis = GCHandle.Alloc(this);
            }
            Module1.SelrafenCam_InterfaceRegisterEvent(impl, eventType, &Module1.OnInterfaceEvent, (void*)GCHandle.ToIntPtr(gchThis));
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
