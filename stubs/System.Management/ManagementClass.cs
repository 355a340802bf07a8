// Stand-in for WMI's Win32_SerialPort class, which only Windows has (Mono's System.Management
// throws NotImplementedException). Not a part of AlvaTor: it holds only what Form1 calls. The
// serial ports are the entries of the folder that WIN32_SERIALPORT_DIR names, each a link named
// by the port's caption and pointing at the port's device.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace System.Management
{
    public class ManagementClass
    {
        public ManagementClass(string path)
        {
        }

        public ManagementObject[] GetInstances()
        {
            string folder = Environment.GetEnvironmentVariable("WIN32_SERIALPORT_DIR");
            if (folder == null) return new ManagementObject[0];
            return Directory.GetFileSystemEntries(folder)
                .Select(link => new ManagementObject(Path.GetFileName(link), ReadLink(link)))
                .ToArray();
        }

        [DllImport("libc", SetLastError = true)]
        static extern int readlink(string path, byte[] target, IntPtr size);

        static string ReadLink(string link)
        {
            byte[] target = new byte[4096];
            int length = readlink(link, target, (IntPtr)target.Length);
            if (length < 0) throw new IOException("readlink " + link + ": errno " + Marshal.GetLastWin32Error());
            return Encoding.UTF8.GetString(target, 0, length);
        }
    }

    public class ManagementObject
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        internal ManagementObject(string caption, string deviceId)
        {
            properties["Caption"] = caption;
            properties["DeviceID"] = deviceId;
        }

        public object GetPropertyValue(string propertyName)
        {
            return properties[propertyName];
        }
    }
}
