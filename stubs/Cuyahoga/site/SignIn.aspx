<%@ Page Language="C#" AutoEventWireup="false" Inherits="Cuyahoga.Web.UI.SignInPage" %>
<%-- Stand-in CMS (stubs/Cuyahoga): sign in by user name, no password. --%>
<!DOCTYPE html>
<html>
<head><title>Sign in</title></head>
<body>
  <form method="post">
    <p><asp:Literal ID="Message" runat="server" /></p>
    <p>User name: <input name="UserName" /> <input type="submit" value="Sign in" /></p>
  </form>
</body>
</html>
