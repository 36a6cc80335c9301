/*
 * Keeps an exposure slider and numeric box in step and reports exposure changes through
 * ControlValueChangedHandler as an int. A slider scroll only writes the box, and the box's
 * ValueChanged then widens or moves the slider and does the reporting. Values pushed in through
 * SetValue go through UpdateUI_ExposureTime, which sets _suppresscallback so they are not echoed
 * back. The auto-exposure button calls ConfigurationHandler instead, and connection changes enable
 * or disable all three controls.
 */
using System;
using System.Windows.Forms;


namespace Gecko
{
    public partial class ctrlExposure : ctrlBase
    {
        public ctrlExposure()
        {
            InitializeComponent();
        }

        public ctrlExposure(EventHandler<ControlDataEventArgs> exposureHandler)
            : base(exposureHandler)
        {
            InitializeComponent();
            this.Tag = 1;
        }

        public ctrlExposure(EventHandler<ControlDataEventArgs> exposureHandler, EventHandler<ControlDataEventArgs> ConfigAutoExposureHandler)
            : base(exposureHandler, ConfigAutoExposureHandler)
        {
            InitializeComponent();
            this.Tag = 1;
        }

        /// <summary>
        /// Copies the slider into the box; setting the box raises nudExposure_ValueChanged, which
        /// does the reporting, and a value the box rejects is dropped silently.
        /// </summary>
        void tbExposure_Scroll(object sender, EventArgs e)
        {
            try
            {
                nudExposure.Value = tbExposure.Value;                
            }
            catch { }

            // Arrow-key steps are 10 above 1000 and 1 at or below it, so at 800 one step moves to
            // 799 or 801.
            if (tbExposure.Value > 1000)
                tbExposure.SmallChange = 10;
            else
                tbExposure.SmallChange = 1;

        }

        private void nudExposure_ValueChanged(object sender, EventArgs e)
        {
            // A box value past the slider's end widens the slider, e.g. 200000 against the
            // designer maximum of 100000 makes 200000 the new maximum, so the assignment below
            // does not throw.
            if(nudExposure.Value > tbExposure.Maximum)
            {
                tbExposure.Maximum = (int)nudExposure.Value;
            }

            try
            {
                // Values below the slider's minimum throw here and are ignored, leaving the slider
                // where it was.
                tbExposure.Value = (int)nudExposure.Value;
            }
            catch
            {
            }

            // Skipped while UpdateUI_ExposureTime is writing a value that came in from outside.
            if(_suppresscallback == false)
            { 
                ControlValueChangedHandler(sender, new ControlDataEventArgs((int)nudExposure.Value));            
            }          
        }

        public override void SetValue(Object newValue)
        {
            // newValue must be a boxed long; any other boxed type fails the unboxing cast.
            UpdateUI_ExposureTime((long)newValue);
        }

        protected override void CameraConnectedChangedEvent()
        {
            tbExposure.Enabled = _cameraConnected;
            nudExposure.Enabled = _cameraConnected;
            btnAutoExposure.Enabled = _cameraConnected;
        }

        protected override void CameraRecordingChangedEvent()
        {
                    
        }

        public override void SetMaximum(Object newMax)
        {            
            // Lowering the box first keeps its value within the new maximum; this raises
            // ValueChanged, which reports the clamped value unless suppressed.
            if((int)newMax < (int)nudExposure.Value)
            {
                nudExposure.Value = (int)newMax;
            }

            tbExposure.Maximum = (int)newMax;
            nudExposure.Maximum = (int)newMax;
        }

        //DELEGATES to update UI
        void UpdateUI_ExposureTime(long nNewValue)
        {
            // When called from another thread it re-queues itself on the UI thread with
            // BeginInvoke and returns at once, so the controls change later.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<long>(UpdateUI_ExposureTime), new object[] { nNewValue });
                return;
            }

            lblExposure.Text = "µs";

            // Zero disables the slider and box but leaves the auto-exposure button as it was.
            if (nNewValue == 0)
            {
                tbExposure.Enabled = false;
                nudExposure.Enabled = false;
            }
            else
            {
                tbExposure.Enabled = true;
                nudExposure.Enabled = true;                

                try
                {
                    // The box goes first: its ValueChanged widens the slider where needed, and a
                    // value below the slider's minimum of 50 then throws only after the box shows it.
                    _suppresscallback = true;
                    nudExposure.Value = (int)nNewValue;
                    tbExposure.Value = (int)nNewValue;
                }
                catch
                {
                }
                // Reset outside the try so an out-of-range value cannot leave callbacks
                // suppressed.
                _suppresscallback = false;
            }
        }

        private void btnAutoExposure_Click(object sender, EventArgs e)
        {
            if (ConfigurationHandler != null)
            {
                // Sends 0 to the configuration handler when one is set; the current exposure value
                // is not included.
                ConfigurationHandler(sender, new ControlDataEventArgs(0));
            }
        }
    }
}
