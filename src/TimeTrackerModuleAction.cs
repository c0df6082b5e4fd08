/*
 * Declares the named actions of the time tracker module, covering time entries, projects, tasks,
 * vendors, expenses, contacts, clients, invoices and management views.
 */
using System.Web.UI;


namespace Weltara.TimeTracker
{
    /// <summary>
    /// Members have no explicit values, so each takes its position from zero; inserting or
    /// reordering members renumbers every later member.
    /// </summary>
    public enum TimeTrackerModuleAction
    {       
        TimeEntryAll,
        ViewAllProjects,
        CreateNewProject,
        EditTask,
        NewTask,
        NewTimeEntry,
        EditTimeEntry,
        EditProject,
        ViewProjectOverview,
        ViewProjectByServiceType,
        ViewProjectByUser,
        ViewProjectTime,                
        NotAuthenticated,
        View,
        ViewVendors,
        ViewVendor,
        CreateVendor,
        EditVendor,
        ViewProjectExpenses,
        EditExpense,
        CreateExpense,        
        Management,
        ViewContacts,
        CreateContact,
        EditContact,
        ViewContact,
        ListClients,
        CreateClient,
        EditClient,
        ViewClient,
        ViewProjectInvoices,
        ViewInvoice,
        EditInvoice,
        CreateInvoice,
        EditBillableItem,
    }
}
