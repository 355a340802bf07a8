using System;
using System.IO;
using System.Linq;
using Xunit;

namespace AlvaTor.Tests
{
    public class DeviceTests
    {
        const int Upper = 0x10000;
        // Byte addresses and data of SEQ.hex's data records. The second runs past the end of its
        // packet's 256 bytes into the next packet, the third follows an extended-address record,
        // and the data holds bytes equal to STX, ETX and DLE.
        static readonly (int address, byte[] data)[] Records =
        {
            (0x2000, new byte[] { 0x55, 0x04, 0x05, 0x00, 0x11, 0x13, 0x0A, 0x0D, 0x7F, 0x80, 0xFF, 0x55, 0x55, 0x04, 0x05, 0x42 }),
            (0x20F8, new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10 }),
            (Upper + 0x0400, new byte[] { 0xA0, 0x55, 0xA2, 0xA3, 0x04, 0xA5, 0xA6, 0x05 }),
        };

        static readonly string[] SeqHex =
        {
            UpdateFolder.Record(4, 0, 0x00, 0x00),
            UpdateFolder.Record(0, Records[0].address, Records[0].data),
            UpdateFolder.Record(0, Records[1].address, Records[1].data),
            UpdateFolder.Record(4, 0, 0x00, 0x01),
            UpdateFolder.Record(0, Records[2].address - Upper, Records[2].data),
            UpdateFolder.Record(1, 0),
        };

        [Fact]
        public void ConnectOpensTheThreeChannels()
        {
            using (var folder = new UpdateFolder(SeqHex))
            using (new Device(folder.Path))
            {
                var form = new Form1();
                var connect = form.Controls["btn_connect1"];
                var exe = form.Controls["btn_exe"];

                Assert.Empty(User.Run(form, folder.Path, "btn_connect1", "btn_dir"));
                Assert.False(connect.Enabled);
                Assert.True(exe.Enabled);
            }
        }

        // An empty port list leaves Mono's default port, which opens where the machine has one,
        // so the ports that cannot be opened are the listed ones of a device that is gone.
        [Fact]
        public void ConnectFailsOnceTheDeviceIsGone()
        {
            using (var folder = new UpdateFolder(SeqHex))
            using (var device = new Device(folder.Path))
            {
                device.Unplug();
                var form = new Form1();
                var exe = form.Controls["btn_exe"];

                var messages = User.Run(form, folder.Path, "btn_connect1", "btn_dir");
                Assert.StartsWith("シリアルポートを開けませんでした。", Assert.Single(messages));
                Assert.False(exe.Enabled);
            }
        }

        [Fact]
        public void SendWritesSeqHexToTheFlashAndBootsBothDsps()
        {
            using (var folder = new UpdateFolder(SeqHex))
            using (var device = new Device(folder.Path))
            {
                var messages = User.Run(new Form1(), folder.Path, "btn_connect1", "btn_dir", "btn_exe");

                Assert.Equal(new[] { "ファームウェアアップデートを完了しました。" }, messages);
                byte[] flash = File.ReadAllBytes(device.FlashFile);
                foreach (var (address, data) in Records)
                {
                    Assert.Equal(data, flash.Skip(address).Take(data.Length));
                }
                Assert.Equal(new[] { "FM_dsp.ldr", "FM_dsp_Boot.ldr", "MC_dsp.ldr", "MC_dsp_Boot.ldr", "SEQ.hex" },
                    Directory.GetFiles(folder.Path).Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal));
            }
        }

        // SEQ.hex with no end record, and SEQ.hex with only an end record and so nothing to write.
        [Theory]
        [InlineData(0, 5)]
        [InlineData(5, 1)]
        public void SendStopsAtASeqHexWithNoEndRecordOrNoData(int skip, int take)
        {
            using (var folder = new UpdateFolder(SeqHex.Skip(skip).Take(take).ToArray()))
            using (new Device(folder.Path))
            {
                var messages = User.Run(new Form1(), folder.Path, "btn_connect1", "btn_dir", "btn_exe");

                Assert.Equal("SEQ: HEXファイルのデータが破損しています。", messages.First());
            }
        }

        [Fact]
        public void SendStopsWhenTheFmDspSendsBackOtherData()
        {
            using (var deviceFolder = new UpdateFolder(SeqHex))
            using (var folder = new UpdateFolder(SeqHex))
            using (new Device(deviceFolder.Path))
            {
                File.WriteAllBytes(folder.PathOf("FM_dsp.ldr"), new byte[300]);

                var messages = User.Run(new Form1(), folder.Path, "btn_connect1", "btn_dir", "btn_exe");

                Assert.Equal("FM: データの検証に失敗しました。", messages.First());
            }
        }
    }
}
