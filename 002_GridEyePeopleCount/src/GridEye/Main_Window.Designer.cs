namespace GridEye
{
    partial class Main_Window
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
            this.labelPort = new System.Windows.Forms.Label();
            this.comboBoxPort = new System.Windows.Forms.ComboBox();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.serialPort = new System.IO.Ports.SerialPort(this.components);
            this.timerReadData = new System.Windows.Forms.Timer(this.components);
            this.pictureBoxIRImage = new System.Windows.Forms.PictureBox();
            this.pictureBoxPeopleCount = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxInterpolationMethod = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxInterpolationLevel = new System.Windows.Forms.ComboBox();
            this.checkBoxAutomaticRange = new System.Windows.Forms.CheckBox();
            this.checkBoxShowTemperatures = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxView = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxIn = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxOut = new System.Windows.Forms.TextBox();
            this.buttonReset = new System.Windows.Forms.Button();
            this.buttonDebugWindow = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIRImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPeopleCount)).BeginInit();
            this.SuspendLayout();
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new System.Drawing.Point(12, 15);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(34, 17);
            this.labelPort.TabIndex = 0;
            this.labelPort.Text = "Port";
            // 
            // comboBoxPort
            // 
            this.comboBoxPort.FormattingEnabled = true;
            this.comboBoxPort.Location = new System.Drawing.Point(60, 12);
            this.comboBoxPort.Name = "comboBoxPort";
            this.comboBoxPort.Size = new System.Drawing.Size(230, 24);
            this.comboBoxPort.TabIndex = 1;
            // 
            // buttonConnect
            // 
            this.buttonConnect.Location = new System.Drawing.Point(300, 8);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new System.Drawing.Size(112, 32);
            this.buttonConnect.TabIndex = 2;
            this.buttonConnect.Text = "Connect";
            this.buttonConnect.UseVisualStyleBackColor = true;
            this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
            // 
            // serialPort
            // 
            this.serialPort.BaudRate = 115200;
            // 
            // timerReadData
            // 
            this.timerReadData.Interval = 50;
            this.timerReadData.Tick += new System.EventHandler(this.timerReadData_Tick);
            // 
            // pictureBoxIRImage
            // 
            this.pictureBoxIRImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxIRImage.Location = new System.Drawing.Point(12, 50);
            this.pictureBoxIRImage.Name = "pictureBoxIRImage";
            this.pictureBoxIRImage.Size = new System.Drawing.Size(400, 400);
            this.pictureBoxIRImage.TabIndex = 3;
            this.pictureBoxIRImage.TabStop = false;
            // 
            // pictureBoxPeopleCount
            // 
            this.pictureBoxPeopleCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxPeopleCount.Location = new System.Drawing.Point(424, 50);
            this.pictureBoxPeopleCount.Name = "pictureBoxPeopleCount";
            this.pictureBoxPeopleCount.Size = new System.Drawing.Size(400, 400);
            this.pictureBoxPeopleCount.TabIndex = 4;
            this.pictureBoxPeopleCount.TabStop = false;
            this.pictureBoxPeopleCount.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxPeopleCount_MouseDown);
            this.pictureBoxPeopleCount.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxPeopleCount_MouseUp);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(840, 50);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(139, 17);
            this.label1.TabIndex = 5;
            this.label1.Text = "Interpolation method";
            // 
            // comboBoxInterpolationMethod
            // 
            this.comboBoxInterpolationMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxInterpolationMethod.FormattingEnabled = true;
            this.comboBoxInterpolationMethod.Location = new System.Drawing.Point(840, 70);
            this.comboBoxInterpolationMethod.Name = "comboBoxInterpolationMethod";
            this.comboBoxInterpolationMethod.Size = new System.Drawing.Size(180, 24);
            this.comboBoxInterpolationMethod.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(840, 105);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(127, 17);
            this.label2.TabIndex = 7;
            this.label2.Text = "Interpolation level";
            // 
            // comboBoxInterpolationLevel
            // 
            this.comboBoxInterpolationLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxInterpolationLevel.FormattingEnabled = true;
            this.comboBoxInterpolationLevel.Location = new System.Drawing.Point(840, 125);
            this.comboBoxInterpolationLevel.Name = "comboBoxInterpolationLevel";
            this.comboBoxInterpolationLevel.Size = new System.Drawing.Size(180, 24);
            this.comboBoxInterpolationLevel.TabIndex = 8;
            // 
            // checkBoxAutomaticRange
            // 
            this.checkBoxAutomaticRange.AutoSize = true;
            this.checkBoxAutomaticRange.Location = new System.Drawing.Point(840, 160);
            this.checkBoxAutomaticRange.Name = "checkBoxAutomaticRange";
            this.checkBoxAutomaticRange.Size = new System.Drawing.Size(140, 21);
            this.checkBoxAutomaticRange.TabIndex = 9;
            this.checkBoxAutomaticRange.Text = "Automatic range";
            this.checkBoxAutomaticRange.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowTemperatures
            // 
            this.checkBoxShowTemperatures.AutoSize = true;
            this.checkBoxShowTemperatures.Location = new System.Drawing.Point(840, 187);
            this.checkBoxShowTemperatures.Name = "checkBoxShowTemperatures";
            this.checkBoxShowTemperatures.Size = new System.Drawing.Size(155, 21);
            this.checkBoxShowTemperatures.TabIndex = 10;
            this.checkBoxShowTemperatures.Text = "Show temperatures";
            this.checkBoxShowTemperatures.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(840, 220);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 17);
            this.label3.TabIndex = 11;
            this.label3.Text = "View";
            // 
            // comboBoxView
            // 
            this.comboBoxView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxView.FormattingEnabled = true;
            this.comboBoxView.Items.AddRange(new object[] {
            "Top view",
            "Top view kompakt",
            "Side view"});
            this.comboBoxView.Location = new System.Drawing.Point(840, 240);
            this.comboBoxView.Name = "comboBoxView";
            this.comboBoxView.Size = new System.Drawing.Size(180, 24);
            this.comboBoxView.TabIndex = 12;
            this.comboBoxView.SelectedIndexChanged += new System.EventHandler(this.comboBoxView_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(840, 285);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(20, 17);
            this.label4.TabIndex = 13;
            this.label4.Text = "In";
            // 
            // textBoxIn
            // 
            this.textBoxIn.Location = new System.Drawing.Point(900, 282);
            this.textBoxIn.Name = "textBoxIn";
            this.textBoxIn.ReadOnly = true;
            this.textBoxIn.Size = new System.Drawing.Size(120, 22);
            this.textBoxIn.TabIndex = 14;
            this.textBoxIn.Text = "0";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(840, 315);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(30, 17);
            this.label5.TabIndex = 15;
            this.label5.Text = "Out";
            // 
            // textBoxOut
            // 
            this.textBoxOut.Location = new System.Drawing.Point(900, 312);
            this.textBoxOut.Name = "textBoxOut";
            this.textBoxOut.ReadOnly = true;
            this.textBoxOut.Size = new System.Drawing.Size(120, 22);
            this.textBoxOut.TabIndex = 16;
            this.textBoxOut.Text = "0";
            // 
            // buttonReset
            // 
            this.buttonReset.Location = new System.Drawing.Point(840, 350);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(180, 35);
            this.buttonReset.TabIndex = 17;
            this.buttonReset.Text = "Reset";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // buttonDebugWindow
            // 
            this.buttonDebugWindow.Location = new System.Drawing.Point(840, 395);
            this.buttonDebugWindow.Name = "buttonDebugWindow";
            this.buttonDebugWindow.Size = new System.Drawing.Size(180, 35);
            this.buttonDebugWindow.TabIndex = 18;
            this.buttonDebugWindow.Text = "Debug window";
            this.buttonDebugWindow.UseVisualStyleBackColor = true;
            this.buttonDebugWindow.Click += new System.EventHandler(this.buttonDebugWindow_Click);
            // 
            // Main_Window
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1034, 462);
            this.Controls.Add(this.buttonDebugWindow);
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.textBoxOut);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textBoxIn);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.comboBoxView);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.checkBoxShowTemperatures);
            this.Controls.Add(this.checkBoxAutomaticRange);
            this.Controls.Add(this.comboBoxInterpolationLevel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBoxInterpolationMethod);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBoxPeopleCount);
            this.Controls.Add(this.pictureBoxIRImage);
            this.Controls.Add(this.buttonConnect);
            this.Controls.Add(this.comboBoxPort);
            this.Controls.Add(this.labelPort);
            this.Name = "Main_Window";
            this.Text = "Grid-EYE people counter";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIRImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPeopleCount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.ComboBox comboBoxPort;
        private System.Windows.Forms.Button buttonConnect;
        private System.IO.Ports.SerialPort serialPort;
        private System.Windows.Forms.Timer timerReadData;
        private System.Windows.Forms.PictureBox pictureBoxIRImage;
        private System.Windows.Forms.PictureBox pictureBoxPeopleCount;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxInterpolationMethod;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxInterpolationLevel;
        private System.Windows.Forms.CheckBox checkBoxAutomaticRange;
        private System.Windows.Forms.CheckBox checkBoxShowTemperatures;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxView;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxIn;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxOut;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.Button buttonDebugWindow;
    }
}
