/*
 * Looks up a camera parameter by name in an Array through the native library.
 */
using System;

namespace Velbevik.SelrafenGenParam
{
    public partial class Array
    {
        /// <summary>
        /// An unknown name throws STP_IPXCAM_NOT_FOUND.
        /// </summary>
        public unsafe Param GetParam(String name)
        {
            SelrafenCamErr err;
            global::SelrafenGenParam.Param* param = Module1.SelrafenCam_ArrayGetParam(impl, name, &err);
            // Param's constructor throws err when the native pointer is null.
            return new Param(param, err);
        }
    }
}
