/*
 * Edits or creates one billable multiplier, picked by the MultiplierID query value; a missing
 * value becomes -1, and any negative ID means create. On the first request BindData shows the
 * stored multiplier or defaults for a new one. On submit the handler copies the name and type onto
 * the loaded or new object and parses the percent. A bad percent stops with a message; otherwise
 * it stamps the user and time, then either updates and shows a status or saves and returns to
 * Admin.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using Weltara.TimeTracker.Domain;
using Weltara.TimeTracker;
using Cuyahoga.Core.Domain;

namespace Weltara.TimeTracker.Web.Admin
{
	public class EditMultiplier : Cuyahoga.Web.UI.ModuleAdminBasePage
	{

        protected System.Web.UI.WebControls.TextBox wf_Name;
        protected System.Web.UI.WebControls.TextBox wf_Type;
        protected System.Web.UI.WebControls.TextBox wf_Percent;
        protected System.Web.UI.WebControls.CheckBox wf_Active;
        protected System.Web.UI.WebControls.LinkButton wf_Submit;

        protected System.Web.UI.WebControls.Label wf_Status;

        private TimeTrackerModule _module;
        /// <summary>
        /// Recomputed from the query string in Page_Load on every request, postbacks included.
        /// </summary>
        private int multiplierID;

		private void Page_Load(object sender, System.EventArgs e)
		{
            Title = "Weltara TimeTracker Administration";

            // Get module
            _module = Module as TimeTrackerModule;

            // The case-insensitive lookup accepts both MultiplierID from the edit link and
            // MultiplierId from the New link.
            if (Request.QueryString["MultiplierID"] != null)
                multiplierID = Int32.Parse(Request.QueryString["MultiplierID"]);
            else
                multiplierID = -1;

			if (!Page.IsPostBack)
			{
                BindData();
			}
		}
		#region Private Methods
        private void BindData()
		{
            TimeTrackerDB timeTrackerDB = new TimeTrackerDB(_module.SessMgr);
            if (multiplierID >= 0)
            {
                TTBillableMultiplier multiplier = timeTrackerDB.GetSingleMultiplier(multiplierID);
                wf_Name.Text = multiplier.Name;
                wf_Type.Text = multiplier.Type;
                // Shown with two decimals, for example 15 as 15.00, in the culture that
                // decimal.TryParse uses on submit.
                wf_Percent.Text = multiplier.Percent.ToString("0.00");
                wf_Active.Checked = multiplier.Active;
                wf_Status.Visible = false;

            }
            else
            {
                // A new multiplier starts at 0 percent and active, with a create label on the
                // button.
                wf_Percent.Text = "0";
                wf_Active.Checked = true;
                wf_Submit.Text = @"create multiplier";
            }
		}
		#endregion

        /// <summary>
        /// Applies the form and saves; a percent that is not a number stops the save and shows a message.
        /// </summary>
        protected void wf_Submit_Click(object sender, EventArgs e)
        {
            // Get authenticated user
            User user = Context.User.Identity as User;
            TimeTrackerDB timeTrackerDB = new TimeTrackerDB(_module.SessMgr);
            TTBillableMultiplier multiplier;
            if (multiplierID >= 0)
            {
                // Reloading the stored multiplier keeps any fields not on the form.
                multiplier = timeTrackerDB.GetSingleMultiplier(multiplierID);
            }
            else
                multiplier = new TTBillableMultiplier();
            multiplier.Name = wf_Name.Text;
            multiplier.Type = wf_Type.Text;
            decimal percent;
            // An unparsable percent, such as 10% or an empty box, returns before anything is
            // saved, so the stored record is left unchanged.
            if (!decimal.TryParse(wf_Percent.Text, out percent))
            {
                wf_Status.Text = "Please put a proper decimal number for Percent";
                wf_Status.Visible = true;
                return;
            }
            multiplier.Percent = percent;
            multiplier.Active = wf_Active.Checked;
            // The creator and creation date are overwritten on every successful submit, updates
            // included.
            multiplier.CreatedByID = user.Id;
            multiplier.CreatedDate = DateTime.Now;

            // An update stays here with a status; a create redirects back to the admin list, which
            // ends the request.
            if (multiplierID >= 0)
            {
                timeTrackerDB.Update(multiplier);
                wf_Status.Text = "multiplier has been updated";
                wf_Status.Visible = true;
            }
            else
            {
                timeTrackerDB.Save(multiplier);
                wf_Back_Click(sender, e);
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
