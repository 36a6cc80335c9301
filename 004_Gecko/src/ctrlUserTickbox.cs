using System;
using System.Drawing;
using System.Windows.Forms;

namespace Gecko
{
    /// <summary>
    /// Tickbox for the boolean camera node named in the settings (szCustomNodeName2); reports a bool.
    /// </summary>
    public class ctrlUserTickbox : ctrlBase
    {
        private GroupBox gbCustom;
        private CheckBox cbCustom;

        public ctrlUserTickbox(EventHandler<ControlDataEventArgs> customHandler)
            : base(customHandler)
        {
            InitializeComponent();
            this.Tag = 11;
            SetCustomName(Properties.Settings.Default.szCustomNodeName2);
        }

        private void InitializeComponent()
        {
            gbCustom = new GroupBox { Dock = DockStyle.Fill, Text = "Custom", Name = "gbCustom" };
            cbCustom = new CheckBox { Location = new Point(10, 20), Size = new Size(150, 20), Text = "Enabled", Name = "cbCustom" };
            cbCustom.CheckedChanged += new EventHandler(cbCustom_CheckedChanged);
            gbCustom.Controls.Add(cbCustom);
            Controls.Add(gbCustom);
            Name = "ctrlUserTickbox";
            Size = new Size(170, 48);
        }

        private void cbCustom_CheckedChanged(object sender, EventArgs e)
        {
            // Only changes made by the user reach the handler.
            if (ControlValueChangedHandler != null && _suppresscallback == false)
                ControlValueChangedHandler(sender, new ControlDataEventArgs(cbCustom.Checked));
        }

        public override void SetValue(object newValue)
        {
            // A value set from code is not reported back. Unlike the slider, newValue must be a
            // boxed bool, and any other type throws InvalidCastException.
            _suppresscallback = true;
            cbCustom.Checked = (bool)newValue;
            _suppresscallback = false;
        }

        public override void SetCustomName(string newName)
        {
            // A null or empty name shows a placeholder.
            gbCustom.Text = string.IsNullOrEmpty(newName) ? "Custom (no node set)" : newName;
        }

        protected override void CameraConnectedChangedEvent()
        {
            cbCustom.Enabled = _cameraConnected;
        }
    }
}
