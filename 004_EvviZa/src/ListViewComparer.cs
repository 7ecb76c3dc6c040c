using System;
using System.Collections;
using System.Windows.Forms;

namespace EvviZa
{
    /// <summary>
    /// Sorts ListView rows by a single column.
    /// </summary>
    public class ListViewComparer : IComparer
    {
        private int ColumnNumber;
        private SortOrder SortOrder;

        public ListViewComparer(int column_number, SortOrder sort_order)
        {
            ColumnNumber = column_number;
            SortOrder = sort_order;
        }

        // Compare the items in the appropriate column
        // for objects x and y.
        public int Compare(object object_x, object object_y)
        {
            // Get the objects as ListViewItems.
            ListViewItem item_x = object_x as ListViewItem;
            ListViewItem item_y = object_y as ListViewItem;

            // Get the sub-item values.
            string string_x;
            // A row without this column compares as an empty string, and an empty string parses as
            // neither a number nor a date.
            if (item_x.SubItems.Count <= ColumnNumber)
            {
                string_x = "";
            }
            else
            {
                string_x = item_x.SubItems[ColumnNumber].Text;
            }

            string string_y;
            if (item_y.SubItems.Count <= ColumnNumber)
            {
                string_y = "";
            }
            else
            {
                string_y = item_y.SubItems[ColumnNumber].Text;
            }

            // Compare them.
            int result;
            double double_x, double_y;
            // Numeric order applies only when both values parse, using the current culture. For
            // example, "9" sorts before "10", while as text "10" would come first. A mixed pair
            // falls through to dates, then text.
            if (double.TryParse(string_x, out double_x) && double.TryParse(string_y, out double_y))
            {
                // Parsed as doubles. Compare those.
                result = double_x.CompareTo(double_y);
            }
            else
            {
                // See if they are dates.
                DateTime date_x, date_y;
                if (DateTime.TryParse(string_x, out date_x) &&
                    DateTime.TryParse(string_y, out date_y))
                {
                    // They are dates.
                    result = date_x.CompareTo(date_y);
                }
                else
                {
                    // Treat as strings.
                    result = string_x.CompareTo(string_y);
                }
            }

            // Return the correct result depending on whether
            // we are sorting ascending or descending.
            if (SortOrder == SortOrder.Ascending)
            {
                return result;
            }
            else
            {
                // Any order other than Ascending, including None, reverses the result.
                return -result;
            }
        }
    }
}
