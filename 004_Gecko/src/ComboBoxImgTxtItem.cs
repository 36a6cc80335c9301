using System.Drawing;
using System.Windows.Forms;

namespace Gecko
{
    /// <summary>
    /// An item of the owner-drawn combos: a bold name over a one-line description; nItemType is the
    /// value the item stands for (a COMPRESSIONMODES code, plugin id or RECORDINGTYPE).
    /// </summary>
    public class ComboBoxImgTxtItem
    {
        public int nItemType;
        public string Text;
        public string Description;

        public ComboBoxImgTxtItem(int itemType, string text, string description)
        {
            nItemType = itemType;
            Text = text;
            Description = description;
        }

        public static explicit operator int(ComboBoxImgTxtItem item)
        {
            return item.nItemType;
        }

        public override string ToString()
        {
            return Text;
        }

        /// <summary>
        /// Draws an item of an OwnerDrawFixed combo; the edit part (no room for two lines) shows the name only.
        /// </summary>
        public static void DrawComboItem(ComboBox combo, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= combo.Items.Count)
                return;
            ComboBoxImgTxtItem item = combo.Items[e.Index] as ComboBoxImgTxtItem;
            string text = item != null ? item.Text : combo.Items[e.Index].ToString();
            string desc = item != null ? item.Description : "";
            bool selected = (e.State & DrawItemState.Selected) != 0;
            Color fore = selected ? SystemColors.HighlightText : combo.ForeColor;
            Rectangle r = e.Bounds;
            bool twoLines = desc.Length > 0 && (e.State & DrawItemState.ComboBoxEdit) == 0 && r.Height >= 2 * combo.Font.Height;
            using (Font bold = new Font(combo.Font, FontStyle.Bold))
            {
                if (!twoLines)
                {
                    TextRenderer.DrawText(e.Graphics, text, bold, r, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    return;
                }
                Rectangle top = new Rectangle(r.X + 2, r.Y, r.Width - 2, r.Height / 2);
                Rectangle bottom = new Rectangle(r.X + 8, r.Y + r.Height / 2, r.Width - 8, r.Height / 2);
                TextRenderer.DrawText(e.Graphics, text, bold, top, fore, TextFormatFlags.Bottom | TextFormatFlags.EndEllipsis);
                TextRenderer.DrawText(e.Graphics, desc, combo.Font, bottom, selected ? fore : SystemColors.GrayText, TextFormatFlags.Top | TextFormatFlags.EndEllipsis);
            }
        }
    }
}
