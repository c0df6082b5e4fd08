// ProjectTT - Time tracking software for small teams and freelancers.
// 
// EditBillableItem - ascx.cs file
// Handles presentation, logic and data for editing the billable items of views of ProjectTT
// Allows users to see add, update and delete billable items - items to be billed to the client
// whether they be of a time or expense type.

using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Cuyahoga.Core;
using Cuyahoga.Core.Domain;
using Cuyahoga.Web;
using Cuyahoga.Web.UI;
using Cuyahoga.Web.Util;
using Weltara.TimeTracker.Domain;

namespace Weltara.TimeTracker.Web
{
    /// <summary>
    /// Adds, edits or deletes one billable item on an invoice or an estimate, then returns to the
    /// invoice editor. Page_Load decides from the module identifier whether the parent is an
    /// invoice and takes the item and parent IDs from the module; an item ID of -1 means a new
    /// item. BindData fills the type list and, for an existing item, the form. The type, unit cost
    /// and quantity change handlers keep the price label current through CalculatePrice. SaveEntry
    /// reads the form back, stops at the first bad field with a message, and either saves or
    /// updates the item.
    /// </summary>
    public class EditBillableItem : BaseModuleControl
    {
        //module reference
        private TimeTrackerModule _module;

        private bool isInvoice = false;

        //this can actually be invoice id or an estimate id
        private int invoiceID = -1;
        /// <summary>
        /// -1 means a new item: BindData adds a placeholder type, SaveEntry saves instead of
        /// updating, and delete reports an error.
        /// </summary>
        private int billableItemID = -1;

        //page controls
        protected TimeTrackerNav TimeTrackerNav1;
        protected Label wf_ItemFor;
        protected DropDownList wf_ItemType;
        protected TextBox wf_Description;
        protected TextBox wf_UnitCost;
        protected TextBox wf_Quantity;
        protected Label wf_Price;
        protected Label wf_Status;
        protected LinkButton wf_Save;
        protected LinkButton wf_Delete;
        protected LinkButton wf_Back;
        protected Literal wf_Advertisement;

        protected void Page_Load(object sender, EventArgs e)
        {
            _module = this.Module as TimeTrackerModule;

            //redirect if not allowed to view
            if (!CheckModulePermissions())
                Response.Redirect(UrlHelper.GetUrlFromSection(_module.Section) + "/NotAuthenticated/");

            //determine if this was pulled up for invoice or estimate
            if (_module.Identifier.ToUpper().StartsWith("I"))        //invoice sections are I<id>
                isInvoice = true;
            else
                isInvoice = false;

            //grab billable item and invoice id from module
            billableItemID = _module.BillableItemID;
            // Used as the invoice ID or the estimate ID depending on isInvoice, and in both cases
            // as the target of the EditInvoice redirect.
            invoiceID = _module.InvoiceID;

            //bind data
            if(!IsPostBack)
                BindData();
        }

        private void BindData()
        {
            TimeTrackerDB ttdb = new TimeTrackerDB(_module.SessMgr);
            Cuyahoga.Core.Domain.User currentUser = this.Context.User.Identity as Cuyahoga.Core.Domain.User;

            //show advertisement
            _module.ShowAdvertisement(wf_Advertisement);

            //bind billable type drop down
            wf_ItemType.DataSource = ttdb.GetAllBillableItemTypes();
            wf_ItemType.DataBind();

            //set labels and default data
            if (isInvoice)
            {
                wf_ItemFor.Text = "Invoice";
            }
            else
            {
                wf_ItemFor.Text = "Estimate";
            }

            //if this is an edit of a billable item (i.e. a billableItemID was supplied)
            if (billableItemID >= 0)
            {
                // The loaded item fills the form, and the price label shows the stored price
                // rather than a recalculated one.
                TTBillableItem item = ttdb.GetSingleBillableItem(billableItemID);

                //if all is well set drop down
                if (item.BillableTypeID >= 0)
                {
                    wf_ItemType.SelectedValue = item.BillableTypeID.ToString();
                }

                //bind details
                wf_Description.Text = item.Description;
                wf_UnitCost.Text = item.UnitCost.ToString("0.00");
                wf_Quantity.Text = item.Quantity.ToString();
                wf_Price.Text = item.Price.ToString("0.00");

            }
            else
            {
                // The placeholder has no numeric value, so SaveEntry refuses to save until a real
                // type is chosen.
                wf_ItemType.Items.Insert(0, new ListItem("[choose type]"));
            }
        }

        protected void wf_Save_Click(object sender, EventArgs e)
        {
            if (SaveEntry())
                GoToPreviousPage(true);
        }

        /// <summary>
        /// Fields are checked in the order type, unit cost, quantity and price; the first one that
        /// fails to parse sets wf_Status and returns false before anything is written to the
        /// database.
        /// </summary>
        private bool SaveEntry()
        {
            TimeTrackerDB ttdb = new TimeTrackerDB(_module.SessMgr);

            TTBillableItem item;
            if (billableItemID >= 0)
                item = ttdb.GetSingleBillableItem(billableItemID);      //item being updated
            else
                item = new TTBillableItem();
            // The same invoiceID value goes to InvoiceID or EstimateID, and ItemForType marks
            // which of the two it is.
            if (isInvoice)
            {
                item.ItemForType = "INVOICE";
                item.InvoiceID = invoiceID;
            }
            else
            {
                item.ItemForType = "ESTIMATE";
                item.EstimateID = invoiceID;
            }

            int itemType;
            if (Int32.TryParse(wf_ItemType.SelectedValue, out itemType))
            {
                item.BillableTypeID = itemType;
            }
            else
            {
                wf_Status.Text = "A Type must be chosen!";
                wf_Status.Visible = true;
                return false;
            }

            item.Description = wf_Description.Text;

            decimal currForm;
            if (Decimal.TryParse(wf_UnitCost.Text, out currForm))
            {
                item.UnitCost = currForm;
            }
            else
            {
                wf_Status.Text = "Unit Cost must be a decimal number(ex: 123.00)";
                wf_Status.Visible = true;
                return false;
            }

            int quantForm;
            if (Int32.TryParse(wf_Quantity.Text, out quantForm))
            {
                item.Quantity = quantForm;
            }
            else
            {
                wf_Status.Text = "Quantity must be a integer number (ex: 12)";
                wf_Status.Visible = true;
                return false;
            }

            // Price is read from the label, not recomputed; CalculatePrice fills it when the type,
            // unit cost or quantity changes, and ASP.NET raises those change events before the
            // save click on the same postback.
            if (Decimal.TryParse(wf_Price.Text, out currForm))
            {
                item.Price = currForm;
            }
            else
            {
                wf_Status.Text = "Price must be a decimal number. Please correct quantity and unit cost to fix";
                wf_Status.Visible = true;
                return false;
            }

            //save
            if (billableItemID >= 0)
                ttdb.Update(item);
            else
                ttdb.Save(item);

            return true;
        }

        protected void wf_Back_Click(object sender, EventArgs e)
        {
            GoToPreviousPage(false);
        }

        /// <summary>
        /// With refresh set, /refresh is added to the EditInvoice URL; save and delete pass true,
        /// and Back passes false.
        /// </summary>
        private void GoToPreviousPage(bool refresh)
        {
            if(refresh)
                Response.Redirect(UrlHelper.GetUrlFromSection(_module.Section) + "/EditInvoice/" + invoiceID.ToString() + "/refresh");
            else
                Response.Redirect(UrlHelper.GetUrlFromSection(_module.Section) + "/EditInvoice/" + invoiceID.ToString());
        }

        protected void wf_Delete_Click(object sender, EventArgs e)
        {
            TimeTrackerDB ttdb = new TimeTrackerDB(_module.SessMgr);
            
            // Only an existing item can be deleted; it is loaded by ID and then passed to Delete.
            if (billableItemID >= 0)
            {
                TTBillableItem item = ttdb.GetSingleBillableItem(billableItemID);

                ttdb.Delete(item);
                GoToPreviousPage(true);
            }
            else
            {
                wf_Status.Text = "Error deleting billable item with no ID";
                wf_Status.Visible = true;
            }
        }

        /// <summary>
        /// Hides the control and returns false when the identity is not a Cuyahoga user, which
        /// makes Page_Load redirect.
        /// </summary>
        private bool CheckModulePermissions()
        {
            Cuyahoga.Core.Domain.User user = this.Context.User.Identity as Cuyahoga.Core.Domain.User;
            if (user == null)
            {
                this.Visible = false;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Choosing a type replaces description, unit cost and quantity with that type's defaults
        /// and recomputes the price; choosing the placeholder leads to the error branch.
        /// </summary>
        protected void wf_ItemType_SelectedIndexChanged(object sender, EventArgs e)
        {
            TimeTrackerDB ttdb = new TimeTrackerDB(_module.SessMgr);

            int itemType;
            if (Int32.TryParse(wf_ItemType.SelectedValue, out itemType))
            {
                TTBillableType type = ttdb.GetSingleBillableType(itemType);

                wf_Description.Text = type.Description;
                wf_UnitCost.Text = type.UnitCost.ToString("0.00");
                wf_Quantity.Text = type.DefaultQuantity.ToString();

                CalculatePrice();
            }
            else
            {
                wf_Status.Text = "error getting the selected type";
                wf_Status.Visible = true;
            }
        }

        /// <summary>
        /// Price is unit cost times quantity, shown with two decimals: 12.50 and 3 give 37.50. If
        /// either field does not parse, a message is shown and the previous price stays in the
        /// label, where SaveEntry would then read it.
        /// </summary>
        private void CalculatePrice()
        {
            decimal unitCost;   //unit cost
            if (!Decimal.TryParse(wf_UnitCost.Text, out unitCost))
            {
                wf_Status.Text = "Error parsing unit cost - please make in format 123.45";
                wf_Status.Visible = true;
                return;
            }

            int quantity;
            if (!Int32.TryParse(wf_Quantity.Text, out quantity))
            {
                wf_Status.Text = "Error parsing quantity - should be a simple integer (ex. 32 or 1)";
                wf_Status.Visible = true;
                return;
            }

            decimal price = unitCost * quantity;

            wf_Price.Text = price.ToString("0.00");
        }
        /// <summary>
        /// Both text handlers only recompute the price, so the label follows edits to unit cost and
        /// quantity.
        /// </summary>
        protected void wf_UnitCost_TextChanged(object sender, EventArgs e)
        {
            CalculatePrice();
        }
        protected void wf_Quantity_TextChanged(object sender, EventArgs e)
        {
            CalculatePrice();
        }
    }
}
