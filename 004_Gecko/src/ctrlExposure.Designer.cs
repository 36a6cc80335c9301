namespace Gecko
{
	partial class ctrlExposure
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlExposure));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnAutoExposure = new System.Windows.Forms.Button();
			this.lblExposure = new System.Windows.Forms.Label();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.nudExposure = new System.Windows.Forms.NumericUpDown();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.tbExposure = new System.Windows.Forms.TrackBar();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudExposure)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbExposure)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnAutoExposure);
			this.groupBox1.Controls.Add(this.lblExposure);
			this.groupBox1.Controls.Add(this.pictureBox2);
			this.groupBox1.Controls.Add(this.nudExposure);
			this.groupBox1.Controls.Add(this.pictureBox1);
			this.groupBox1.Controls.Add(this.tbExposure);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(170, 80);
			this.groupBox1.TabIndex = 71;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Exposure";
			// 
			// btnAutoExposure
			// 
			this.btnAutoExposure.Image = ((System.Drawing.Image)(resources.GetObject("btnAutoExposure.Image")));
			this.btnAutoExposure.Location = new System.Drawing.Point(6, 14);
			this.btnAutoExposure.Name = "btnAutoExposure";
			this.btnAutoExposure.Size = new System.Drawing.Size(25, 25);
			this.btnAutoExposure.TabIndex = 76;
			this.btnAutoExposure.UseVisualStyleBackColor = true;
			this.btnAutoExposure.Click += new System.EventHandler(this.btnAutoExposure_Click);
			// 
			// lblExposure
			// 
			this.lblExposure.Location = new System.Drawing.Point(111, 22);
			this.lblExposure.Name = "lblExposure";
			this.lblExposure.Size = new System.Drawing.Size(26, 18);
			this.lblExposure.TabIndex = 75;
			this.lblExposure.Text = "µs";
			// 
			// pictureBox2
			// 
			this.pictureBox2.BackColor = System.Drawing.Color.White;
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(133, 43);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(24, 24);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox2.TabIndex = 73;
			this.pictureBox2.TabStop = false;
			// 
			// nudExposure
			// 
			this.nudExposure.Enabled = false;
			this.nudExposure.Increment = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.nudExposure.Location = new System.Drawing.Point(39, 18);
			this.nudExposure.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
			this.nudExposure.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.nudExposure.Name = "nudExposure";
			this.nudExposure.Size = new System.Drawing.Size(68, 20);
			this.nudExposure.TabIndex = 74;
			this.nudExposure.Value = new decimal(new int[] {
            40000,
            0,
            0,
            0});
			this.nudExposure.ValueChanged += new System.EventHandler(this.nudExposure_ValueChanged);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(6, 43);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(24, 24);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 72;
			this.pictureBox1.TabStop = false;
			// 
			// tbExposure
			// 
			this.tbExposure.AutoSize = false;
			this.tbExposure.LargeChange = 100;
			this.tbExposure.Location = new System.Drawing.Point(29, 41);
			this.tbExposure.Maximum = 100000;
			this.tbExposure.Minimum = 50;
			this.tbExposure.Name = "tbExposure";
			this.tbExposure.Size = new System.Drawing.Size(105, 32);
			this.tbExposure.SmallChange = 10;
			this.tbExposure.TabIndex = 71;
			this.tbExposure.TickFrequency = 5000;
			this.tbExposure.Value = 40000;
			this.tbExposure.Scroll += new System.EventHandler(this.tbExposure_Scroll);
			// 
			// ctrlExposure
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Name = "ctrlExposure";
			this.Size = new System.Drawing.Size(170, 80);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudExposure)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbExposure)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.NumericUpDown nudExposure;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.TrackBar tbExposure;
		private System.Windows.Forms.Label lblExposure;
		private System.Windows.Forms.Button btnAutoExposure;
	}
}
