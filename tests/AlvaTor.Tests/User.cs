/*
 * Drives Form1 from a UI-thread timer. Each tick either answers the open dialog or, once the form
 * is idle, presses the next queued button. Ticks keep firing inside the modal loops that clicks
 * start. Tests run one at a time because Device sets WIN32_SERIALPORT_DIR for the whole process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlvaTor.Tests
{
    // Works Form1 the way a user does: presses its buttons in turn, picks the given folder in the
    // folder dialog and reads and closes every message box, then closes the window.
    static class User
    {
        public static List<string> Run(Form1 form, string folder, params string[] buttons)
        {
            var messages = new List<string>();
            var pending = new Queue<string>(buttons);
            // Stays set until the posted click returns, so ticks between its message boxes press
            // no further button.
            bool clicking = false;
            ((FolderBrowserDialog)Field(form, "folderBrowserDialog1")).SelectedPath = folder;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
                if (dialog != null)
                {
                    string text = (string)Field(dialog, "msgbox_text");
                    // A dialog with no msgbox_text value is accepted, keeping the preset
                    // SelectedPath; a message box has its text recorded, then is closed.
                    if (text == null) dialog.AcceptButton.PerformClick();
                    else
                    {
                        messages.Add(text);
                        dialog.Close();
                    }
                }
                // 送信 goes on after its click returns, until it clears label_progress.
                else if (!clicking && form.Controls["label_progress"].Text == "")
                {
                    if (pending.Count == 0)
                    {
                        timer.Stop();
                        form.Close();
                        return;
                    }
                    var button = (Button)form.Controls[pending.Dequeue()];
                    clicking = true;
                    // Posted rather than run in the tick, so later ticks can answer dialogs the
                    // click opens.
                    form.BeginInvoke((Action)(() => { button.PerformClick(); clicking = false; }));
                }
            };
            timer.Start();
            Application.Run(form);
            return messages;
        }

        public static object Field(object owner, string name)
        {
            // Null when the type has no such non-public instance field.
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(owner);
        }

        public static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "alvator-" + Guid.NewGuid().ToString("N"))).FullName;
        }
    }
}
