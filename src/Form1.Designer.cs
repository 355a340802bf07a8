using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace AlvaTor
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.serialPort1 = new System.IO.Ports.SerialPort(this.components);
            this.serialPort2 = new System.IO.Ports.SerialPort(this.components);
            this.serialPort3 = new System.IO.Ports.SerialPort(this.components);
            this.btn_connect1 = new System.Windows.Forms.Button();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.textBox_dir = new System.Windows.Forms.TextBox();
            this.btn_dir = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.btn_exe = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label_progress = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(1, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 23);
            this.label1.TabIndex = 28;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(1, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 23);
            this.label2.TabIndex = 27;
            // 
            // serialPort2
            // 
            this.serialPort2.BaudRate = 38400;
            this.serialPort2.Handshake = System.IO.Ports.Handshake.RequestToSend;
            this.serialPort2.ReadBufferSize = 65536;
            this.serialPort2.RtsEnable = true;
            // 
            // serialPort3
            // 
            this.serialPort3.BaudRate = 38400;
            this.serialPort3.Handshake = System.IO.Ports.Handshake.RequestToSend;
            this.serialPort3.ReadBufferSize = 65536;
            this.serialPort3.RtsEnable = true;
            // 
            // btn_connect1
            // 
            this.btn_connect1.Font = new System.Drawing.Font("MS UI Gothic", 9F);
            this.btn_connect1.Location = new System.Drawing.Point(347, 170);
            this.btn_connect1.Name = "btn_connect1";
            this.btn_connect1.Size = new System.Drawing.Size(67, 20);
            this.btn_connect1.TabIndex = 20;
            this.btn_connect1.Text = "接続";
            this.btn_connect1.UseVisualStyleBackColor = true;
            this.btn_connect1.Click += new System.EventHandler(this.btn_connect1_click);
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.Description = "フォルダ選択";
            // 
            // textBox_dir
            // 
            this.textBox_dir.Location = new System.Drawing.Point(23, 250);
            this.textBox_dir.Name = "textBox_dir";
            this.textBox_dir.Size = new System.Drawing.Size(358, 19);
            this.textBox_dir.TabIndex = 30;
            // 
            // btn_dir
            // 
            this.btn_dir.Location = new System.Drawing.Point(390, 250);
            this.btn_dir.Name = "btn_dir";
            this.btn_dir.Size = new System.Drawing.Size(24, 19);
            this.btn_dir.TabIndex = 31;
            this.btn_dir.Text = "...";
            this.btn_dir.UseVisualStyleBackColor = true;
            this.btn_dir.Click += new System.EventHandler(this.btn_dir_click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 50);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 33;
            this.label5.Text = "ステップ２：";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(21, 65);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(379, 12);
            this.label6.TabIndex = 34;
            this.label6.Text = "Cistronの電源を切った状態で、USBケーブルでCistronとPCを接続してください。";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 105);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(53, 12);
            this.label7.TabIndex = 35;
            this.label7.Text = "ステップ３：";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(21, 120);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(328, 12);
            this.label9.TabIndex = 37;
            this.label9.Text = "START/STOPボタンを押しながら、Cistronの電源をＯＮしてください。";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 38;
            this.label3.Text = "ステップ１：";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(21, 25);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(405, 12);
            this.label8.TabIndex = 39;
            this.label8.Text = "ドライバ「CP210xVCPInstaller」のインストールがまだの場合、インストールしてください。";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(21, 175);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(154, 12);
            this.label4.TabIndex = 41;
            this.label4.Text = "接続ボタンをクリックしてください。";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(12, 160);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(53, 12);
            this.label10.TabIndex = 40;
            this.label10.Text = "ステップ４：";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(12, 200);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(53, 12);
            this.label11.TabIndex = 42;
            this.label11.Text = "ステップ５：";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(21, 215);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(383, 12);
            this.label12.TabIndex = 43;
            this.label12.Text = "アップデート用データの入ったPC上の「Cistron_vX.XX」フォルダを選択してください。";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(12, 280);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(53, 12);
            this.label13.TabIndex = 44;
            this.label13.Text = "ステップ６：";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(21, 295);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(409, 12);
            this.label14.TabIndex = 45;
            this.label14.Text = "送信ボタンをクリックして、しばらくお待ちください。完了したら、メッセージが表示されます。";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(21, 80);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(364, 12);
            this.label15.TabIndex = 46;
            this.label15.Text = "この際、誤動作防止のためCistron以外の機器をPCに接続しないでください。";
            // 
            // btn_exe
            // 
            this.btn_exe.Enabled = false;
            this.btn_exe.Font = new System.Drawing.Font("MS UI Gothic", 9F);
            this.btn_exe.Location = new System.Drawing.Point(347, 310);
            this.btn_exe.Name = "btn_exe";
            this.btn_exe.Size = new System.Drawing.Size(67, 20);
            this.btn_exe.TabIndex = 47;
            this.btn_exe.Text = "送信";
            this.btn_exe.UseVisualStyleBackColor = true;
            this.btn_exe.Click += new System.EventHandler(this.btn_exe_Click);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(23, 335);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(391, 19);
            this.progressBar.TabIndex = 48;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(21, 310);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(320, 12);
            this.label16.TabIndex = 50;
            this.label16.Text = "送信中は絶対に電源を切ったりケーブルを抜いたりしないでください。";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(21, 230);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(112, 12);
            this.label17.TabIndex = 51;
            this.label17.Text = "(Xには数字が入ります)";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(12, 385);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(53, 12);
            this.label18.TabIndex = 52;
            this.label18.Text = "ステップ７：";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(21, 400);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(326, 12);
            this.label19.TabIndex = 53;
            this.label19.Text = "完了メッセージが表示されたら、一度Cistronの電源を切ってください。";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(21, 415);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(322, 12);
            this.label20.TabIndex = 54;
            this.label20.Text = "その後、START/STOPボタンを押さずにCistronの電源をONすると、";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(21, 135);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(227, 12);
            this.label21.TabIndex = 55;
            this.label21.Text = "アップデート専用モードでCistronが起動します。";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(21, 430);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(174, 12);
            this.label22.TabIndex = 56;
            this.label22.Text = "通常モードでCistronが起動します。";
            // 
            // label_progress
            // 
            this.label_progress.AutoSize = true;
            this.label_progress.Location = new System.Drawing.Point(26, 357);
            this.label_progress.Name = "label_progress";
            this.label_progress.Size = new System.Drawing.Size(0, 12);
            this.label_progress.TabIndex = 57;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(436, 455);
            this.Controls.Add(this.label_progress);
            this.Controls.Add(this.label22);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.label20);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.btn_exe);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.btn_dir);
            this.Controls.Add(this.textBox_dir);
            this.Controls.Add(this.btn_connect1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "FENLADOR Cistron Updater";
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion
        private Label label1;
        private Label label2;
        private System.IO.Ports.SerialPort serialPort1;
        private System.IO.Ports.SerialPort serialPort2;
        private System.IO.Ports.SerialPort serialPort3;
        private Dictionary<string, string> PortsTable;
        private Button btn_connect1;
        private FolderBrowserDialog folderBrowserDialog1;
        private TextBox textBox_dir;
        private Button btn_dir;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label9;
        private Label label3;
        private Label label8;
        private Label label4;
        private Label label10;
        private Label label11;
        private Label label12;
        private Label label13;
        private Label label14;
        private Label label15;
        private Button btn_exe;
        private ProgressBar progressBar;
        private Label label16;
        private Label label17;
        private Label label18;
        private Label label19;
        private Label label20;
        private Label label21;
        private Label label22;
        private Label label_progress;
    }
}
