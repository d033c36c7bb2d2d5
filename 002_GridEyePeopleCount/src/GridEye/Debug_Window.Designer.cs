namespace GridEye
{
    partial class Debug_Window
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
            this.buttonLogFileStart = new System.Windows.Forms.Button();
            this.buttonLogFileStop = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxBytesOnCOMPort = new System.Windows.Forms.TextBox();
            this.timerFramerateCalculation = new System.Windows.Forms.Timer(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxActualFramerate = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.buttonStartReplay = new System.Windows.Forms.Button();
            this.buttonLoadReplay = new System.Windows.Forms.Button();
            this.buttonReplayLogFileStop = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.buttonShowAvg_StdDev = new System.Windows.Forms.Button();
            this.pictureBoxAvg_StdDev = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAvg_StdDev)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonLogFileStart
            // 
            this.buttonLogFileStart.Location = new System.Drawing.Point(128, 3);
            this.buttonLogFileStart.Name = "buttonLogFileStart";
            this.buttonLogFileStart.Size = new System.Drawing.Size(54, 35);
            this.buttonLogFileStart.TabIndex = 1;
            this.buttonLogFileStart.Text = "Start";
            this.buttonLogFileStart.UseVisualStyleBackColor = true;
            this.buttonLogFileStart.Click += new System.EventHandler(this.buttonLogFileStart_Click);
            // 
            // buttonLogFileStop
            // 
            this.buttonLogFileStop.Enabled = false;
            this.buttonLogFileStop.Location = new System.Drawing.Point(188, 3);
            this.buttonLogFileStop.Name = "buttonLogFileStop";
            this.buttonLogFileStop.Size = new System.Drawing.Size(54, 35);
            this.buttonLogFileStop.TabIndex = 2;
            this.buttonLogFileStop.Text = "Stop";
            this.buttonLogFileStop.UseVisualStyleBackColor = true;
            this.buttonLogFileStop.Click += new System.EventHandler(this.buttonLogFileStop_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(107, 17);
            this.label1.TabIndex = 3;
            this.label1.Text = "Create a log file";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 165);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(127, 17);
            this.label2.TabIndex = 4;
            this.label2.Text = "Bytes on COM port";
            // 
            // textBoxBytesOnCOMPort
            // 
            this.textBoxBytesOnCOMPort.Location = new System.Drawing.Point(155, 160);
            this.textBoxBytesOnCOMPort.Name = "textBoxBytesOnCOMPort";
            this.textBoxBytesOnCOMPort.ReadOnly = true;
            this.textBoxBytesOnCOMPort.Size = new System.Drawing.Size(100, 22);
            this.textBoxBytesOnCOMPort.TabIndex = 5;
            // 
            // timerFramerateCalculation
            // 
            this.timerFramerateCalculation.Interval = 1000;
            this.timerFramerateCalculation.Tick += new System.EventHandler(this.timerFramerateCalculation_Tick);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(19, 200);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(112, 17);
            this.label3.TabIndex = 6;
            this.label3.Text = "Actual framerate";
            // 
            // textBoxActualFramerate
            // 
            this.textBoxActualFramerate.Location = new System.Drawing.Point(155, 200);
            this.textBoxActualFramerate.Name = "textBoxActualFramerate";
            this.textBoxActualFramerate.ReadOnly = true;
            this.textBoxActualFramerate.Size = new System.Drawing.Size(100, 22);
            this.textBoxActualFramerate.TabIndex = 7;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 31);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(109, 17);
            this.label4.TabIndex = 8;
            this.label4.Text = "Replay a log file";
            // 
            // buttonStartReplay
            // 
            this.buttonStartReplay.Enabled = false;
            this.buttonStartReplay.Location = new System.Drawing.Point(188, 3);
            this.buttonStartReplay.Name = "buttonStartReplay";
            this.buttonStartReplay.Size = new System.Drawing.Size(54, 35);
            this.buttonStartReplay.TabIndex = 9;
            this.buttonStartReplay.Text = "Start";
            this.buttonStartReplay.UseVisualStyleBackColor = true;
            this.buttonStartReplay.Click += new System.EventHandler(this.buttonStartReplay_Click);
            // 
            // buttonLoadReplay
            // 
            this.buttonLoadReplay.Location = new System.Drawing.Point(128, 22);
            this.buttonLoadReplay.Name = "buttonLoadReplay";
            this.buttonLoadReplay.Size = new System.Drawing.Size(54, 35);
            this.buttonLoadReplay.TabIndex = 10;
            this.buttonLoadReplay.Text = "Load";
            this.buttonLoadReplay.UseVisualStyleBackColor = true;
            this.buttonLoadReplay.Click += new System.EventHandler(this.buttonLoadReplay_Click);
            // 
            // buttonReplayLogFileStop
            // 
            this.buttonReplayLogFileStop.Enabled = false;
            this.buttonReplayLogFileStop.Location = new System.Drawing.Point(188, 44);
            this.buttonReplayLogFileStop.Name = "buttonReplayLogFileStop";
            this.buttonReplayLogFileStop.Size = new System.Drawing.Size(54, 35);
            this.buttonReplayLogFileStop.TabIndex = 11;
            this.buttonReplayLogFileStop.Text = "Stop";
            this.buttonReplayLogFileStop.UseVisualStyleBackColor = true;
            this.buttonReplayLogFileStop.Click += new System.EventHandler(this.buttonReplayLogFileStop_Click);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.buttonLogFileStart);
            this.panel1.Controls.Add(this.buttonLogFileStop);
            this.panel1.Location = new System.Drawing.Point(12, 11);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(248, 42);
            this.panel1.TabIndex = 12;
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.buttonStartReplay);
            this.panel2.Controls.Add(this.buttonReplayLogFileStop);
            this.panel2.Controls.Add(this.buttonLoadReplay);
            this.panel2.Location = new System.Drawing.Point(12, 59);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(248, 83);
            this.panel2.TabIndex = 13;
            // 
            // buttonShowAvg_StdDev
            // 
            this.buttonShowAvg_StdDev.Location = new System.Drawing.Point(12, 239);
            this.buttonShowAvg_StdDev.Name = "buttonShowAvg_StdDev";
            this.buttonShowAvg_StdDev.Size = new System.Drawing.Size(248, 50);
            this.buttonShowAvg_StdDev.TabIndex = 14;
            this.buttonShowAvg_StdDev.Text = "Show average and standard deviation";
            this.buttonShowAvg_StdDev.UseVisualStyleBackColor = true;
            this.buttonShowAvg_StdDev.Click += new System.EventHandler(this.buttonShowAvg_StdDev_Click);
            // 
            // pictureBoxAvg_StdDev
            // 
            this.pictureBoxAvg_StdDev.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxAvg_StdDev.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxAvg_StdDev.Name = "pictureBoxAvg_StdDev";
            this.pictureBoxAvg_StdDev.Size = new System.Drawing.Size(0, 0);
            this.pictureBoxAvg_StdDev.TabIndex = 15;
            this.pictureBoxAvg_StdDev.TabStop = false;
            this.pictureBoxAvg_StdDev.Visible = false;
            // 
            // Debug_Window
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(267, 362);
            this.Controls.Add(this.pictureBoxAvg_StdDev);
            this.Controls.Add(this.buttonShowAvg_StdDev);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.textBoxActualFramerate);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBoxBytesOnCOMPort);
            this.Controls.Add(this.label2);
            this.MinimumSize = new System.Drawing.Size(285, 407);
            this.Name = "Debug_Window";
            this.Text = "Debug_Window";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAvg_StdDev)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button buttonLogFileStart;
        private System.Windows.Forms.Button buttonLogFileStop;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxBytesOnCOMPort;
        private System.Windows.Forms.Timer timerFramerateCalculation;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxActualFramerate;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button buttonStartReplay;
        private System.Windows.Forms.Button buttonLoadReplay;
        private System.Windows.Forms.Button buttonReplayLogFileStop;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button buttonShowAvg_StdDev;
        private System.Windows.Forms.PictureBox pictureBoxAvg_StdDev;
    }
}
