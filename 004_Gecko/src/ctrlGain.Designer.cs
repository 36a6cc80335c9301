namespace Gecko
{
	partial class ctrlGain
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlGain));
			this.gbGain = new System.Windows.Forms.GroupBox();
			this.nudGain = new System.Windows.Forms.NumericUpDown();
			this.pictureBox4 = new System.Windows.Forms.PictureBox();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbGain = new System.Windows.Forms.TrackBar();
			this.gbGain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudGain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbGain)).BeginInit();
			this.SuspendLayout();
			// 
			// gbGain
			// 
			this.gbGain.Controls.Add(this.nudGain);
			this.gbGain.Controls.Add(this.pictureBox4);
			this.gbGain.Controls.Add(this.pictureBox3);
			this.gbGain.Controls.Add(this.label2);
			this.gbGain.Controls.Add(this.tbGain);
			this.gbGain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbGain.Location = new System.Drawing.Point(0, 0);
			this.gbGain.Name = "gbGain";
			this.gbGain.Size = new System.Drawing.Size(170, 80);
			this.gbGain.TabIndex = 0;
			this.gbGain.TabStop = false;
			this.gbGain.Text = "Gain";
			// 
			// nudGain
			// 
			this.nudGain.Location = new System.Drawing.Point(42, 19);
			this.nudGain.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
			this.nudGain.Name = "nudGain";
			this.nudGain.Size = new System.Drawing.Size(68, 20);
			this.nudGain.TabIndex = 71;
			this.nudGain.ValueChanged += new System.EventHandler(this.nudGain_ValueChanged);
			// 
			// pictureBox4
			// 
			this.pictureBox4.BackColor = System.Drawing.SystemColors.Control;
			this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
			this.pictureBox4.Location = new System.Drawing.Point(134, 43);
			this.pictureBox4.Name = "pictureBox4";
			this.pictureBox4.Size = new System.Drawing.Size(24, 24);
			this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox4.TabIndex = 74;
			this.pictureBox4.TabStop = false;
			// 
			// pictureBox3
			// 
			this.pictureBox3.BackColor = System.Drawing.SystemColors.Control;
			this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
			this.pictureBox3.Location = new System.Drawing.Point(7, 42);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(24, 24);
			this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox3.TabIndex = 73;
			this.pictureBox3.TabStop = false;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(116, 21);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(26, 18);
			this.label2.TabIndex = 67;
			this.label2.Text = "dB";
			// 
			// tbGain
			// 
			this.tbGain.AutoSize = false;
			this.tbGain.LargeChange = 1;
			this.tbGain.Location = new System.Drawing.Point(30, 42);
			this.tbGain.Maximum = 30;
			this.tbGain.Name = "tbGain";
			this.tbGain.Size = new System.Drawing.Size(105, 32);
			this.tbGain.TabIndex = 70;
			this.tbGain.TickFrequency = 2;
			this.tbGain.Scroll += new System.EventHandler(this.tbGain_Scroll);
			// 
			// ctrlGain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbGain);
			this.Name = "ctrlGain";
			this.Size = new System.Drawing.Size(170, 80);
			this.Tag = "";
			this.gbGain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudGain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbGain)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox gbGain;
		private System.Windows.Forms.NumericUpDown nudGain;
		private System.Windows.Forms.PictureBox pictureBox4;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TrackBar tbGain;
    }
}
