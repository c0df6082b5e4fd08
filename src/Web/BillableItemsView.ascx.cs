/*
 * Shows the billable items of the module's current invoice in a grid, with a column and an add
 * link that are visible only when the control sits directly inside a module control. Page_Load
 * finds the module through the parent or the parent's parent and copies its InvoiceID. On the
 * first request BindData then loads that invoice's items, or shows an error for a negative ID.
 * GetEditURL and the add handler build section URLs under /EditBillableItem/i/ followed by the
 * invoice ID.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Net.Mail;
using Weltara.TimeTracker.Domain;

namespace Weltara.TimeTracker.Web
{
    public class BillableItemsView : System.Web.UI.UserControl
    {
        private TimeTrackerModule _module;
        private int invoiceID;

        protected System.Web.UI.WebControls.LinkButton wf_AddItem;
        protected System.Web.UI.WebControls.GridView wf_BillableItems;
        protected System.Web.UI.WebControls.Label wf_Status;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Get module
            if (this.Parent is Cuyahoga.Web.UI.BaseModuleControl)
            {
                // Direct placement inside a module control is the one case that makes the grid
                // editable.
                _module = ((Cuyahoga.Web.UI.BaseModuleControl)this.Parent).Module as TimeTrackerModule;
                editable = true;
            }
            else
            {
                // We must do this because the base module control is not of this type
                // we actually need to go two deep
                _module = ((Cuyahoga.Web.UI.BaseModuleControl)this.Parent.Parent).Module as TimeTrackerModule;

            }
            // Any negative InvoiceID becomes -1, which BindData treats as an invalid invoice.
            if (_module.InvoiceID >= 0)
            {
                invoiceID = _module.InvoiceID;
            }
            else
            {
                invoiceID = -1;
            }
            if (!Page.IsPostBack)
            {
                BindData();
            }
        }

        /// <summary>
        /// Starts false and is set only in the direct-parent branch of Page_Load.
        /// </summary>
        private bool editable = false;
        #region Private Methods
        private void BindData()
        {
            TimeTrackerDB timeTrackerDB = new TimeTrackerDB(_module.SessMgr);
            if (invoiceID >= 0)
            {
                wf_BillableItems.DataSource = timeTrackerDB.GetBillableItemsForInvoice(invoiceID);
                wf_BillableItems.DataBind();

                // Column 6 is shown only when editable; adding or reordering grid columns before
                // it changes which column this toggles.
                wf_BillableItems.Columns[6].Visible = editable;
                wf_AddItem.Visible = editable;

            }
            else
            {
                // With no valid invoice, the grid is hidden and only the error status is shown.
                wf_Status.Text = "Incorrect Invoice ID specified";
                wf_Status.Visible = true;
                wf_BillableItems.Visible = false;
            }
        }

        /// <summary>
        /// Example: invoice 5 and entry 9 give the section URL followed by /EditBillableItem/i/5/9.
        /// </summary>
        public string GetEditURL(string entryID)
        {
            return Cuyahoga.Web.Util.UrlHelper.GetUrlFromSection(_module.Section)
                + @"/EditBillableItem/i/"
                + invoiceID.ToString()
                + @"/"
                + entryID;
        }
        #endregion

        /// <summary>
        /// Uses the same path without an entry segment, for example the section URL followed by
        /// /EditBillableItem/i/5, to add an item to the invoice.
        /// </summary>
        protected void wf_AddItem_Click(object sender, EventArgs e)
        {

            Response.Redirect(Cuyahoga.Web.Util.UrlHelper.GetUrlFromSection(_module.Section)
                   + @"/EditBillableItem/i/"
                   + invoiceID.ToString());

        }
    }
}
