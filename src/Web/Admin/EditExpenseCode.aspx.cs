using System;
using System.Web;
using System.Web.UI;
using Weltara.TimeTracker.Domain;
using Weltara.TimeTracker;
using Cuyahoga.Core.Domain;

namespace Weltara.TimeTracker.Web.Admin
{
	/// <summary>
	/// Creates or edits one expense code with its markup multiplier.
	/// </summary>
	public class EditExpenseCode : Cuyahoga.Web.UI.ModuleAdminBasePage
	{

        protected System.Web.UI.WebControls.TextBox wf_FullName;
        protected System.Web.UI.WebControls.TextBox wf_Description;
        protected System.Web.UI.WebControls.TextBox wf_MarkupMultiplier;
        protected System.Web.UI.WebControls.CheckBox wf_Active;
        protected System.Web.UI.WebControls.LinkButton wf_Submit;

        protected System.Web.UI.WebControls.Label wf_Status;

        private TimeTrackerModule _module;
        private int expenseCodeID;

		private void Page_Load(object sender, System.EventArgs e)
		{
            Title = "Weltara TimeTracker Administration";

            // Get module
            _module = Module as TimeTrackerModule;

            // Query key "ExpenseCodeID"; a missing key means create mode, a non-numeric value
            // throws.
            if (Request.QueryString["ExpenseCodeID"] != null)
                expenseCodeID = Int32.Parse(Request.QueryString["ExpenseCodeID"]);
            else
                expenseCodeID = -1;
            // A code created on this page is kept in the view state, so a further submit updates it.
            if (expenseCodeID < 0 && ViewState["ExpenseCodeID"] != null)
                expenseCodeID = (int)ViewState["ExpenseCodeID"];

			if (!Page.IsPostBack)
			{
                BindData();
			}
		}
		#region Private Methods
        private void BindData()
		{
            TimeTrackerDB timeTrackerDB = new TimeTrackerDB(_module.SessMgr);
            if (expenseCodeID >= 0)
            {
                TTExpenseCode expenseCode = timeTrackerDB.GetSingleExpenseCode(expenseCodeID);
                wf_FullName.Text = expenseCode.FullName;
                wf_Description.Text = expenseCode.Description;
                // The markup is shown with two decimals; new codes default to "1.00".
                wf_MarkupMultiplier.Text = expenseCode.MarkupMultiplier.ToString("0.00");
                wf_Active.Checked = expenseCode.Active;
                wf_Status.Visible = false;

            }
            else
            {
                wf_MarkupMultiplier.Text = "1.00";
                wf_Active.Checked = true;
                wf_Submit.Text = @"create expense code";
            }
		}
		#endregion

        /// <summary>
        /// Saves the expense code; a markup that is not a number stops the save and shows a message.
        /// </summary>
        protected void wf_Submit_Click(object sender, EventArgs e)
        {
            // Get authenticated user
            User user = Context.User.Identity as User;
            TimeTrackerDB timeTrackerDB = new TimeTrackerDB(_module.SessMgr);
            TTExpenseCode expenseCode;
            if (expenseCodeID >= 0)
            {
                expenseCode = timeTrackerDB.GetSingleExpenseCode(expenseCodeID);
            }
            else
                expenseCode = new TTExpenseCode();
            expenseCode.FullName = wf_FullName.Text;
            expenseCode.Description = wf_Description.Text;
            decimal markupMultiplier;
            if (!decimal.TryParse(wf_MarkupMultiplier.Text, out markupMultiplier))
            {
                wf_Status.Text = "Please put a proper decimal number for Markup Multiplier";
                wf_Status.Visible = true;
                return;
            }
            expenseCode.MarkupMultiplier = markupMultiplier;
            expenseCode.Active = wf_Active.Checked;
            // Creator and date are rewritten on every save.
            expenseCode.CreatedByID = user.Id;
            expenseCode.CreatedDate = DateTime.Now;

            if (expenseCodeID >= 0)
            {
                timeTrackerDB.Update(expenseCode);
                wf_Status.Text = "expense code has been updated";
                wf_Status.Visible = true;
            }
            else
            {
                // Unlike the note, type and multiplier pages, a create stays here with a status;
                // the new ID is kept for the next submit.
                timeTrackerDB.Save(expenseCode);
                ViewState["ExpenseCodeID"] = expenseCode.ID;
                wf_Status.Text = "expense code has been created";
                wf_Status.Visible = true;
            }
		}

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
