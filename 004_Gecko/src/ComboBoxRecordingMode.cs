using System.Windows.Forms;

namespace Gecko
{
    /// <summary>
    /// The recording-mode combo; item i stands for RECORDINGTYPE i, so Form1 casts SelectedIndex.
    /// </summary>
    public class ComboBoxRecordingMode : ComboBox
    {
        public void CreateDefaultItems()
        {
            Items.Clear();
            Items.Add(new ComboBoxImgTxtItem((int)RECORDINGTYPE.RECTYPE_MANUAL, "One-shot", "Records from start until stop"));
            Items.Add(new ComboBoxImgTxtItem((int)RECORDINGTYPE.RECTYPE_BLOCK, "Fixed length", "Stops (or restarts) after the set time"));
            Items.Add(new ComboBoxImgTxtItem((int)RECORDINGTYPE.RECTYPE_EVENT, "Event", "Keeps frames before and after a trigger"));
            Items.Add(new ComboBoxImgTxtItem((int)RECORDINGTYPE.RECTYPE_TIMELAPSE, "Timelapse", "One frame per interval"));
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            ComboBoxImgTxtItem.DrawComboItem(this, e);
            base.OnDrawItem(e);
        }
    }
}
