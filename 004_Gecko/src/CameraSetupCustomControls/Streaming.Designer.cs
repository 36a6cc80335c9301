namespace Gecko.CameraSetupCustomControls
{
    partial class Streaming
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnStartAcq = new System.Windows.Forms.Button();
            this.btnStopAcq = new System.Windows.Forms.Button();
            this.cbAcqOnStartup = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnStartAcq);
            this.groupBox1.Controls.Add(this.btnStopAcq);
            this.groupBox1.Controls.Add(this.cbAcqOnStartup);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(199, 112);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Streaming Control";
            // 
            // btnStartAcq
            // 
            this.btnStartAcq.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStartAcq.Enabled = false;
            this.btnStartAcq.Location = new System.Drawing.Point(6, 19);
            this.btnStartAcq.Name = "btnStartAcq";
            this.btnStartAcq.Size = new System.Drawing.Size(187, 23);
            this.btnStartAcq.TabIndex = 60;
            this.btnStartAcq.Text = "Start Streaming";
            this.btnStartAcq.UseVisualStyleBackColor = true;
            this.btnStartAcq.Click += new System.EventHandler(this.btnStartAcq_Click);
            // 
            // btnStopAcq
            // 
            this.btnStopAcq.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStopAcq.Enabled = false;
            this.btnStopAcq.Location = new System.Drawing.Point(6, 48);
            this.btnStopAcq.Name = "btnStopAcq";
            this.btnStopAcq.Size = new System.Drawing.Size(187, 23);
            this.btnStopAcq.TabIndex = 61;
            this.btnStopAcq.Text = "Stop Streaming";
            this.btnStopAcq.UseVisualStyleBackColor = true;
            this.btnStopAcq.Click += new System.EventHandler(this.btnStopAcq_Click);
            // 
            // cbAcqOnStartup
            // 
            this.cbAcqOnStartup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbAcqOnStartup.AutoSize = true;
            this.cbAcqOnStartup.Location = new System.Drawing.Point(22, 81);
            this.cbAcqOnStartup.Name = "cbAcqOnStartup";
            this.cbAcqOnStartup.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbAcqOnStartup.Size = new System.Drawing.Size(163, 17);
            this.cbAcqOnStartup.TabIndex = 59;
            this.cbAcqOnStartup.Text = "Auto Start Stream On Startup";
            this.cbAcqOnStartup.UseVisualStyleBackColor = true;
            this.cbAcqOnStartup.CheckedChanged += new System.EventHandler(this.cbAcqOnStartup_CheckedChanged);
            // 
            // Streaming
            // 
            this.Controls.Add(this.groupBox1);
            this.Name = "Init";
            this.Size = new System.Drawing.Size(199, 112);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
        public System.Windows.Forms.Button btnStartAcq;
        public System.Windows.Forms.Button btnStopAcq;
        public System.Windows.Forms.CheckBox cbAcqOnStartup;
    }
}
