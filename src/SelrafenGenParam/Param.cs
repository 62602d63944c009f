/*
 * Wraps native camera parameters in typed classes. The Param base holds the native pointer, and
 * every constructor funnels through one null check that throws the native error, so no instance
 * exists without a handle. Each ToXxxParam asks the native side to convert the handle and builds
 * the matching subclass through that same check, so a conversion that fails throws. The getters
 * return native values as they are. The setters and Execute pass the native result code to
 * ThrowIfFailed. The string-valued getters turn a native UTF-8 pointer into a managed string.
 */
using System;
using System.Runtime.InteropServices;

namespace Velbevik.SelrafenGenParam
{
    /// <summary>
    /// A camera parameter of Array.GetParam; each ToXxxParam throws STP_IPXCAM_WRONG_TYPE when the
    /// parameter is of another type. Writes through a ReadOnly device throw STP_IPXCAM_ACCESS_DENIED.
    /// </summary>
    public class Param
    {
        /// <summary>
        /// Native handle; it is non-null in every constructed instance, because the constructor
        /// throws otherwise.
        /// </summary>
        internal unsafe global::SelrafenGenParam.Param* impl;

        internal unsafe Param(global::SelrafenGenParam.Param* param, SelrafenCamErr err)
        {
            impl = param;

            // err is only read when the pointer is null, so its value after a successful call does
            // not matter.
            if (impl == null)
            {
                throw new SelrafenCameraException(err);
            }
        }

        /// <summary>
        /// Each ToXxxParam passes this handle to its native conversion, and the new subclass's
        /// constructor runs the same null check.
        /// </summary>
        public unsafe BooleanParam ToBooleanParam()
        {
            SelrafenCamErr err;
            global::SelrafenGenParam.Param* param = Module1.SelrafenCam_ParamToBooleanParam(impl, &err);
            return new BooleanParam(param, err);
        }

        public unsafe CommandParam ToCommandParam()
        {
            SelrafenCamErr err;
            global::SelrafenGenParam.Param* param = Module1.SelrafenCam_ParamToCommandParam(impl, &err);
            return new CommandParam(param, err);
        }

        public unsafe EnumParam ToEnumParam()
        {
            SelrafenCamErr err;
            global::SelrafenGenParam.Param* param = Module1.SelrafenCam_ParamToEnumParam(impl, &err);
            return new EnumParam(param, err);
        }

        public unsafe FloatParam ToFloatParam()
        {
            SelrafenCamErr err;
            global::SelrafenGenParam.Param* param = Module1.SelrafenCam_ParamToFloatParam(impl, &err);
            return new FloatParam(param, err);
        }

        public unsafe IntParam ToIntParam()
        {
            SelrafenCamErr err;
            global::SelrafenGenParam.Param* param = Module1.SelrafenCam_ParamToIntParam(impl, &err);
            return new IntParam(param, err);
        }

        public unsafe StringParam ToStringParam()
        {
            SelrafenCamErr err;
            global::SelrafenGenParam.Param* param = Module1.SelrafenCam_ParamToStringParam(impl, &err);
            return new StringParam(param, err);
        }
    }

    public class BooleanParam : Param
    {
        internal unsafe BooleanParam(global::SelrafenGenParam.Param* param, SelrafenCamErr err) : base(param, err)
        {
        }

        /// <summary>
        /// The value is returned as the native call gives it; only the setters report failures.
        /// </summary>
        public unsafe bool GetValue()
        {
            return Module1.SelrafenCam_BooleanParamGetValue(impl);
        }

        public unsafe void SetValue(bool value)
        {
            // ThrowIfFailed throws on every result except STP_IPXCAM_SUCCESS. The parameter tests
            // show that a refused write leaves the old value in place.
            SelrafenCameraException.ThrowIfFailed(Module1.SelrafenCam_BooleanParamSetValue(impl, value));
        }
    }

    public class IntParam : Param
    {
        internal unsafe IntParam(global::SelrafenGenParam.Param* param, SelrafenCamErr err) : base(param, err)
        {
        }

        public unsafe long GetValue()
        {
            return Module1.SelrafenCam_IntParamGetValue(impl);
        }

        public unsafe void SetValue(long value)
        {
            SelrafenCameraException.ThrowIfFailed(Module1.SelrafenCam_IntParamSetValue(impl, value));
        }
    }

    public class FloatParam : Param
    {
        internal unsafe FloatParam(global::SelrafenGenParam.Param* param, SelrafenCamErr err) : base(param, err)
        {
        }

        public unsafe double GetValue()
        {
            return Module1.SelrafenCam_FloatParamGetValue(impl);
        }

        public unsafe void SetValue(double value)
        {
            SelrafenCameraException.ThrowIfFailed(Module1.SelrafenCam_FloatParamSetValue(impl, value));
        }
    }

    /// <summary>
    /// An enum's values are its entries' symbolic strings; a value outside them throws
    /// STP_IPXCAM_INVALID_ARGUMENT.
    /// </summary>
    public class EnumParam : Param
    {
        internal unsafe EnumParam(global::SelrafenGenParam.Param* param, SelrafenCamErr err) : base(param, err)
        {
        }

        public unsafe String GetValue()
        {
            // The native call returns a pointer to a NUL-terminated UTF-8 string. PtrToStringUTF8
            // copies it into a managed string and gives null for a null pointer.
            return Marshal.PtrToStringUTF8((IntPtr)Module1.SelrafenCam_EnumParamGetValue(impl));
        }

        public unsafe void SetValue(String value)
        {
            // On the sample camera, "Mono16" is accepted and "RGB8" fails with
            // STP_IPXCAM_INVALID_ARGUMENT.
            SelrafenCameraException.ThrowIfFailed(Module1.SelrafenCam_EnumParamSetValue(impl, value));
        }
    }

    public class StringParam : Param
    {
        internal unsafe StringParam(global::SelrafenGenParam.Param* param, SelrafenCamErr err) : base(param, err)
        {
        }

        public unsafe String GetValue()
        {
            // Uses the same UTF-8 conversion as EnumParam.GetValue.
            return Marshal.PtrToStringUTF8((IntPtr)Module1.SelrafenCam_StringParamGetValue(impl));
        }

        public unsafe void SetValue(String value)
        {
            SelrafenCameraException.ThrowIfFailed(Module1.SelrafenCam_StringParamSetValue(impl, value));
        }
    }

    public class CommandParam : Param
    {
        internal unsafe CommandParam(global::SelrafenGenParam.Param* param, SelrafenCamErr err) : base(param, err)
        {
        }

        /// <summary>
        /// Raises Device.GenICamEvent on the device, with the command's name as data.
        /// </summary>
        public unsafe void Execute()
        {
            // Through a ReadOnly device this is refused with STP_IPXCAM_ACCESS_DENIED, just like a
            // write.
            SelrafenCameraException.ThrowIfFailed(Module1.SelrafenCam_CommandParamExecute(impl));
        }
    }
}
