namespace Weltara.TimeTracker.Web
{
    public partial class TimeEntryAll
    {
        protected TimeTrackerNav TimeTrackerNav1;
        protected System.Web.UI.WebControls.Label wf_Username;
        protected System.Web.UI.WebControls.Label wf_WorkDate;
        protected System.Web.UI.WebControls.Label wf_TotalHours;
        protected System.Web.UI.WebControls.GridView wf_TimeEntries;
        protected System.Web.UI.WebControls.Label wf_Status;
        protected System.Web.UI.WebControls.DropDownList wf_Projects;
        protected System.Web.UI.WebControls.Literal wf_TasksLabel;
        protected System.Web.UI.WebControls.DropDownList wf_Tasks;
        protected System.Web.UI.WebControls.DropDownList wf_TimeHours;
        protected System.Web.UI.WebControls.DropDownList wf_TimeMinutes;
        protected System.Web.UI.WebControls.DropDownList wf_ServiceTypes;
        protected System.Web.UI.WebControls.TextBox wf_Notes;
        protected System.Web.UI.WebControls.LinkButton wf_AddEntry;
        protected System.Web.UI.WebControls.Calendar wf_ChooseDate;
        protected System.Web.UI.WebControls.Literal wf_Advertisement;
    }
}
