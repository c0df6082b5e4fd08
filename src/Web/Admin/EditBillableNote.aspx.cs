/*
 * Edits or creates one billable note, picked by the BillableNoteID query value; a missing value
 * becomes -1, and any negative ID means create. Page_Load reads the ID on every request, and on
 * the first request only BindData fills the form from the stored note or sets defaults for a new
 * one. On submit the handler loads or creates the note, copies every form field onto it, stamps
 * the current user and time, and then either updates it and shows a status or saves it and goes
 * back to Admin.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using Weltara.TimeTracker.Domain;
using Weltara.TimeTracker;
using Cuyahoga.Core.Domain;

namespace Weltara.TimeTracker.Web.Admin
{
	public class EditBillableNote : Cuyahoga.Web.UI.ModuleAdminBasePage
	{

        protected System.Web.UI.WebControls.DropDownList wf_BillableTypes;
        protected System.Web.UI.WebControls.TextBox wf_Title;
        protected System.Web.UI.WebControls.TextBox wf_Notes;
        protected System.Web.UI.WebControls.CheckBox wf_IsCustom;
        protected System.Web.UI.WebControls.CheckBox wf_Active;
        protected System.Web.UI.WebControls.LinkButton wf_Submit;

        protected System.Web.UI.WebControls.Label wf_Status;

        private TimeTrackerModule _module;
        /// <summary>
        /// Not kept between requests; Page_Load recomputes it from the query string on every
        /// request, postbacks included.
        /// </summary>
        private int billableNoteID;

		private void Page_Load(object sender, System.EventArgs e)
		{
            Title = "Weltara TimeTracker Administration";

            // Get module
            _module = Module as TimeTrackerModule;

            // The query-string lookup ignores case, so the BillableNoteId=-1 from Admin's New link
            // also matches; a non-numeric value makes Int32.Parse throw.
            if (Request.QueryString["BillableNoteID"] != null)
                billableNoteID = Int32.Parse(Request.QueryString["BillableNoteID"]);
            else
                billableNoteID = -1;

			if (!Page.IsPostBack)
			{
                BindData();
			}
		}
		#region Private Methods
        private void BindData()
		{
            TimeTrackerDB timeTrackerDB = new TimeTrackerDB(_module.SessMgr);
            if (billableNoteID >= 0)
            {
                TTBillableNote billableNote = timeTrackerDB.GetSingleBillableNote(billableNoteID);
                // The drop-down selects the item whose value equals the note's BillableType text.
                wf_BillableTypes.SelectedValue = billableNote.BillableType;
                wf_Title.Text = billableNote.Title;
                wf_Notes.Text = billableNote.Notes;
                wf_IsCustom.Checked = billableNote.IsCustom;
                wf_Active.Checked = billableNote.Active;
                wf_Status.Visible = false;

            }
            else
            {
                // A new note starts out active, and the submit button is relabelled for creating.
                wf_Active.Checked = true;
                wf_Submit.Text = @"create billable note";
            }
		}
		#endregion

        protected void wf_Submit_Click(object sender, EventArgs e)
        {
            // Get authenticated user
            User user = Context.User.Identity as User;
            TimeTrackerDB timeTrackerDB = new TimeTrackerDB(_module.SessMgr);
            TTBillableNote billableNote;
            // An existing note is reloaded on submit, so any stored fields not on the form keep
            // their values.
            if (billableNoteID >= 0)
            {
                billableNote = timeTrackerDB.GetSingleBillableNote(billableNoteID);
            }
            else
                billableNote = new TTBillableNote();

            billableNote.BillableType  = wf_BillableTypes.SelectedValue;
            billableNote.Title = wf_Title.Text;
            billableNote.Notes = wf_Notes.Text;
            billableNote.IsCustom = wf_IsCustom.Checked;
            billableNote.Active = wf_Active.Checked;
            // The creator and creation date are overwritten on every submit, updates included,
            // with the current user and time.
            billableNote.CreatedByID = user.Id;
            billableNote.CreatedDate = DateTime.Now;

            // An update stays on the page with a status; a create goes straight back through
            // wf_Back_Click, and its Response.Redirect ends the request.
            if (billableNoteID >= 0)
            {
                timeTrackerDB.Update(billableNote);
                wf_Status.Text = "billable note has been updated";
                wf_Status.Visible = true;
            }
            else
            {
                timeTrackerDB.Save(billableNote);
                wf_Back_Click(sender, e);
            }
		}

        /// <summary>
        /// Passes the same NodeId and SectionId back so Admin.aspx opens for the same node and
        /// section.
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
