using System.IO;
using System.Runtime.InteropServices;
using Xunit;

// The stand-in's state is one camera system for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Velbevik.Tests
{
    /// <summary>
    /// Points the stand-in at a cameras file that a test writes, and reaches its test control.
    /// </summary>
    internal static class Cameras
    {
        internal static readonly string[] Sample =
        {
            "interface GigEVision eth0",
            "camera S1",
            "int Width 8",
            "int Height 4",
            "float ExposureTime 1000.5",
            "bool ReverseX false",
            "string DeviceUserID left",
            "enum PixelFormat Mono8 Mono8,Mono16",
            "command TriggerSoftware",
            "camera S2",
            "interface USB3Vision usb0",
            "camera S3",
        };

        // .NET keeps its own copy of the environment; the stand-in reads the process's.
        [DllImport("libc")]
        static extern int setenv(string name, string value, int overwrite);

        [DllImport("SelrafenCam")]
        internal static extern int SelrafenCamStub_SetConnected(string serial, int connected);

        internal static void UseFile(string path)
        {
            setenv("SELRAFENCAM_CAMERAS", path, 1);
        }

        internal static void Use(params string[] lines)
        {
            string path = Path.Combine(Path.GetTempPath(), "selrafencam-tests.txt");
            File.WriteAllLines(path, lines);
            UseFile(path);
        }

        internal static void AssertFails(SelrafenCamErr expected, System.Action action)
        {
            Assert.Equal(expected, Assert.Throws<SelrafenCameraException>(action).ErrorCode);
        }
    }
}
