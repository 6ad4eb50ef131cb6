using System.Collections;
using System.Windows.Forms;

namespace Controls
{
    /// <summary>
    /// Orders list view items by the text of one column; Descending reverses the order.
    /// </summary>
    public class ListViewItemComparer : IComparer
    {
        private readonly int column;
        private readonly SortOrder order;

        public ListViewItemComparer(int column, SortOrder order)
        {
            this.column = column;
            this.order = order;
        }

        public int Compare(object x, object y)
        {
            string a = ((ListViewItem)x).SubItems[column].Text;
            string b = ((ListViewItem)y).SubItems[column].Text;
            int result = string.Compare(a, b);
            return order == SortOrder.Descending ? -result : result;
        }
    }
}
