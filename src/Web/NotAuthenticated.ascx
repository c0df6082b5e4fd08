<%@ Control Language="C#" Inherits="Cuyahoga.Web.UI.BaseModuleControl" %>
<p>Please sign in to use the time tracker.</p>
