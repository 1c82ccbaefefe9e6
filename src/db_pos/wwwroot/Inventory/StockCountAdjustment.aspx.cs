/*
 * Runs the stock count adjustment page. The page needs the StaffID, StaffRoleID and LangID request
 * parameters; without them it only closes the browser window. OnInit reads the language and
 * translates the labels before Page_Load runs. Page_Load reads the shop id from config, writes
 * those values into a client script object and opens the shared MySQL connection. It then loads
 * number and date formats and, on first load only, fills the inventory and date lists. The export
 * button builds a CSV from either the adjustment list or the weekly stock count view, and
 * Page_Unload closes the connection.
 */
using System;
using System.Globalization;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using System.Data.SqlClient;
using POSMySQL.POSControl;
using System.Collections.Generic;
using InventoryStockCount;
using System.IO;
using POSInventoryStockCardModule;
using ClsWebInventory;
using POSMySQL;
using MySql.Data.MySqlClient;
using POSInventoryPOROModule;
using pRoMiSeLanguage;
using LoggingErrorMessage;
public partial class Inventory_StockCountAdjustment : System.Web.UI.Page
{
    #region Page_Variables

    CDBUtil dbUtil = new CDBUtil();
    /// <summary>
    /// One connection shared by every method in a request; Page_Load replaces it with an open one
    /// and Page_Unload closes it.
    /// </summary>
    MySqlConnection conn = new MySqlConnection();
    InventoryStockCount.ProductLevel productLevel = new InventoryStockCount.ProductLevel();
    string dbShopId = "0";
    int staffRole = 0;
    POSInventoryPOROModule.POSInventoryPOROModule posInv;
    int staffId = 0;
    int langId = 2;
    string resultText = "";
    /// <summary>
    /// Stays 0 if DBShopID is missing or not numeric, and is used both as the preselected inventory
    /// and as the fallback inventory.
    /// </summary>
    int defaultInv = 0;
    IFormatProvider dateProvider = CultureInfo.InvariantCulture;
    /// <summary>
    /// Null until FormatParam succeeds; a null provider makes the ToString calls below use the
    /// thread's current culture.
    /// </summary>
    CultureInfo culture = null;
    POSMySQL.POSControl.FormatClass formatClass = new POSMySQL.POSControl.FormatClass();
    POSMySQL.POSControl.UtilityFunction posUtil = new POSMySQL.POSControl.UtilityFunction();
    #endregion Page_Variables

    #region Page_Event
    protected void Page_Load(object sender, EventArgs e)
    {
        // All three parameters must be present; checking one or two is not enough to continue.
        if (Request.Params.Get("StaffID") != null && Request.Params.Get("StaffRoleID") != null && Request.Params.Get("LangID") != null)
        {
            // Get DBShopID into dbShopId
            try
            {
                // Failures here are swallowed, so the page keeps the field defaults rather than
                // stopping.
                dbShopId = System.Configuration.ConfigurationSettings.AppSettings["DBShopID"];
                defaultInv = Int32.Parse(dbShopId);
            }
            catch (Exception) { }


            // Require_Var
            //{staffId:"2",staffRole:"2",langId:"3",dbShopId:"24"}
            StringBuilder requireVarText = new StringBuilder();
            requireVarText.Append("{");
            // With addDoubleQuotes set to true each request value is escaped and quoted; StaffID=2
            // becomes "staffId":"2". dbShopId on the next lines is appended raw, as a bare number.
            requireVarText.Append("\"staffId\":" + HttpUtility.JavaScriptStringEncode(Request.Params.Get("StaffID"), true));
            requireVarText.Append(",\"staffRole\":" + HttpUtility.JavaScriptStringEncode(Request.Params.Get("StaffRoleID"), true));
            requireVarText.Append(",\"langId\":" + HttpUtility.JavaScriptStringEncode(Request.Params.Get("LangID"), true));
            requireVarText.Append(",\"dbShopId\":" + dbShopId);
            requireVarText.Append(",\"docStatus\":0");
            requireVarText.Append("}");
            // Emitted on every request, postbacks included, so client script always finds the
            // global require_var.
            Require_Var.Text = "<script type=\"text/javascript\"> require_var = " + requireVarText.ToString() + "</script>";

            try
            {
                // Opened before the conversions below. A non-numeric StaffRoleID, StaffID or
                // LangID throws here, is logged, and leaves the remaining fields at their
                // defaults.
                conn = dbUtil.EstablishConnection();
                // Session
                staffRole = Convert.ToInt32(Request.Params.Get("StaffRoleID"));
                staffId = Convert.ToInt32(Request.Params.Get("StaffID"));
                langId = Convert.ToInt32(Request.Params.Get("LangID"));

                // Fills formatClass by reference for this language; its CultureString and formats
                // then drive all number and date text on the page.
                posUtil.FormatParam(ref this.formatClass, langId, conn);
                culture = new System.Globalization.CultureInfo(this.formatClass.CultureString);
            }
            catch (Exception ex)
            {
                LoggingErrorMessage.LoggingErrorMessage.WriteErrorLog(Server.MapPath("../LogFiles") + System.IO.Path.DirectorySeparatorChar, "StockCountWeekly (v.doro)", "PageLoad", ex.ToString());
            }
            #region Page_First_Load form Session
            // On postbacks the lists keep their items and selections from view state, so they are
            // not rebuilt here.
            if (!IsPostBack)
            {
                BindInv();
                BindDateDropDownlist();
                GetStockCountDate();
            }
            #endregion
        }
        else
        {
            Response.Write("<script type=\"text/javascript\">window.close();</script>");
            Response.End();
        }
    }

    protected void ExportStockExcel_Click(object sender, EventArgs e)
    {
        DataTable dtb = new DataTable();
        // Header texts come from the lbl_4_ labels that Translate fills, in the same order as row
        // indexes 0 to 6 below.
        dtb.Columns.Add(lbl_4_1.Text);
        dtb.Columns.Add(lbl_4_2.Text);
        dtb.Columns.Add(lbl_4_3.Text);
        dtb.Columns.Add(lbl_4_4.Text);
        dtb.Columns.Add(lbl_4_5.Text);
        dtb.Columns.Add(lbl_4_6.Text);
        dtb.Columns.Add(lbl_4_7.Text);

        InventoryStockCount.StockCountAdjustment stockCountAdjustment =
              new InventoryStockCount.StockCountAdjustment(Int32.Parse(ddlInv.SelectedValue));
        // The approval state of the daily document is passed into CountMaterials.
        Boolean isDailyDocApprove = stockCountAdjustment.CheckDailyDocIsApprove(dbUtil, conn);

        InventoryStockCount.Material material = new InventoryStockCount.Material();
        material.DocumentTypeID = 57;
        material.DocumentTypeIdStr = "58,59";
        material.CountMaterials(conn, stockCountAdjustment.DocumentId, Int32.Parse(ddlInv.SelectedValue), isDailyDocApprove);
        //Material Adjustment List for before document approve
        List<InventoryStockCount.Material> mddList = material.MaterialAdjustmentList(dbUtil, conn, Int32.Parse(ddlInv.SelectedValue), stockCountAdjustment.DocumentId);

        // A non-empty adjustment list takes priority; only when it is empty are rows built from
        // the weekly view.
        if (mddList.Count > 0)
        { //Data already save into stock count when first document approve but 
            //not update stockonhand when count adjustment approve in last month  
            int i = 1;
            foreach (InventoryStockCount.Material item in mddList)
            {
                DataRow dr = dtb.NewRow();
                // A MaterialAmount of -1 zeroes both the counted and the difference columns;
                // MaterialAmount -1 with DiffAmount 5 exports 0 and 0. Column 3 is exported
                // unchanged.
                decimal materialAmount = item.MaterialAmount == -1 ? 0 : item.MaterialAmount;
                decimal diffAmount = item.MaterialAmount == -1 ? 0 : item.DiffAmount;

                dr[0] = i;
                dr[1] = item.MaterialCode;
                dr[2] = item.MaterialName;
                dr[3] = item.ProductDiscountAmount.ToString(formatClass.MaterialQtyFormat, culture);
                dr[4] = materialAmount.ToString(formatClass.MaterialQtyFormat, culture);
                dr[5] = diffAmount.ToString(formatClass.MaterialQtyFormat, culture);
                dr[6] = item.MaterialUnitName;
                dtb.Rows.Add(dr);
                i++;
            }
        }
        else
        { //Data from material_to_filed_stock_count if isDailyDocApprove == false  also;
            DataTable dtbStockCountColumn = POSInventoryStockCardModule.StockCardModule.StockCountColumn(dbUtil, conn);
            // The range runs from the first day of the current month to the current moment, so a
            // request on the 17th covers the 1st through the 17th.
            DataTable dtbWeekly = StockCardModule.WeeklyStockCountViewDetail(dbUtil, conn, dtbStockCountColumn, Int32.Parse(ddlInv.SelectedValue),
                new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1),
               DateTime.Now,
               1,
               1,
               1,
               1, "1");
            //Export from dtbWeekly

            int counter = 0;
            foreach (DataRow dr in dtbWeekly.Rows)
            {
                DataRow dr1 = dtb.NewRow();

                dr1[0] = counter + 1;
                dr1[1] = dr["MaterialCode"].ToString();
                dr1[2] = dr["MaterialName"].ToString();
                dr1[3] = POSInventoryStockCardModule.StockCardModule.ConvertMaterialAmountInStockCountToStockCountUnit(dtbWeekly, counter, "Summary").ToString(formatClass.MaterialQtyFormat, culture);
                // No count has been entered in this branch, so count and difference are written as
                // the literal text 0.
                dr1[4] = "0";
                dr1[5] = "0";
                dr1[6] = dr["StockCountUnitName"];
                dtb.Rows.Add(dr1);
                counter++;
            }
        }
        // The translated page title in lbl_1_1 is passed along with the table.
        InventoryStockCount.ExportDataTableToCSV.ExportDataToCSV(dtb, lbl_1_1.Text);
    }
    protected void Page_Unload(object sender, EventArgs e)
    {
        // conn always holds an object from its field initialiser, so this call has a target even
        // if EstablishConnection failed.
        conn.Close();
    }
    #endregion

    #region Page_Method
    protected void GetStockCountDate()
    {
        // Shows the current date and time in the language's full date format.
        txtLastCountDate.Text = DateTime.Now.ToString(formatClass.FullDateFormat, culture);
    }
    /// <summary>
    /// Load Item in Datelist for Report Date Range
    /// </summary>
    protected void BindDateDropDownlist()
    {
        //Create Date dropdownlist
        InventoryStockCount.DateDropdownItem.dateProvider = culture;
        // The shared dateProvider is set first so that the day, month and year lists are built
        // with the page culture.
        InventoryStockCount.DateDropdownItem.CreateDateDropdownList(ref ddlDateFrom);
        InventoryStockCount.DateDropdownItem.CreateDateDropdownList(ref ddlDateTo);
        //Create Month dropdownlist
        ddlDateFrom.SelectedValue = "1";
        // Ends the default range on the last day of the current month; "{0:0}" gives a plain
        // integer, so a 30-day month selects "30".
        ddlDateTo.SelectedValue = String.Format("{0:0}", DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month));
        InventoryStockCount.DateDropdownItem.CreateMonthDropdownList(ref ddlMonthFrom);
        InventoryStockCount.DateDropdownItem.CreateMonthDropdownList(ref ddlMonthTo);
        ddlMonthFrom.SelectedValue = DateTime.Now.Month.ToString();
        ddlMonthTo.SelectedValue = DateTime.Now.Month.ToString();
        //Create Year dropdownlist
        InventoryStockCount.DateDropdownItem.CreateYearDropdownList(ref ddlYearFrom);
        InventoryStockCount.DateDropdownItem.CreateYearDropdownList(ref ddlYearTo);
        // The invariant provider keeps the year value in four Western digits whatever the page
        // culture is.
        ddlYearFrom.SelectedValue = DateTime.Now.ToString("yyyy", dateProvider);
        ddlYearTo.SelectedValue = DateTime.Now.ToString("yyyy", dateProvider);
    }


    /// <summary>
    /// Bind Inventory to the Dropdown box
    /// </summary>
    public void BindInv()
    {
        // Reads StaffRoleID from the request again; Int32.Parse is not guarded here, so a
        // non-numeric value throws out of the first load.
        List<ClsWebInventory.Shop_Data> shopList =
            ClsWebInventory.Shops.GetInventoryViewForStock(dbUtil, conn, Int32.Parse(Request.Params.Get("StaffRoleID")));
        if (shopList.Count > 0)
        {
            for (int i = 0; i <= shopList.Count - 1; i++)
            {
                ListItem li = new ListItem();
                li.Text = shopList[i].ProductLevelName;
                li.Value = shopList[i].ProductLevelID.ToString();
                ddlInv.Items.Add(li);
                // The same ListItem instance is added to both lists, so the two lists show
                // identical inventories.
                ddlInvHistory.Items.Add(li);
            }
        }
        else
        {
            // When the role sees no inventories, a single entry for the configured default
            // inventory is offered instead.
            InventoryStockCount.ProductLevel productLevel = new InventoryStockCount.ProductLevel();
            productLevel.GetProductLevel(conn, this.defaultInv);
            ListItem li = new ListItem();
            li.Text = productLevel.ProductLevelName;
            li.Value = productLevel.ProductLevelId.ToString();
            ddlInv.Items.Add(li);
            ddlInvHistory.Items.Add(li);
        }
        // The default is preselected only when it exists in the list; otherwise the first item
        // stays selected.
        if (ddlInv.Items.FindByValue(this.defaultInv.ToString()) != null)
        {
            ddlInv.SelectedValue = this.defaultInv.ToString();
            ddlInvHistory.SelectedValue = this.defaultInv.ToString();
        }
    }



    /// <summary>
    /// Translate Text by call pRoMiSeLanguage
    /// </summary>
    protected void Translate()
    {
        string xmlFile = "Language_03.xml";
        string physicalPath = Request.PhysicalApplicationPath;
        // The language file is read from the Resources folder under the application's physical
        // root.
        physicalPath += "\\Resources\\" + xmlFile;

        // Groups 1 to 4 of entry 20004 map one to one onto the label prefixes lbl_1_ to lbl_4_,
        // with texts taken in list order.
        List<Language_Data> l = pRoMiSeLanguage.pRoMiSeLanguage.ListLangInfo(20004, 1, -1, langId, physicalPath);
        int i = 1;

        foreach (Language_Data n in l)
        {
            try
            {
                ((Label)this.FindControl("lbl_1_" + i)).Text = n.Lang;
                i++;
            }
            catch { }
        }

        l = pRoMiSeLanguage.pRoMiSeLanguage.ListLangInfo(20004, 2, -1, langId, physicalPath);
        i = 1;
        foreach (Language_Data n in l)
        {
            try
            {
                ((Label)this.FindControl("lbl_2_" + i)).Text = n.Lang;
                i++;
            }
            catch { }
        }
        l = pRoMiSeLanguage.pRoMiSeLanguage.ListLangInfo(20004, 3, -1, langId, physicalPath);
        i = 1;
        foreach (Language_Data n in l)
        {
            try
            {
                ((Label)this.FindControl("lbl_3_" + i)).Text = n.Lang;
                i++;
            }
            catch { }
        }
        l = pRoMiSeLanguage.pRoMiSeLanguage.ListLangInfo(20004, 4, -1, langId, physicalPath);
        i = 1;
        foreach (Language_Data n in l)
        {
            try
            {
                ((Label)this.FindControl("lbl_4_" + i)).Text = n.Lang;
                i++;
            }
            catch { }
        }
    }

    /// <summary>
    /// Runs before Page_Load, so langId is read here directly; Int32.Parse throws if LangID is not
    /// numeric. Translate runs on every request, and the export headers depend on it.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        if (Request.Params.Get("LangID") != null)
        {
            langId = Int32.Parse(Request.Params.Get("LangID"));
        }
        Translate();
    }
    #endregion
}
