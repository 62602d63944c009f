namespace Velbevik
{
    using System;

    /// <summary>
    /// Thrown when a native call fails; ErrorCode is the native call's own reason.
    /// </summary>
    public class SelrafenCameraException : Exception
    {
        public SelrafenCamErr ErrorCode { get; }

        public SelrafenCameraException(SelrafenCamErr err) : base(err.ToString())
        {
            ErrorCode = err;
        }

        internal static void ThrowIfFailed(SelrafenCamErr err)
        {
            if (err != SelrafenCamErr.STP_IPXCAM_SUCCESS)
            {
                throw new SelrafenCameraException(err);
            }
        }
    }
}
