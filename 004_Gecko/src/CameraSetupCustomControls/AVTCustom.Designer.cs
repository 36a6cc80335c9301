namespace Gecko.CameraSetupCustomControls
{
    partial class AVTCustom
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
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cbAutoLoadDefault = new System.Windows.Forms.CheckBox();
            this.btnResetIris = new System.Windows.Forms.Button();
            this.btnResetTimestamps = new System.Windows.Forms.Button();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cbAutoLoadDefault);
            this.groupBox4.Controls.Add(this.btnResetIris);
            this.groupBox4.Controls.Add(this.btnResetTimestamps);
            this.groupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox4.Location = new System.Drawing.Point(0, 0);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(200, 85);
            this.groupBox4.TabIndex = 62;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "AVT Control";
            // 
            // cbAutoLoadDefault
            // 
            this.cbAutoLoadDefault.AutoSize = true;
            this.cbAutoLoadDefault.Location = new System.Drawing.Point(12, 54);
            this.cbAutoLoadDefault.Name = "cbAutoLoadDefault";
            this.cbAutoLoadDefault.Size = new System.Drawing.Size(153, 17);
            this.cbAutoLoadDefault.TabIndex = 66;
            this.cbAutoLoadDefault.Text = "Auto Load Default UserSet";
            this.cbAutoLoadDefault.UseVisualStyleBackColor = true;
            this.cbAutoLoadDefault.CheckedChanged += new System.EventHandler(this.cbAutoLoadDefault_CheckedChanged);
            // 
            // btnResetIris
            // 
            this.btnResetIris.Location = new System.Drawing.Point(107, 24);
            this.btnResetIris.Name = "btnResetIris";
            this.btnResetIris.Size = new System.Drawing.Size(81, 23);
            this.btnResetIris.TabIndex = 65;
            this.btnResetIris.Text = "Reset Iris";
            this.btnResetIris.UseVisualStyleBackColor = true;
            this.btnResetIris.Click += new System.EventHandler(this.btnResetIris_Click);
            // 
            // btnResetTimestamps
            // 
            this.btnResetTimestamps.Location = new System.Drawing.Point(9, 24);
            this.btnResetTimestamps.Name = "btnResetTimestamps";
            this.btnResetTimestamps.Size = new System.Drawing.Size(92, 23);
            this.btnResetTimestamps.TabIndex = 64;
            this.btnResetTimestamps.Text = "Zero Timestamp";
            this.btnResetTimestamps.UseVisualStyleBackColor = true;
            this.btnResetTimestamps.Click += new System.EventHandler(this.btnResetTimestamps_Click);
            // 
            // AVTCustom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.groupBox4);
            this.Name = "AVTCustom";
            this.Size = new System.Drawing.Size(200, 85);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox cbAutoLoadDefault;
        private System.Windows.Forms.Button btnResetIris;
        private System.Windows.Forms.Button btnResetTimestamps;
    }
}
