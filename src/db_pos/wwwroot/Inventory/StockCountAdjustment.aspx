<%@ Page Language="C#" AutoEventWireup="true" CodeFile="StockCountAdjustment.aspx.cs" Inherits="Inventory_StockCountAdjustment" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8"><title>Stock Count Adjustment</title></head>
<body>
<form id="form1" runat="server">
<asp:Literal ID="Require_Var" runat="server" />
<h1><asp:Label ID="lbl_1_1" runat="server" /></h1>
<fieldset>
<asp:Label ID="lbl_2_1" runat="server" /> <asp:DropDownList ID="ddlInv" runat="server" />
<asp:Label ID="lbl_2_2" runat="server" /> <asp:TextBox ID="txtLastCountDate" runat="server" />
<asp:Button ID="ExportStockExcel" runat="server" Text="Export" OnClick="ExportStockExcel_Click" />
<table><tr>
<th><asp:Label ID="lbl_4_1" runat="server" /></th><th><asp:Label ID="lbl_4_2" runat="server" /></th><th><asp:Label ID="lbl_4_3" runat="server" /></th><th><asp:Label ID="lbl_4_4" runat="server" /></th>
<th><asp:Label ID="lbl_4_5" runat="server" /></th><th><asp:Label ID="lbl_4_6" runat="server" /></th><th><asp:Label ID="lbl_4_7" runat="server" /></th>
</tr></table>
</fieldset>
<fieldset>
<legend><asp:Label ID="lbl_3_1" runat="server" /></legend>
<asp:Label ID="lbl_3_2" runat="server" /> <asp:DropDownList ID="ddlInvHistory" runat="server" />
<asp:Label ID="lbl_3_3" runat="server" /> <asp:DropDownList ID="ddlDateFrom" runat="server" /><asp:DropDownList ID="ddlMonthFrom" runat="server" /><asp:DropDownList ID="ddlYearFrom" runat="server" />
<asp:Label ID="lbl_3_4" runat="server" /> <asp:DropDownList ID="ddlDateTo" runat="server" /><asp:DropDownList ID="ddlMonthTo" runat="server" /><asp:DropDownList ID="ddlYearTo" runat="server" />
</fieldset>
</form>
</body>
</html>
