/*
 * Wraps a native image pointer and hands it back raw through GetImpl for use in native calls;
 * Dispose releases nothing.
 */
namespace Velbevik.SelrafenCam
{

    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using global::System.Runtime.InteropServices;
    using global::System.IO;


    public class Image : IDisposable
    {

        internal unsafe _SelrafenImage* impl;


       unsafe internal  Image(_SelrafenImage* img)	// this c'tor is only for internal use!!!
        {
            // There is no null check here, unlike the other wrappers, so an Image can hold a null
            // pointer and GetImpl then returns null.
            impl = img;

        }


       void release()
       {
       }


		public unsafe void* GetImpl()
        {
            return impl;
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
