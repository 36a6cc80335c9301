/*
 * Keeps a gain slider and numeric box, both 0 to 30 in the designer, in step and reports box
 * changes as an int through ControlValueChangedHandler. A scroll only writes the box, whose
 * ValueChanged moves the slider and reports. Values from outside arrive through SetValue and
 * UpdateUI_Gain, which suppress the report so they are not echoed back.
 */
using System;
using System.Linq;
using System.Windows.Forms;


namespace Gecko
{
    public partial class ctrlGain : ctrlBase
    {
        public ctrlGain()
        {
            InitializeComponent();
        }

        public ctrlGain(EventHandler<ControlDataEventArgs> gainHandler)
            : base(gainHandler)
        {
            InitializeComponent();
            this.Tag = 2;
        }

        void tbGain_Scroll(object sender, EventArgs e)
        {
            try
            {
                // Raises nudGain_ValueChanged, which does the reporting; a rejected value is
                // logged as a warning.
                nudGain.Value = tbGain.Value;
            }
            catch (Exception ex)
            {
                EventLogger.LogMsg("Exception setting UI gain value " + ex.Message, EventLogger.EVENTTYPE.WARN);
            }
        }

        private void nudGain_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                tbGain.Value = (int)nudGain.Value;
            }
            catch (Exception)
            {
            }

            // Nothing is reported when no handler is set.
            if (ControlValueChangedHandler == null)
                return;
            if (_suppresscallback == false)
            {
                ControlValueChangedHandler(sender, new ControlDataEventArgs((int)nudGain.Value));        
            }
        }

        void UpdateUI_Gain(long nNewValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<long>(UpdateUI_Gain), new object[] { nNewValue });
                return;
            }

            // -1 disables both controls and leaves their values as they were.
            if (nNewValue == -1)
            {
                tbGain.Enabled = false;
                nudGain.Enabled = false;
            }
            else
            {
                tbGain.Enabled = true;
                nudGain.Enabled = true;


                // Only the upper end is clamped, e.g. 45 becomes 30; a negative value other than
                // -1 throws at the slider and is ignored.
                nNewValue = (int)Math.Min(nudGain.Maximum, nNewValue);
                nNewValue = (int)Math.Min(tbGain.Maximum, nNewValue);
                

                try
                {
                    // Setting the slider from code raises no Scroll event, so only the box
                    // assignment needs the suppression flag.
                    tbGain.Value = (int)nNewValue;
                    _suppresscallback = true;
                    nudGain.Value = (int)nNewValue;
                    _suppresscallback = false;
                }
                catch
                {
                }
            }
        }

        public override void SetValue(Object newValue)
        {
            // newValue must be a boxed long; any other boxed type fails the unboxing cast.
            long nNewValue = (long)newValue;

            UpdateUI_Gain(nNewValue);
        }

        protected override void CameraConnectedChangedEvent()
        {
            tbGain.Enabled = _cameraConnected;
            nudGain.Enabled = _cameraConnected;
        }
        protected override void CameraRecordingChangedEvent()
        {
                    
        }
    }
}
