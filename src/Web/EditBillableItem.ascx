<%@ Control Language="C#" AutoEventWireup="true" Inherits="Weltara.TimeTracker.Web.EditBillableItem" %>
<h2>Billable item of <asp:Label ID="wf_ItemFor" runat="server" /></h2>
<p><asp:Label ID="wf_Status" runat="server" Visible="false" /></p>
<p>Type: <asp:DropDownList ID="wf_ItemType" runat="server" DataTextField="TypeName" DataValueField="ID" AutoPostBack="true" OnSelectedIndexChanged="wf_ItemType_SelectedIndexChanged" /></p>
<p>Description: <asp:TextBox ID="wf_Description" runat="server" /></p>
<p>Unit cost: <asp:TextBox ID="wf_UnitCost" runat="server" AutoPostBack="true" OnTextChanged="wf_UnitCost_TextChanged" />
  Quantity: <asp:TextBox ID="wf_Quantity" runat="server" AutoPostBack="true" OnTextChanged="wf_Quantity_TextChanged" />
  Price: <asp:Label ID="wf_Price" runat="server" /></p>
<p><asp:LinkButton ID="wf_Save" runat="server" Text="save" OnClick="wf_Save_Click" />
  | <asp:LinkButton ID="wf_Delete" runat="server" Text="delete" OnClick="wf_Delete_Click" />
  | <asp:LinkButton ID="wf_Back" runat="server" Text="back" OnClick="wf_Back_Click" /></p>
<asp:Literal ID="wf_Advertisement" runat="server" />
