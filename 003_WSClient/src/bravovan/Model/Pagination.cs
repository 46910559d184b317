using System.Collections.Generic;
using System.Text;

namespace bravovan.Model
{
    /// <summary>
    /// Paging of a list: the request sets InitLimit, RowCount and Orders; the reply fills the
    /// totals. Unset values are left out of the request.
    /// </summary>
    public class Pagination
    {
        public int? InitLimit { get; set; }
        public int? RowCount { get; set; }
        public int? RecordsTotal { get; set; }
        public int? ActualPage { get; set; }
        public int? TotalPages { get; set; }
        public List<Order> Orders { get; set; }

        /// <summary>
        /// Paging of a reply that carried none: no rows.
        /// </summary>
        public static Pagination createEmpty()
        {
            return new Pagination { InitLimit = 0, RowCount = 0, RecordsTotal = 0, ActualPage = 0, TotalPages = 0 };
        }

        /// <summary>
        /// Pagination block of the customer-area and back-office requests, all in prefix fid.
        /// </summary>
        public string toXMLString()
        {
            return ToXml("fid", "fid", "InitLimit");
        }

        /// <summary>
        /// Pagination block of the terminal requests: the element in fid, its fields in fid1
        /// (TERMINAL_AREA_NS2).
        /// </summary>
        public string toXMLString2()
        {
            return ToXml("fid", "fid1", "initLimit");
        }

        private string ToXml(string prefix, string fieldPrefix, string initLimitName)
        {
            var xml = new StringBuilder($"<{prefix}:pagination>");
            if (InitLimit.HasValue) xml.Append($"<{fieldPrefix}:{initLimitName}>{InitLimit}</{fieldPrefix}:{initLimitName}>");
            if (RowCount.HasValue) xml.Append($"<{fieldPrefix}:rowCount>{RowCount}</{fieldPrefix}:rowCount>");
            foreach (Order order in Orders ?? new List<Order>())
            {
                xml.Append($"<{fieldPrefix}:orders><{fieldPrefix}:columnName>{System.Security.SecurityElement.Escape(order.ColumnName)}</{fieldPrefix}:columnName>"
                    + $"<{fieldPrefix}:criterial>{(order.Criterial ? "true" : "false")}</{fieldPrefix}:criterial></{fieldPrefix}:orders>");
            }
            return xml.Append($"</{prefix}:pagination>").ToString();
        }
    }
}
