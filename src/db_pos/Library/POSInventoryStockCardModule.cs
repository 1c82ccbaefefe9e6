/*
 * Builds a stock card for one inventory. StockCountColumn selects the document types whose
 * MovementInStock is not 0. WeeklyStockCountViewDetail turns each of those types into a pivoted
 * SUM column named by its DocumentTypeHeader, with a Summary of all of them.
 * ConvertMaterialAmountInStockCountToStockCountUnit divides a cell by its row's
 * StockCountUnitRatio for display.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;

namespace POSInventoryStockCardModule
{
    public class StockCardModule
    {
        /// <summary>
        /// Document types that move stock
        /// </summary>
        public static DataTable StockCountColumn(CDBUtil dbUtil, MySqlConnection conn)
        {
            return dbUtil.Query(conn, "SELECT DocumentTypeID, DocumentTypeHeader, MovementInStock FROM documenttype WHERE MovementInStock <> 0 ORDER BY DocumentTypeID");
        }

        /// <summary>
        /// A row per material moved in the inventory by approved documents in the date range: each column's amount and their Summary, in small units
        /// </summary>
        public static DataTable WeeklyStockCountViewDetail(CDBUtil dbUtil, MySqlConnection conn, DataTable columns, int inventoryId, DateTime dateFrom, DateTime dateTo, params object[] viewOptions)
        {
            string sql = "SELECT m.MaterialCode, m.MaterialName, m.StockCountUnitName, m.StockCountUnitRatio";
            foreach (DataRow column in columns.Rows)
            {
                // MovementInStock gives each amount its sign: 5 moved under a type with -1 adds
                // -5. The type id and header go into the SQL text itself, not as bound values.
                sql += ", SUM(IF(h.DocumentTypeID = " + column["DocumentTypeID"] + ", d.ProductAmount * t.MovementInStock, 0)) AS `" + column["DocumentTypeHeader"] + "`";
            }
            // Only status-2 documents count, and BETWEEN includes both dateFrom and dateTo.
            return dbUtil.Query(conn, sql + ", SUM(d.ProductAmount * t.MovementInStock) AS Summary FROM docdetail d JOIN document h ON h.DocumentID = d.DocumentID JOIN documenttype t ON t.DocumentTypeID = h.DocumentTypeID JOIN materials m ON m.MaterialID = d.MaterialID"
                + " WHERE h.ProductLevelID = @0 AND h.DocumentStatus = 2 AND h.DocumentDate BETWEEN @1 AND @2 AND t.MovementInStock <> 0 GROUP BY m.MaterialID ORDER BY m.MaterialCode", inventoryId, dateFrom, dateTo);
        }

        public static decimal ConvertMaterialAmountInStockCountToStockCountUnit(DataTable table, int row, string column)
        {
            // For example, 24 with a ratio of 12 gives 2. A ratio of 0 throws
            // DivideByZeroException.
            return Convert.ToDecimal(table.Rows[row][column]) / Convert.ToDecimal(table.Rows[row]["StockCountUnitRatio"]);
        }
    }
}
