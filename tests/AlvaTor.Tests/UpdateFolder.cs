using System;
using System.IO;
using System.Linq;

namespace AlvaTor.Tests
{
    // An update folder made for one test: SEQ.hex from the given records, and a boot file and an
    // application file for each DSP, the same bytes in every folder.
    class UpdateFolder : IDisposable
    {
        public readonly string Path = User.NewFolder();

        public UpdateFolder(params string[] records)
        {
            File.WriteAllText(PathOf("SEQ.hex"), string.Join("\r\n", records) + "\r\n");
            var random = new Random(1);
            foreach (string name in new[] { "FM_dsp_Boot.ldr", "FM_dsp.ldr", "MC_dsp_Boot.ldr", "MC_dsp.ldr" })
            {
                byte[] data = new byte[300];
                random.NextBytes(data);
                File.WriteAllBytes(PathOf(name), data);
            }
        }

        public string PathOf(string name)
        {
            return System.IO.Path.Combine(Path, name);
        }

        // An Intel HEX record with its checksum.
        public static string Record(int type, int address, params byte[] data)
        {
            byte[] fields = new[] { (byte)data.Length, (byte)(address >> 8), (byte)address, (byte)type }.Concat(data).ToArray();
            return ":" + string.Concat(fields.Select(b => b.ToString("X2"))) + ((byte)-fields.Sum(b => b)).ToString("X2");
        }

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }
}
