<%@ Control Language="C#" AutoEventWireup="true" Inherits="Weltara.TimeTracker.Web.CreateInvoice" %>
<h2>Create invoice</h2>
<p><asp:Label ID="wf_Status" runat="server" Visible="false" /></p>
<p>Project: <asp:DropDownList ID="wf_Projects" runat="server" DataTextField="ShortName" DataValueField="ID" /></p>
<p>Number: <asp:TextBox ID="wf_InvoiceNumber" runat="server" /></p>
<p>Date: <asp:TextBox ID="wf_InvoiceDate" runat="server" /></p>
<p>Client address: <asp:TextBox ID="wf_ClientAddress" runat="server" TextMode="MultiLine" /></p>
<p>PO number: <asp:TextBox ID="wf_PONumber" runat="server" /></p>
<p>Discount: <asp:TextBox ID="wf_DiscountName" runat="server" /> <asp:TextBox ID="wf_DiscountPercent" runat="server" /> %</p>
<p>Tax rate: <asp:DropDownList ID="wf_TaxRates" runat="server" DataTextField="Name" DataValueField="ID" /></p>
<p>Notes: <asp:DropDownList ID="wf_Notes" runat="server" DataTextField="Title" DataValueField="ID" /></p>
<p>Terms: <asp:DropDownList ID="wf_Terms" runat="server" DataTextField="Title" DataValueField="ID" /></p>
<p><asp:LinkButton ID="wf_Create" runat="server" Text="create" OnClick="wf_Create_Click" />
  | <asp:LinkButton ID="wf_Back" runat="server" Text="back" OnClick="wf_Back_Click" /></p>
