namespace Gecko.CameraSetupCustomControls
{
    partial class AutoSnap
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.gbAutosnap = new System.Windows.Forms.GroupBox();
            this.btnStartAutoSnap = new System.Windows.Forms.Button();
            this.btnStopAutoSnap = new System.Windows.Forms.Button();
            this.cbAutosnapOnStartup = new System.Windows.Forms.CheckBox();
            this.gbAutosnap.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbAutosnap
            // 
            this.gbAutosnap.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbAutosnap.Controls.Add(this.btnStartAutoSnap);
            this.gbAutosnap.Controls.Add(this.btnStopAutoSnap);
            this.gbAutosnap.Controls.Add(this.cbAutosnapOnStartup);
            this.gbAutosnap.Location = new System.Drawing.Point(4, 4);
            this.gbAutosnap.Name = "gbAutosnap";
            this.gbAutosnap.Size = new System.Drawing.Size(192, 103);
            this.gbAutosnap.TabIndex = 0;
            this.gbAutosnap.TabStop = false;
            this.gbAutosnap.Text = "Sequential Snap Control";
            // 
            // btnStartAutoSnap
            // 
            this.btnStartAutoSnap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStartAutoSnap.Enabled = false;
            this.btnStartAutoSnap.Location = new System.Drawing.Point(8, 19);
            this.btnStartAutoSnap.Name = "btnStartAutoSnap";
            this.btnStartAutoSnap.Size = new System.Drawing.Size(177, 23);
            this.btnStartAutoSnap.TabIndex = 63;
            this.btnStartAutoSnap.Text = "Start Snapping";
            this.btnStartAutoSnap.UseVisualStyleBackColor = true;
            this.btnStartAutoSnap.Click += new System.EventHandler(this.btnStartAutoSnap_Click);
            // 
            // btnStopAutoSnap
            // 
            this.btnStopAutoSnap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStopAutoSnap.Enabled = false;
            this.btnStopAutoSnap.Location = new System.Drawing.Point(8, 48);
            this.btnStopAutoSnap.Name = "btnStopAutoSnap";
            this.btnStopAutoSnap.Size = new System.Drawing.Size(177, 23);
            this.btnStopAutoSnap.TabIndex = 64;
            this.btnStopAutoSnap.Text = "Stop Snapping";
            this.btnStopAutoSnap.UseVisualStyleBackColor = true;
            this.btnStopAutoSnap.Click += new System.EventHandler(this.btnStopAutoSnap_Click);
            // 
            // cbAutosnapOnStartup
            // 
            this.cbAutosnapOnStartup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbAutosnapOnStartup.AutoSize = true;
            this.cbAutosnapOnStartup.Location = new System.Drawing.Point(60, 80);
            this.cbAutosnapOnStartup.Name = "cbAutosnapOnStartup";
            this.cbAutosnapOnStartup.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbAutosnapOnStartup.Size = new System.Drawing.Size(125, 17);
            this.cbAutosnapOnStartup.TabIndex = 62;
            this.cbAutosnapOnStartup.Text = "Auto Start on Startup";
            this.cbAutosnapOnStartup.UseVisualStyleBackColor = true;
            this.cbAutosnapOnStartup.CheckedChanged += new System.EventHandler(this.cbAutosnapOnStartup_CheckedChanged);
            // 
            // AutoSnap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbAutosnap);
            this.MinimumSize = new System.Drawing.Size(199, 110);
            this.Name = "AutoSnap";
            this.Size = new System.Drawing.Size(199, 110);
            this.gbAutosnap.ResumeLayout(false);
            this.gbAutosnap.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gbAutosnap;
        public System.Windows.Forms.Button btnStartAutoSnap;
        public System.Windows.Forms.Button btnStopAutoSnap;
        public System.Windows.Forms.CheckBox cbAutosnapOnStartup;
    }
}
