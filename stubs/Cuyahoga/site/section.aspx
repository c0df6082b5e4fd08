<%@ Page Language="C#" AutoEventWireup="false" Inherits="Cuyahoga.Web.UI.SectionPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
  <form runat="server">
    <h1><asp:Literal ID="ModuleTitle" runat="server" /></h1>
    <asp:PlaceHolder ID="ModuleArea" runat="server" />
  </form>
</body>
</html>
