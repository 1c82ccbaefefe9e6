/*
 * Lists the product levels that a staff role may use for stock. It joins staffroleinventory to
 * productlevel, filters on the role and returns Shop_Data records sorted by ProductLevelID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;

namespace ClsWebInventory
{
    public class Shop_Data
    {
        public int ProductLevelID;
        public string ProductLevelName;
    }

    public class Shops
    {
        public static List<Shop_Data> GetInventoryViewForStock(CDBUtil dbUtil, MySqlConnection conn, int staffRoleId)
        {
            List<Shop_Data> list = new List<Shop_Data>();
            // CDBUtil.Query binds staffRoleId as @0. A role with no rows gives an empty list, not
            // null.
            foreach (DataRow row in dbUtil.Query(conn, "SELECT p.ProductLevelID, p.ProductLevelName FROM staffroleinventory s JOIN productlevel p ON p.ProductLevelID = s.ProductLevelID WHERE s.StaffRoleID = @0 ORDER BY p.ProductLevelID", staffRoleId).Rows)
            {
                list.Add(new Shop_Data { ProductLevelID = Convert.ToInt32(row["ProductLevelID"]), ProductLevelName = row["ProductLevelName"].ToString() });
            }
            return list;
        }
    }
}
