<%@ Control Language="C#" AutoEventWireup="true" Inherits="Cuyahoga.Web.UI.BaseModuleControl" %>
<%@ Register TagPrefix="tt" TagName="BillableItemsView" Src="BillableItemsView.ascx" %>
<h2>Invoice items</h2>
<tt:BillableItemsView ID="wf_BillableItemsView" runat="server" />
