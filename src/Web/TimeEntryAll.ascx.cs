/*
 * A user control that lets the signed-in user record time against a project on a chosen day, and
 * lists that day's entries with an hour total. Page_Load resolves the module and checks that the
 * identity is a Cuyahoga User, redirecting if it is not. On the first request it defaults the
 * calendar to now and binds the drop-downs, the optional issue-tracker tasks and the entries.
 * Adding an entry checks the project and the duration, saves a TTTimeEntry, resets the duration
 * and notes and rebinds the grid. Changing the date rebinds only the entries, and changing the
 * project rebinds only the tasks.
 */
using System;
using System.Web;
using System.Collections;
using System.Drawing;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Cuyahoga.Core;
using Cuyahoga.Core.Domain;
using Cuyahoga.Web.Util;
using Cuyahoga.Web.UI;

using Weltara.TimeTracker.Domain;

namespace Weltara.TimeTracker.Web
{
    public partial class TimeEntryAll : BaseModuleControl
    {
        /// <summary>
        /// Assigned in Page_Load on every request, postbacks included, so the event handlers that
        /// run after Page_Load can use it; it is null when Module is not a TimeTrackerModule.
        /// </summary>
        TimeTrackerModule _module;

        /// <summary>
        /// Page load event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            _module = Module as TimeTrackerModule;

            // When the identity is not a User, CheckModulePermissions hides the control, and the
            // redirect sends the browser to the section's NotAuthenticated path before any binding
            // runs.
            if (!CheckModulePermissions())
                Response.Redirect(UrlHelper.GetUrlFromSection(_module.Section) + "/NotAuthenticated/");

            // Binding happens only on the first request, because BindDropDowns appends hour and
            // minute items with Items.Add and would add duplicates on every postback.
            if (!Page.IsPostBack)
            {
                wf_ChooseDate.SelectedDate = DateTime.Now;
                BindData();
            }
        }

        private void BindData()
        {
            User User = this.Context.User.Identity as User;

            wf_Username.Text = User.UserName;
            wf_WorkDate.Text = wf_ChooseDate.SelectedDate.ToLongDateString();

            BindDropDowns();

            // On the first request the project list is still on its "--" placeholder, so BindTasks
            // hides the task list.
            if (_module.UsingIssueTracker)
            {
                BindTasks();
            }
            BindEntries();
        }

        /// <summary>
        /// Display all the entries for the current day
        /// </summary>
        private void BindEntries()
        {
            TimeTrackerDB db = new TimeTrackerDB(_module.SessMgr);
            User User = this.Context.User.Identity as User;

            decimal TotalMinutes = 0;

            // The window runs from midnight of the selected day to midnight of the next; a
            // selection at 14:30 gives 00:00 that day to 00:00 the next day.
            DateTime dtStart;
            DateTime dtEnd;
            dtStart = wf_ChooseDate.SelectedDate;
            dtStart = dtStart.Subtract(dtStart.TimeOfDay);
            dtEnd = wf_ChooseDate.SelectedDate.AddDays(1);
            dtEnd = dtEnd.Subtract(dtEnd.TimeOfDay);

            IList Entries = db.GetTimeEntries(User.Id, dtStart, dtEnd);

            foreach (TTTimeEntry item in Entries)
            {
                // The sum is in hours, not minutes: entries of 90 and 45 minutes give 1.5 + 0.75 =
                // 2.25, shown as "2.25".
                TotalMinutes = TotalMinutes + ((decimal)item.Minutes / 60);
            }

            wf_TotalHours.Text = TotalMinutes.ToString("0.00");
            // Only a total above 8 shows in red; exactly 8.00 stays black.
            if (TotalMinutes > 8)
                wf_TotalHours.ForeColor = Color.Red;
            else
                wf_TotalHours.ForeColor = Color.Black;

            wf_TimeEntries.DataSource = Entries;
            wf_TimeEntries.DataBind();
        }

        /// <summary>
        /// Set up the project/hours/minutes/servicetype drop downs
        /// </summary>
        private void BindDropDowns()
        {
            TimeTrackerDB db = new TimeTrackerDB(_module.SessMgr);

            wf_Projects.DataSource = db.GetAllProjects();
            wf_Projects.DataBind();
            // The placeholder is inserted after binding, at index 0, with the value "--".
            // wf_AddEntry_Click detects it with StartsWith("--"), and BindTasks cannot parse it as
            // a number.
            wf_Projects.Items.Insert(0, new ListItem("[projects]", "--"));

            wf_ServiceTypes.DataSource = db.GetActiveServiceTypes();
            wf_ServiceTypes.DataBind();

            // Hours run from 0 to 8 and minutes go in quarter hours, so a single entry is at most
            // 8 h 45 = 525 minutes.
            wf_TimeHours.Items.Add(new ListItem("0", "0"));
            wf_TimeHours.Items.Add(new ListItem("1", "1"));
            wf_TimeHours.Items.Add(new ListItem("2", "2"));
            wf_TimeHours.Items.Add(new ListItem("3", "3"));
            wf_TimeHours.Items.Add(new ListItem("4", "4"));
            wf_TimeHours.Items.Add(new ListItem("5", "5"));
            wf_TimeHours.Items.Add(new ListItem("6", "6"));
            wf_TimeHours.Items.Add(new ListItem("7", "7"));
            wf_TimeHours.Items.Add(new ListItem("8", "8"));

            wf_TimeMinutes.Items.Add(new ListItem("00", "0"));
            wf_TimeMinutes.Items.Add(new ListItem("15", "15"));
            wf_TimeMinutes.Items.Add(new ListItem("30", "30"));
            wf_TimeMinutes.Items.Add(new ListItem("45", "45"));
        }

        private void BindTasks()
        {
            IssueTracker.Domain.IssueTrackerDB db = new IssueTracker.Domain.IssueTrackerDB(_module.SessMgr);

            int prj;
            // A value that is not a number (the placeholder) hides the tasks; otherwise the
            // project's open issues are shown, and the list stays visible only if it has any.
            if (!int.TryParse(wf_Projects.SelectedValue, out prj))
            {
                wf_Tasks.Visible = wf_TasksLabel.Visible = false;
            }
            else
            {
                wf_Tasks.DataSource = db.GetOpenIssuesInProject(prj);
                wf_Tasks.DataBind();

                wf_Tasks.Visible = wf_TasksLabel.Visible = (wf_Tasks.Items.Count > 0);
            }
        }

        /// <summary>
        /// Adds a time entry record, resets drop downs and refreshes grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void wf_AddEntry_Click(object sender, System.EventArgs e)
        {
            TimeTrackerDB db = new TimeTrackerDB(_module.SessMgr);
            User User = this.Context.User.Identity as User;

            // The project is checked first; only then is the duration checked, and the entry is
            // built only when both pass.
            if (wf_Projects.SelectedValue.StartsWith("--"))
            {
                wf_Projects.Focus();

                wf_Status.Text = "Please choose a project";
                wf_Status.ForeColor = Color.Red;
                wf_Status.Visible = true;
            }
            else if (wf_TimeHours.SelectedIndex <= 0 && wf_TimeMinutes.SelectedIndex <= 0)
            {
                // Reached when both lists sit at index 0, which holds the zero item; 0 hours with
                // 15 minutes passes.
                wf_Status.Text = "Please choose hours greater than 0.00";
                wf_Status.ForeColor = Color.Red;
                wf_Status.Visible = true;                
            }
            else
            {
                wf_Status.Visible = false;

                TTTimeEntry TimeEntry = new TTTimeEntry();

                TimeEntry.CreatedByID = User.Id;
                TimeEntry.CreatedDate = DateTime.Now;

                int iHours;
                int iMinutes;

                iHours = Int32.Parse(wf_TimeHours.SelectedValue);
                iMinutes = Int32.Parse(wf_TimeMinutes.SelectedValue);

                // For example, 2 hours and 30 minutes are stored as 150.
                TimeEntry.Minutes = (iHours * 60) + iMinutes;
                TimeEntry.UserID = User.Id;
                TimeEntry.Notes = wf_Notes.Text;
                TimeEntry.ProjectID = Int32.Parse(wf_Projects.SelectedValue);
                TimeEntry.ServiceTypeID = Int32.Parse(wf_ServiceTypes.SelectedValue);
                TimeEntry.IssueID = -1;

                // Entries for today keep the current time; other days get the selected date plus
                // eight hours, which is 08:00 when the calendar supplies a midnight date.
                if (wf_ChooseDate.SelectedDate.Date == DateTime.Now.Date)
                {
                    TimeEntry.WorkDate = DateTime.Now;
                }
                else
                {
                    TimeEntry.WorkDate = wf_ChooseDate.SelectedDate.AddHours(8);
                }

                int itemp;

                // -1 marks an entry with no issue. It is used when the tracker is off, or when the
                // task value does not parse, such as an empty SelectedValue from a hidden, empty
                // list.
                if (_module.UsingIssueTracker)
                {
                    if (Int32.TryParse(wf_Tasks.SelectedValue, out itemp))
                        TimeEntry.IssueID = itemp;
                    else
                        TimeEntry.IssueID = -1;
                }
                else
                {
                    TimeEntry.IssueID = -1;
                }

                db.Save(TimeEntry);
                db.RefreshObject(TimeEntry);

                // Only the duration and the notes are reset; the project, service type and task
                // stay selected for the next entry.
                wf_TimeHours.SelectedIndex = 0;
                wf_TimeMinutes.SelectedIndex = 0;
                wf_Notes.Text = "";

                // Rebinding makes the grid and the total include the new entry.
                BindEntries();
            }
        }

        /// <summary>
        /// Choose a date, refresh the entries for that date
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void wf_ChooseDate_SelectionChanged(object sender, System.EventArgs e)
        {
            // Clears any earlier status message and refreshes the heading and entries for the new
            // date; the drop-downs keep their selections.
            wf_Status.Visible = false;
            wf_WorkDate.Text = wf_ChooseDate.SelectedDate.ToLongDateString();
            BindEntries();
        }

        /// <summary>
        /// Calculate hours spent on a single time entry
        /// </summary>
        /// <param name="minutesText"></param>
        /// <returns></returns>
        public string GetHoursSpent(string minutesText)
        {
            // Turns a minute count into hours with two decimals: "90" gives "1.50", and text that
            // is not a number gives "--".
            int iminutes = 0;
            string hours;

            if (Int32.TryParse(minutesText, out iminutes))
                hours = ((decimal)iminutes / 60).ToString("0.00");
            else
                hours = "--";

            return hours;
        }

        public string GetEditEntryURL(string entryNumber)
        {
            // Builds the section URL followed by /EditTimeEntry/ and the entry number.
            return UrlHelper.GetUrlFromSection(_module.Section) + "/EditTimeEntry/" + entryNumber;
        }

        /// <summary>
        /// Checks if the current user is actually logged in
        /// </summary>
        /// <returns></returns>
        private bool CheckModulePermissions()
        {
            // An identity that is not a Cuyahoga User, such as an anonymous one, hides the whole
            // control and fails the check.
            User usr = this.Context.User.Identity as Cuyahoga.Core.Domain.User;
            if (usr == null)
            {
                this.Visible = false;
                return false;
            }
            return true;
        }

        protected void wf_Projects_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Tasks are rebound for the newly selected project only when the issue tracker is in
            // use; otherwise the change does nothing.
            if (_module.UsingIssueTracker)
            {
                BindTasks();
            }
        }                
    }
}
