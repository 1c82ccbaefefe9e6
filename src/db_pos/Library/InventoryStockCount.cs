/*
 * Supports a monthly stock count adjustment for one inventory, which is identified by a
 * ProductLevelID. StockCountAdjustment finds this month's latest type-57 document and whether its
 * status is 2, and its DocumentId and result match the documentId and isApproved parameters of
 * Material.CountMaterials. CountMaterials refills that document's lines from the month's status-2
 * count sheets. MaterialAdjustmentList then reads the lines back with their differences.
 * DateDropdownItem fills day, month and year pickers, ProductLevel loads one level's name, and
 * ExportDataTableToCSV sends a DataTable to the browser as a CSV download.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;

namespace InventoryStockCount
{
    public class ProductLevel
    {
        public int ProductLevelId;
        public string ProductLevelName;

        /// <summary>
        /// When no row has the id, both fields keep their earlier values, so on a fresh object
        /// ProductLevelId stays 0.
        /// </summary>
        public void GetProductLevel(MySqlConnection conn, int productLevelId)
        {
            DataTable table = new CDBUtil().Query(conn, "SELECT ProductLevelID, ProductLevelName FROM productlevel WHERE ProductLevelID = @0", productLevelId);
            if (table.Rows.Count > 0)
            {
                ProductLevelId = Convert.ToInt32(table.Rows[0]["ProductLevelID"]);
                ProductLevelName = table.Rows[0]["ProductLevelName"].ToString();
            }
        }
    }

    public class DateDropdownItem
    {
        /// <summary>
        /// Culture used for month names and years. When it is left null, ToString falls back to the
        /// current culture.
        /// </summary>
        public static IFormatProvider dateProvider;

        /// <summary>
        /// Adds days 1 to 31 as text whatever month is chosen. Items are appended, so a second call
        /// duplicates them.
        /// </summary>
        public static void CreateDateDropdownList(ref DropDownList ddl)
        {
            for (int i = 1; i <= 31; i++)
            {
                ddl.Items.Add(i.ToString());
            }
        }

        public static void CreateMonthDropdownList(ref DropDownList ddl)
        {
            for (int i = 1; i <= 12; i++)
            {
                // Year 2000 only carries the month name. Each item's value is the month number,
                // from 1 to 12.
                ddl.Items.Add(new ListItem(new DateTime(2000, i, 1).ToString("MMMM", dateProvider), i.ToString()));
            }
        }

        public static void CreateYearDropdownList(ref DropDownList ddl)
        {
            // Adds five years, newest first: if the current year is Y, the items are Y down to
            // Y-4.
            for (int i = DateTime.Now.Year; i > DateTime.Now.Year - 5; i--)
            {
                ddl.Items.Add(new ListItem(new DateTime(i, 1, 1).ToString("yyyy", dateProvider), i.ToString()));
            }
        }
    }

    public class StockCountAdjustment
    {
        /// <summary>
        /// SQL fragment that keeps only rows whose DocumentDate has the same %Y%m string as the
        /// server's current date, which is this calendar month.
        /// </summary>
        public const string ThisMonth = "DATE_FORMAT(DocumentDate, '%Y%m') = DATE_FORMAT(CURDATE(), '%Y%m')";
        /// <summary>
        /// Bound as ProductLevelID in the document query.
        /// </summary>
        public int InventoryId;
        /// <summary>
        /// Set by CheckDailyDocIsApprove, and 0 when this month has no such document.
        /// </summary>
        public int DocumentId;

        public StockCountAdjustment(int inventoryId)
        {
            InventoryId = inventoryId;
        }

        /// <summary>
        /// Find this month's stock count adjustment document of the inventory, true when it is approved
        /// </summary>
        public bool CheckDailyDocIsApprove(CDBUtil dbUtil, MySqlConnection conn)
        {
            // LIMIT 1 after the sort keeps only the newest DocumentDate, and the higher DocumentID
            // breaks ties.
            DataTable table = dbUtil.Query(conn, "SELECT DocumentID, DocumentStatus FROM document WHERE DocumentTypeID = 57 AND ProductLevelID = @0 AND " + ThisMonth + " ORDER BY DocumentDate DESC, DocumentID DESC LIMIT 1", InventoryId);
            DocumentId = table.Rows.Count > 0 ? Convert.ToInt32(table.Rows[0]["DocumentID"]) : 0;
            // Because && short-circuits, Rows[0] is read only when a row was found, so an empty
            // result returns false without indexing an empty table.
            return DocumentId > 0 && Convert.ToInt32(table.Rows[0]["DocumentStatus"]) == 2;
        }
    }

    public class Material
    {
        public int DocumentTypeID;
        /// <summary>
        /// Comma-separated type ids that are spliced into the IN list of CountMaterials. It must
        /// hold at least one id before that call.
        /// </summary>
        public string DocumentTypeIdStr;
        public string MaterialCode;
        public string MaterialName;
        public string MaterialUnitName;
        public decimal MaterialAmount;
        public decimal ProductDiscountAmount;
        public decimal DiffAmount;

        /// <summary>
        /// Until the document is approved its lines take the counts of this month's approved count sheets (-1 where none counted)
        /// </summary>
        public void CountMaterials(MySqlConnection conn, int documentId, int inventoryId, bool isApproved)
        {
            // When isApproved is true nothing runs, so an approved document keeps its stored
            // amounts.
            if (!isApproved)
            {
                // Each line of documentId (@0) gets the total of its material over this month's
                // status-2 sheets of the listed types in inventoryId (@1). For example, sheets
                // counting 3 and 4.5 give 7.5. IFNULL writes -1 when no sheet counted the
                // material.
                new CDBUtil().Query(conn, "UPDATE docdetail a SET ProductAmount = IFNULL((SELECT SUM(d.ProductAmount) FROM docdetail d JOIN document h ON h.DocumentID = d.DocumentID WHERE h.DocumentTypeID IN (" + DocumentTypeIdStr + ") AND h.ProductLevelID = @1 AND h.DocumentStatus = 2 AND " + StockCountAdjustment.ThisMonth + " AND d.MaterialID = a.MaterialID), -1) WHERE a.DocumentID = @0", documentId, inventoryId);
            }
        }

        /// <summary>
        /// Reads this instance's DocumentTypeID. The returned Material objects leave their own
        /// DocumentTypeID unset.
        /// </summary>
        public List<Material> MaterialAdjustmentList(CDBUtil dbUtil, MySqlConnection conn, int inventoryId, int documentId)
        {
            List<Material> list = new List<Material>();
            foreach (DataRow row in dbUtil.Query(conn, "SELECT m.MaterialCode, m.MaterialName, m.StockCountUnitName, d.ProductAmount, d.ProductDiscountAmount FROM docdetail d JOIN document h ON h.DocumentID = d.DocumentID JOIN materials m ON m.MaterialID = d.MaterialID WHERE h.DocumentID = @0 AND h.DocumentTypeID = @1 AND h.ProductLevelID = @2 ORDER BY m.MaterialCode", documentId, DocumentTypeID, inventoryId).Rows)
            {
                Material material = new Material { MaterialCode = row["MaterialCode"].ToString(), MaterialName = row["MaterialName"].ToString(), MaterialUnitName = row["StockCountUnitName"].ToString() };
                material.MaterialAmount = Convert.ToDecimal(row["ProductAmount"]);
                material.ProductDiscountAmount = Convert.ToDecimal(row["ProductDiscountAmount"]);
                // Counted amount minus ProductDiscountAmount: 7.5 - 8 gives -0.5. A -1 from
                // CountMaterials flows through as -1 minus that amount.
                material.DiffAmount = material.MaterialAmount - material.ProductDiscountAmount;
                list.Add(material);
            }
            return list;
        }
    }

    public class ExportDataTableToCSV
    {
        /// <summary>
        /// Builds the whole CSV in memory, with a header of column names followed by one line per
        /// row of each value's ToString. It then replaces the current HTTP response with that text.
        /// </summary>
        public static void ExportDataToCSV(DataTable table, string fileName)
        {
            StringBuilder csv = new StringBuilder();
            csv.AppendLine(String.Join(",", table.Columns.Cast<DataColumn>().Select(c => CsvField(c.ColumnName))));
            foreach (DataRow row in table.Rows)
            {
                csv.AppendLine(String.Join(",", row.ItemArray.Select(v => CsvField(v.ToString()))));
            }
            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.ContentType = "text/csv";
            // ".csv" is appended to fileName, so "Report" downloads as Report.csv.
            response.AddHeader("Content-Disposition", "attachment; filename=" + fileName + ".csv");
            response.Write(csv.ToString());
            // Response.End aborts the rest of the request by throwing ThreadAbortException, so
            // code after this call does not run.
            response.End();
        }

        static string CsvField(string value)
        {
            // Quotes a field only when it contains a comma or a double quote, and doubles the
            // inner quotes: a"b becomes "a""b".
            return value.IndexOfAny(new[] { ',', '"' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
