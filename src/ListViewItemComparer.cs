using System;
using System.Collections;
using System.Windows.Forms;

namespace MelleLor
{
    /// <summary>
    /// Sorts the list's rows by the text of one column, in the given order.
    /// </summary>
    class ListViewItemComparer : IComparer
    {
        private int col;
        private SortOrder order;

        public ListViewItemComparer(int column, SortOrder order)
        {
            this.col = column;
            this.order = order;
        }

        public int Compare(object x, object y)
        {
            int result = String.Compare(((ListViewItem)x).SubItems[col].Text, ((ListViewItem)y).SubItems[col].Text);
            if (order == SortOrder.Descending)
                result = -result;
            return result;
        }
    }
}
