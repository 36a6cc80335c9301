namespace Gecko
{
	partial class ctrlFramerate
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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.gbFramerate = new System.Windows.Forms.GroupBox();
			this.btnLimitRateApply = new System.Windows.Forms.Button();
            this.nudFrameRateLimit = new System.Windows.Forms.NumericUpDown();
            this.gbFramerate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFrameRateLimit)).BeginInit();
            this.SuspendLayout();
            // 
            // gbFramerate
            // 
            this.gbFramerate.Controls.Add(this.btnLimitRateApply);
            this.gbFramerate.Controls.Add(this.nudFrameRateLimit);
            this.gbFramerate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbFramerate.Location = new System.Drawing.Point(0, 0);
            this.gbFramerate.Name = "gbFramerate";
            this.gbFramerate.Size = new System.Drawing.Size(170, 49);
            this.gbFramerate.TabIndex = 0;
            this.gbFramerate.TabStop = false;
            this.gbFramerate.Text = "Framerate (Hz)";
            // 
            // btnLimitRateApply
            // 
            this.btnLimitRateApply.Enabled = false;
            this.btnLimitRateApply.Location = new System.Drawing.Point(82, 18);
            this.btnLimitRateApply.Name = "btnLimitRateApply";
            this.btnLimitRateApply.Size = new System.Drawing.Size(82, 23);
            this.btnLimitRateApply.TabIndex = 14;
            this.btnLimitRateApply.Text = "Apply";
            this.btnLimitRateApply.UseVisualStyleBackColor = true;
            this.btnLimitRateApply.Click += new System.EventHandler(this.btnLimitRateApply_Click);
            // 
            // nudFrameRateLimit
            // 
            this.nudFrameRateLimit.Enabled = false;
            this.nudFrameRateLimit.Location = new System.Drawing.Point(9, 20);
            this.nudFrameRateLimit.Maximum = new decimal(new int[] {
            3000,
            0,
            0,
            0});
            this.nudFrameRateLimit.Name = "nudFrameRateLimit";
            this.nudFrameRateLimit.Size = new System.Drawing.Size(67, 20);
            this.nudFrameRateLimit.TabIndex = 13;
            this.nudFrameRateLimit.Value = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.nudFrameRateLimit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nudFrameRateLimit_KeyPress);
            // 
            // ctrlFramerate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbFramerate);
            this.Name = "ctrlFramerate";
            this.Size = new System.Drawing.Size(170, 49);
            this.gbFramerate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudFrameRateLimit)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion

        private System.Windows.Forms.GroupBox gbFramerate;
		private System.Windows.Forms.Button btnLimitRateApply;
        private System.Windows.Forms.NumericUpDown nudFrameRateLimit;
	}
}
