<%@ Page Language="C#" AutoEventWireup="false" Inherits="Weltara.TimeTracker.Web.Admin.Admin" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form runat="server">
  <h1>Weltara TimeTracker Administration</h1>

  <h2>Service types</h2>
  <asp:Repeater ID="wf_ServiceTypes" runat="server">
    <HeaderTemplate><table><tr><th>Short name</th><th>Name</th><th>Rate per hour</th><th>Active</th><th></th></tr></HeaderTemplate>
    <ItemTemplate><tr><td><%# Eval("ShortName") %></td><td><%# Eval("Name") %></td><td><%# Eval("RatePerHour", "{0:0.00}") %></td><td><%# Eval("Active") %></td><td><asp:HyperLink ID="hpledit" runat="server" Text="edit" /></td></tr></ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
  </asp:Repeater>
  <asp:LinkButton ID="wf_NewServiceType" runat="server" Text="New Service Type" />

  <h2>Expense codes</h2>
  <asp:Repeater ID="wf_ExpenseCodes" runat="server">
    <HeaderTemplate><table><tr><th>Name</th><th>Markup multiplier</th><th>Active</th><th></th></tr></HeaderTemplate>
    <ItemTemplate><tr><td><%# Eval("FullName") %></td><td><%# Eval("MarkupMultiplier", "{0:0.00}") %></td><td><%# Eval("Active") %></td><td><asp:HyperLink ID="hpledit" runat="server" Text="edit" /></td></tr></ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
  </asp:Repeater>
  <asp:LinkButton ID="wf_NewExpenseCode" runat="server" Text="New Expense Code" OnClick="wf_NewExpenseCode_Click" />

  <h2>Multipliers</h2>
  <asp:Repeater ID="wf_Multipliers" runat="server">
    <HeaderTemplate><table><tr><th>Name</th><th>Type</th><th>Percent</th><th>Active</th><th></th></tr></HeaderTemplate>
    <ItemTemplate><tr><td><%# Eval("Name") %></td><td><%# Eval("Type") %></td><td><%# Eval("Percent", "{0:0.00}") %></td><td><%# Eval("Active") %></td><td><asp:HyperLink ID="wf_EditMultiplier" runat="server" Text="edit" /></td></tr></ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
  </asp:Repeater>
  <asp:LinkButton ID="wf_NewMultiplier" runat="server" Text="New Multiplier" OnClick="wf_NewMultiplier_Click" />

  <h2>Billable types</h2>
  <asp:Repeater ID="wf_BillableTypes" runat="server">
    <HeaderTemplate><table><tr><th>Type</th><th>Description</th><th>Unit cost</th><th>Default quantity</th><th>Active</th><th></th></tr></HeaderTemplate>
    <ItemTemplate><tr><td><%# Eval("TypeName") %></td><td><%# Eval("Description") %></td><td><%# Eval("UnitCost", "{0:0.00}") %></td><td><%# Eval("DefaultQuantity") %></td><td><%# Eval("Active") %></td><td><asp:HyperLink ID="wf_EditBillableType" runat="server" Text="edit" /></td></tr></ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
  </asp:Repeater>
  <asp:LinkButton ID="wf_NewBillableType" runat="server" Text="New Billable Type" OnClick="wf_NewBillableType_Click" />

  <h2>Billable notes</h2>
  <asp:Repeater ID="wf_BillableNotes" runat="server">
    <HeaderTemplate><table><tr><th>Type</th><th>Title</th><th>Notes</th><th>Active</th><th></th></tr></HeaderTemplate>
    <ItemTemplate><tr><td><%# Eval("BillableType") %></td><td><%# Eval("Title") %></td><td><%# Eval("Notes") %></td><td><%# Eval("Active") %></td><td><asp:HyperLink ID="wf_EditBillableNote" runat="server" Text="edit" /></td></tr></ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
  </asp:Repeater>
  <asp:LinkButton ID="wf_NewBillableNote" runat="server" Text="New Billable Note" OnClick="wf_NewBillableNote_Click" />

  <h2>Licence</h2>
  <p>Licensed: <asp:Label ID="wf_IsLicensed" runat="server" /></p>
  <p>Licence type: <asp:Literal ID="wf_LicenseType" runat="server" /></p>
  <p>Licensed to: <asp:HyperLink ID="wf_LicensedToCompany" runat="server" /></p>
  <p>Licence file: <asp:Literal ID="wf_LicenseFile" runat="server" /></p>
  <p>Release date: <asp:Literal ID="wf_ReleaseDate" runat="server" /></p>
  <p><asp:Literal ID="wf_LicensedUntil" runat="server" /></p>
</form>
</body>
</html>
