using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace AlvaTor.Tests
{
    // The device stand-in, run on an update folder, with its ports in a folder of their own that
    // the WMI stand-in is pointed at.
    class Device : IDisposable
    {
        public readonly string Ports = User.NewFolder();
        public readonly string FlashFile = Path.GetTempFileName();
        readonly Process process;

        public Device(string updateFolder)
        {
            Environment.SetEnvironmentVariable("WIN32_SERIALPORT_DIR", Ports);
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device.exe");
            process = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" \"{updateFolder}\" \"{FlashFile}\"") { UseShellExecute = false });
            for (int i = 0; i < 100 && Directory.GetFileSystemEntries(Ports).Length < 3; i++) Thread.Sleep(100);
        }

        // Ends the device, and with it its ports, while their links stay listed.
        public void Unplug()
        {
            if (!process.HasExited) process.Kill();
            process.WaitForExit();
        }

        public void Dispose()
        {
            Unplug();
            Directory.Delete(Ports, true);
            File.Delete(FlashFile);
        }
    }
}
