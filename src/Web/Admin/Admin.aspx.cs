/*
 * Lists the module's service types, expense codes, billable multipliers, billable item types and
 * billable notes in five repeaters, and shows the module's license state. On the first request,
 * Page_Load takes the module from the base page and calls BindData. BindData fills each repeater
 * from one TimeTrackerDB built on the module's session manager. As each repeater binds, its
 * ItemDataBound handler points that row's edit link at the matching Edit page, passing NodeId,
 * SectionId and the row's ID. The New handlers redirect to the same Edit pages with an ID of -1,
 * which those pages read as create mode.
 */
using System;
using System.Web;
using System.Web.UI;
using Weltara.TimeTracker.Domain;
using Weltara.TimeTracker;

namespace Weltara.TimeTracker.Web.Admin
{
	public class Admin : Cuyahoga.Web.UI.ModuleAdminBasePage
	{
        /// <summary>
        /// These repeaters are filled by BindData only on the first request; on a postback they
        /// keep the items they rendered with.
        /// </summary>
        protected System.Web.UI.WebControls.Repeater wf_BillableNotes;
        protected System.Web.UI.WebControls.Repeater wf_BillableTypes;
        protected System.Web.UI.WebControls.Repeater wf_Multipliers;
        protected System.Web.UI.WebControls.Repeater wf_ServiceTypes;
        protected System.Web.UI.WebControls.Repeater wf_ExpenseCodes;
        protected System.Web.UI.WebControls.LinkButton wf_NewBillableNote;
        protected System.Web.UI.WebControls.LinkButton wf_NewBillableType;
        protected System.Web.UI.WebControls.LinkButton wf_NewMultiplier;
        protected System.Web.UI.WebControls.LinkButton wf_NewServiceType;
        protected System.Web.UI.WebControls.LinkButton wf_NewExpenseCode;
		/// <summary>
		/// These license controls are display only: BindData copies the module's license properties
		/// into them and never reads them back.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox wf_LicenseCode;
		protected System.Web.UI.WebControls.Literal wf_LicenseFile;
		protected System.Web.UI.WebControls.Label wf_IsLicensed;
		protected System.Web.UI.WebControls.Literal wf_LicenseType;
		protected System.Web.UI.WebControls.HyperLink wf_LicensedToCompany;
		protected System.Web.UI.WebControls.Literal wf_ReleaseDate;
		protected System.Web.UI.WebControls.Literal wf_LicensedUntil;

		/// <summary>
		/// Set on every request in Page_Load, before BindData or any handler reads the session
		/// manager or section from it.
		/// </summary>
		private TimeTrackerModule _module;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
            Title = "Weltara TimeTracker Administration";

            // Get module
            _module = Module as TimeTrackerModule;

			// On a postback nothing is requeried; the controls keep the state they rendered with.
			if (!Page.IsPostBack)
			{
				this.BindData();
			}
		}
		#region Private Methods
		private void BindData()
		{
            // One TimeTrackerDB on the module's session manager serves all five list queries.
            TimeTrackerDB timeTrackerDB = new TimeTrackerDB(_module.SessMgr);
			// Each DataBind raises the repeater's ItemDataBound once per item, and that handler
			// fills the row's edit link.
			wf_ServiceTypes.DataSource = timeTrackerDB.GetAllServiceTypes();
            wf_ServiceTypes.DataBind();

            wf_ExpenseCodes.DataSource = timeTrackerDB.GetAllExpenseCodes();
            wf_ExpenseCodes.DataBind();

            wf_Multipliers.DataSource = timeTrackerDB.GetAllBillableMultipliers();
            wf_Multipliers.DataBind();

            wf_BillableTypes.DataSource = timeTrackerDB.GetAllBillableItemTypes();
            wf_BillableTypes.DataBind();

            wf_BillableNotes.DataSource = timeTrackerDB.GetAllBillableNotes();
            wf_BillableNotes.DataBind();


            // The bool is shown as its text, so the label reads True or False.
            wf_IsLicensed.Text = _module.IsLicensed.ToString();
            // Licensed shows green with a plain black company name; unlicensed shows red and turns
            // the company name into a link to the section URL plus /View/Settings.
            if (_module.IsLicensed)
            {
                wf_IsLicensed.ForeColor = System.Drawing.Color.Green;
                wf_LicensedToCompany.ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                wf_IsLicensed.ForeColor = System.Drawing.Color.Red;
                wf_LicensedToCompany.NavigateUrl = Cuyahoga.Web.Util.UrlHelper.GetUrlFromSection(_module.Section)
                    + @"/View/Settings";
            }
            wf_LicenseFile.Text = _module.LicenseFile;
            wf_LicenseType.Text = _module.LicenseType;
            wf_LicensedToCompany.Text = _module.CompanyName;
            wf_ReleaseDate.Text = _module.ReleaseDate.ToShortDateString();
            // The prefix holds an HTML line break, so the date shows on its own line under the
            // explanation.
            wf_LicensedUntil.Text = @"(You can use any version released before:)<br /> "
                                  + _module.LicensedUntil.ToShortDateString();
            // DateTime.MinValue stands for no end date; the whole control, prefix included, is
            // then hidden rather than showing the minimum date.
            if (_module.LicensedUntil == System.DateTime.MinValue)
            {
                wf_LicensedUntil.Visible = false;
            }
		}
		#endregion
        #region Webform Designer generated code
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the handlers, Page_Load among them, are
        /// attached before the page reaches its Load stage.
        /// </summary>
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
            this.wf_ServiceTypes.ItemDataBound += new System.Web.UI.WebControls.RepeaterItemEventHandler(this.wf_ServiceTypes_ItemDataBound);
            this.wf_ExpenseCodes.ItemDataBound += new System.Web.UI.WebControls.RepeaterItemEventHandler(this.wf_ExpenseCodes_ItemDataBound);
            this.wf_Multipliers.ItemDataBound += new System.Web.UI.WebControls.RepeaterItemEventHandler(this.wf_Multipliers_ItemDataBound);
            this.wf_BillableTypes.ItemDataBound += new System.Web.UI.WebControls.RepeaterItemEventHandler(this.wf_BillableTypes_ItemDataBound);
            this.wf_BillableNotes.ItemDataBound += new System.Web.UI.WebControls.RepeaterItemEventHandler(this.wf_BillableNotes_ItemDataBound);
            this.wf_NewServiceType.Click += new System.EventHandler(this.wf_NewServiceType_Click);
		    this.Load += new System.EventHandler(this.Page_Load);
		}
        #endregion

        /// <summary>
        /// Runs once per repeater item during DataBind and casts that item's DataItem to a service
        /// type to read its ID.
        /// </summary>
        private void wf_ServiceTypes_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            TTServiceType serviceType = e.Item.DataItem as TTServiceType;

            	// Fill edit link
				System.Web.UI.WebControls.HyperLink editLink = (e.Item.FindControl("hpledit")) as System.Web.UI.WebControls.HyperLink;
				// An item whose template holds no hpledit link is left as it is; the ID is read
				// only when the link exists.
				if (editLink != null)
				{
					// Example: node 3, section 7 and service type 12 give
					// ~/Modules/Weltara-TimeTracker/Admin/EditServiceType.aspx?NodeId=3&SectionId=7&ServiceTypeID=12.
					editLink.NavigateUrl = String.Format("~/Modules/Weltara-TimeTracker/Admin/EditServiceType.aspx?NodeId={0}&SectionId={1}&ServiceTypeID={2}",
						Node.Id,
						Section.Id,
						serviceType.ID.ToString()
					);
				}
        }
        /// <summary>
        /// Works like the service type handler, for expense codes; the link is also found by the ID
        /// hpledit.
        /// </summary>
        private void wf_ExpenseCodes_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            TTExpenseCode expenseCode = e.Item.DataItem as TTExpenseCode;

            // Fill edit link
            System.Web.UI.WebControls.HyperLink editLink = (e.Item.FindControl("hpledit")) as System.Web.UI.WebControls.HyperLink;
            if (editLink != null)
            {
                editLink.NavigateUrl = String.Format(@"~/Modules/Weltara-TimeTracker/Admin/EditExpenseCode.aspx?NodeId={0}&SectionId={1}&ExpenseCodeID={2}",
                    Node.Id,
                    Section.Id,
                    expenseCode.ID.ToString()
                );
            }
        }
        /// <summary>
        /// Multiplier rows look for a link with the ID wf_EditMultiplier, not hpledit, and pass the
        /// row's ID as MultiplierID.
        /// </summary>
        private void wf_Multipliers_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            TTBillableMultiplier multiplier = e.Item.DataItem as TTBillableMultiplier;

            // Fill edit link
            System.Web.UI.WebControls.HyperLink editLink = (e.Item.FindControl(@"wf_EditMultiplier")) as System.Web.UI.WebControls.HyperLink;
            if (editLink != null)
            {
                editLink.NavigateUrl = String.Format(@"~/Modules/Weltara-TimeTracker/Admin/EditMultiplier.aspx?NodeId={0}&SectionId={1}&MultiplierID={2}",
                    Node.Id,
                    Section.Id,
                    multiplier.ID.ToString()
                );
            }
        }
        /// <summary>
        /// Billable type rows use the wf_EditBillableType link and pass the row's ID as
        /// BillableTypeID.
        /// </summary>
        private void wf_BillableTypes_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            TTBillableType billableType = e.Item.DataItem as TTBillableType;

            // Fill edit link
            System.Web.UI.WebControls.HyperLink editLink = (e.Item.FindControl(@"wf_EditBillableType")) as System.Web.UI.WebControls.HyperLink;
            if (editLink != null)
            {
                editLink.NavigateUrl = String.Format(@"~/Modules/Weltara-TimeTracker/Admin/EditBillableType.aspx?NodeId={0}&SectionId={1}&BillableTypeID={2}",
                    Node.Id,
                    Section.Id,
                    billableType.ID.ToString()
                );
            }
        }
        /// <summary>
        /// Billable note rows use the wf_EditBillableNote link and pass the row's ID as
        /// BillableNoteID.
        /// </summary>
        private void wf_BillableNotes_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            TTBillableNote billableNote = e.Item.DataItem as TTBillableNote;

            // Fill edit link
            System.Web.UI.WebControls.HyperLink editLink = (e.Item.FindControl(@"wf_EditBillableNote")) as System.Web.UI.WebControls.HyperLink;
            if (editLink != null)
            {
                editLink.NavigateUrl = String.Format(@"~/Modules/Weltara-TimeTracker/Admin/EditBillableNote.aspx?NodeId={0}&SectionId={1}&BillableNoteID={2}",
                    Node.Id,
                    Section.Id,
                    billableNote.ID.ToString()
                );
            }
        }
		/// <summary>
		/// The ID -1 puts EditServiceType in create mode, because it treats any negative ID as a
		/// new record.
		/// </summary>
		private void wf_NewServiceType_Click(object sender, System.EventArgs e)
		{
            Response.Redirect(String.Format(@"~/Modules/Weltara-TimeTracker/Admin/EditServiceType.aspx?NodeId={0}&SectionId={1}&ServiceTypeId=-1",
                Node.Id,
                Section.Id)
                );
		}
        /// <summary>
        /// Opens EditExpenseCode in create mode with the same -1 convention.
        /// </summary>
        protected void wf_NewExpenseCode_Click(object sender, EventArgs e)
        {
            Response.Redirect(String.Format(@"~/Modules/Weltara-TimeTracker/Admin/EditExpenseCode.aspx?NodeId={0}&SectionId={1}&ExpenseCodeId=-1",
                Node.Id,
                Section.Id)
                );

        }
        /// <summary>
        /// Opens EditMultiplier in create mode with the same -1 convention.
        /// </summary>
        protected void wf_NewMultiplier_Click(object sender, EventArgs e)
        {
            Response.Redirect(String.Format(@"~/Modules/Weltara-TimeTracker/Admin/EditMultiplier.aspx?NodeId={0}&SectionId={1}&MultiplierId=-1",
                Node.Id,
                Section.Id)
                );
        }
        /// <summary>
        /// Opens EditBillableType in create mode with the same -1 convention.
        /// </summary>
        protected void wf_NewBillableType_Click(object sender, EventArgs e)
        {
            Response.Redirect(String.Format(@"~/Modules/Weltara-TimeTracker/Admin/EditBillableType.aspx?NodeId={0}&SectionId={1}&BillableTypeId=-1",
                Node.Id,
                Section.Id)
                );
        }
        /// <summary>
        /// Opens EditBillableNote in create mode with the same -1 convention.
        /// </summary>
        protected void wf_NewBillableNote_Click(object sender, EventArgs e)
        {
            Response.Redirect(String.Format(@"~/Modules/Weltara-TimeTracker/Admin/EditBillableNote.aspx?NodeId={0}&SectionId={1}&BillableNoteId=-1",
                Node.Id,
                Section.Id)
                );
        }
	}
}
