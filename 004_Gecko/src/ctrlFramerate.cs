/*
 * Holds a frame-rate limit in a numeric box and sends it through ControlValueChangedHandler as a
 * long only when Apply is clicked or Enter is pressed in the box, not on every change. Both
 * controls are usable only while a camera is connected and not recording.
 */
using System;
using System.Windows.Forms;


namespace Gecko
{
    public partial class ctrlFramerate : ctrlBase
    {
        public ctrlFramerate()
        {
            InitializeComponent();
        }

        public ctrlFramerate(EventHandler<ControlDataEventArgs> framerateHandler)
            : base(framerateHandler)
        {
            InitializeComponent();
            this.Tag = 99;
        }

        void btnLimitRateApply_Click(object sender, EventArgs e)
        {                               
                // The decimal box value is truncated to long; the designer allows 0 to 3000.
                ControlValueChangedHandler(this, new ControlDataEventArgs((long)nudFrameRateLimit.Value));               
        }

        public override void SetValue(Object newValue)
        {
            int nNewValue = (int)newValue;

            try
            {
                // newValue must be a boxed int; values outside the box's range throw and are
                // ignored. Setting the box sends nothing, since only Apply and Enter send.
                nudFrameRateLimit.Value = (int)newValue;
            }
            catch
            {
            }            
        }

        public override void SetMaximum(Object newMax)
        {
            nudFrameRateLimit.Maximum = (int)newMax;
        }

        protected override void CameraConnectedChangedEvent()
        {
            // CameraRecordingChangedEvent applies the same rule, so a change in either flag
            // re-evaluates both controls.
            bool enabled = (_cameraConnected && !_cameraRecording) ? true : false;
            nudFrameRateLimit.Enabled = enabled;            
            btnLimitRateApply.Enabled = enabled;
        }
        protected override void CameraRecordingChangedEvent()
        {
            bool enabled = (_cameraConnected && !_cameraRecording) ? true : false;
            nudFrameRateLimit.Enabled = enabled;           
            btnLimitRateApply.Enabled = enabled;
        }

        private void nudFrameRateLimit_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Return)
                ControlValueChangedHandler(this, new ControlDataEventArgs((long)nudFrameRateLimit.Value));

        }
    }
}
