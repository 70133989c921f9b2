/*
 * Compare reads the chosen column's text from both items. It compares them by the type fixed at
 * construction and negates the result for a descending order.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace SharedDrive
{
    /// <summary>
    /// Sorts the list view by the text of one column: dwType 1 as text (without regard to case),
    /// 2 as a date, 3 as a size ("12", "1.5 KB", "3 MB"); an empty or unreadable date or size
    /// sorts first. Descending reverses the order.
    /// </summary>
    public class ListViewItemComparer : IComparer
    {
        private int m_iColumn;
        private SortOrder m_Order;
        /// <summary>
        /// Any value other than 2 or 3 falls to the text comparison, not only 1.
        /// </summary>
        private uint m_dwType;

        public ListViewItemComparer(int iColumn, SortOrder order, uint dwType)
        {
            m_iColumn = iColumn;
            m_Order = order;
            m_dwType = dwType;
        }

        public int Compare(object x, object y)
        {
            int iRetValue;

            string strX = GetColumnText(x as ListViewItem);
            string strY = GetColumnText(y as ListViewItem);

            switch (m_dwType)
            {
                case 2:
                    // Unreadable dates become DateTime.MinValue, so they sort before every parsed
                    // date.
                    iRetValue = DateTime.Compare(GetDate(strX), GetDate(strY));
                    break;

                case 3:
                    // Unreadable sizes give -1, below every non-negative size.
                    iRetValue = GetSize(strX).CompareTo(GetSize(strY));
                    break;

                default:
                    iRetValue = String.Compare(strX, strY, true, CultureInfo.CurrentCulture);
                    break;
            }

            if (m_Order == SortOrder.Descending)
            {
                iRetValue = -iRetValue;
            }

            return iRetValue;
        }

        private string GetColumnText(ListViewItem pItem)
        {
            // A null item (an object that is not a ListViewItem) and an item with fewer subitems
            // than the column both compare as empty text.
            if (pItem == null || m_iColumn < 0 || m_iColumn >= pItem.SubItems.Count)
            {
                return String.Empty;
            }

            return pItem.SubItems[m_iColumn].Text ?? String.Empty;
        }

        private static DateTime GetDate(string strText)
        {
            DateTime tValue;

            if (!DateTime.TryParse(strText, CultureInfo.CurrentCulture, DateTimeStyles.None, out tValue))
            {
                tValue = DateTime.MinValue;
            }

            return tValue;
        }

        private static double GetSize(string strText)
        {
            double dValue;

            // Repeated spaces leave no empty parts, so "1.5  KB" splits into "1.5" and "KB".
            string[] aParts = strText.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            // The number is read with the current culture's separators.
            if (aParts.Length == 0 || !double.TryParse(aParts[0], NumberStyles.Number, CultureInfo.CurrentCulture, out dValue))
            {
                return -1;
            }

            if (aParts.Length > 1)
            {
                // Units are matched without regard to case; an unknown unit such as "B" leaves the
                // number as read. For example, "1.5 KB" in a culture whose decimal separator is
                // '.' gives 1.5 * 1024 = 1536.
                switch (aParts[1].ToUpperInvariant())
                {
                    case "KB": dValue *= 1024.0; break;
                    case "MB": dValue *= 1024.0 * 1024.0; break;
                    case "GB": dValue *= 1024.0 * 1024.0 * 1024.0; break;
                    case "TB": dValue *= 1024.0 * 1024.0 * 1024.0 * 1024.0; break;
                }
            }

            return dValue;
        }
    }
}
