<%@ Page Language="C#" AutoEventWireup="false" Inherits="Weltara.TimeTracker.Web.Admin.EditServiceType" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form runat="server">
  <h1>Service type</h1>
  <p><asp:Label ID="wf_Status" runat="server" /></p>
  <p>Short name: <asp:TextBox ID="wf_ShortName" runat="server" /></p>
  <p>Name: <asp:TextBox ID="wf_FullName" runat="server" /></p>
  <p>Description: <asp:TextBox ID="wf_Description" runat="server" /></p>
  <p>Rate per hour: <asp:TextBox ID="wf_Rate" runat="server" /></p>
  <p><asp:CheckBox ID="wf_Active" runat="server" Text="Active" /></p>
  <p><asp:LinkButton ID="wf_Submit" runat="server" Text="save" OnClick="wf_Submit_Click" />
    | <asp:LinkButton ID="wf_Back" runat="server" Text="back" OnClick="wf_Back_Click" /></p>
</form>
</body>
</html>
