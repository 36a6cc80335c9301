namespace Gecko
{
    partial class ctrlMiniDisplay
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlMiniDisplay));
            this.lblMiniDispTitle = new System.Windows.Forms.Label();
            this.m_CVdisplayMini = new AxCVDISPLAYLib.AxCVdisplay();
            this.btnMiniDispToFull = new System.Windows.Forms.Button();
            this.btnMiniDispToMain = new System.Windows.Forms.Button();
            this.ImListLED = new System.Windows.Forms.ImageList(this.components);
            this.cbMiniDispRecEnable = new System.Windows.Forms.CheckBox();
            this.lblRecording = new System.Windows.Forms.Label();
            this.lblGroup = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_CVdisplayMini)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMiniDispTitle
            // 
            this.lblMiniDispTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblMiniDispTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMiniDispTitle.Location = new System.Drawing.Point(3, -1);
            this.lblMiniDispTitle.Name = "lblMiniDispTitle";
            this.lblMiniDispTitle.Size = new System.Drawing.Size(59, 21);
            this.lblMiniDispTitle.TabIndex = 24;
            this.lblMiniDispTitle.Text = "Cam";
            this.lblMiniDispTitle.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.lblMiniDispTitle.Click += new System.EventHandler(this.lblMiniDispTitle_Click);
            // 
            // m_CVdisplayMini
            // 
            this.m_CVdisplayMini.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_CVdisplayMini.Location = new System.Drawing.Point(1, 22);
            this.m_CVdisplayMini.Name = "m_CVdisplayMini";
            this.m_CVdisplayMini.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_CVdisplayMini.OcxState")));
            this.m_CVdisplayMini.Size = new System.Drawing.Size(170, 124);
            this.m_CVdisplayMini.TabIndex = 23;
            // 
            // btnMiniDispToFull
            // 
            this.btnMiniDispToFull.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnMiniDispToFull.BackColor = System.Drawing.SystemColors.Control;
            this.btnMiniDispToFull.Image = ((System.Drawing.Image)(resources.GetObject("btnMiniDispToFull.Image")));
            this.btnMiniDispToFull.Location = new System.Drawing.Point(25, 146);
            this.btnMiniDispToFull.Name = "btnMiniDispToFull";
            this.btnMiniDispToFull.Size = new System.Drawing.Size(24, 24);
            this.btnMiniDispToFull.TabIndex = 26;
            this.btnMiniDispToFull.UseVisualStyleBackColor = false;
            this.btnMiniDispToFull.Click += new System.EventHandler(this.btnMiniDispToFull_Click);
            // 
            // btnMiniDispToMain
            // 
            this.btnMiniDispToMain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMiniDispToMain.BackColor = System.Drawing.SystemColors.Control;
            this.btnMiniDispToMain.Image = ((System.Drawing.Image)(resources.GetObject("btnMiniDispToMain.Image")));
            this.btnMiniDispToMain.Location = new System.Drawing.Point(101, 146);
            this.btnMiniDispToMain.Name = "btnMiniDispToMain";
            this.btnMiniDispToMain.Size = new System.Drawing.Size(70, 24);
            this.btnMiniDispToMain.TabIndex = 27;
            this.btnMiniDispToMain.Text = "Select";
            this.btnMiniDispToMain.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnMiniDispToMain.UseVisualStyleBackColor = false;
            this.btnMiniDispToMain.Click += new System.EventHandler(this.btnMiniDispToMain_Click);
            // 
            // ImListLED
            // 
            this.ImListLED.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImListLED.ImageStream")));
            this.ImListLED.TransparentColor = System.Drawing.Color.Transparent;
            this.ImListLED.Images.SetKeyName(0, "RedLEDOff.png");
            this.ImListLED.Images.SetKeyName(1, "RedLEDOn.png");
            // 
            // cbMiniDispRecEnable
            // 
            this.cbMiniDispRecEnable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbMiniDispRecEnable.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbMiniDispRecEnable.BackColor = System.Drawing.SystemColors.Control;
            this.cbMiniDispRecEnable.ImageIndex = 0;
            this.cbMiniDispRecEnable.ImageList = this.ImListLED;
            this.cbMiniDispRecEnable.Location = new System.Drawing.Point(1, 146);
            this.cbMiniDispRecEnable.Name = "cbMiniDispRecEnable";
            this.cbMiniDispRecEnable.Size = new System.Drawing.Size(24, 24);
            this.cbMiniDispRecEnable.TabIndex = 28;
            this.cbMiniDispRecEnable.UseVisualStyleBackColor = false;
            this.cbMiniDispRecEnable.CheckedChanged += new System.EventHandler(this.cbMiniDispRecEnable_CheckedChanged);
            // 
            // lblRecording
            // 
            this.lblRecording.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRecording.BackColor = System.Drawing.Color.OrangeRed;
            this.lblRecording.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRecording.Location = new System.Drawing.Point(77, 5);
            this.lblRecording.Name = "lblRecording";
            this.lblRecording.Size = new System.Drawing.Size(91, 15);
            this.lblRecording.TabIndex = 29;
            this.lblRecording.Text = "RECORDING";
            this.lblRecording.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblRecording.Visible = false;
            // 
            // lblGroup
            // 
            this.lblGroup.BackColor = System.Drawing.Color.Transparent;
            this.lblGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGroup.Location = new System.Drawing.Point(47, 5);
            this.lblGroup.Name = "lblGroup";
            this.lblGroup.Size = new System.Drawing.Size(24, 15);
            this.lblGroup.TabIndex = 30;
            this.lblGroup.Text = "(-)";
            this.lblGroup.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // ctrlMiniDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.lblGroup);
            this.Controls.Add(this.cbMiniDispRecEnable);
            this.Controls.Add(this.btnMiniDispToFull);
            this.Controls.Add(this.btnMiniDispToMain);
            this.Controls.Add(this.m_CVdisplayMini);
            this.Controls.Add(this.lblMiniDispTitle);
            this.Controls.Add(this.lblRecording);
            this.Name = "ctrlMiniDisplay";
            this.Size = new System.Drawing.Size(171, 170);
            this.Load += new System.EventHandler(this.ctrlMiniDisplay_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_CVdisplayMini)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button btnMiniDispToFull;
        private System.Windows.Forms.Button btnMiniDispToMain;
        private System.Windows.Forms.Label lblMiniDispTitle;
        private AxCVDISPLAYLib.AxCVdisplay m_CVdisplayMini;
        private System.Windows.Forms.ImageList ImListLED;
        private System.Windows.Forms.CheckBox cbMiniDispRecEnable;
        private System.Windows.Forms.Label lblRecording;
        private System.Windows.Forms.Label lblGroup;
    }
}
