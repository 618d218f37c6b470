/*
 * Compares ListView items by the text of SortColumn, negated when Order is Descending; None leaves
 * all items equal. If both texts parse as invariant numbers they compare numerically, otherwise as
 * case-insensitive text.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace TalnoLor
{
    /// <summary>
    /// Sorts ListView items by the clicked column (numbers numerically, other texts alphabetically).
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        private readonly CaseInsensitiveComparer objectCompare = new CaseInsensitiveComparer(CultureInfo.InvariantCulture);

        public ListViewColumnSorter()
        {
            SortColumn = 0;
            Order = SortOrder.None;
        }

        public int SortColumn { get; set; }

        public SortOrder Order { get; set; }

        public int Compare(object x, object y)
        {
            var itemX = x as ListViewItem;
            var itemY = y as ListViewItem;
            if (itemX == null || itemY == null || Order == SortOrder.None) return 0;

            // A column past an item's subitems counts as empty text instead of throwing.
            string textX = SortColumn < itemX.SubItems.Count ? itemX.SubItems[SortColumn].Text : "";
            string textY = SortColumn < itemY.SubItems.Count ? itemY.SubItems[SortColumn].Text : "";

            int result;
            // Numeric compare puts "2" before "10", where text would not; "1,5" fails the
            // invariant parse and compares as text.
            if (double.TryParse(textX, NumberStyles.Float, CultureInfo.InvariantCulture, out double numX) &&
                double.TryParse(textY, NumberStyles.Float, CultureInfo.InvariantCulture, out double numY))
                result = numX.CompareTo(numY);
            else
                result = objectCompare.Compare(textX, textY);

            return Order == SortOrder.Descending ? -result : result;
        }
    }
}
