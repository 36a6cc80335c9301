using System.Drawing;
using System.Windows.Forms;

namespace Gecko
{
    /// <summary>
    /// Small modeless dialog showing the progress of connecting to the cameras.
    /// </summary>
    public class FormProgress : Form
    {
        public ProgressBar progressBar;
        public Label labelProgress;

        public FormProgress()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.progressBar = new ProgressBar();
            this.labelProgress = new Label();
            this.SuspendLayout();
            this.labelProgress.Location = new Point(12, 12);
            this.labelProgress.Size = new Size(360, 20);
            this.labelProgress.Text = "Please wait...";
            this.progressBar.Location = new Point(12, 38);
            this.progressBar.Size = new Size(360, 23);
            this.progressBar.Minimum = 0;
            this.progressBar.Maximum = 100;
            this.ClientSize = new Size(384, 76);
            this.Controls.Add(this.labelProgress);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Text = "Connecting to cameras";
            this.ResumeLayout(false);
        }
    }
}
