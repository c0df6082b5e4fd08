<%@ Control Language="C#" AutoEventWireup="true" Inherits="Weltara.TimeTracker.Web.TimeEntryAll" %>
<p>Time of <asp:Label ID="wf_Username" runat="server" /> on <asp:Label ID="wf_WorkDate" runat="server" /></p>
<asp:Calendar ID="wf_ChooseDate" runat="server" OnSelectionChanged="wf_ChooseDate_SelectionChanged" />
<asp:GridView ID="wf_TimeEntries" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:TemplateField HeaderText="Project"><ItemTemplate><%# Eval("Project.ShortName") %></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Service"><ItemTemplate><%# Eval("ServiceType.Name") %></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Hours"><ItemTemplate><%# GetHoursSpent(Eval("Minutes").ToString()) %></ItemTemplate></asp:TemplateField>
    <asp:BoundField HeaderText="Notes" DataField="Notes" />
    <asp:TemplateField><ItemTemplate><a href='<%# GetEditEntryURL(Eval("ID").ToString()) %>'>edit</a></ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
<p>Total hours: <asp:Label ID="wf_TotalHours" runat="server" /></p>
<p><asp:Label ID="wf_Status" runat="server" Visible="false" /></p>
<p>Project: <asp:DropDownList ID="wf_Projects" runat="server" DataTextField="ShortName" DataValueField="ID" AutoPostBack="true" OnSelectedIndexChanged="wf_Projects_SelectedIndexChanged" />
  <asp:Literal ID="wf_TasksLabel" runat="server" Text="Task:" Visible="false" />
  <asp:DropDownList ID="wf_Tasks" runat="server" DataTextField="Title" DataValueField="ID" Visible="false" /></p>
<p>Time: <asp:DropDownList ID="wf_TimeHours" runat="server" /> h <asp:DropDownList ID="wf_TimeMinutes" runat="server" /> min
  Service: <asp:DropDownList ID="wf_ServiceTypes" runat="server" DataTextField="Name" DataValueField="ID" /></p>
<p>Notes: <asp:TextBox ID="wf_Notes" runat="server" /> <asp:LinkButton ID="wf_AddEntry" runat="server" Text="add entry" OnClick="wf_AddEntry_Click" /></p>
