namespace Gecko
{
    partial class ctrlMaxiDisplay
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlMaxiDisplay));
            this.lblMaxiDispTitle = new System.Windows.Forms.Label();
            this.m_CVdisplayMaxi = new AxCVDISPLAYLib.AxCVdisplay();
            this.ImListLED = new System.Windows.Forms.ImageList(this.components);
            this.lblRecording = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_CVdisplayMaxi)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMaxiDispTitle
            // 
            this.lblMaxiDispTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblMaxiDispTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMaxiDispTitle.Location = new System.Drawing.Point(3, 1);
            this.lblMaxiDispTitle.Name = "lblMaxiDispTitle";
            this.lblMaxiDispTitle.Size = new System.Drawing.Size(97, 21);
            this.lblMaxiDispTitle.TabIndex = 24;
            this.lblMaxiDispTitle.Text = "Camera ";
            this.lblMaxiDispTitle.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_CVdisplayMaxi
            // 
            this.m_CVdisplayMaxi.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_CVdisplayMaxi.Location = new System.Drawing.Point(2, 25);
            this.m_CVdisplayMaxi.Name = "m_CVdisplayMaxi";
            this.m_CVdisplayMaxi.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_CVdisplayMaxi.OcxState")));
            this.m_CVdisplayMaxi.Size = new System.Drawing.Size(282, 272);
            this.m_CVdisplayMaxi.TabIndex = 23;
            this.m_CVdisplayMaxi.MouseDownEvent += new AxCVDISPLAYLib._DCVdisplayEvents_MouseDownEventHandler(this.m_CVdisplayMaxi_MouseDownEvent);
            // 
            // ImListLED
            // 
            this.ImListLED.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImListLED.ImageStream")));
            this.ImListLED.TransparentColor = System.Drawing.Color.Transparent;
            this.ImListLED.Images.SetKeyName(0, "RedLEDOff.png");
            this.ImListLED.Images.SetKeyName(1, "RedLEDOn.png");
            // 
            // lblRecording
            // 
            this.lblRecording.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRecording.BackColor = System.Drawing.Color.Gray;
            this.lblRecording.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRecording.Location = new System.Drawing.Point(172, 2);
            this.lblRecording.Name = "lblRecording";
            this.lblRecording.Size = new System.Drawing.Size(111, 21);
            this.lblRecording.TabIndex = 29;
            this.lblRecording.Text = "RECORDING";
            this.lblRecording.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ctrlMaxiDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.m_CVdisplayMaxi);
            this.Controls.Add(this.lblMaxiDispTitle);
            this.Controls.Add(this.lblRecording);
            this.Name = "ctrlMaxiDisplay";
            this.Size = new System.Drawing.Size(285, 300);
            this.Load += new System.EventHandler(this.ctrlMaxiDisplay_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_CVdisplayMaxi)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblMaxiDispTitle;
        private AxCVDISPLAYLib.AxCVdisplay m_CVdisplayMaxi;
        private System.Windows.Forms.ImageList ImListLED;
        private System.Windows.Forms.Label lblRecording;
    }
}
