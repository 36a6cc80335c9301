using System;
using System.Drawing;
using System.Windows.Forms;

namespace Gecko
{
    /// <summary>
    /// Slider for the camera node named in the settings (szCustomNodeName); reports an int.
    /// </summary>
    public class ctrlUserSlider : ctrlBase
    {
        private GroupBox gbCustom;
        private TrackBar tbCustom;
        private NumericUpDown nudCustom;

        public ctrlUserSlider(EventHandler<ControlDataEventArgs> customHandler)
            : base(customHandler)
        {
            InitializeComponent();
            this.Tag = 10;
            SetCustomName(Properties.Settings.Default.szCustomNodeName);
        }

        private void InitializeComponent()
        {
            gbCustom = new GroupBox { Dock = DockStyle.Fill, Text = "Custom", Name = "gbCustom" };
            nudCustom = new NumericUpDown { Location = new Point(42, 19), Size = new Size(80, 20), Maximum = 100, Name = "nudCustom" };
            tbCustom = new TrackBar { AutoSize = false, Location = new Point(8, 42), Size = new Size(155, 32), Maximum = 100, TickStyle = TickStyle.None, Name = "tbCustom" };
            nudCustom.ValueChanged += new EventHandler(nudCustom_ValueChanged);
            tbCustom.Scroll += new EventHandler(tbCustom_Scroll);
            gbCustom.Controls.Add(nudCustom);
            gbCustom.Controls.Add(tbCustom);
            Controls.Add(gbCustom);
            Name = "ctrlUserSlider";
            Size = new Size(170, 80);
        }

        void tbCustom_Scroll(object sender, EventArgs e)
        {
            // Scroll is routed through nudCustom so that its ValueChanged reports the change.
            // Setting tbCustom.Value from code raises no Scroll, so the two never loop.
            nudCustom.Value = tbCustom.Value;
        }

        private void nudCustom_ValueChanged(object sender, EventArgs e)
        {
            tbCustom.Value = (int)nudCustom.Value;
            if (ControlValueChangedHandler != null && _suppresscallback == false)
                ControlValueChangedHandler(sender, new ControlDataEventArgs((int)nudCustom.Value));
        }

        public override void SetValue(object newValue)
        {
            // The value is clamped to the track bar's range before it reaches nudCustom, which
            // throws outside its Minimum and Maximum. With a range of 0 to 100, SetValue(150)
            // shows 100.
            int n = Math.Max(tbCustom.Minimum, Math.Min(tbCustom.Maximum, Convert.ToInt32(newValue)));
            // A value set from code is not reported back through ControlValueChangedHandler, but
            // the two controls are still kept in step.
            _suppresscallback = true;
            nudCustom.Value = n;
            _suppresscallback = false;
        }

        public override void SetMinimum(object newMin)
        {
            int n = Convert.ToInt32(newMin);
            // The maximum is never left below the minimum.
            if (tbCustom.Maximum < n)
                SetMaximum(n);
            tbCustom.Minimum = n;
            nudCustom.Minimum = n;
        }

        public override void SetMaximum(object newMax)
        {
            int n = Convert.ToInt32(newMax);
            // The minimum is never left above the maximum. The two setters call each other at most
            // once.
            if (tbCustom.Minimum > n)
                SetMinimum(n);
            tbCustom.Maximum = n;
            nudCustom.Maximum = n;
            // LargeChange is a tenth of the range and at least 1. A range of 0 to 25 gives 2, and
            // 0 to 5 gives 1.
            tbCustom.LargeChange = Math.Max(1, (n - tbCustom.Minimum) / 10);
        }

        public override void SetCustomName(string newName)
        {
            gbCustom.Text = string.IsNullOrEmpty(newName) ? "Custom (no node set)" : newName;
        }

        protected override void CameraConnectedChangedEvent()
        {
            tbCustom.Enabled = _cameraConnected;
            nudCustom.Enabled = _cameraConnected;
        }
    }
}
