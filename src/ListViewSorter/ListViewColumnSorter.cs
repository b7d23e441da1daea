using System;
using System.Collections;
using System.Windows.Forms;

namespace ListViewSorter
{
    /// <summary>
    /// Sorts ListView rows by the text of one column, or of several columns in turn
    /// (SortColumns: later columns break ties of earlier ones). Texts that are both numbers
    /// compare as numbers. With Order None rows keep their order.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        private int[] sortColumns = new int[] { 0 };

        public SortOrder Order { get; set; } = SortOrder.None;

        public int SortColumn
        {
            get { return sortColumns[0]; }
            set { sortColumns = new int[] { value }; }
        }

        public int[] SortColumns
        {
            get { return sortColumns; }
            set { sortColumns = value; }
        }

        public int Compare(object x, object y)
        {
            if (Order == SortOrder.None)
            {
                return 0;
            }

            ListViewItem a = (ListViewItem)x;
            ListViewItem b = (ListViewItem)y;
            int result = 0;

            foreach (int column in sortColumns)
            {
                string ta = column < a.SubItems.Count ? a.SubItems[column].Text : "";
                string tb = column < b.SubItems.Count ? b.SubItems[column].Text : "";
                double da, db;

                if (double.TryParse(ta, out da) && double.TryParse(tb, out db))
                {
                    result = da.CompareTo(db);
                }
                else
                {
                    result = String.Compare(ta, tb, StringComparison.CurrentCultureIgnoreCase);
                }

                if (result != 0)
                {
                    break;
                }
            }

            return (Order == SortOrder.Descending) ? -result : result;
        }
    }
}

// frmLogView.cs and AccessTabView.cs import this namespace; nothing in it is used.
namespace Extensions
{
}
