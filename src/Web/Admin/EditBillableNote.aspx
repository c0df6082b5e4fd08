<%@ Page Language="C#" AutoEventWireup="false" Inherits="Weltara.TimeTracker.Web.Admin.EditBillableNote" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form runat="server">
  <h1>Billable note</h1>
  <p><asp:Label ID="wf_Status" runat="server" /></p>
  <p>Type: <asp:DropDownList ID="wf_BillableTypes" runat="server"><asp:ListItem>NOTE</asp:ListItem><asp:ListItem>TERMS</asp:ListItem></asp:DropDownList></p>
  <p>Title: <asp:TextBox ID="wf_Title" runat="server" /></p>
  <p>Notes: <asp:TextBox ID="wf_Notes" runat="server" TextMode="MultiLine" /></p>
  <p><asp:CheckBox ID="wf_IsCustom" runat="server" Text="Custom" /></p>
  <p><asp:CheckBox ID="wf_Active" runat="server" Text="Active" /></p>
  <p><asp:LinkButton ID="wf_Submit" runat="server" Text="save" OnClick="wf_Submit_Click" />
    | <asp:LinkButton ID="wf_Back" runat="server" Text="back" OnClick="wf_Back_Click" /></p>
</form>
</body>
</html>
