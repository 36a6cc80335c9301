namespace Gecko
{
    partial class FormDigitalIO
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
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( FormDigitalIO ) );
            this.lblDigIOStatus = new System.Windows.Forms.Label();
            this.cbEnableDigIO = new System.Windows.Forms.CheckBox();
            this.imageListLED = new System.Windows.Forms.ImageList( this.components );
            this.gbInputs = new System.Windows.Forms.GroupBox();
            this.cbInvert = new System.Windows.Forms.CheckBox();
            this.comboDigCtrl0 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnLine0 = new System.Windows.Forms.Button();
            this.timerUpdateUI = new System.Windows.Forms.Timer( this.components );
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboDigIOOutputRec = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnOPLineRec = new System.Windows.Forms.Button();
            this.comboDigitalIODeviceType = new System.Windows.Forms.ComboBox();
            this.gbDevice = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip( this.components );
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.comboDigIOOutputHealth = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnOPLineHealth = new System.Windows.Forms.Button();
            this.cbNameFromDigIO = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lblNumericName = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.comboDigIOInputTitleEndBit = new System.Windows.Forms.ComboBox();
            this.comboDigIOInputTitleStartBit = new System.Windows.Forms.ComboBox();
            this.gbInputs.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbDevice.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDigIOStatus
            // 
            this.lblDigIOStatus.Anchor = ((System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ));
            this.lblDigIOStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblDigIOStatus.Location = new System.Drawing.Point( 131, 50 );
            this.lblDigIOStatus.Name = "lblDigIOStatus";
            this.lblDigIOStatus.Size = new System.Drawing.Size( 161, 32 );
            this.lblDigIOStatus.TabIndex = 0;
            this.lblDigIOStatus.Text = "Status";
            this.lblDigIOStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbEnableDigIO
            // 
            this.cbEnableDigIO.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbEnableDigIO.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbEnableDigIO.ImageIndex = 0;
            this.cbEnableDigIO.ImageList = this.imageListLED;
            this.cbEnableDigIO.Location = new System.Drawing.Point( 9, 50 );
            this.cbEnableDigIO.Name = "cbEnableDigIO";
            this.cbEnableDigIO.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cbEnableDigIO.Size = new System.Drawing.Size( 111, 32 );
            this.cbEnableDigIO.TabIndex = 1;
            this.cbEnableDigIO.Text = "Enable IO";
            this.cbEnableDigIO.UseVisualStyleBackColor = true;
            this.cbEnableDigIO.CheckedChanged += new System.EventHandler( this.cbEnableDigIO_CheckedChanged );
            // 
            // imageListLED
            // 
            this.imageListLED.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "imageListLED.ImageStream" ) ) );
            this.imageListLED.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLED.Images.SetKeyName( 0, "off_light_24.png" );
            this.imageListLED.Images.SetKeyName( 1, "green_light_24.png" );
            this.imageListLED.Images.SetKeyName( 2, "red_light_24.png" );
            // 
            // gbInputs
            // 
            this.gbInputs.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.gbInputs.Controls.Add( this.cbInvert );
            this.gbInputs.Controls.Add( this.comboDigCtrl0 );
            this.gbInputs.Controls.Add( this.label1 );
            this.gbInputs.Controls.Add( this.btnLine0 );
            this.gbInputs.Location = new System.Drawing.Point( 12, 115 );
            this.gbInputs.Name = "gbInputs";
            this.gbInputs.Size = new System.Drawing.Size( 298, 69 );
            this.gbInputs.TabIndex = 2;
            this.gbInputs.TabStop = false;
            this.gbInputs.Text = "Input Trigger ";
            // 
            // cbInvert
            // 
            this.cbInvert.AutoSize = true;
            this.cbInvert.Location = new System.Drawing.Point( 243, 29 );
            this.cbInvert.Name = "cbInvert";
            this.cbInvert.Size = new System.Drawing.Size( 53, 17 );
            this.cbInvert.TabIndex = 5;
            this.cbInvert.Text = "Invert";
            this.toolTip1.SetToolTip( this.cbInvert, "Invert the software trigger logic" );
            this.cbInvert.UseVisualStyleBackColor = true;
            this.cbInvert.CheckedChanged += new System.EventHandler( this.cbInvert_CheckedChanged );
            // 
            // comboDigCtrl0
            // 
            this.comboDigCtrl0.BackColor = System.Drawing.SystemColors.Window;
            this.comboDigCtrl0.FormattingEnabled = true;
            this.comboDigCtrl0.Items.AddRange( new object[] {
            "Line 0",
            ""} );
            this.comboDigCtrl0.Location = new System.Drawing.Point( 17, 26 );
            this.comboDigCtrl0.Name = "comboDigCtrl0";
            this.comboDigCtrl0.Size = new System.Drawing.Size( 67, 21 );
            this.comboDigCtrl0.TabIndex = 4;
            this.toolTip1.SetToolTip( this.comboDigCtrl0, "Select the input line" );
            this.comboDigCtrl0.SelectedIndexChanged += new System.EventHandler( this.comboDigCtrl0_SelectedIndexChanged );
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 129, 29 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 94, 13 );
            this.label1.TabIndex = 1;
            this.label1.Text = "Record Trigger #1";
            // 
            // btnLine0
            // 
            this.btnLine0.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLine0.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnLine0.ImageIndex = 0;
            this.btnLine0.ImageList = this.imageListLED;
            this.btnLine0.Location = new System.Drawing.Point( 10, 20 );
            this.btnLine0.Name = "btnLine0";
            this.btnLine0.Size = new System.Drawing.Size( 111, 32 );
            this.btnLine0.TabIndex = 0;
            this.btnLine0.Text = "Line";
            this.btnLine0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLine0.UseVisualStyleBackColor = true;
            // 
            // timerUpdateUI
            // 
            this.timerUpdateUI.Interval = 50;
            this.timerUpdateUI.Tick += new System.EventHandler( this.timerUpdateUI_Tick );
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.groupBox1.Controls.Add( this.comboDigIOOutputRec );
            this.groupBox1.Controls.Add( this.label3 );
            this.groupBox1.Controls.Add( this.btnOPLineRec );
            this.groupBox1.Location = new System.Drawing.Point( 12, 190 );
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size( 298, 65 );
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Output Recording Status";
            // 
            // comboDigIOOutputRec
            // 
            this.comboDigIOOutputRec.BackColor = System.Drawing.SystemColors.Window;
            this.comboDigIOOutputRec.FormattingEnabled = true;
            this.comboDigIOOutputRec.Items.AddRange( new object[] {
            "Line 0",
            ""} );
            this.comboDigIOOutputRec.Location = new System.Drawing.Point( 17, 25 );
            this.comboDigIOOutputRec.Name = "comboDigIOOutputRec";
            this.comboDigIOOutputRec.Size = new System.Drawing.Size( 67, 21 );
            this.comboDigIOOutputRec.TabIndex = 6;
            this.comboDigIOOutputRec.SelectedIndexChanged += new System.EventHandler( this.comboDigIOOutput_SelectedIndexChanged );
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point( 129, 29 );
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size( 89, 13 );
            this.label3.TabIndex = 4;
            this.label3.Text = "Recording Status";
            // 
            // btnOPLineRec
            // 
            this.btnOPLineRec.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOPLineRec.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnOPLineRec.ImageIndex = 0;
            this.btnOPLineRec.ImageList = this.imageListLED;
            this.btnOPLineRec.Location = new System.Drawing.Point( 10, 19 );
            this.btnOPLineRec.Name = "btnOPLineRec";
            this.btnOPLineRec.Size = new System.Drawing.Size( 111, 32 );
            this.btnOPLineRec.TabIndex = 1;
            this.btnOPLineRec.Text = "Line ";
            this.btnOPLineRec.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOPLineRec.UseVisualStyleBackColor = true;
            // 
            // comboDigitalIODeviceType
            // 
            this.comboDigitalIODeviceType.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.comboDigitalIODeviceType.FormattingEnabled = true;
            this.comboDigitalIODeviceType.Items.AddRange( new object[] {
            "Gecko USB device",
            "Camera IO ",
            "Measurement Computing 1024LS",
            "EOS1200 PCMe_1432"} );
            this.comboDigitalIODeviceType.Location = new System.Drawing.Point( 131, 19 );
            this.comboDigitalIODeviceType.Name = "comboDigitalIODeviceType";
            this.comboDigitalIODeviceType.Size = new System.Drawing.Size( 159, 21 );
            this.comboDigitalIODeviceType.TabIndex = 4;
            this.comboDigitalIODeviceType.SelectedIndexChanged += new System.EventHandler( this.comboDigitalIODeviceType_SelectedIndexChanged );
            // 
            // gbDevice
            // 
            this.gbDevice.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.gbDevice.Controls.Add( this.label2 );
            this.gbDevice.Controls.Add( this.cbEnableDigIO );
            this.gbDevice.Controls.Add( this.comboDigitalIODeviceType );
            this.gbDevice.Controls.Add( this.lblDigIOStatus );
            this.gbDevice.Location = new System.Drawing.Point( 12, 12 );
            this.gbDevice.Name = "gbDevice";
            this.gbDevice.Size = new System.Drawing.Size( 298, 88 );
            this.gbDevice.TabIndex = 5;
            this.gbDevice.TabStop = false;
            this.gbDevice.Text = "Digital IO Device";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point( 52, 22 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 68, 13 );
            this.label2.TabIndex = 5;
            this.label2.Text = "Device Type";
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.groupBox2.Controls.Add( this.comboDigIOOutputHealth );
            this.groupBox2.Controls.Add( this.label4 );
            this.groupBox2.Controls.Add( this.btnOPLineHealth );
            this.groupBox2.Location = new System.Drawing.Point( 12, 265 );
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size( 298, 65 );
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Output Health Status";
            // 
            // comboDigIOOutputHealth
            // 
            this.comboDigIOOutputHealth.BackColor = System.Drawing.SystemColors.Window;
            this.comboDigIOOutputHealth.FormattingEnabled = true;
            this.comboDigIOOutputHealth.Items.AddRange( new object[] {
            "Line 0",
            ""} );
            this.comboDigIOOutputHealth.Location = new System.Drawing.Point( 17, 25 );
            this.comboDigIOOutputHealth.Name = "comboDigIOOutputHealth";
            this.comboDigIOOutputHealth.Size = new System.Drawing.Size( 67, 21 );
            this.comboDigIOOutputHealth.TabIndex = 6;
            this.comboDigIOOutputHealth.SelectedIndexChanged += new System.EventHandler( this.comboDigIOOutputHealth_SelectedIndexChanged );
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point( 129, 29 );
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size( 71, 13 );
            this.label4.TabIndex = 4;
            this.label4.Text = "Health Status";
            // 
            // btnOPLineHealth
            // 
            this.btnOPLineHealth.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOPLineHealth.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnOPLineHealth.ImageIndex = 0;
            this.btnOPLineHealth.ImageList = this.imageListLED;
            this.btnOPLineHealth.Location = new System.Drawing.Point( 10, 19 );
            this.btnOPLineHealth.Name = "btnOPLineHealth";
            this.btnOPLineHealth.Size = new System.Drawing.Size( 111, 32 );
            this.btnOPLineHealth.TabIndex = 1;
            this.btnOPLineHealth.Text = "Line ";
            this.btnOPLineHealth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOPLineHealth.UseVisualStyleBackColor = true;
            // 
            // cbNameFromDigIO
            // 
            this.cbNameFromDigIO.AutoSize = true;
            this.cbNameFromDigIO.Location = new System.Drawing.Point( 139, -1 );
            this.cbNameFromDigIO.Name = "cbNameFromDigIO";
            this.cbNameFromDigIO.Size = new System.Drawing.Size( 56, 17 );
            this.cbNameFromDigIO.TabIndex = 8;
            this.cbNameFromDigIO.Text = "Active";
            this.cbNameFromDigIO.UseVisualStyleBackColor = true;
            this.cbNameFromDigIO.CheckedChanged += new System.EventHandler( this.cbNameFromDigIO_CheckedChanged );
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.groupBox3.Controls.Add( this.lblNumericName );
            this.groupBox3.Controls.Add( this.label6 );
            this.groupBox3.Controls.Add( this.label5 );
            this.groupBox3.Controls.Add( this.comboDigIOInputTitleEndBit );
            this.groupBox3.Controls.Add( this.comboDigIOInputTitleStartBit );
            this.groupBox3.Controls.Add( this.cbNameFromDigIO );
            this.groupBox3.Location = new System.Drawing.Point( 316, 12 );
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size( 298, 65 );
            this.groupBox3.TabIndex = 8;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Input Video Title Number";
            this.groupBox3.Visible = false;
            // 
            // lblNumericName
            // 
            this.lblNumericName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblNumericName.Font = new System.Drawing.Font( "Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lblNumericName.Location = new System.Drawing.Point( 232, 25 );
            this.lblNumericName.Name = "lblNumericName";
            this.lblNumericName.Size = new System.Drawing.Size( 60, 21 );
            this.lblNumericName.TabIndex = 11;
            this.lblNumericName.Text = "0";
            this.lblNumericName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point( 133, 28 );
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size( 19, 13 );
            this.label6.TabIndex = 10;
            this.label6.Text = "to ";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point( 6, 28 );
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size( 49, 13 );
            this.label5.TabIndex = 6;
            this.label5.Text = "From line";
            // 
            // comboDigIOInputTitleEndBit
            // 
            this.comboDigIOInputTitleEndBit.BackColor = System.Drawing.SystemColors.Window;
            this.comboDigIOInputTitleEndBit.FormattingEnabled = true;
            this.comboDigIOInputTitleEndBit.Items.AddRange( new object[] {
            "Line 0",
            ""} );
            this.comboDigIOInputTitleEndBit.Location = new System.Drawing.Point( 157, 25 );
            this.comboDigIOInputTitleEndBit.Name = "comboDigIOInputTitleEndBit";
            this.comboDigIOInputTitleEndBit.Size = new System.Drawing.Size( 67, 21 );
            this.comboDigIOInputTitleEndBit.TabIndex = 9;
            this.comboDigIOInputTitleEndBit.SelectedIndexChanged += new System.EventHandler( this.comboDigIOInputTitleEndBit_SelectedIndexChanged );
            // 
            // comboDigIOInputTitleStartBit
            // 
            this.comboDigIOInputTitleStartBit.BackColor = System.Drawing.SystemColors.Window;
            this.comboDigIOInputTitleStartBit.FormattingEnabled = true;
            this.comboDigIOInputTitleStartBit.Items.AddRange( new object[] {
            "Line 0",
            ""} );
            this.comboDigIOInputTitleStartBit.Location = new System.Drawing.Point( 61, 25 );
            this.comboDigIOInputTitleStartBit.Name = "comboDigIOInputTitleStartBit";
            this.comboDigIOInputTitleStartBit.Size = new System.Drawing.Size( 67, 21 );
            this.comboDigIOInputTitleStartBit.TabIndex = 6;
            this.comboDigIOInputTitleStartBit.SelectedIndexChanged += new System.EventHandler( this.comboDigIOInputTitleStartBit_SelectedIndexChanged );
            // 
            // FormDigitalIO
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 322, 338 );
            this.Controls.Add( this.groupBox3 );
            this.Controls.Add( this.groupBox2 );
            this.Controls.Add( this.gbDevice );
            this.Controls.Add( this.groupBox1 );
            this.Controls.Add( this.gbInputs );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size( 206, 365 );
            this.Name = "FormDigitalIO";
            this.Text = "Digital IO control";
            this.Load += new System.EventHandler( this.FormDigitalIO_Load );
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.FormDigitalIO_FormClosing );
            this.gbInputs.ResumeLayout( false );
            this.gbInputs.PerformLayout();
            this.groupBox1.ResumeLayout( false );
            this.groupBox1.PerformLayout();
            this.gbDevice.ResumeLayout( false );
            this.gbDevice.PerformLayout();
            this.groupBox2.ResumeLayout( false );
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout( false );
            this.groupBox3.PerformLayout();
            this.ResumeLayout( false );

        }

        #endregion

        private System.Windows.Forms.Label lblDigIOStatus;
        private System.Windows.Forms.CheckBox cbEnableDigIO;
        private System.Windows.Forms.GroupBox gbInputs;
        private System.Windows.Forms.ImageList imageListLED;
        private System.Windows.Forms.Button btnLine0;
        private System.Windows.Forms.Timer timerUpdateUI;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnOPLineRec;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboDigCtrl0;
        private System.Windows.Forms.ComboBox comboDigIOOutputRec;
        private System.Windows.Forms.ComboBox comboDigitalIODeviceType;
        private System.Windows.Forms.GroupBox gbDevice;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox cbInvert;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox comboDigIOOutputHealth;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnOPLineHealth;
        private System.Windows.Forms.CheckBox cbNameFromDigIO;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ComboBox comboDigIOInputTitleStartBit;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox comboDigIOInputTitleEndBit;
        private System.Windows.Forms.Label lblNumericName;
    }
}
