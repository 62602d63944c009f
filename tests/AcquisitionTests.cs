/*
 * Checks image acquisition on the sample's first camera. Buffers the caller creates are queued,
 * filled with frames and handed back in queue order. A counted acquisition stops after its count;
 * one without a count runs until it is stopped.
 */
using System.Linq;
using Xunit;

namespace Velbevik.Tests
{
    public class AcquisitionTests
    {
        // Sample's first camera: 8 x 4 frames.
        static SelrafenCam.Device OpenFirstCamera(SelrafenCam.System system)
        {
            return system.CreateDevice(system.GetInterfaceList().First().GetDeviceInfoList().First(), SelrafenCam.DeviceAccess.Control);
        }

        static unsafe void AssertFrame(SelrafenCam.Buffer buffer, int n)
        {
            // GetImpl points at a _SelrafenImage. In frame n, pixel (x, y) holds (n + x + y) &
            // 0xFF at index y * 8 + x. For example, frame 2 at x = 7, y = 3 holds 12 at index 31.
            _SelrafenImage* image = (_SelrafenImage*)buffer.GetImage().GetImpl();
            Assert.Equal(8u, image->width);
            Assert.Equal(4u, image->height);
            Assert.Equal(32ul, image->imageSize);
            for (int y = 0; y < 4; y++)
                for (int x = 0; x < 8; x++)
                    Assert.Equal((byte)((n + x + y) & 0xFF), image->imageData[y * 8 + x]);
        }

        [Fact]
        public void FramesOfACountedAcquisitionComeBackInTheCallersBuffersOfAFramesSize()
        {
            Cameras.Use(Cameras.Sample);
            using (SelrafenCam.System system = new SelrafenCam.System())
            using (SelrafenCam.Device device = OpenFirstCamera(system))
            using (SelrafenCam.Stream stream = device.GetStream())
            {
                // A frame needs 8 * 4 = 32 bytes, so a 31-byte buffer is refused when queued,
                // while buffers of 32 and 40 bytes are accepted.
                SelrafenCam.Buffer small = stream.CreateBuffer(31, "small");
                Cameras.AssertFails(SelrafenCamErr.STP_IPXCAM_INVALID_ARGUMENT, () => stream.QueueBuffer(small));
                stream.QueueBuffer(stream.CreateBuffer(32, "first"));
                stream.QueueBuffer(stream.CreateBuffer(40, "second"));
                stream.StartAcquisition(3);
                // Buffers come back in queue order and each one is requeued after use, so the
                // third frame arrives in "first" again.
                string[] tags = { "first", "second", "first" };
                for (int n = 0; n < 3; n++)
                {
                    SelrafenCam.Buffer buffer = stream.GetBuffer(1000);
                    Assert.Equal(tags[n], buffer.GetUserPtr());
                    AssertFrame(buffer, n);
                    stream.QueueBuffer(buffer);
                }
                // After the count of 3 frames, no buffer arrives, so the wait times out.
                Cameras.AssertFails(SelrafenCamErr.STP_IPXCAM_TIMEOUT, () => stream.GetBuffer(1000));
            }
        }

        [Fact]
        public void AcquisitionWithoutACountDeliversUntilStopped()
        {
            Cameras.Use(Cameras.Sample);
            using (SelrafenCam.System system = new SelrafenCam.System())
            using (SelrafenCam.Device device = OpenFirstCamera(system))
            using (SelrafenCam.Stream stream = device.GetStream())
            {
                SelrafenCam.Buffer buffer = stream.CreateBuffer(32, null);
                stream.StartAcquisition();
                for (int n = 0; n < 5; n++)
                {
                    // The one buffer is requeued before each wait, so every frame lands in it.
                    stream.QueueBuffer(buffer);
                    AssertFrame(stream.GetBuffer(1000), n);
                }
                // Even with a buffer queued, nothing arrives once StopAcquisition has run.
                stream.QueueBuffer(buffer);
                stream.StopAcquisition();
                Cameras.AssertFails(SelrafenCamErr.STP_IPXCAM_TIMEOUT, () => stream.GetBuffer(1000));
            }
        }
    }
}
