namespace Gecko
{
	partial class ctrlGroup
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
			this.gbCameraGroup = new System.Windows.Forms.GroupBox();
			this.rbGroupC = new System.Windows.Forms.RadioButton();
			this.rbNoGroup = new System.Windows.Forms.RadioButton();
			this.rbGroupB = new System.Windows.Forms.RadioButton();
			this.rbGroupA = new System.Windows.Forms.RadioButton();
			this.gbCameraGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbCameraGroup
			// 
			this.gbCameraGroup.Controls.Add(this.rbGroupC);
			this.gbCameraGroup.Controls.Add(this.rbNoGroup);
			this.gbCameraGroup.Controls.Add(this.rbGroupB);
			this.gbCameraGroup.Controls.Add(this.rbGroupA);
			this.gbCameraGroup.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbCameraGroup.Location = new System.Drawing.Point(0, 0);
			this.gbCameraGroup.Name = "gbCameraGroup";
			this.gbCameraGroup.Size = new System.Drawing.Size(170, 67);
			this.gbCameraGroup.TabIndex = 70;
			this.gbCameraGroup.TabStop = false;
			this.gbCameraGroup.Text = "Camera Group Assignment";
			// 
			// rbGroupC
			// 
			this.rbGroupC.AutoSize = true;
			this.rbGroupC.Location = new System.Drawing.Point(116, 41);
			this.rbGroupC.Name = "rbGroupC";
			this.rbGroupC.Size = new System.Drawing.Size(32, 17);
			this.rbGroupC.TabIndex = 3;
			this.rbGroupC.Text = "C";
			this.rbGroupC.UseVisualStyleBackColor = true;
			this.rbGroupC.CheckedChanged += new System.EventHandler(this.rbGroupC_CheckedChanged);
			// 
			// rbNoGroup
			// 
			this.rbNoGroup.AutoSize = true;
			this.rbNoGroup.Checked = true;
			this.rbNoGroup.Location = new System.Drawing.Point(18, 18);
			this.rbNoGroup.Name = "rbNoGroup";
			this.rbNoGroup.Size = new System.Drawing.Size(51, 17);
			this.rbNoGroup.TabIndex = 0;
			this.rbNoGroup.TabStop = true;
			this.rbNoGroup.Text = "None";
			this.rbNoGroup.UseVisualStyleBackColor = true;
			this.rbNoGroup.CheckedChanged += new System.EventHandler(this.rbNoGroup_CheckedChanged);
			// 
			// rbGroupB
			// 
			this.rbGroupB.AutoSize = true;
			this.rbGroupB.Location = new System.Drawing.Point(67, 41);
			this.rbGroupB.Name = "rbGroupB";
			this.rbGroupB.Size = new System.Drawing.Size(32, 17);
			this.rbGroupB.TabIndex = 2;
			this.rbGroupB.Text = "B";
			this.rbGroupB.UseVisualStyleBackColor = true;
			this.rbGroupB.CheckedChanged += new System.EventHandler(this.rbGroupB_CheckedChanged);
			// 
			// rbGroupA
			// 
			this.rbGroupA.AutoSize = true;
			this.rbGroupA.Location = new System.Drawing.Point(18, 41);
			this.rbGroupA.Name = "rbGroupA";
			this.rbGroupA.Size = new System.Drawing.Size(32, 17);
			this.rbGroupA.TabIndex = 1;
			this.rbGroupA.Text = "A";
			this.rbGroupA.UseVisualStyleBackColor = true;
			this.rbGroupA.CheckedChanged += new System.EventHandler(this.rbGroupA_CheckedChanged);
			// 
			// ctrlGroup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbCameraGroup);
			this.Name = "ctrlGroup";
			this.Size = new System.Drawing.Size(170, 67);
			this.gbCameraGroup.ResumeLayout(false);
			this.gbCameraGroup.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

        private System.Windows.Forms.GroupBox gbCameraGroup;
        private System.Windows.Forms.RadioButton rbGroupC;
        private System.Windows.Forms.RadioButton rbNoGroup;
        private System.Windows.Forms.RadioButton rbGroupB;
        private System.Windows.Forms.RadioButton rbGroupA;
    }
}
