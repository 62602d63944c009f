// The native types of the SelrafenCam SDK that the wrapper hands to and gets from its native calls.

/// <summary>
/// Result of a native call: 0 is success, every other value is a failure.
/// </summary>
public enum SelrafenCamErr
{
    STP_IPXCAM_SUCCESS = 0,
    STP_IPXCAM_NULL_POINTER = 1,
    STP_IPXCAM_ACCESS_DENIED = 2,
    STP_IPXCAM_NOT_FOUND = 3,
    STP_IPXCAM_WRONG_TYPE = 4,
    STP_IPXCAM_INVALID_ARGUMENT = 5,
    STP_IPXCAM_TIMEOUT = 6
}

/// <summary>
/// The image of a filled buffer, as Image.GetImpl points at it: width × height pixels of one byte.
/// </summary>
public unsafe struct _SelrafenImage
{
    public uint width;
    public uint height;
    public byte* imageData;
    public ulong imageSize;
}

namespace SelrafenCam
{
    internal struct System { }
    internal struct Device { }
    internal struct DeviceInfo { }
    internal struct Interface { }
    internal struct Stream { }
    internal struct Buffer { }
    internal struct InterfaceRetriever { }
    internal struct DeviceInfoRetriever { }
    internal struct InterfaceEnumerator { }
    internal struct DeviceInfoEnumerator { }

    // Same values as Velbevik.SelrafenCam.InterfaceType and Velbevik.SelrafenCam.DeviceAccess.
    internal enum InterfaceType { }
    internal enum DeviceAccess { }
}

namespace SelrafenGenParam
{
    internal struct Array { }
    internal struct Param { }
}
