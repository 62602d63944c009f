/*
 * Checks that handlers registered on an interface, a device and a stream each receive only the
 * event ids they were registered for, with the event's data read as ASCII text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xunit;

namespace Velbevik.Tests
{
    public class EventTests
    {
        [Fact]
        public void EachHandlerGetsOnlyTheEventsItWasRegisteredFor()
        {
            Cameras.Use(Cameras.Sample);
            List<string> received = new List<string>();
            SelrafenCam.EventHandler Record(string who)
            {
                return (eventType, data) => received.Add(who + " " + eventType + " " + Encoding.ASCII.GetString(data));
            }

            using (SelrafenCam.System system = new SelrafenCam.System())
            {
                SelrafenCam.Interface eth0 = system.GetInterfaceList().First();
                eth0.RegisterEvent(SelrafenCam.Device.CameraDisconnected, Record("interface"));
                eth0.RegisterEvent(SelrafenCam.Device.CameraConnected, Record("interface"));
                using (SelrafenCam.Device device = system.CreateDevice(eth0.GetDeviceInfoList().First(), SelrafenCam.DeviceAccess.Control))
                using (SelrafenCam.Stream stream = device.GetStream())
                {
                    device.RegisterEvent(SelrafenCam.Device.GenICamEvent, Record("device"));
                    device.RegisterEvent(SelrafenCam.Device.CameraDisconnected, Record("device"));
                    stream.RegisterEvent(SelrafenCam.Device.CameraConnected, Record("stream"));

                    device.GetCameraParameters().GetCommand("TriggerSoftware").Execute();
                    // The call returns 0 on success. Taking camera S1 away and back raises the
                    // disconnect event and then the connect event.
                    Assert.Equal(0, Cameras.SelrafenCamStub_SetConnected("S1", 0));
                    Assert.Equal(0, Cameras.SelrafenCamStub_SetConnected("S1", 1));
                }
            }

            // Tracing which handlers fired: GenICamEvent arrives as 1002 with the command's name,
            // disconnect arrives as 1004 and connect as 1003, both with the camera name S1, and
            // the interface handler runs before the device or stream handler.
            Assert.Equal(new[]
            {
                "device 1002 TriggerSoftware",
                "interface 1004 S1",
                "device 1004 S1",
                "interface 1003 S1",
                "stream 1003 S1",
            }, received);
        }
    }
}
