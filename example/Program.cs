// Uses the library from start to end: run it on the stand-in with
// SELRAFENCAM_CAMERAS=stubs/cameras.txt dotnet run --project example
using System;
using System.Linq;

namespace Velbevik.Example
{
    static class Program
    {
        static unsafe void Main()
        {
            // The nested using blocks dispose each stream and device before the system that
            // created them.
            using (SelrafenCam.System system = new SelrafenCam.System())
            {
                int number = 0;
                foreach (SelrafenCam.Interface iface in system.GetInterfaceList())
                {
                    Console.WriteLine($"interface {number++}:");
                    foreach (SelrafenCam.DeviceInfo info in iface.GetDeviceInfoList())
                    {
                        // Each listed device is opened with ReadOnly access and disposed as soon
                        // as its serial number is printed, before the next one is opened.
                        using (SelrafenCam.Device device = system.CreateDevice(info, SelrafenCam.DeviceAccess.ReadOnly))
                        {
                            Console.WriteLine($"  camera {device.GetCameraParameters().GetString("DeviceSerialNumber").GetValue()}");
                        }
                    }
                }

                // First() throws InvalidOperationException when there is no interface, or when the
                // first interface has no device.
                SelrafenCam.DeviceInfo camera = system.GetInterfaceList().First().GetDeviceInfoList().First();
                using (SelrafenCam.Device device = system.CreateDevice(camera, SelrafenCam.DeviceAccess.Control))
                {
                    SelrafenGenParam.Array parameters = device.GetCameraParameters();
                    Console.WriteLine($"camera {parameters.GetString("DeviceSerialNumber").GetValue()}: " +
                        $"Width {parameters.GetInt("Width").GetValue()}, Height {parameters.GetInt("Height").GetValue()}, " +
                        $"ExposureTime {parameters.GetFloat("ExposureTime").GetValue()}");
                    parameters.GetFloat("ExposureTime").SetValue(7500);
                    // Reads the value back from the camera instead of echoing 7500.
                    Console.WriteLine($"ExposureTime set to {parameters.GetFloat("ExposureTime").GetValue()}");

                    // Width times height: for 640 x 480 this gives 307200, and both buffers below
                    // get this size.
                    ulong frameSize = (ulong)(parameters.GetInt("Width").GetValue() * parameters.GetInt("Height").GetValue());
                    using (SelrafenCam.Stream stream = device.GetStream())
                    {
                        stream.QueueBuffer(stream.CreateBuffer(frameSize, "buffer A"));
                        stream.QueueBuffer(stream.CreateBuffer(frameSize, "buffer B"));
                        stream.StartAcquisition(3);
                        for (int n = 0; n < 3; n++)
                        {
                            // Waits up to 1000 ms; GetBuffer throws SelrafenCameraException when
                            // the SDK hands back no buffer.
                            SelrafenCam.Buffer buffer = stream.GetBuffer(1000);
                            // GetImpl gives the native image pointer, read here directly for
                            // width, height and the first four bytes of imageData, while
                            // GetUserPtr prints the name given at CreateBuffer.
                            _SelrafenImage* image = (_SelrafenImage*)buffer.GetImage().GetImpl();
                            string bytes = string.Join(" ", Enumerable.Range(0, 4).Select(i => image->imageData[i]));
                            Console.WriteLine($"frame {n} in {buffer.GetUserPtr()}: {image->width} x {image->height}, first bytes {bytes}");
                            // Requeuing hands the buffer back to be filled again; with two buffers
                            // and three frames, at least one of them must be filled twice.
                            stream.QueueBuffer(buffer);
                        }
                        stream.StopAcquisition();
                    }
                }
            }
        }
    }
}
