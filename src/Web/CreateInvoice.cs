// ProjectTT - Time tracking software for small teams and freelancers.
// 
// CreateInvoice - ascx.cs file
// Handles presentation, logic and data for create invoices view of ProjectTT
// Allows users to start a new invoice for a project

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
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
    /// Builds and saves a new invoice for the project held by the module, then sends the user to
    /// the invoice editor. On the first request Page_Load fills the drop-downs and prefills the
    /// form from the project, its client and the first invoice returned for that project. When the
    /// module's auto action is set, it saves straight away. A save, by button or automatically,
    /// first runs CheckDataSanity, which copies the form into the form* fields and writes problems
    /// to wf_Status. SaveNewInvoice then builds the invoice from those fields. Errors stop the
    /// save, while warnings are only shown.
    /// </summary>
    public class CreateInvoice : BaseModuleControl
    {
        //module reference
        private TimeTrackerModule _module;
        //data references
        private TimeTrackerDB ttdb;

        /// <summary>
        /// Stays -1 when the module has no valid project, which makes the back handler go to the
        /// project list instead of one project's invoice list.
        /// </summary>
        private int projectID = 0;
        private bool autoCreate = false;

        /// <summary>
        /// The form* fields are filled only by CheckDataSanity and read by SaveNewInvoice, so the
        /// check must run before the invoice is built from them.
        /// </summary>
        private int formProjectID;
        private string formInvoiceNumber;  //the only really required field

        private string formPONumber;
        private DateTime formInvoiceDate;
        private string formClientAddress;
        private decimal formDiscountPercent;
        private string formDiscountName;
        private int formTaxRateID;
        private int formNotesID;
        private int formTermsID;

        private decimal formSubTotal;
        private decimal formDiscount;
        private decimal formTaxes;
        private decimal formTotal;

        //page controls
        protected TimeTrackerNav TimeTrackerNav1;
        protected Label wf_Status;
        protected DropDownList wf_Projects;
        protected TextBox wf_InvoiceNumber;
        protected TextBox wf_InvoiceDate;
        protected TextBox wf_ClientAddress;
        protected TextBox wf_PONumber;
        protected TextBox wf_DiscountName;
        protected TextBox wf_DiscountPercent;
        protected DropDownList wf_TaxRates;
        protected DropDownList wf_Notes;
        protected DropDownList wf_Terms;
        protected LinkButton wf_Create;
        protected LinkButton wf_Back;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Section, ProjectID, AutoAction and SessMgr are all read from this module reference
            // by the rest of the page.
            _module = this.Module as TimeTrackerModule;

            //redirect if not allowed to view
            if (!CheckModulePermissions())
                Response.Redirect(UrlHelper.GetUrlFromSection(_module.Section) + "/NotAuthenticated/");

            //get the project being worked on
            if (_module.ProjectID >= 0)
                projectID = _module.ProjectID;
            else
            {
                // Setting -1 before calling the back handler makes it redirect to ViewAllProjects;
                // Response.Redirect ends the request, so nothing after this runs.
                projectID = -1;
                wf_Back_Click(sender, e);
            }

            //auto create an invoice
            autoCreate = _module.AutoAction;

            // Prefill and auto creation run only on the first request, so on a postback the values
            // the user typed are kept.
            if (!IsPostBack)
            {
                BindData();
                if (autoCreate)
                {
                    // SaveNewInvoice returns -1 when CheckDataSanity finds an error, and the
                    // status text that check left is extended with a hint below.
                    int invoiceID = SaveNewInvoice();
                    if (invoiceID >= 0)
                        Response.Redirect(UrlHelper.GetUrlFromSection(_module.Section) + "/EditInvoice/" + invoiceID.ToString());
                    else
                    {
                        wf_Status.Text += "<br /> Could NOT auto create invoice - please fix errors and click create";
                        wf_Status.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Prefills the form from the module's project; when the project lookup returns null, only
        /// the drop-downs are filled and the other fields stay blank.
        /// </summary>
        private void BindData()
        {
            ttdb = new TimeTrackerDB(_module.SessMgr);

            //bind drop downs
            BindDropDowns();

            //bind default create info
            TTProject project = ttdb.GetSingleProject(projectID);
            if (project != null)
            {
                wf_Projects.SelectedValue = project.ID.ToString();
                // The project comes from the module, so the list is locked to it, and
                // CheckDataSanity reads this selected value as the project ID.
                wf_Projects.Enabled = false;

                //default use todays date
                wf_InvoiceDate.Text = DateTime.Now.ToString();
                //generate a number default
                wf_InvoiceNumber.Text = GenerateReversedDateString(project.ShortName);

                //default the client id
                if (project.ClientID >= 0)
                {
                    // A missing client adds an error to wf_Status but does not stop the remaining
                    // defaults; on auto create, CheckDataSanity clears that text when it starts.
                    try
                    {
                        TTClient client = ttdb.GetSingleClient(project.ClientID);
                        wf_ClientAddress.Text = client.Organization;
                    }
                    catch(NHibernate.ObjectNotFoundException)
                    {
                        wf_Status.Text += "Error: could NOT retrieve client with id: " + project.ClientID.ToString();
                        wf_Status.Visible = true;
                    }
                }

                //default based on last invoice made 
                TTInvoice prevInvoice = GetLastInvoiceForProject(projectID);
                // Reuses the PO number, discount and the tax, notes and terms choices from the
                // first invoice in the project's list, so repeat invoices need little typing.
                if (prevInvoice != null)
                {
                    wf_PONumber.Text = prevInvoice.PONumber;

                    wf_DiscountName.Text = prevInvoice.DiscountName;
                    // Two decimals keep the value parseable by CheckDataSanity, e.g. a stored 12.5
                    // shows as 12.50.
                    wf_DiscountPercent.Text = prevInvoice.DiscountPercent.ToString("0.00");

                    wf_TaxRates.SelectedValue = prevInvoice.TaxesID.ToString();
                    wf_Notes.SelectedValue = prevInvoice.NotesID.ToString();
                    wf_Terms.SelectedValue = prevInvoice.TermsID.ToString();
                }
            }
        }

        /// <summary>
        /// Fills all four lists; the placeholder put at the top of the tax list has no numeric
        /// value, so leaving it chosen gives a warning and the tax rate ID falls to 0 from the
        /// failed TryParse.
        /// </summary>
        private void BindDropDowns()
        {
            ttdb = new TimeTrackerDB(_module.SessMgr);

            wf_Projects.DataSource = ttdb.GetAllProjects();
            wf_Projects.DataBind();

            wf_Notes.DataSource = ttdb.GetBillableNotes();
            wf_Notes.DataBind();

            wf_Terms.DataSource = ttdb.GetBillableTerms();
            wf_Terms.DataBind();

            wf_TaxRates.DataSource = ttdb.GetActiveTaxRates();
            wf_TaxRates.DataBind();
            //add a tax rate selection
            wf_TaxRates.Items.Insert(0, new ListItem("[tax rates]"));
        }

        /// <summary>
        /// Returns the first element of the list the data layer gives for the project, or null when
        /// that list is empty.
        /// </summary>
        private TTInvoice GetLastInvoiceForProject(int pID)
        {
            ttdb = new TimeTrackerDB(_module.SessMgr);

            IList invoices = ttdb.GetAllInvoicesForProject(pID);
            if (invoices.Count > 0)
                return (TTInvoice)invoices[0];

            return null;
        }

        /// <summary>
        /// Returns -1 when the data check fails, otherwise the ID read from the invoice after Save;
        /// callers treat any value of 0 or more as a saved invoice.
        /// </summary>
        private int SaveNewInvoice()
        {
            ttdb = new TimeTrackerDB(_module.SessMgr);
            // Page_Load's permission check has already redirected when the identity is not a
            // Cuyahoga user, so this cast is expected to succeed here.
            Cuyahoga.Core.Domain.User currentUser = this.Context.User.Identity as Cuyahoga.Core.Domain.User;

            if (!CheckDataSanity())
                return -1;

            TTInvoice invoice = new TTInvoice();
            invoice.CreatedByID = currentUser.Id;
            invoice.CreatedDate = DateTime.Now;
            invoice.ProjectID = formProjectID;
            invoice.Number = formInvoiceNumber;
            invoice.InvoiceDate = formInvoiceDate;
            invoice.ClientAddress = formClientAddress;
            invoice.PONumber = formPONumber;
            invoice.DiscountPercent = formDiscountPercent;
            invoice.DiscountName = formDiscountName;
            invoice.TaxesID = formTaxRateID;
            invoice.NotesID = formNotesID;
            invoice.TermsID = formTermsID;
            // Each total is stored only when above zero; a zero or negative amount is saved as 0.
            if (formSubTotal > 0)
                invoice.SubTotal = formSubTotal;
            else
                invoice.SubTotal = 0.0M;
            if (formDiscount > 0)
                invoice.Discount = formDiscount;
            else
                invoice.Discount = 0.0M;
            if (formTaxes > 0)
                invoice.Taxes = formTaxes;
            else
                invoice.Taxes = 0.0M;
            if (formTotal > 0)
                invoice.Total = formTotal;
            else
                invoice.Total = 0.0M;

            ttdb.Save(invoice);

            return invoice.ID;
        }

        /// <summary>
        /// Reads every field into its form* member and appends an ERROR or WARNING line to
        /// wf_Status for each problem; it returns false only when at least one error was found, so
        /// warnings alone still allow the save.
        /// </summary>
        private bool CheckDataSanity()
        {
            ttdb = new TimeTrackerDB(_module.SessMgr);
            int errorCount = 0;
            int warningCount = 0;

            // Clearing first means the label shows only this run's messages.
            wf_Status.Text = "";

            //projectid must be int
            if (!Int32.TryParse(wf_Projects.SelectedValue, out formProjectID))
            {
                wf_Status.Text += "ERROR: please make sure a project has been selected<br />";
                errorCount += 1;
            }
            //invoice number must be string - required
            formInvoiceNumber = wf_InvoiceNumber.Text;
            if (wf_InvoiceNumber.Text.Length <= 0)
            {
                wf_Status.Text += "ERROR: please make sure invoice number is in recognizable format<br />";
                errorCount += 1;
            }
            //invoice number must be unique - error case
            IList invNumbers = ttdb.GetInvoicesStartingWith(formInvoiceNumber);
            // The query results are checked for an exact number match, so a result such as INV-10
            // does not block INV-1; only the first duplicate is counted.
            if (invNumbers.Count > 0)
            {
                foreach (TTInvoice inv in invNumbers)
                {
                    if (inv.Number == this.formInvoiceNumber)
                    {
                        wf_Status.Text += "ERROR: an invoice with this number already exists<br />";
                        errorCount += 1;
                        break;
                    }
                }
            }
            //invoice date must be date - error case
            if (!DateTime.TryParse(wf_InvoiceDate.Text, out formInvoiceDate))
            {
                wf_Status.Text += "ERROR: please make sure invoice date is in recognizable format<br />";
                errorCount += 1;
            }
            //client address - warning case
            formClientAddress = wf_ClientAddress.Text;
            if (wf_ClientAddress.Text.Length < 1)
            {
                wf_Status.Text += "WARDING: no client address specfied<br />";
                warningCount += 1;
            }
            formPONumber = wf_PONumber.Text;
            formDiscountName = wf_DiscountName.Text;
            //discount percent - warning case, discount number must be decimal
            if (!Decimal.TryParse(wf_DiscountPercent.Text, out formDiscountPercent))
            {
                wf_Status.Text += "WARNING: discount percent not in correct format (ex. 12.0 for 12% discount)<br />";
                // A bad discount only warns; the percent falls back to 0 so the save can go on.
                formDiscountPercent = 0.0M;
                warningCount += 1;
            }
            //tax rate id - warning case - must be int
            if (!Int32.TryParse(wf_TaxRates.SelectedValue, out formTaxRateID))
            {
                wf_Status.Text += "WARNING: no tax rate selected<br />";
                warningCount += 1;
            }
            //notes id - warning case - must be int
            if (!Int32.TryParse(wf_Notes.SelectedValue, out formNotesID))
            {
                wf_Status.Text += "WARNING: no notes selected<br />";
                warningCount += 1;
            }
            //terms id - warning case - must be int
            if (!Int32.TryParse(wf_Terms.SelectedValue, out formTermsID))
            {
                wf_Status.Text += "WARNING: no terms selected<br />";
                warningCount += 1;
            }

            //show warnings, errors and contnue if no errors
            if (errorCount > 0)
            {
                // Both counts are shown whenever anything was found; for example, one error and
                // two warnings give Errors: 1 and Warnings: 2 and block the save.
                wf_Status.Text += "Errors: " + errorCount.ToString() + "<br />Warnings: " + warningCount.ToString();
                wf_Status.Visible = true;
                return false;
            }
            else if (warningCount > 0)
            {
                wf_Status.Text += "Errors: " + errorCount.ToString() + "<br />Warnings: " + warningCount.ToString();
                wf_Status.Visible = true;
                return true;
            }
            else
            {
                wf_Status.Visible = false;
                return true;
            }
        }

        /// <summary>
        /// Builds a default number as the short name, a hyphen, and the two-digit year, month and
        /// day, e.g. short name WEB gives WEB-YYMMDD; two invoices for one project on the same day
        /// get the same default, which CheckDataSanity then reports as a duplicate.
        /// </summary>
        private string GenerateReversedDateString(string shortName)
        {
            // Substring(2, 2) keeps the last two digits of a four-digit year.
            string numStr = (DateTime.Now.Year.ToString()).Substring(2, 2);
            numStr += (DateTime.Now.Month.ToString("00"));
            numStr += (DateTime.Now.Day.ToString("00"));

            return (shortName + "-" + numStr);
        }

        /// <summary>
        /// Checks only that the identity is a Cuyahoga user; otherwise it hides the control and
        /// returns false so Page_Load redirects.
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

        protected void wf_Back_Click(object sender, EventArgs e)
        {
            if (projectID >= 0)
                Response.Redirect(UrlHelper.GetUrlFromSection(_module.Section) + "/ViewProjectInvoices/" + projectID.ToString());
            else
                Response.Redirect(UrlHelper.GetUrlFromSection(_module.Section) + "/ViewAllProjects");
        }
        /// <summary>
        /// On failure there is no redirect, and the messages written by CheckDataSanity stay on the
        /// page.
        /// </summary>
        protected void wf_Create_Click(object sender, EventArgs e)
        {
            int invoiceID = SaveNewInvoice();
            if (invoiceID >= 0)
            {
                Response.Redirect(UrlHelper.GetUrlFromSection(_module.Section) + "/EditInvoice/" + invoiceID.ToString());
            }
        }
    }
}
