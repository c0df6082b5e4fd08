<%@ Page Language="C#" AutoEventWireup="false" Inherits="Weltara.TimeTracker.Web.Admin.EditMultiplier" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form runat="server">
  <h1>Multiplier</h1>
  <p><asp:Label ID="wf_Status" runat="server" /></p>
  <p>Name: <asp:TextBox ID="wf_Name" runat="server" /></p>
  <p>Type (TAX for a tax rate): <asp:TextBox ID="wf_Type" runat="server" /></p>
  <p>Percent: <asp:TextBox ID="wf_Percent" runat="server" /></p>
  <p><asp:CheckBox ID="wf_Active" runat="server" Text="Active" /></p>
  <p><asp:LinkButton ID="wf_Submit" runat="server" Text="save" OnClick="wf_Submit_Click" />
    | <asp:LinkButton ID="wf_Back" runat="server" Text="back" OnClick="wf_Back_Click" /></p>
</form>
</body>
</html>
