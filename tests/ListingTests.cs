/*
 * Checks interface listing against the sample: eth0 has cameras S1 and S2, usb0 has S3, and there
 * is no CoaXPress interface.
 */
using System.Linq;
using Xunit;

namespace Velbevik.Tests
{
    public class ListingTests
    {
        [Fact]
        public void ListsInterfacesOfAllOrOneKindAndTheCamerasOnEach()
        {
            Cameras.Use(Cameras.Sample);
            using (SelrafenCam.System system = new SelrafenCam.System())
            {
                var all = system.GetInterfaceList();
                Assert.Equal(new[] { 2, 1 }, all.Select(i => i.GetDeviceInfoList().Count()));
                // Enumerating again gives the same counts, so each enumeration starts afresh.
                Assert.Equal(new[] { 2, 1 }, all.Select(i => i.GetDeviceInfoList().Count()));

                var usb = system.GetInterfaceList(SelrafenCam.InterfaceType.USB3Vision);
                Assert.Equal(new[] { 1 }, usb.Select(i => i.GetDeviceInfoList().Count()));
                // A type with no interfaces gives an empty list rather than an error.
                Assert.Empty(system.GetInterfaceList(SelrafenCam.InterfaceType.CoaXPress));
            }
        }
    }
}
