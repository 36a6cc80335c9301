namespace Gecko
{
    partial class FormFullScreenMatrixDisplay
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFullScreenOctaDisplay));
            this.timerVisible = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timerVisible
            // 
            this.timerVisible.Enabled = false;
            this.timerVisible.Interval = 1000;
            this.timerVisible.Tick += new System.EventHandler(this.timerVisible_Tick);
            // 
            // FormFullScreenMatrixDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DimGray;
            this.ClientSize = new System.Drawing.Size(1280, 720);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "FormFullScreenMatrixDisplay";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Live Matrix View";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormFullScreenMatrixDisplay_Load);
            this.VisibleChanged += new System.EventHandler(this.FormFullScreenMatrixDisplay_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormFullScreenMatrixDisplay_FormClosing);
            this.Resize += new System.EventHandler(this.FormFullScreenMatrixDisplay_Resize);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Timer timerVisible;
    }
}
