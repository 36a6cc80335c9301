/*
 * Keeps the codec dialog in step with application settings. Each change to the codec list,
 * container combo or thread spinner is written straight to Settings.Default, and LoadMySettings
 * pushes the saved values back into the controls when the form loads. Closing only hides the form,
 * so the same instance and its selections are reused the next time it is shown. The options button
 * passes the chosen codec index and container to the recorder of the main window camera and opens
 * that recorder's compressor dialog.
 */
using System;
using System.Windows.Forms;

namespace Gecko
{
    public partial class FormCodec : System.Windows.Forms.Form
    {
        private Form1 m_OwnerForm1;
        private System.Windows.Forms.GroupBox _groupBoxCodec;
        public System.Windows.Forms.ListBox m_CodecsList;
        private System.Windows.Forms.Button btnOptions;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnDone;
        private System.Windows.Forms.ComboBox comboContainer;
        private System.Windows.Forms.GroupBox gbContainer;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        public System.Windows.Forms.NumericUpDown nudMJPGThreads;

        public FormCodec(Form1 owner)
        {
            m_OwnerForm1 = owner;
            InitializeComponent();
            // The combo box exists only after InitializeComponent. Setting the index here also
            // raises comboContainer_SelectedIndexChanged, which writes the saved choice back
            // unchanged.
            comboContainer.SelectedIndex = Gecko.Properties.Settings.Default.nCodecContainer;
        }

        private void FormCodec_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Close from btnDone_Click also ends up here, so the form is hidden rather than
            // destroyed.
            e.Cancel = true;
            this.Hide();
        }

        private void FormCodec_Load(object sender, EventArgs e)
        {
            LoadMySettings();
        }

        private void btnOptions_Click(object sender, System.EventArgs e)
        {
            // Without an owner form there is no recorder to configure.
            if (m_OwnerForm1 == null)
                return;

            if (m_CodecsList.Enabled)
            {
                // When nothing is selected this is -1, and the value is passed to the recorder as
                // it is.
                int codecID = m_CodecsList.SelectedIndex;
                int container = GetVidContainer();
                // The record info slot for the main window camera can be null, and then the button
                // does nothing.
                if (m_OwnerForm1.m_RInfo[m_OwnerForm1.m_nMainWindowCamera] != null)
                {
                    // The codec and container are set before the compressor dialog opens, and this
                    // form's handle is passed to that dialog.
                    m_OwnerForm1.m_RInfo[m_OwnerForm1.m_nMainWindowCamera].Recorder.SetCodecIndex(codecID, container);
                    m_OwnerForm1.m_RInfo[m_OwnerForm1.m_nMainWindowCamera].Recorder.ShowCompressorOptions(Handle, codecID);
                }
            }
        }

        public int GetVidContainer()
        {
            switch (comboContainer.SelectedIndex)
            {
                case 0:
                    return (0);
                case 1:
                    return (1);
                // Any index other than 0 or 1 falls back to 0, the AVI entry. This includes -1,
                // when nothing is selected.
                default:
                    return (0);
            }
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            Close();
        }

        public void LoadMySettings()
        {
            int item = Gecko.Properties.Settings.Default.DefaultCodec;
            // A saved index outside the list is skipped and the current selection stays. For
            // example, a saved 5 is ignored when only 3 codecs are listed.
            if (item >= 0 && item < m_CodecsList.Items.Count)
                m_CodecsList.SetSelected(item, true);

            // Unlike the codec index, this value is assigned without a range check.
            comboContainer.SelectedIndex = Gecko.Properties.Settings.Default.nCodecContainer;
            // Assigning a value outside 1–8, such as a saved 0 or 12, throws. The spinner then
            // drops to 1, and nudMJPGThreads_ValueChanged writes that 1 back to the setting.
            try
            {
                nudMJPGThreads.Value = Gecko.Properties.Settings.Default.nMJPGThreads;
            }
            catch
            {
                nudMJPGThreads.Value = 1;
            }
        }

        private void m_CodecsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This also runs when LoadMySettings selects the saved item, which stores the same
            // index again.
            Gecko.Properties.Settings.Default.DefaultCodec = m_CodecsList.SelectedIndex;
        }

        private void comboContainer_SelectedIndexChanged(object sender, EventArgs e)
        {
            Gecko.Properties.Settings.Default.nCodecContainer = comboContainer.SelectedIndex;
        }

        private void nudMJPGThreads_ValueChanged(object sender, EventArgs e)
        {
            // The spinner only holds values from 1 to 8, so the stored count stays in that range.
            Gecko.Properties.Settings.Default.nMJPGThreads = (int)nudMJPGThreads.Value;
        }

    }
}
