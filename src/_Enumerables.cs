/*
 * Adapts native retriever and enumerator objects to IEnumerable and IEnumerator so interfaces and
 * device infos work with foreach and LINQ. Each enumerable allocates 64 bytes with Module1.@new,
 * constructs a native retriever in that memory, and frees it on Dispose with destroy and then
 * delete. GetEnumerator gets a native enumerator from the retriever through Module1.begin and
 * wraps it. The enumerators keep the current item and an overflow flag, and disposing them calls
 * ReleaseEnumerator.
 */
namespace Velbevik
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Velbevik.SelrafenCam;





    //*** InterfaceEnumerable ***//
		internal class InterfaceEnumerable : IEnumerable<Interface>, IDisposable
    {
        unsafe global::SelrafenCam.InterfaceRetriever* retriever;

        internal unsafe InterfaceEnumerable(global::SelrafenCam.System* system, InterfaceType type)
        {
            // Raw memory is allocated first and the native constructor runs on it second; the
            // 64-byte size has to match the size given to delete in Dispose.
            retriever = (global::SelrafenCam.InterfaceRetriever*)Module1.@new(64);
            Module1.SelrafenCam_InterfaceRetrieverConstruct(retriever, system, (global::SelrafenCam.InterfaceType)type);
        }

        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Cleanup runs only on Dispose(true), and the class has no finalizer, so an enumerable
            // that is never disposed keeps its native retriever.
            if (disposing)  //automatic
            {
                //Native objects cleanup code.
                if (retriever != null)
                {
                    // The destructor has to run before delete frees the memory, mirroring
                    // construction; the reverse order would destroy an object in freed memory.
                    Module1.destroy (retriever);
                    Module1.delete (retriever, 64);
                    // Setting the pointer to null makes a second Dispose do nothing instead of
                    // freeing the memory twice.
                    retriever = null;
                }
            }


        }


        public void Dispose()
        {
            // Dispose of the managed and native resources.
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        public virtual unsafe IEnumerator<Interface> GetEnumerator()
        {
            // Each call starts a fresh native enumerator from the same retriever, so the retriever
            // must not be disposed before enumeration begins.
            global::SelrafenCam.InterfaceEnumerator* myEnum = Module1.begin(retriever);
            return new InterfaceEnumerator(myEnum);
        }

        //general version of GetEnumerator(), just for non-templated methods to be able to call it.
        public virtual global::System.Collections.IEnumerator EnumerableGetEnumerator ()
        {
            return GetEnumerator();
        }

        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
        {
            // Going through the virtual EnumerableGetEnumerator means an override of GetEnumerator
            // also applies to non-generic enumeration.
            return EnumerableGetEnumerator();
        }
    }

    //*** DeviceInfoEnumerable ***//
		internal class DeviceInfoEnumerable : IEnumerable<DeviceInfo>, IDisposable
    {
        unsafe global::SelrafenCam.DeviceInfoRetriever* retriever;

        internal unsafe DeviceInfoEnumerable(global::SelrafenCam.Interface* iface)
        {
            retriever = (global::SelrafenCam.DeviceInfoRetriever*)Module1.@new(64);
            // Same allocate-then-construct sequence as InterfaceEnumerable, with the retriever
            // built for the given interface pointer.
            Module1.SelrafenCam_DeviceInfoRetrieverConstruct(retriever, iface);
        }

        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)  //automatic
            {
                //Native objects cleanup code.
                if (retriever != null)
                {
                    // Same destroy-then-delete order and null guard as in InterfaceEnumerable.
                    Module1.destroy (retriever);
                    Module1.delete (retriever, 64);
                    retriever = null;
                }
            }


        }


        public void Dispose()
        {
            // Dispose of the managed and native resources.
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        public virtual unsafe IEnumerator<DeviceInfo> GetEnumerator()
        {
            // A new native enumerator is made per call, and DeviceInfoEnumerator throws if begin
            // returns null.
            global::SelrafenCam.DeviceInfoEnumerator* myEnum = Module1.begin(retriever);
            return new DeviceInfoEnumerator(myEnum);
        }
        public virtual global::System.Collections.IEnumerator EnumerableGetEnumerator()
        {
            return GetEnumerator();
        }

        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
        {
            return EnumerableGetEnumerator();
        }
    }

    //*** InterfaceEnumerator ***//
		internal partial class InterfaceEnumerator : IEnumerator<Interface>, IDisposable
    {
        unsafe global::SelrafenCam.InterfaceEnumerator* impl;
        /// <summary>
        /// Reset clears this flag together with current; current stays null until the enumerator
        /// produces an item.
        /// </summary>
        bool overflow = false;
        Interface current = null;

        public unsafe InterfaceEnumerator (global::SelrafenCam.InterfaceEnumerator* cppEnum)
        {
            impl = cppEnum;
            // A null native enumerator is rejected here, so later calls can use impl without
            // checking it.
            if (impl == null)
            {
                throw new SelrafenCameraException(SelrafenCamErr.STP_IPXCAM_NULL_POINTER);
            }
        }


        public virtual void Reset()
        {

            // Only the managed fields are cleared; impl is left untouched, so Reset does not
            // rewind the native enumerator.
            current = null;
            overflow = false;
        }


        public virtual Interface Current
        {
            get { return current; }
        }
        object global::System.Collections.IEnumerator.Current
        {
					get { return Current; }
				}

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // ReleaseEnumerator runs only on Dispose(true); foreach calls Dispose on the
            // enumerator when the loop ends.
            if (disposing)  //automatic
            {
                //Native objects cleanup code.
                ReleaseEnumerator();
            }


        }


        public void Dispose()
        {
            // Dispose of the managed and native resources.
            Dispose(true);

            GC.SuppressFinalize(this);
        }

    }

    //*** DeviceInfoEnumerator ***//
		internal partial class DeviceInfoEnumerator : IEnumerator<DeviceInfo>, IDisposable
    {
        unsafe global::SelrafenCam.DeviceInfoEnumerator* impl;
        bool overflow = false;
        DeviceInfo current = null;

        public unsafe DeviceInfoEnumerator (global::SelrafenCam.DeviceInfoEnumerator* cppEnum)
        {
            impl = cppEnum;
            if (impl == null)
            {
                throw new SelrafenCameraException(SelrafenCamErr.STP_IPXCAM_NULL_POINTER);
            }
        }


        public virtual void Reset()
        {

            // As in InterfaceEnumerator, only the managed state is cleared and the native
            // enumerator is left as it is.
            current = null;
            overflow = false;
        }


        public virtual DeviceInfo Current
        {
            get { return current; }
        }
        object global::System.Collections.IEnumerator.Current
        {
					get { return Current; }
				}

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)  //automatic
            {
                //Native objects cleanup code.
                ReleaseEnumerator();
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
