/*
 * Sorts ListView items by the recording date and time of the file group whose index is stored in
 * each item's Tag. In ascending order, a null item or a null Tag sorts before a non-null one. The
 * sign of every result is flipped for descending order.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace GeckoPlayer
{
    public class DateComparer : IComparer
    {
        private readonly FileGrouping _fileGroup;
        private SortOrder _sortOrder;
        private int _outputMultiplier = 1;

        public int Column { get; set; }

        public SortOrder SortOrder
        {
            get { return _sortOrder; }
            set
            {
                // Every value other than Ascending, including None, sets the multiplier to -1, so
                // the list sorts descending.
                if (value == SortOrder.Ascending)
                    _outputMultiplier = 1;
                else
                    _outputMultiplier = -1;
                _sortOrder = value;
            }
        }

        /// <summary>
        /// Only the reference is kept, so each comparison reads the group's dates as they are when
        /// sorting runs.
        /// </summary>
        public DateComparer(ref FileGrouping fileGroup, int column)
        {
            _fileGroup = fileGroup;
            Column = column;
            SortOrder = SortOrder.Ascending;
        }

        public int Compare(object x, object y)
        {
            var first = x as ListViewItem;
            var second = y as ListViewItem;
            if (first == null && second == null)
                return 0;
            if (first == null)
                return -1 * _outputMultiplier;
            if (second == null)
                return 1 * _outputMultiplier;
            if (first.Tag == null && second.Tag == null)
                return 0;
            if (first.Tag == null)
                return -1 * _outputMultiplier;
            if (second.Tag == null)
                return 1 * _outputMultiplier;

            // The Tag must hold a boxed int that is a valid group index, or the cast or the lookup
            // fails.
            var firstDate = _fileGroup.GetGroup((int)first.Tag).RecordingDateTime;
            var secondDate = _fileGroup.GetGroup((int)second.Tag).RecordingDateTime;
            return DateTime.Compare(firstDate, secondDate) * _outputMultiplier;
        }
    }
}
