/*
 * Checks when a System reads the cameras file, and what happens when the file can't be read.
 */
using System.Linq;
using Xunit;

namespace Velbevik.Tests
{
    public class SystemTests
    {
        [Fact]
        public void ClosingTheLastOpenSystemMakesTheNextOneReadTheCamerasFileAgain()
        {
            Cameras.Use("interface GigEVision eth0");
            using (SelrafenCam.System first = new SelrafenCam.System())
            {
                // While the first System is open, a second one ignores the rewritten file and
                // still lists a single interface.
                Cameras.Use("interface GigEVision eth0", "interface USB3Vision usb0");
                using (SelrafenCam.System second = new SelrafenCam.System())
                {
                    Assert.Single(second.GetInterfaceList());
                }
                Assert.Single(first.GetInterfaceList());
            }
            // With every System closed, a new one reads the file again and sees both interfaces.
            using (SelrafenCam.System system = new SelrafenCam.System())
            {
                Assert.Equal(2, system.GetInterfaceList().Count());
            }
        }

        [Fact]
        public void UnreadableCamerasFileThrowsNullPointer()
        {
            Cameras.UseFile("/nonexistent/cameras.txt");
            // An unreadable cameras file makes the System constructor throw
            // STP_IPXCAM_NULL_POINTER.
            Cameras.AssertFails(SelrafenCamErr.STP_IPXCAM_NULL_POINTER, () => new SelrafenCam.System());
        }
    }
}
