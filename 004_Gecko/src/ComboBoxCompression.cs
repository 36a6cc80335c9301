using System.Windows.Forms;

namespace Gecko
{
    /// <summary>
    /// The output-type combo: the built-in COMPRESSIONMODES plus plugin encoders, whose ids count up
    /// from COMPRESSIONMODES.CM_IMPORTED_START.
    /// </summary>
    public class ComboBoxCompression : ComboBox
    {
        public void CreateDefaultItems()
        {
            Items.Clear();
            Items.Add(new ComboBoxImgTxtItem(COMPRESSIONMODES.CM_MJPG_AVI, "MJPG AVI", "Motion JPEG video in an AVI file"));
            Items.Add(new ComboBoxImgTxtItem(COMPRESSIONMODES.CM_MPG2_AVI, "MPEG-2", "MPEG-2 compressed video"));
            Items.Add(new ComboBoxImgTxtItem(COMPRESSIONMODES.CM_DSHW_AVI, "Codec AVI", "AVI, codec set in Video Codec"));
            Items.Add(new ComboBoxImgTxtItem(COMPRESSIONMODES.CM_MJPG_SEQ, "MJPG sequence", "JPEG frames in one file"));
            Items.Add(new ComboBoxImgTxtItem(COMPRESSIONMODES.CM_RAW_SEQ, "RAW sequence", "Uncompressed frames in one file"));
            Items.Add(new ComboBoxImgTxtItem(COMPRESSIONMODES.CM_BMP_IMG, "BMP images", "One BMP file per frame"));
            Items.Add(new ComboBoxImgTxtItem(COMPRESSIONMODES.CM_JPG_IMG, "JPG images", "One JPG file per frame"));
        }

        /// <summary>
        /// Adds a plugin encoder and returns its id, the next free one from CM_IMPORTED_START.
        /// </summary>
        public int AddNewCompressionItem(string name, string desc)
        {
            int id = COMPRESSIONMODES.CM_IMPORTED_START;
            foreach (ComboBoxImgTxtItem item in Items)
                if (item.nItemType >= id)
                    id = item.nItemType + 1;
            Items.Add(new ComboBoxImgTxtItem(id, name ?? "", desc ?? ""));
            return id;
        }

        /// <summary>
        /// Selects the item of that mode; an unknown mode leaves the selection as it was.
        /// </summary>
        public void SetSelectedCompressionMode(int mode)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (((ComboBoxImgTxtItem)Items[i]).nItemType == mode)
                {
                    SelectedIndex = i;
                    return;
                }
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            ComboBoxImgTxtItem.DrawComboItem(this, e);
            base.OnDrawItem(e);
        }
    }
}
