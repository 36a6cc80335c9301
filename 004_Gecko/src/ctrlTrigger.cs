/*
 * Provides the manual-trigger panel. Both buttons report through the handler passed on to
 * ctrlBase: the Trigger button sends true and the Mouse button sends null. SetValue shows whether
 * event recording is armed and enables Trigger only while it is, and it can be called from any
 * thread. Tag 3 is its sort priority in RecordAwareFlowPanel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Gecko
{
    /// <summary>
    /// Manual event trigger: Trigger reports a value (fire now), the mouse button reports null (open
    /// the on-screen trigger). SetValue(bool) shows whether event recording is armed.
    /// </summary>
    public class ctrlTrigger : ctrlBase
    {
        private GroupBox gbTrigger;
        private Button btnTrigger;
        private Button btnMouseTrigger;
        private Label lblArmed;

        public ctrlTrigger(EventHandler<ControlDataEventArgs> triggerHandler)
            : base(triggerHandler)
        {
            InitializeComponent();
            this.Tag = 3;
            SetValue(false);
        }

        private void InitializeComponent()
        {
            gbTrigger = new GroupBox { Dock = DockStyle.Fill, Text = "Event Trigger", Name = "gbTrigger" };
            lblArmed = new Label { Location = new Point(8, 18), Size = new Size(155, 18), TextAlign = ContentAlignment.MiddleCenter, Name = "lblArmed" };
            btnTrigger = new Button { Location = new Point(8, 40), Size = new Size(75, 30), Text = "Trigger", Name = "btnTrigger" };
            btnMouseTrigger = new Button { Location = new Point(88, 40), Size = new Size(75, 30), Text = "Mouse...", Name = "btnMouseTrigger" };
            btnTrigger.Click += new EventHandler(btnTrigger_Click);
            btnMouseTrigger.Click += new EventHandler(btnMouseTrigger_Click);
            gbTrigger.Controls.Add(lblArmed);
            gbTrigger.Controls.Add(btnTrigger);
            gbTrigger.Controls.Add(btnMouseTrigger);
            Controls.Add(gbTrigger);
            Name = "ctrlTrigger";
            Size = new Size(170, 80);
        }

        private void btnTrigger_Click(object sender, EventArgs e)
        {
            // The sender passed on is the button itself.
            if (ControlValueChangedHandler != null)
                ControlValueChangedHandler(sender, new ControlDataEventArgs(true));
        }

        private void btnMouseTrigger_Click(object sender, EventArgs e)
        {
            if (ControlValueChangedHandler != null)
                ControlValueChangedHandler(sender, new ControlDataEventArgs(null));
        }

        public override void SetValue(object newValue)
        {
            // Arming can come from socket or IO threads, so the update is reposted to the UI thread.
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the update and returns without waiting for it to run.
                this.BeginInvoke(new Action<object>(SetValue), new object[] { newValue });
                return;
            }
            // The value must be a bool.
            bool bArmed = (bool)newValue;
            lblArmed.Text = bArmed ? "ARMED" : "Not armed";
            lblArmed.BackColor = bArmed ? Color.Red : SystemColors.Control;
            lblArmed.ForeColor = bArmed ? Color.White : SystemColors.ControlText;
            // Only the Trigger button follows the armed state; the Mouse button stays enabled.
            btnTrigger.Enabled = bArmed;
        }
    }
}
