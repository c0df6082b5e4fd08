<%@ Control Language="C#" AutoEventWireup="true" Inherits="Weltara.TimeTracker.Web.BillableItemsView" %>
<p><asp:Label ID="wf_Status" runat="server" Visible="false" /></p>
<asp:GridView ID="wf_BillableItems" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundField HeaderText="ID" DataField="ID" />
    <asp:TemplateField HeaderText="Type"><ItemTemplate><%# Eval("BillableType.TypeName") %></ItemTemplate></asp:TemplateField>
    <asp:BoundField HeaderText="Description" DataField="Description" />
    <asp:BoundField HeaderText="Unit cost" DataField="UnitCost" DataFormatString="{0:0.00}" />
    <asp:BoundField HeaderText="Quantity" DataField="Quantity" />
    <asp:BoundField HeaderText="Price" DataField="Price" DataFormatString="{0:0.00}" />
    <asp:TemplateField><ItemTemplate><a href='<%# GetEditURL(Eval("ID").ToString()) %>'>edit</a></ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
<p><asp:LinkButton ID="wf_AddItem" runat="server" Text="Add item" OnClick="wf_AddItem_Click" /></p>
