/*
 * Steps the native interface and device-info enumerators one item at a time, wraps each native
 * item in its managed class, and releases the native enumerator through its own native call.
 */
namespace Velbevik
{
    using Velbevik.SelrafenCam;


    internal partial class InterfaceEnumerator
    {
        public virtual unsafe bool MoveNext()
        {
            global::SelrafenCam.Interface* next = Module1.SelrafenCam_InterfaceEnumeratorNext(impl);
            // A null next pointer ends the enumeration. overflow records that the end was passed,
            // and current keeps its last item.
            if (next == null)
            {
                overflow = true;
                return false;
            }
            current = new Interface(next);
            return true;
        }

        unsafe void ReleaseEnumerator()
        {
            Module1.SelrafenCam_InterfaceEnumeratorReleaseEnumerator(impl);
        }
    }

    internal partial class DeviceInfoEnumerator
    {
        public virtual unsafe bool MoveNext()
        {
            global::SelrafenCam.DeviceInfo* next = Module1.SelrafenCam_DeviceInfoEnumeratorNext(impl);
            // Ends the same way as the interface enumerator: a null pointer sets overflow and
            // leaves current unchanged.
            if (next == null)
            {
                overflow = true;
                return false;
            }
            current = new DeviceInfo(next);
            return true;
        }

        unsafe void ReleaseEnumerator()
        {
            Module1.SelrafenCam_DeviceInfoEnumeratorReleaseEnumerator(impl);
        }
    }
}
