/*
 * Wraps a native buffer pointer together with a caller-supplied object, so the caller can get that
 * object back with GetUserPtr and read the buffer's image through GetImage. The constructor throws
 * with the given native error code when the pointer is null, so every constructed Buffer holds a
 * non-null pointer.
 */
namespace Velbevik.SelrafenCam
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Runtime.InteropServices;


    public class Buffer : IDisposable
    {
        internal unsafe global::SelrafenCam.Buffer* impl;
        internal object pPrivate;

        internal unsafe Buffer (global::SelrafenCam.Buffer* buffer, object pPrivate, SelrafenCamErr err)
        {
            impl = buffer;
            this.pPrivate = pPrivate;
            if (impl == null)
            {
				throw new SelrafenCameraException(err);
			}
		}

        void release()
        {
        }
        public object GetUserPtr()
        {
            // extract back the kept private object from the buffer
            return pPrivate;
        }

        public unsafe Image GetImage()
        {
            // The returned image pointer is wrapped as it is, because the Image constructor does
            // not check it for null.
            return new Image(Module1.SelrafenCam_BufferGetImage(impl));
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
