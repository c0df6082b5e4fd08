/*
 * Edits or creates one billable item type, picked by the BillableTypeId query value; a missing
 * value becomes -1, and any negative ID means create. On the first request BindData shows the
 * stored type or defaults for a new one. On submit the handler loads or creates the type and
 * copies the name and description onto it. It then parses unit cost and default quantity, and a
 * bad value stops the submit with a message before anything is saved. Otherwise it stamps the
 * inventory date, then either updates and shows a status or saves and returns to Admin.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using Weltara.TimeTracker.Domain;
using Weltara.TimeTracker;
using Cuyahoga.Core.Domain;

namespace Weltara.TimeTracker.Web.Admin
{
	public class EditBillableType : Cuyahoga.Web.UI.ModuleAdminBasePage
	{

        protected System.Web.UI.WebControls.TextBox wf_TypeName;
        protected System.Web.UI.WebControls.TextBox wf_Description;
        protected System.Web.UI.WebControls.TextBox wf_UnitCost;
        protected System.Web.UI.WebControls.TextBox wf_DefaultQuantity;
        protected System.Web.UI.WebControls.DropDownList wf_DefaultTax;
        protected System.Web.UI.WebControls.CheckBox wf_Active;
        protected System.Web.UI.WebControls.LinkButton wf_Submit;

        protected System.Web.UI.WebControls.Label wf_Status;

        private TimeTrackerModule _module;
        /// <summary>
        /// Recomputed from the query string in Page_Load on every request, postbacks included.
        /// </summary>
        private int billableTypeID;

		private void Page_Load(object sender, System.EventArgs e)
		{
            Title = "Weltara TimeTracker Administration";

            // Get module
            _module = Module as TimeTrackerModule;

            // Admin's edit link sends BillableTypeID and its New link sends BillableTypeId; the
            // case-insensitive lookup accepts both.
            if (Request.QueryString["BillableTypeId"] != null)
                billableTypeID = Int32.Parse(Request.QueryString["BillableTypeId"]);
            else
                billableTypeID = -1;

			if (!Page.IsPostBack)
			{
                BindData();
			}
		}
		#region Private Methods
        private void BindData()
		{
            TimeTrackerDB timeTrackerDB = new TimeTrackerDB(_module.SessMgr);
            if (billableTypeID >= 0)
            {
                TTBillableType billableType = timeTrackerDB.GetSingleBillableType(billableTypeID);
                wf_TypeName.Text = billableType.TypeName;
                wf_Description.Text = billableType.Description;
                // Cost is shown with two decimals, for example 12.5 as 12.50, using the current
                // culture's separator, which is the same culture Decimal.TryParse reads it back
                // with.
                wf_UnitCost.Text = billableType.UnitCost.ToString("0.00");
                wf_DefaultQuantity.Text = billableType.DefaultQuantity.ToString();
                wf_Active.Checked = billableType.Active;
                wf_Status.Visible = false;

            }
            else
            {
                // A new type starts with quantity 1, active, and with a create label on the
                // button.
                wf_DefaultQuantity.Text = "1";
                wf_Active.Checked = true;
                wf_Submit.Text = @"create billable type";
            }
		}
		#endregion

        protected void wf_Submit_Click(object sender, EventArgs e)
        {
            // Get authenticated user
            User user = Context.User.Identity as User;
            TimeTrackerDB timeTrackerDB = new TimeTrackerDB(_module.SessMgr);
            TTBillableType billableType;
            if (billableTypeID >= 0)
            {
                // Reloading the stored type keeps any fields not on the form.
                billableType = timeTrackerDB.GetSingleBillableType(billableTypeID);
            }
            else
                billableType = new TTBillableType();

            billableType.TypeName = wf_TypeName.Text;
            billableType.Description = wf_Description.Text;
            // TryParse lets bad input give a message, not an exception.
            Decimal unitCost;
            int defaultQuantity;

            #region validate Unit Cost
            // Unit cost is checked before quantity, and the first bad field shows its message and
            // returns. Input such as abc or an empty box stops the submit, and the edits already
            // made to the object are dropped unsaved.
            if (Decimal.TryParse(wf_UnitCost.Text, out unitCost))
                billableType.UnitCost = unitCost;
            else
            {
                wf_Status.Text = "Please put a proper decimal number for Unit Cost";
                wf_Status.Visible = true;
                return;
            }
            #endregion
            #region validate Default Quantity
            // Quantity must be a whole number: 2 passes, while 2.5 or an empty box gives the
            // quantity message.
            if (int.TryParse(wf_DefaultQuantity.Text, out defaultQuantity))
            {
                billableType.DefaultQuantity = defaultQuantity;
            }
            else
            {
                wf_Status.Text = "Please Choose a default quantity";
                wf_Status.Visible = true;
                return;
            }
            #endregion

            // The inventory date is reset to now on every successful submit, whether it creates or
            // updates.
            billableType.InventoryDate = DateTime.Now;
            billableType.Active = wf_Active.Checked;

            // An update stays on the page with a status; a create redirects back to Admin.aspx,
            // which ends the request.
            if (billableTypeID >= 0)
            {
                timeTrackerDB.Update(billableType);
                wf_Status.Text = "billable type has been updated";
                wf_Status.Visible = true;
            }
            else
            {
                timeTrackerDB.Save(billableType);
                wf_Back_Click(sender, e);
            }
		}

        /// <summary>
        /// Passes the same NodeId and SectionId back so the admin list opens for the same node and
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
