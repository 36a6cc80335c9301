namespace Gecko
{
    partial class FormFullScreenQuadDisplay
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFullScreenQuadDisplay));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnPlayer = new System.Windows.Forms.ToolStripButton();
            this.tsbtnSetup = new System.Windows.Forms.ToolStripButton();
            this.timerVisible = new System.Windows.Forms.Timer(this.components);
            this.ctrlMaxiDisplayTL = new Gecko.ctrlMaxiDisplay();
            this.ctrlMaxiDisplayTR = new Gecko.ctrlMaxiDisplay();
            this.ctrlMaxiDisplayBL = new Gecko.ctrlMaxiDisplay();
            this.ctrlMaxiDisplayBR = new Gecko.ctrlMaxiDisplay();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripSeparator1,
            this.tsbtnPlayer,
            this.tsbtnSetup});
            this.toolStrip1.Location = new System.Drawing.Point(860, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(10, 678);
            this.toolStrip1.TabIndex = 4;
            this.toolStrip1.Text = "Tool Strip";
            this.toolStrip1.Visible = false;
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Font = new System.Drawing.Font("Segoe UI", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(8, 32);
            this.toolStripLabel1.Text = "LIVE";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 20);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(8, 6);
            // 
            // tsbtnPlayer
            // 
            this.tsbtnPlayer.AutoSize = false;
            this.tsbtnPlayer.BackColor = System.Drawing.SystemColors.Control;
            this.tsbtnPlayer.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsbtnPlayer.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnPlayer.Image")));
            this.tsbtnPlayer.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbtnPlayer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnPlayer.Name = "tsbtnPlayer";
            this.tsbtnPlayer.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.tsbtnPlayer.Size = new System.Drawing.Size(90, 64);
            this.tsbtnPlayer.Text = "REVIEW";
            this.tsbtnPlayer.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.tsbtnPlayer.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbtnPlayer.ToolTipText = "PLAYER";
            this.tsbtnPlayer.Click += new System.EventHandler(this.tsbtnPlayer_Click);
            // 
            // tsbtnSetup
            // 
            this.tsbtnSetup.AutoSize = false;
            this.tsbtnSetup.BackColor = System.Drawing.SystemColors.Control;
            this.tsbtnSetup.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsbtnSetup.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnSetup.Image")));
            this.tsbtnSetup.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbtnSetup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnSetup.Name = "tsbtnSetup";
            this.tsbtnSetup.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.tsbtnSetup.Size = new System.Drawing.Size(90, 64);
            this.tsbtnSetup.Text = "SETUP";
            this.tsbtnSetup.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.tsbtnSetup.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbtnSetup.Click += new System.EventHandler(this.tsbtnHide_Click);
            // 
            // timerVisible
            // 
            this.timerVisible.Enabled = true;
            this.timerVisible.Interval = 1000;
            this.timerVisible.Tick += new System.EventHandler(this.timerVisible_Tick);
            // 
            // ctrlMaxiDisplayTL
            // 
            this.ctrlMaxiDisplayTL.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctrlMaxiDisplayTL.BackColor = System.Drawing.SystemColors.Control;
            this.ctrlMaxiDisplayTL.Location = new System.Drawing.Point(12, 12);
            this.ctrlMaxiDisplayTL.Name = "ctrlMaxiDisplayTL";
            this.ctrlMaxiDisplayTL.Size = new System.Drawing.Size(286, 299);
            this.ctrlMaxiDisplayTL.TabIndex = 5;
            this.ctrlMaxiDisplayTL.Load += new System.EventHandler(this.ctrlMaxiDisplayTL_Load);
            this.ctrlMaxiDisplayTL.Click += new System.EventHandler(this.ctrlMaxiDisplayTL_Click);
            // 
            // ctrlMaxiDisplayTR
            // 
            this.ctrlMaxiDisplayTR.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctrlMaxiDisplayTR.BackColor = System.Drawing.SystemColors.Control;
            this.ctrlMaxiDisplayTR.Location = new System.Drawing.Point(305, 13);
            this.ctrlMaxiDisplayTR.Name = "ctrlMaxiDisplayTR";
            this.ctrlMaxiDisplayTR.Size = new System.Drawing.Size(285, 300);
            this.ctrlMaxiDisplayTR.TabIndex = 6;
            this.ctrlMaxiDisplayTR.Click += new System.EventHandler(this.ctrlMaxiDisplayTR_Click);
            // 
            // ctrlMaxiDisplayBL
            // 
            this.ctrlMaxiDisplayBL.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctrlMaxiDisplayBL.BackColor = System.Drawing.SystemColors.Control;
            this.ctrlMaxiDisplayBL.Location = new System.Drawing.Point(13, 318);
            this.ctrlMaxiDisplayBL.Name = "ctrlMaxiDisplayBL";
            this.ctrlMaxiDisplayBL.Size = new System.Drawing.Size(285, 300);
            this.ctrlMaxiDisplayBL.TabIndex = 7;
            this.ctrlMaxiDisplayBL.Click += new System.EventHandler(this.ctrlMaxiDisplayBL_Click);
            // 
            // ctrlMaxiDisplayBR
            // 
            this.ctrlMaxiDisplayBR.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctrlMaxiDisplayBR.BackColor = System.Drawing.SystemColors.Control;
            this.ctrlMaxiDisplayBR.Location = new System.Drawing.Point(305, 319);
            this.ctrlMaxiDisplayBR.Name = "ctrlMaxiDisplayBR";
            this.ctrlMaxiDisplayBR.Size = new System.Drawing.Size(285, 300);
            this.ctrlMaxiDisplayBR.TabIndex = 8;
            this.ctrlMaxiDisplayBR.Click += new System.EventHandler(this.ctrlMaxiDisplayBR_Click);
            // 
            // FormFullScreenQuadDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DimGray;
            this.ClientSize = new System.Drawing.Size(1264, 682);
            this.Controls.Add(this.ctrlMaxiDisplayBR);
            this.Controls.Add(this.ctrlMaxiDisplayBL);
            this.Controls.Add(this.ctrlMaxiDisplayTR);
            this.Controls.Add(this.ctrlMaxiDisplayTL);
            this.Controls.Add(this.toolStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "FormFullScreenQuadDisplay";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Live View";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormFullScreenQuadDisplay_Load);
            this.VisibleChanged += new System.EventHandler(this.FormFullScreenQuadDisplay_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormFullScreenQuadDisplay_FormClosing);
            this.Resize += new System.EventHandler(this.FormFullScreenQuadDisplay_Resize);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbtnPlayer;
        private System.Windows.Forms.ToolStripButton tsbtnSetup;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Timer timerVisible;
        private ctrlMaxiDisplay ctrlMaxiDisplayTL;
        private ctrlMaxiDisplay ctrlMaxiDisplayTR;
        private ctrlMaxiDisplay ctrlMaxiDisplayBL;
        private ctrlMaxiDisplay ctrlMaxiDisplayBR;
    }
}
