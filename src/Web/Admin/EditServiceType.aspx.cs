/*
 * Edits or creates one service type, picked by the ServiceTypeId query value or, after a create on
 * this page, by the ID kept in view state; any negative ID means create. On the first request
 * BindData shows the stored type or defaults for a new one. On submit the handler copies the names
 * and description onto the loaded or new object and parses the rate. A bad rate stops with a
 * message; otherwise it stamps the user and time and updates or saves. Unlike a redirect, a create
 * stays on the page and records the new ID so later submits update that same row.
 */
using System;
using System.Web;
using System.Web.UI;
using Weltara.TimeTracker.Domain;
using Weltara.TimeTracker;
using Cuyahoga.Core.Domain;

namespace Weltara.TimeTracker.Web.Admin
{
	public class EditServiceType : Cuyahoga.Web.UI.ModuleAdminBasePage
	{

        protected System.Web.UI.WebControls.TextBox wf_ShortName;
        protected System.Web.UI.WebControls.TextBox wf_FullName;
        protected System.Web.UI.WebControls.TextBox wf_Description;
        protected System.Web.UI.WebControls.TextBox wf_Rate;
        protected System.Web.UI.WebControls.CheckBox wf_Active;
        protected System.Web.UI.WebControls.LinkButton wf_Submit;

        protected System.Web.UI.WebControls.Label wf_Status;

        private TimeTrackerModule _module;
        /// <summary>
        /// Taken from the query string, or from view state after a create here, and recomputed in
        /// Page_Load on every request.
        /// </summary>
        private int serviceTypeID;

		private void Page_Load(object sender, System.EventArgs e)
		{
            Title = "Weltara TimeTracker Administration";

            // Get module
            _module = Module as TimeTrackerModule;

            // The case-insensitive lookup accepts ServiceTypeID from Admin's edit link and
            // ServiceTypeId from its New link.
            if (Request.QueryString["ServiceTypeId"] != null)
                serviceTypeID = Int32.Parse(Request.QueryString["ServiceTypeId"]);
            else
                serviceTypeID = -1;
            // A type created on this page is kept in the view state, so a further submit updates it.
            if (serviceTypeID < 0 && ViewState["ServiceTypeId"] != null)
                serviceTypeID = (int)ViewState["ServiceTypeId"];

			if (!Page.IsPostBack)
			{
                BindData();
			}
		}
		#region Private Methods
        private void BindData()
		{
            TimeTrackerDB timeTrackerDB = new TimeTrackerDB(_module.SessMgr);
            // The view-state ID never reaches this method, because BindData runs only on the first
            // request, when view state is still empty.
            if (serviceTypeID >= 0)
            {
                TTServiceType serviceType = timeTrackerDB.GetSingleServiceType(serviceTypeID);
                wf_ShortName.Text = serviceType.ShortName;
                wf_FullName.Text = serviceType.Name;
                wf_Description.Text = serviceType.Description;
                // The rate is shown with two decimals, for example 85 as 85.00, in the culture
                // that decimal.TryParse uses on submit.
                wf_Rate.Text = serviceType.RatePerHour.ToString("0.00");
                wf_Active.Checked = serviceType.Active;
                wf_Status.Visible = false;

            }
            else
            {
                // A new type starts at a rate of 0.00 and active, with a create label on the
                // button.
                wf_Rate.Text = "0.00";
                wf_Active.Checked = true;
                wf_Submit.Text = @"create service type";
            }
		}
		#endregion

        /// <summary>
        /// Saves the service type; a rate that is not a number stops the save and shows a message.
        /// </summary>
        protected void wf_Submit_Click(object sender, EventArgs e)
        {
            // Get authenticated user
            User user = Context.User.Identity as User;
            TimeTrackerDB timeTrackerDB = new TimeTrackerDB(_module.SessMgr);
            TTServiceType serviceType;
            if (serviceTypeID >= 0)
            {
                // Reloading the stored type keeps any fields not on the form.
                serviceType = timeTrackerDB.GetSingleServiceType(serviceTypeID);
            }
            else
                serviceType = new TTServiceType();

            serviceType.ShortName = wf_ShortName.Text;
            serviceType.Name = wf_FullName.Text;
            serviceType.Description = wf_Description.Text;
            decimal rate;
            // An unparsable rate returns before any save, so neither a new row nor an update is
            // written.
            if (!decimal.TryParse(wf_Rate.Text, out rate))
            {
                wf_Status.Text = "Please put a proper decimal number for Rate";
                wf_Status.Visible = true;
                return;
            }
            serviceType.RatePerHour = rate;
            serviceType.Active = wf_Active.Checked;
            // The creator and creation date are overwritten on every successful submit, updates
            // included.
            serviceType.CreatedByID = user.Id;
            serviceType.CreatedDate = DateTime.Now;

            // Example: a first submit with no ID saves and keeps, say, 42 in view state; on the
            // next submit Page_Load reads back 42, so this test is true and row 42 is updated
            // instead of a second row being saved.
            if (serviceTypeID >= 0)
            {
                timeTrackerDB.Update(serviceType);
                wf_Status.Text = "service type has been updated";
                wf_Status.Visible = true;
            }
            else
            {
                // A create stays on this page with a status; the new ID is kept for the next submit.
                timeTrackerDB.Save(serviceType);
                // Stored after Save, so the value kept is the ID that Save leaves on the object.
                ViewState["ServiceTypeId"] = serviceType.ID;
                wf_Status.Text = "service type has been created";
                wf_Status.Visible = true;
            }
		}

        /// <summary>
        /// Passes the same NodeId and SectionId back to Admin.aspx.
        /// </summary>
        protected void wf_Back_Click ( Object sender, EventArgs args)
        {
            Response.Redirect(String.Format(@"~/Modules/Weltara-TimeTracker/Admin/Admin.aspx?NodeId={0}&SectionId={1}",
            Node.Id,
            Section.Id)
            );
        }
        #region Webform Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
		    this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
    }
}
