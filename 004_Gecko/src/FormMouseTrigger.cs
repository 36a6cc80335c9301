using System;
using System.Drawing;
using System.Windows.Forms;

namespace Gecko
{
    /// <summary>
    /// On-screen trigger: the large button fires the owner's event trigger each time it is clicked.
    /// </summary>
    public class FormMouseTrigger : Form
    {
        private Form1 m_Owner;
        private Button btnFire;
        private Button btnClose;

        public FormMouseTrigger(Form1 owner)
        {
            m_Owner = owner;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            btnFire = new Button { Location = new Point(12, 12), Size = new Size(260, 120), Text = "TRIGGER", Font = new Font(FontFamily.GenericSansSerif, 20F, FontStyle.Bold), Name = "btnFire" };
            btnClose = new Button { Location = new Point(197, 142), Size = new Size(75, 25), Text = "Close", DialogResult = DialogResult.Cancel, Name = "btnClose" };
            btnFire.Click += new EventHandler(btnFire_Click);
            Controls.Add(btnFire);
            Controls.Add(btnClose);
            CancelButton = btnClose;
            ClientSize = new Size(284, 177);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Mouse Trigger";
            Name = "FormMouseTrigger";
        }

        private void btnFire_Click(object sender, EventArgs e)
        {
            m_Owner.FireTrigger();
        }
    }
}
