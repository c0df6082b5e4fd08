<%@ Page Language="C#" AutoEventWireup="false" Inherits="Cuyahoga.Web.UI.SectionPage" %>
<%-- Stand-in CMS (stubs/Cuyahoga): the section page that shows a section's module. --%>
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
