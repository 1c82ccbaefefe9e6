/*
 * Provides the database and format helpers. CDBUtil opens a MySQL connection from the
 * ConnectionString app setting and runs SQL with positional parameters. UtilityFunction copies one
 * language's format strings from languageformat into a FormatClass.
 */
using System.Data;
using System.Web.Configuration;
using MySql.Data.MySqlClient;

namespace POSMySQL.POSControl
{
    public class CDBUtil
    {
        /// <summary>
        /// The caller owns the returned open connection and must close it.
        /// </summary>
        public MySqlConnection EstablishConnection()
        {
            MySqlConnection conn = new MySqlConnection(WebConfigurationManager.AppSettings["ConnectionString"]);
            conn.Open();
            return conn;
        }

        /// <summary>
        /// Run sql with values as @0, @1, ... and return its rows
        /// </summary>
        public DataTable Query(MySqlConnection conn, string sql, params object[] values)
        {
            MySqlCommand cmd = new MySqlCommand(sql, conn);
            // Value i binds to @i, so the SQL must name its values @0, @1 and so on in the order
            // passed. Query(conn, sql, 5, "x") binds @0=5 and @1="x".
            for (int i = 0; i < values.Length; i++)
            {
                cmd.Parameters.AddWithValue("@" + i, values[i]);
            }
            DataTable table = new DataTable();
            // Fill also runs statements such as UPDATE, which return an empty table.
            new MySqlDataAdapter(cmd).Fill(table);
            return table;
        }
    }

    public class FormatClass
    {
        public string CultureString;
        public string MaterialQtyFormat;
        public string FullDateFormat;
    }

    public class UtilityFunction
    {
        /// <summary>
        /// When the language has no row, formatClass keeps its earlier values.
        /// </summary>
        public void FormatParam(ref FormatClass formatClass, int langId, MySqlConnection conn)
        {
            DataTable table = new CDBUtil().Query(conn, "SELECT * FROM languageformat WHERE LangID = @0", langId);
            if (table.Rows.Count > 0)
            {
                formatClass.CultureString = table.Rows[0]["CultureString"].ToString();
                formatClass.MaterialQtyFormat = table.Rows[0]["MaterialQtyFormat"].ToString();
                formatClass.FullDateFormat = table.Rows[0]["FullDateFormat"].ToString();
            }
        }
    }
}
