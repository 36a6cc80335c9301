/*
 * Sorts ListView items by the text of one sub-item column, using the invariant culture, with null
 * items first in ascending order. Setting SortOrder sets a sign multiplier that reverses every
 * result for descending order.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace GeckoPlayer
{
    public class NameComparer : IComparer
    {
        private SortOrder _sortOrder;
        private int _outputMultiplier = 1;

        public int Column { get; set; }

        public SortOrder SortOrder
        {
            get { return _sortOrder; }
            set
            {
                // Every value other than Ascending, including None, reverses the order.
                if (value == SortOrder.Ascending)
                    _outputMultiplier = 1;
                else
                    _outputMultiplier = -1;
                _sortOrder = value;
            }
        }

        public NameComparer(int colIndex)
        {
            Column = colIndex;
            SortOrder = SortOrder.Ascending;
        }

        public int Compare(object a, object b)
        {
            var first = a as ListViewItem;
            var second = b as ListViewItem;
            if (first == null && second == null)
                return 0;
            if (first == null)
                return -1 * _outputMultiplier;
            if (second == null)
                return 1 * _outputMultiplier;

            // Column must be a valid SubItems index on both items, or the indexer throws.
            return string.Compare(first.SubItems[Column].Text, second.SubItems[Column].Text, StringComparison.InvariantCulture) * _outputMultiplier;
        }
    }
}
