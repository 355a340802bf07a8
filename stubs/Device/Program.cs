// Stand-in for the device behind the quad USB-UART bridge. Not a part of AlvaTor. Run with mono
// as: Device.exe UPDATE_FOLDER FLASH_FILE. It opens three pseudo-terminals and links them, under
// the bridge's captions, into the folder that WIN32_SERIALPORT_DIR names, where the WMI stand-in
// finds them. Interface 2 plays the flash controller, which saves what it was written to
// FLASH_FILE at the hex file's byte addresses; Interfaces 0 and 1 play the FM and MC DSPs, which
// boot from the folder's boot file and send back the folder's application file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace AlvaTor.Device
{
    static class Program
    {
        const string Caption = "Silicon Labs Quad CP2108 USB to UART Bridge: ";
        const byte STX = 0x55, ETX = 0x04, DLE = 0x05;
        const byte WT_FLASH = 0x02, ER_FLASH = 0x03, VERIFY_OK = 0x08;
        const byte BOOT_TRIGGER = 0x40;
        // A pseudo-terminal has no bit timing to measure, so the DSPs report the divisor for 38400
        // baud on a 100 MHz clock.
        const int Divisor = 100000000 / (16 * 38400);

        static void Main(string[] args)
        {
            string folder = args[0];
            string ports = Environment.GetEnvironmentVariable("WIN32_SERIALPORT_DIR");
            Port seq = new Port(ports, Caption + "Interface 2");
            Port fm = new Port(ports, Caption + "Interface 0");
            Port mc = new Port(ports, Caption + "Interface 1");
            new Thread(() => Dsp(fm, Path.Combine(folder, "FM_dsp_Boot.ldr"), Path.Combine(folder, "FM_dsp.ldr"))).Start();
            new Thread(() => Dsp(mc, Path.Combine(folder, "MC_dsp_Boot.ldr"), Path.Combine(folder, "MC_dsp.ldr"))).Start();
            FlashController(seq, args[1]);
        }

        // Frames are STX STX, payload and checksum with DLE before any STX, ETX or DLE byte, then
        // ETX. Payload plus checksum sums to 0 mod 256; a frame that does not is not answered.
        static void FlashController(Port port, string flashFile)
        {
            var flash = new MemoryStream();
            while (true)
            {
                while (port.Read(1)[0] != STX || port.Read(1)[0] != STX) { }
                var frame = new List<byte>();
                for (byte b = port.Read(1)[0]; b != ETX; b = port.Read(1)[0])
                {
                    frame.Add(b == DLE ? port.Read(1)[0] : b);
                }
                if ((byte)frame.Sum(b => b) != 0) continue;

                byte command = frame[0];
                if (command == ER_FLASH || command == WT_FLASH)
                {
                    // Flash addresses count 16-bit words; the saved file is laid out by byte.
                    flash.Position = 2 * (frame[2] | frame[3] << 8 | frame[4] << 16);
                    if (command == ER_FLASH) flash.Write(Enumerable.Repeat((byte)0xFF, frame[1] * 2048).ToArray(), 0, frame[1] * 2048);
                    else flash.Write(frame.ToArray(), 5, 256);
                }
                if (command == VERIFY_OK) File.WriteAllBytes(flashFile, flash.ToArray());
                port.Write(new byte[] { STX, STX, command, (byte)-command, ETX });
            }
        }

        static void Dsp(Port port, string bootFile, string appFile)
        {
            byte[] boot = File.ReadAllBytes(bootFile);
            byte[] app = File.ReadAllBytes(appFile);
            while (true)
            {
                if (port.Read(1)[0] != BOOT_TRIGGER) continue;
                port.Write(new byte[] { 0xBF, Divisor & 0xFF, Divisor >> 8, 0x00 });
                if (port.Read(boot.Length).SequenceEqual(boot)) port.Write(app);
            }
        }

        // The master side of a pseudo-terminal. Its slave side is held open too, so that reads
        // wait rather than fail while the program has the port closed.
        class Port
        {
            const int O_RDWR = 2, O_NOCTTY = 0x100;
            readonly int master;

            [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
            [DllImport("libc", SetLastError = true)] static extern int grantpt(int fd);
            [DllImport("libc", SetLastError = true)] static extern int unlockpt(int fd);
            [DllImport("libc")] static extern IntPtr ptsname(int fd);
            [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
            [DllImport("libc", SetLastError = true)] static extern int symlink(string target, string link);
            [DllImport("libc", SetLastError = true)] static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
            [DllImport("libc", SetLastError = true)] static extern IntPtr write(int fd, byte[] buffer, IntPtr count);

            public Port(string folder, string caption)
            {
                master = Check(posix_openpt(O_RDWR | O_NOCTTY));
                Check(grantpt(master));
                Check(unlockpt(master));
                string slave = Marshal.PtrToStringAnsi(ptsname(master));
                Check(open(slave, O_RDWR | O_NOCTTY));
                Check(symlink(slave, Path.Combine(folder, caption)));
            }

            public byte[] Read(int count)
            {
                byte[] data = new byte[count];
                for (int done = 0; done < count;)
                {
                    byte[] chunk = new byte[count - done];
                    int n = Check((int)read(master, chunk, (IntPtr)chunk.Length));
                    Array.Copy(chunk, 0, data, done, n);
                    done += n;
                }
                return data;
            }

            public void Write(byte[] data)
            {
                for (int done = 0; done < data.Length;)
                {
                    byte[] rest = data.Skip(done).ToArray();
                    done += Check((int)write(master, rest, (IntPtr)rest.Length));
                }
            }

            static int Check(int result)
            {
                if (result < 0) throw new IOException("errno " + Marshal.GetLastWin32Error());
                return result;
            }
        }
    }
}
