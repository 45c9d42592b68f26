/*
 * Orders ListView rows by the text of column SortColumn, ignoring case, negating the result for
 * Descending; with SortOrder.None every pair compares equal.
 */
using System.Collections;
using System.Windows.Forms;

namespace IxviVan
{
    /// <summary>
    /// Ordina le righe di una ListView sul testo di una colonna
    /// </summary>
    internal class ListViewColumnSorter : IComparer
    {
        public int SortColumn = 0;
        public SortOrder Order = SortOrder.None;

        public int Compare(object x, object y)
        {
            if (Order == SortOrder.None) { return 0; }
            int result = string.Compare(Text((ListViewItem)x), Text((ListViewItem)y), true);
            return Order == SortOrder.Ascending ? result : -result;
        }

        private string Text(ListViewItem item)
        {
            // Rows with fewer subitems than SortColumn+1 count as empty text, so they come first
            // in ascending order.
            return SortColumn < item.SubItems.Count ? item.SubItems[SortColumn].Text : "";
        }
    }
}
