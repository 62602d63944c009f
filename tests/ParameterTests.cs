/*
 * Checks camera parameters on the sample's first camera. It reads every type, then writes values
 * and reads them back through a fresh Array. It checks the errors for unknown names, wrong types,
 * enum values outside the list and writes through a ReadOnly device. It also checks how Exclusive
 * access blocks other opens of the same camera.
 */
using System.Linq;
using Xunit;

namespace Velbevik.Tests
{
    public class ParameterTests
    {
        static SelrafenCam.DeviceInfo FirstCamera(SelrafenCam.System system)
        {
            return system.GetInterfaceList().First().GetDeviceInfoList().First();
        }

        [Fact]
        public void ReadsEachTypeAndReadsBackWhatWasSet()
        {
            Cameras.Use(Cameras.Sample);
            using (SelrafenCam.System system = new SelrafenCam.System())
            using (SelrafenCam.Device device = system.CreateDevice(FirstCamera(system), SelrafenCam.DeviceAccess.Control))
            {
                SelrafenGenParam.Array parameters = device.GetCameraParameters();
                Assert.Equal(8, parameters.GetInt("Width").GetValue());
                Assert.Equal(1000.5, parameters.GetFloat("ExposureTime").GetValue());
                Assert.False(parameters.GetBoolean("ReverseX").GetValue());
                Assert.Equal("left", parameters.GetString("DeviceUserID").GetValue());
                Assert.Equal("Mono8", parameters.GetEnum("PixelFormat").GetValue());
                parameters.GetCommand("TriggerSoftware").Execute();

                parameters.GetInt("Width").SetValue(16);
                parameters.GetFloat("ExposureTime").SetValue(2.25);
                parameters.GetBoolean("ReverseX").SetValue(true);
                parameters.GetString("DeviceUserID").SetValue("right");
                parameters.GetEnum("PixelFormat").SetValue("Mono16");

                // A fresh Array from the device shows the written values, so the device keeps
                // them, not only the first Array's objects.
                SelrafenGenParam.Array again = device.GetCameraParameters();
                Assert.Equal(16, again.GetInt("Width").GetValue());
                Assert.Equal(2.25, again.GetFloat("ExposureTime").GetValue());
                Assert.True(again.GetBoolean("ReverseX").GetValue());
                Assert.Equal("right", again.GetString("DeviceUserID").GetValue());
                Assert.Equal("Mono16", again.GetEnum("PixelFormat").GetValue());
            }
        }

        [Fact]
        public void RefusesUnknownNamesOtherTypesValuesOutsideAnEnumAndWritesThroughReadOnly()
        {
            Cameras.Use(Cameras.Sample);
            using (SelrafenCam.System system = new SelrafenCam.System())
            using (SelrafenCam.Device control = system.CreateDevice(FirstCamera(system), SelrafenCam.DeviceAccess.Control))
            using (SelrafenCam.Device readOnly = system.CreateDevice(FirstCamera(system), SelrafenCam.DeviceAccess.ReadOnly))
            {
                SelrafenGenParam.Array parameters = control.GetCameraParameters();
                Cameras.AssertFails(SelrafenCamErr.STP_IPXCAM_NOT_FOUND, () => parameters.GetParam("Gain"));
                // Width is an int parameter, so asking for it as a float fails with
                // STP_IPXCAM_WRONG_TYPE.
                Cameras.AssertFails(SelrafenCamErr.STP_IPXCAM_WRONG_TYPE, () => parameters.GetFloat("Width"));
                Cameras.AssertFails(SelrafenCamErr.STP_IPXCAM_INVALID_ARGUMENT, () => parameters.GetEnum("PixelFormat").SetValue("RGB8"));
                // The refused set leaves PixelFormat at Mono8.
                Assert.Equal("Mono8", parameters.GetEnum("PixelFormat").GetValue());

                SelrafenGenParam.Array readOnlyParameters = readOnly.GetCameraParameters();
                // Reading works through a ReadOnly device.
                Assert.Equal(8, readOnlyParameters.GetInt("Width").GetValue());
                Cameras.AssertFails(SelrafenCamErr.STP_IPXCAM_ACCESS_DENIED, () => readOnlyParameters.GetInt("Width").SetValue(2));
                Cameras.AssertFails(SelrafenCamErr.STP_IPXCAM_ACCESS_DENIED, () => readOnlyParameters.GetCommand("TriggerSoftware").Execute());
                // The refused writes through readOnly leave Width at 8 as the Control device sees
                // it too.
                Assert.Equal(8, parameters.GetInt("Width").GetValue());
            }
        }

        [Fact]
        public void ExclusiveOpensAreRefusedUntilTheOtherDeviceIsDisposed()
        {
            Cameras.Use(Cameras.Sample);
            using (SelrafenCam.System system = new SelrafenCam.System())
            {
                SelrafenCam.DeviceInfo camera = FirstCamera(system);
                SelrafenCam.Device control = system.CreateDevice(camera, SelrafenCam.DeviceAccess.Control);
                // Exclusive is refused while another device is open on the camera.
                Cameras.AssertFails(SelrafenCamErr.STP_IPXCAM_ACCESS_DENIED, () => system.CreateDevice(camera, SelrafenCam.DeviceAccess.Exclusive));
                control.Dispose();

                SelrafenCam.Device exclusive = system.CreateDevice(camera, SelrafenCam.DeviceAccess.Exclusive);
                // While an Exclusive device is open, even ReadOnly is refused.
                Cameras.AssertFails(SelrafenCamErr.STP_IPXCAM_ACCESS_DENIED, () => system.CreateDevice(camera, SelrafenCam.DeviceAccess.ReadOnly));
                exclusive.Dispose();

                // Once both earlier devices are disposed, a ReadOnly open succeeds again.
                system.CreateDevice(camera, SelrafenCam.DeviceAccess.ReadOnly).Dispose();
            }
        }
    }
}
