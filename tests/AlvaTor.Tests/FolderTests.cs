/*
 * Checks choosing an update folder through Form1. A folder holding all five update files is taken
 * without a message: its path is shown and the folder button is disabled. A folder lacking one
 * file yields one message and leaves sending disabled.
 */
using System.IO;
using Xunit;

namespace AlvaTor.Tests
{
    public class FolderTests
    {
        [Fact]
        public void ChoosingAFolderLoadsItsFiveUpdateFiles()
        {
            // A SEQ.hex holding only an end record passes here, because sending, not loading,
            // rejects it as holding no data.
            using (var folder = new UpdateFolder(UpdateFolder.Record(1, 0)))
            {
                var form = new Form1();
                var dir = form.Controls["btn_dir"];
                var path = form.Controls["textBox_dir"];

                Assert.Empty(User.Run(form, folder.Path, "btn_dir"));
                Assert.Equal(folder.Path, path.Text);
                Assert.False(dir.Enabled);
            }
        }

        [Fact]
        public void AFolderMissingAFileIsRefused()
        {
            using (var folder = new UpdateFolder(UpdateFolder.Record(1, 0)))
            {
                File.Delete(folder.PathOf("MC_dsp.ldr"));
                var form = new Form1();
                var exe = form.Controls["btn_exe"];

                Assert.Equal(new[] { "ファイルが不足または破損しています。" }, User.Run(form, folder.Path, "btn_dir"));
                Assert.False(exe.Enabled);
            }
        }
    }
}
