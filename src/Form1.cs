/*
 * Updates firmware on a device reached through three serial ports of one USB bridge. One port
 * carries a framed flash protocol built from an Intel HEX file. Each of the other two receives a
 * boot image and then streams bytes back, which are compared with an application image. The
 * connect and folder buttons fill shared state (open ports, file contents) and set connok or
 * fileok, and sending is enabled once both are set. Sending runs SEQ_CONV, SEQ_EXE, FM_EXE and
 * MC_EXE in that order while the shared error flag stays false, and the progress bar is split
 * 0–60, 60–80 and 80–100.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AlvaTor
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Folder chosen in btn_dir_click; SEQ_CONV writes its packet files here and btn_exe_Click
        /// deletes them from here.
        /// </summary>
        string data_path;
        /// <summary>
        /// Whole text of SEQ.hex, scanned character by character by SEQ_CONV.
        /// </summary>
        string hexdata;
        /// <summary>
        /// Boot images are written out to a port, while app images are what that port must send
        /// back, byte for byte.
        /// </summary>
        byte[] fm_boot_data;
        byte[] mc_boot_data;
        byte[] fm_app_data;
        byte[] mc_app_data;
        /// <summary>
        /// fileok and connok together gate btn_exe: whichever handler succeeds second enables it,
        /// and a failure in either disables it.
        /// </summary>
        bool fileok;
        bool connok;
        /// <summary>
        /// Flash window in word addresses (HEX byte addresses halved). Its span of 0xF000 gives
        /// 0xF000 &gt;&gt; 7 = 480 write packets, each covering 128 addresses with 256 data bytes,
        /// and 0xF000 &gt;&gt; 10 = 60 in the erase packet.
        /// </summary>
        int start_addr = 0x1000;
        int end_addr = 0x10000;
        /// <summary>
        /// Each frame is STX STX, payload, checksum, ETX, and any payload or checksum byte equal to
        /// STX, ETX or DLE is preceded by a DLE.
        /// </summary>
        byte[] STX = { 0x55 };
        byte[] ETX = { 0x04 };
        byte[] DLE = { 0x05 };
        /// <summary>
        /// Each *_CHSUM value is the two's-complement checksum of its one-byte command, e.g. 0x100
        /// - 0x02 = 0xFE, so SEQ_EXE can build the exact five-byte frame it expects back.
        /// </summary>
        byte[] WT_FLASH = { 0x02 };
        byte[] WT_FLASH_CHSUM = { 0xFE };
        byte[] ER_FLASH = { 0x03 };
        byte[] ER_FLASH_CHSUM = { 0xFD };
        byte[] VERIFY_OK = { 0x08 };
        byte[] VERIFY_OK_CHSUM = { 0xF8 };
        /// <summary>
        /// All write packets laid end to end, 261 bytes each: a command byte, four header bytes and
        /// 256 data bytes.
        /// </summary>
        byte[] wt_packet;
        byte[] er_packet;
        /// <summary>
        /// Number of packets SEQ_EXE walks; set to 480 and then cut back to just after the last
        /// filled packet.
        /// </summary>
        int wt_packet_cnt;
        /// <summary>
        /// Set by any stage on failure so later stages are skipped; btn_exe_Click clears it after
        /// reporting.
        /// </summary>
        bool error;

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Finds the bridge interfaces through WMI's Win32_SerialPort class and opens one port per
        /// interface.
        /// </summary>
        private void btn_connect1_click(object sender, EventArgs e)
        {
            // Maps each port's caption to its DeviceID, the name SerialPort.PortName takes.
            PortsTable = new Dictionary<string, string>();
            ManagementClass serialPortClass = new ManagementClass("Win32_SerialPort");

            const string SiliconLabs = "Silicon Labs Quad CP210";


            // SerialPort does not allow PortName to change while open, so the ports are closed
            // first for a repeated click to reassign them.
            if (serialPort1.IsOpen) serialPort1.Close();
            if (serialPort2.IsOpen) serialPort2.Close();
            if (serialPort3.IsOpen) serialPort3.Close();

            foreach (ManagementObject queryObj in serialPortClass.GetInstances())
            {

                PortsTable.Add((string)queryObj.GetPropertyValue("Caption"),
                    (string)queryObj.GetPropertyValue("DeviceID"));
            }

            try
            {
                foreach (KeyValuePair<string, string> kvp in PortsTable)
                {
                    // Interface 2 feeds SEQ_EXE, interface 0 FM_EXE and interface 1 MC_EXE; an
                    // interface that is not found leaves that port's name unchanged.
                    if (kvp.Key.Contains(SiliconLabs) && kvp.Key.Contains("Interface 2"))
                    {
                        serialPort1.PortName = kvp.Value;
                    }
                    if (kvp.Key.Contains(SiliconLabs) && kvp.Key.Contains("Interface 0"))
                    {
                        serialPort2.PortName = kvp.Value;
                    }

                    if (kvp.Key.Contains(SiliconLabs) && kvp.Key.Contains("Interface 1"))
                    {
                        serialPort3.PortName = kvp.Value;
                    }
                }

                // If any Open throws, the catch clears connok; ports opened before it stay open
                // until the next click closes them.
                serialPort1.Open();
                serialPort2.Open();
                serialPort3.Open();
                btn_connect1.Enabled = false;
                connok = true;
                if (fileok) btn_exe.Enabled = true;
            }
            catch
            {
                connok = false;
                btn_exe.Enabled = false;
                MessageBox.Show("シリアルポートを開けませんでした。\nUSBケーブルを差した状態でCistronの電源を切り、\n再度ステップ３から実施してください。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// Sends an erase frame, each filled write packet, then a VERIFY_OK frame on serialPort1;
        /// after each it waits for exactly five bytes that must equal the same command framed back
        /// (STX STX cmd checksum ETX).
        /// </summary>
        private async Task SEQ_EXE()
        {
            byte[] checksum = { 0 };
            byte[] rdata = { 0, 0, 0, 0, 0 };
            byte[] v_wt_flash = { STX[0], STX[0], WT_FLASH[0], WT_FLASH_CHSUM[0], ETX[0] };
            byte[] v_er_flash = { STX[0], STX[0], ER_FLASH[0], ER_FLASH_CHSUM[0], ETX[0] };
            byte[] v_verify_ok = { STX[0], STX[0], VERIFY_OK[0], VERIFY_OK_CHSUM[0], ETX[0] };
            int packet_idx = 0;

            // Stale input is dropped so the five bytes counted next are the reply to this erase.
            serialPort1.DiscardInBuffer();
            label_progress.Text = "SEQ: Flashを消去しています。";

            serialPort1.Write(STX, 0, 1);
            serialPort1.Write(STX, 0, 1);
            checksum[0] = 0x00;
            // The checksum sums the unstuffed bytes; DLE prefixes are sent but not counted.
            for (int i = 0; i < er_packet.Length; i++)
            {
                if ((er_packet[i] == STX[0]) || (er_packet[i] == ETX[0]) || (er_packet[i] == DLE[0])) serialPort1.Write(DLE, 0, 1);
                checksum[0] += er_packet[i];
                serialPort1.Write(er_packet, i, 1);
                // Erase bytes are paced 1 ms apart; write packets below are sent without pacing.
                await Task.Delay(1);
            }
            // Negating the sum makes payload plus checksum total 0 mod 256; for the erase payload
            // 03 3C 00 10 00 the sum is 0x4F, giving 0xB1.
            checksum[0] = (byte)(~checksum[0] + 1);
            if ((checksum[0] == STX[0]) || (checksum[0] == ETX[0]) || (checksum[0] == DLE[0])) serialPort1.Write(DLE, 0, 1);
            serialPort1.Write(checksum, 0, 1);
            serialPort1.Write(ETX, 0, 1);


            // The erase reply gets up to 60 × 100 ms = 6 s; the loop ends early once exactly five
            // bytes are waiting.
            for (int i = 0; i < 60; i++)
            {
                await Task.Delay(100);
                if (serialPort1.BytesToRead == 5) break;
            }

            // The test is for exactly five bytes, so more than five also counts as failure.
            if (serialPort1.BytesToRead != 5)
            {
                MessageBox.Show("Flashメモリ消去に失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                error = true;
                return;
            }
            else
            {
                serialPort1.Read(rdata, 0, 5);
                if (v_er_flash.SequenceEqual(rdata)==false)
                {
                    MessageBox.Show("Flashメモリ消去に失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    error = true;
                    return;
                }
            }

            label_progress.Text = "SEQ: Flashに書き込んでいます。";
            while (packet_idx < wt_packet_cnt)
            {
                // A packet whose command byte is still 0xFF received no HEX data and is skipped
                // without sending.
                if(wt_packet[packet_idx * 261] != WT_FLASH[0])
                {
                    packet_idx++;
                    continue;
                }
                checksum[0] = 0x00;
                serialPort1.Write(STX, 0, 1);
                serialPort1.Write(STX, 0, 1);
                for (int i = 0; i < 261; i++)
                {
                    if ((wt_packet[packet_idx * 261 + i] == STX[0]) || (wt_packet[packet_idx * 261 + i] == ETX[0]) || (wt_packet[packet_idx * 261 + i] == DLE[0])) serialPort1.Write(DLE, 0, 1);
                    checksum[0] += wt_packet[packet_idx * 261 + i];
                    serialPort1.Write(wt_packet, packet_idx * 261 + i, 1);
                }
                checksum[0] = (byte)(~checksum[0] + 1);
                if ((checksum[0] == STX[0]) || (checksum[0] == ETX[0]) || (checksum[0] == DLE[0])) serialPort1.Write(DLE, 0, 1);
                serialPort1.Write(checksum, 0, 1);
                serialPort1.Write(ETX, 0, 1);

                // Each write packet gets up to 1 s for its reply.
                for (int i = 0; i < 10; i++)
                {
                    await Task.Delay(100);
                    if (serialPort1.BytesToRead == 5) break;
                }

                if (serialPort1.BytesToRead != 5)
                {
                    MessageBox.Show("SEQ: Flashメモリ書き込みに失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    error = true;
                    return;
                }
                else
                {
                    serialPort1.Read(rdata, 0, 5);
                    if (v_wt_flash.SequenceEqual(rdata) == false)
                    {
                        MessageBox.Show("SEQ: Flashメモリ書き込みに失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        error = true;
                        return;
                    }
                }

                packet_idx++;

                // Write progress spans 0–60, e.g. packet 240 of 480 gives 240 * 60 / 480 = 30;
                // skipped packets move the bar only when the next sent packet is counted.
                progressBar.Value = packet_idx * 60 / wt_packet_cnt;
            }

            // The last frame carries only the VERIFY_OK byte, with checksum 0xF8, and its reply
            // must echo that frame.
            checksum[0] = 0x00;
            serialPort1.Write(STX, 0, 1);
            serialPort1.Write(STX, 0, 1);
            checksum[0] += VERIFY_OK[0];
            serialPort1.Write(VERIFY_OK, 0, 1);
            checksum[0] = (byte)(~checksum[0] + 1);
            if ((checksum[0] == STX[0]) || (checksum[0] == ETX[0]) || (checksum[0] == DLE[0])) serialPort1.Write(DLE, 0, 1);
            serialPort1.Write(checksum, 0, 1);
            serialPort1.Write(ETX, 0, 1);


            for (int i = 0; i < 10; i++)
            {
                await Task.Delay(100);
                if (serialPort1.BytesToRead == 5) break;
            }

            if (serialPort1.BytesToRead != 5)
            {
                MessageBox.Show("SEQ: タイムアウト値の書き込みに失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                error = true;
                return;
            }
            else
            {
                serialPort1.Read(rdata, 0, 5);
                if (v_verify_ok.SequenceEqual(rdata) == false)
                {
                    MessageBox.Show("SEQ: タイムアウト値の書き込みに失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    error = true;
                    return;
                }
            }
        }
        /// <summary>
        /// Sends 0x40 on serialPort2, expects a four-byte answer, writes the FM boot image one byte
        /// at a time, then waits for exactly as many bytes as the FM app image and compares them
        /// with it.
        /// </summary>
        private async Task FM_EXE()
        {
            byte[] BOOT_TRIGGER = { 0x40 };
            byte[] init_rx = new byte[4];
            // Sized to the app image because the readback must match it in length and content.
            byte[] app_rx = new byte[fm_app_data.Length];
            
            serialPort2.DiscardInBuffer();

            serialPort2.Write(BOOT_TRIGGER, 0, 1);
            label_progress.Text = "FM: Flashに書き込んでいます。";
            // Up to 3 s for the four-byte answer to the trigger byte.
            for (int i = 0; i < 30; i++)
            {
                await Task.Delay(100);
                if (serialPort2.BytesToRead == 4) break;
            }

            if (serialPort2.BytesToRead != 4)
            {
                MessageBox.Show("FM: シリアルデータ受信に失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                error = true;
                return;
            }
            else
            {

                serialPort2.Read(init_rx, 0, 4);
                // Only the first (0xBF) and last (0x00) answer bytes are checked; the middle two
                // are ignored.
                if((init_rx[0]!=0xBF)||(init_rx[3]!=0x00))
                {
                    MessageBox.Show("FM: 自動ボーレート検出に失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    error = true;
                    return;
                }
                // The boot bytes are written with no await between them; progress runs 60–70, e.g.
                // halfway through shows 60 + 5 = 65.
                for (int i = 0; i < fm_boot_data.Length; i++)
                {
                    serialPort2.Write(fm_boot_data, i, 1);
                    progressBar.Value = 60 + i * 10 / fm_boot_data.Length;
                }
            }

            label_progress.Text = "FM: Flashを検証しています。";

            // Up to 200 × 100 ms = 20 s for the full readback; progress 70–80 follows the bytes
            // buffered, e.g. half the image shows 75.
            for (int i = 0; i < 200; i++)
            {
                await Task.Delay(100);
                progressBar.Value = 70 + serialPort2.BytesToRead * 10 / fm_app_data.Length;
                if (serialPort2.BytesToRead == fm_app_data.Length) break;
            }

            if (serialPort2.BytesToRead != fm_app_data.Length)
            {
                MessageBox.Show("FM: データ転送に失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                error = true;
                return;
            }
            else
            {
                serialPort2.Read(app_rx, 0, fm_app_data.Length);
                if(fm_app_data.SequenceEqual(app_rx)==false)
                {
                    MessageBox.Show("FM: データの検証に失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    error = true;
                }
            }

        }
        /// <summary>
        /// Same exchange as FM_EXE, on serialPort3 with the MC images, moving progress from 80 to
        /// 100.
        /// </summary>
        private async Task MC_EXE()
        {
            byte[] BOOT_TRIGGER = { 0x40 };
            byte[] init_rx = new byte[4];
            byte[] app_rx = new byte[mc_app_data.Length];

            serialPort3.DiscardInBuffer();

            serialPort3.Write(BOOT_TRIGGER, 0, 1);
            label_progress.Text = "MC: Flashに書き込んでいます。";
            for (int i = 0; i < 30; i++)
            {
                await Task.Delay(100);
                if (serialPort3.BytesToRead == 4) break;
            }

            if (serialPort3.BytesToRead != 4)
            {
                MessageBox.Show("MC: シリアルデータ受信に失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                error = true;
                return;
            }
            else
            {

                serialPort3.Read(init_rx, 0, 4);
                if ((init_rx[0] != 0xBF) || (init_rx[3] != 0x00))
                {
                    MessageBox.Show("MC: 自動ボーレート検出に失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    error = true;
                    return;
                }
                for (int i = 0; i < mc_boot_data.Length; i++)
                {
                    serialPort3.Write(mc_boot_data, i, 1);
                    progressBar.Value = 80 + i * 10 / mc_boot_data.Length;
                }
            }

            label_progress.Text = "MC: Flashを検証しています。";

            for (int i = 0; i < 200; i++)
            {
                await Task.Delay(100);
                progressBar.Value = 90 + serialPort3.BytesToRead * 10 / mc_app_data.Length;
                if (serialPort3.BytesToRead == mc_app_data.Length) break;
            }

            if (serialPort3.BytesToRead != mc_app_data.Length)
            {
                MessageBox.Show("MC: データ転送に失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                error = true;
                return;
            }
            else
            {
                serialPort3.Read(app_rx, 0, mc_app_data.Length);
                if (mc_app_data.SequenceEqual(app_rx) == false)
                {
                    MessageBox.Show("MC: データの検証に失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    error = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Builds er_packet and wt_packet from hexdata and saves them as er_packet.bin,
        /// wt_packet.bin and a one-packet copy, wt2_packet.bin, in data_path. It contains no await,
        /// so it runs to completion before returning its task.
        /// </summary>
        private async Task SEQ_CONV()
        {
            int i = 0;
            int addr_base = 0;
            int addr_upper = 0;
            int addr_full;
            int byte_cnt;
            int packet_idx;
            int packet_shift;

            label_progress.Text = "SEQ: データを変換しています。";

            er_packet = new byte[5];
            er_packet[0] = ER_FLASH[0];
            // Erase packet: command, span >> 10 (0xF000 gives 60), then start_addr as three
            // little-endian bytes 0x00, 0x10, 0x00.
            er_packet[1] = (byte)((end_addr - start_addr) >> 10);
            er_packet[2] = (byte)(start_addr & 0x00FF);
            er_packet[3] = (byte)((start_addr & 0xFF00) >> 8);
            er_packet[4] = (byte)((start_addr & 0xFF0000) >> 16);

            using (var fs_er = new FileStream(Path.Combine(data_path,"er_packet.bin"), FileMode.Create))
            {

                fs_er.Write(er_packet, 0, er_packet.Length);
            }

            wt_packet_cnt = (end_addr - start_addr) >> 7;

            // Every byte starts as 0xFF, so an unfilled packet is recognised by byte 0 and data
            // bytes no record covers stay 0xFF.
            wt_packet = new byte[wt_packet_cnt * 261];

            for(int j=0;j< wt_packet_cnt; j++)
            {
                for(int k=0;k<261;k++)
                {
                    wt_packet[j * 261 + k] = 0xFF;
                }
            }

            // Scans for ':' record starts; the character at i + 8 is the low digit of the record
            // type, so types 00 (data), 04 (extended linear address) and 01 (end of file) are
            // handled and others pass through.
            while(true)
            {
                if (hexdata[i] == ':')
                {
                    switch (hexdata[i + 8])
                    {
                        case '0':
                            // Byte count is at i + 1, the 16-bit load address at i + 3, and data
                            // hex pairs start at i + 9.
                            byte_cnt = Convert.ToByte(hexdata.Substring(i + 1, 2), 16);
                            addr_base = Convert.ToInt32(hexdata.Substring(i + 3, 4), 16);
                            // Example: upper 0 and base 0x2180 give word address 0x10C0, packet
                            // (0x10C0 - 0x1000) >> 7 = 1, and packet_shift 0x80 = 128, so data
                            // byte j lands at data offset 128 + j.
                            addr_full = (addr_upper * 0x10000 + addr_base) >> 1;
                            // Records outside start_addr up to end_addr are ignored.
                            if ((addr_full < end_addr) && (addr_full >= start_addr))
                            {
                                packet_idx = (addr_full - start_addr) >> 7;
                                packet_shift = addr_base & 0x00FF;

                                // Header: command, 0x01, bit 7 of the address (the low byte of a
                                // 128-aligned packet start is 0x00 or 0x80), then address bits
                                // 8–15 and bits 16 and up.
                                wt_packet[packet_idx * 261] = WT_FLASH[0];
                                wt_packet[packet_idx * 261 + 1] = 0x01;
                                wt_packet[packet_idx * 261 + 2] = (byte)(addr_full & 0x0080);
                                wt_packet[packet_idx * 261 + 3] = (byte)((addr_full & 0xFF00) >> 8);
                                wt_packet[packet_idx * 261 + 4] = (byte)(addr_full >> 16);

                                // Data past offset 255 spills into the next packet, whose header
                                // is written for addr_full + 128.
                                for (int j = 0; j < byte_cnt; j++)
                                {
                                    if (j + packet_shift < 256) wt_packet[packet_idx * 261 + 5 + j + packet_shift] = Convert.ToByte(hexdata.Substring(i + 9 + (j * 2), 2), 16);
                                    else
                                    {
                                        wt_packet[(packet_idx + 1) * 261] = WT_FLASH[0];
                                        wt_packet[(packet_idx + 1) * 261 + 1] = 0x01;
                                        wt_packet[(packet_idx + 1) * 261 + 2] = (byte)((addr_full+128) & 0x0080);
                                        wt_packet[(packet_idx + 1) * 261 + 3] = (byte)(((addr_full+128) & 0xFF00) >> 8);
                                        wt_packet[(packet_idx + 1) * 261 + 4] = (byte)((addr_full+128) >> 16);
                                        // This is the next packet's data area. packet_idx*261 +
                                        // 10 + j + shift equals (packet_idx+1)*261 + 5 + (j +
                                        // shift - 256). So with j + shift = 260, the byte lands at
                                        // offset 4 of the next packet.
                                        wt_packet[packet_idx * 261 + 5 + j + packet_shift + 5] = Convert.ToByte(hexdata.Substring(i + 9 + (j * 2), 2), 16);
                                    }
                                }
                            }
                            break;
                        case '4':
                            // The four data digits become the upper 16 address bits, e.g. 0001
                            // makes a following base of 0x0000 map to word 0x8000.
                            addr_upper = Convert.ToInt32(hexdata.Substring(i + 9, 4), 16);
                            break;
                        case '1':
                            // Trailing packets with no data are trimmed so that the loop in
                            // SEQ_EXE stops at the last written one. With no data record in the
                            // flash window there is nothing to write, and the file is corrupt.
                            while (wt_packet_cnt > 0 && wt_packet[(wt_packet_cnt - 1) * 261] != WT_FLASH[0])
                            {
                                wt_packet_cnt--;
                            }
                            if (wt_packet_cnt == 0)
                            {
                                MessageBox.Show("SEQ: HEXファイルのデータが破損しています。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                error = true;
                                return;
                            }
                            using (var fs_wt = new FileStream(Path.Combine(data_path, "wt_packet.bin"), FileMode.Create))
                            {
                                fs_wt.Write(wt_packet, 0, wt_packet_cnt * 261);
                            }

                            using (var fs_wt = new FileStream(Path.Combine(data_path, "wt2_packet.bin"), FileMode.Create))
                            {
                                fs_wt.Write(wt_packet, 20358, 261);
                            }

                            return;
                    }

                }
                i++;
                // Reaching the end of the text without an end-of-file record is reported as a
                // corrupt file.
                if (i >= hexdata.Length)
                {
                    MessageBox.Show("SEQ: HEXファイルのデータが破損しています。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    error = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Loads the five update files from the chosen folder; if any read throws, fileok is
        /// cleared and sending is disabled.
        /// </summary>
        private void btn_dir_click(object sender, EventArgs e)
        {
            string seq_path = "SEQ.hex";
            string fm_boot_path = "FM_dsp_Boot.ldr";
            string fm_app_path = "FM_dsp.ldr";
            string mc_boot_path = "MC_dsp_Boot.ldr";
            string mc_app_path = "MC_dsp.ldr";

            // A cancelled dialog leaves all earlier state unchanged.
            DialogResult result = folderBrowserDialog1.ShowDialog();

            if (result == DialogResult.OK)
            {
                textBox_dir.Text = folderBrowserDialog1.SelectedPath;
                data_path = folderBrowserDialog1.SelectedPath;
                try
                {
                    hexdata = File.ReadAllText(Path.Combine(data_path, seq_path));
                    fm_boot_data = File.ReadAllBytes(Path.Combine(data_path, fm_boot_path));
                    mc_boot_data = File.ReadAllBytes(Path.Combine(data_path, mc_boot_path));
                    fm_app_data = File.ReadAllBytes(Path.Combine(data_path, fm_app_path));
                    mc_app_data = File.ReadAllBytes(Path.Combine(data_path, mc_app_path));
                    fileok = true;
                    // After a successful load the folder button is disabled, so the loaded data
                    // cannot be replaced.
                    btn_dir.Enabled = false;
                    if (connok) btn_exe.Enabled = true;
                }
                catch
                {
                    fileok = false;
                    btn_exe.Enabled = false;
                    MessageBox.Show("ファイルが不足または破損しています。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }


        /// <summary>
        /// Runs the stages in order, each only while error is false, reports once, resets the
        /// progress display and deletes the three packet files from data_path.
        /// </summary>
        private async void btn_exe_Click(object sender, EventArgs e)
        {
            // Nothing here enables the button again; after an error the message asks the user to
            // restart the program from step one.
            btn_exe.Enabled = false;
            await SEQ_CONV();

            if (error == false)
            {
                await SEQ_EXE();
            }

            if (error == false)
            {
                await FM_EXE();
            }

            if (error == false)
            {
                await MC_EXE();
            }

            if (error == false)
            {
                MessageBox.Show("ファームウェアアップデートを完了しました。", "完了", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                MessageBox.Show("×をクリックして一度ソフトウェアを閉じてください。\nその後、再度立ち上げてステップ１からやり直してください。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // error is cleared here, which means any later call would not skip the stages
                // because of this failure.
                error = false;
            }
            
            progressBar.Value = 0;
            label_progress.Text = "";

            // File.Delete does not throw for a missing file, so this still runs when conversion
            // stopped before writing some of the files.
            File.Delete(Path.Combine(data_path, "er_packet.bin"));
            File.Delete(Path.Combine(data_path, "wt_packet.bin"));
            File.Delete(Path.Combine(data_path, "wt2_packet.bin"));
        }
    }
}
