/*
 * Runs the started site through Browser, which keeps its page between calls. Get loads a URL, and
 * PostBack raises a control's event with the given form values; Text, Html, Url and Field then
 * read the result. Section 2 shows time entry without tasks, while section 1 shows tasks from the
 * issue tracker and holds the invoice views. Records are set up through DataTests helpers, and
 * Unique values keep repeated runs from matching earlier rows. Each time entry test picks its own
 * day of the month so that its totals and listings do not mix.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Weltara.TimeTracker.Domain;
using Xunit;

namespace Weltara.TimeTracker.Tests
{
    /// <summary>The module's views in the started site's sections, used as a signed-in user does.</summary>
    public class ViewTests
    {
        /// <summary>Picks a day of this month on the time entry calendar.</summary>
        private static Browser ChooseDay(Browser browser, int day)
        {
            DateTime date = new DateTime(DateTime.Today.Year, DateTime.Today.Month, day);
            // The calendar's postback argument is the number of days since the fixed base date, so
            // a date 10 days after it sends "10". The long date on the page confirms the choice
            // took effect.
            browser.PostBack("wf_ChooseDate", null, (date - new DateTime(2000, 1, 1)).Days.ToString());
            Assert.Contains(date.ToLongDateString(), browser.Text);
            return browser;
        }

        private static string TotalHours(Browser browser)
        {
            // If no total is shown this returns an empty string, and the later decimal.Parse would
            // then throw.
            return Regex.Match(browser.Text, @"Total hours: ([\d.]+)").Groups[1].Value;
        }

        [Fact]
        public void AnAnonymousVisitorIsSentToNotAuthenticated()
        {
            Browser browser = new Browser().Get("/section.aspx/1");
            Assert.EndsWith("/section.aspx/1/NotAuthenticated/", browser.Url.ToString());
            Assert.Contains("Please sign in", browser.Text);
        }

        [Fact]
        public void TimeEntryAsksForAProjectAndForHours()
        {
            // Adding with no project gives the project prompt. After project 2 is chosen, no Task
            // field appears because this section has no issue tracker, and adding with no hours
            // gives the hours prompt.
            Browser browser = ChooseDay(new Browser("jane").Get("/section.aspx/2"), 1);
            Assert.Contains("Please choose a project", browser.PostBack("wf_AddEntry").Text);
            Assert.DoesNotContain("Task:", browser.PostBack("wf_Projects", new { wf_Projects = "2" }).Text);
            Assert.Contains("Please choose hours greater than 0.00", browser.PostBack("wf_AddEntry").Text);
        }

        [Fact]
        public void AddedEntriesAreListedAndTotalledForTheDay()
        {
            Browser browser = ChooseDay(new Browser("jane").Get("/section.aspx/2"), 2);
            Assert.Contains("Time of jane", browser.Text);
            // The total is read first because entries left on this day by earlier runs are counted
            // in it.
            decimal before = decimal.Parse(TotalHours(browser));
            string notes = DataTests.Unique("notes");

            // One hour and 30 minutes is listed as 1.50, and the unique notes identify this row.
            browser.PostBack("wf_Projects", new { wf_Projects = "1" }).PostBack("wf_AddEntry", new { wf_TimeHours = "1", wf_TimeMinutes = "30", wf_ServiceTypes = "2", wf_Notes = notes });
            Assert.Contains("ACMEWEB Consulting 1.50 " + notes, browser.Text);
            Assert.Equal((before + 1.5m).ToString("0.00"), TotalHours(browser));

            // This post sets only the hours, adding 8 for a running total of before plus 9.5.
            browser.PostBack("wf_AddEntry", new { wf_TimeHours = "8" });
            Assert.Equal((before + 9.5m).ToString("0.00"), TotalHours(browser));
            // At this total the label is rendered in red, as the Html shows.
            Assert.Contains("style=\"color:Red;\">" + TotalHours(browser), browser.Html);
        }

        [Fact]
        public void ThePickedDayShowsItsOwnEntries()
        {
            TTProject project = DataTests.NewProject(-1);
            DateTime third = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 3);
            // 45 minutes is listed as 0.75 hours. User 2 is the signed-in user here, so the entry
            // shows on their day 3.
            DataTests.NewDB().Save(new TTTimeEntry { UserID = 2, ProjectID = project.ID, ServiceTypeID = 1, WorkDate = third.AddHours(9), Minutes = 45 });

            Browser browser = ChooseDay(new Browser("jane").Get("/section.aspx/2"), 3);
            Assert.Contains(project.ShortName + " Development 0.75", browser.Text);
            // Only the text before "Total hours" is checked, so the project must be absent from
            // day 4's listing.
            Assert.DoesNotContain(project.ShortName, ChooseDay(browser, 4).Text.Split(new[] { "Total hours" }, 2, StringSplitOptions.None)[0]);
        }

        [Fact]
        public void WithTheIssueTrackerTheEntryCarriesTheChosenOpenIssue()
        {
            // Section 1 uses the issue tracker, but tasks appear only once a project is chosen;
            // then the open issues of project 1 are listed.
            Browser browser = ChooseDay(new Browser("jane").Get("/section.aspx/1"), 5);
            Assert.DoesNotContain("Task:", browser.Text);
            browser.PostBack("wf_Projects", new { wf_Projects = "1" });
            Assert.Contains("Task: Login page times out Add invoice export Time:", browser.Text);

            string notes = DataTests.Unique("task");
            browser.PostBack("wf_AddEntry", new { wf_Tasks = "2", wf_TimeHours = "1", wf_Notes = notes });
            // Task value "2" is issue 2, so the saved entry must be found among that issue's time
            // entries.
            Assert.Contains(DataTests.NewDB().GetAllTimeEntriesForIssue(2).Cast<TTTimeEntry>(), entry => entry.Notes == notes);
        }

        [Fact]
        public void CreateInvoiceOffersTheProjectsDefaults()
        {
            TTProject project = DataTests.NewProject(1);
            // This earlier invoice supplies the defaults the form should offer: PO number,
            // discount, tax rate, notes and terms.
            DataTests.NewDB().Save(new TTInvoice { ProjectID = project.ID, Number = DataTests.Unique("OLD"), InvoiceDate = DateTime.Now, PONumber = "PO-77", DiscountName = "loyal", DiscountPercent = 5, TaxesID = 1, NotesID = 1, TermsID = 2 });

            Browser browser = new Browser("admin").Get("/section.aspx/1/CreateInvoice/" + project.ID);
            // The suggested number is the project's short name, a dash and today's date as yyMMdd.
            Assert.Equal(project.ShortName + "-" + DateTime.Now.ToString("yyMMdd"), browser.Field("wf_InvoiceNumber"));
            Assert.Equal(DateTime.Today, DateTime.Parse(browser.Field("wf_InvoiceDate")).Date);
            Assert.Equal("Acme Corporation, 1 Main Street, Springfield", browser.Field("wf_ClientAddress"));
            Assert.Equal(project.ID.ToString(), browser.Field("wf_Projects"));
            // Fields are read in the same order as the expected values.
            Assert.Equal(new[] { "PO-77", "loyal", "5.00", "1", "1", "2" },
                new[] { "wf_PONumber", "wf_DiscountName", "wf_DiscountPercent", "wf_TaxRates", "wf_Notes", "wf_Terms" }.Select(browser.Field));
        }

        [Fact]
        public void CreateInvoiceReportsErrorsThenCreates()
        {
            TTProject project = DataTests.NewProject(-1);
            string used = DataTests.Unique("USED");
            // The used number belongs to project 1, not the new project, so the duplicate check
            // covers all projects.
            DataTests.NewDB().Save(new TTInvoice { ProjectID = 1, Number = used, InvoiceDate = DateTime.Now });
            Browser browser = new Browser("admin").Get("/section.aspx/1/CreateInvoice/" + project.ID);

            // An empty number gives one error and three warnings, and no invoice is created.
            string text = browser.PostBack("wf_Create", new { wf_InvoiceNumber = "" }).Text;
            Assert.Contains("ERROR: please make sure invoice number is in recognizable format", text);
            Assert.Contains("WARDING: no client address specfied", text);
            Assert.Contains("WARNING: no tax rate selected Errors: 1 Warnings: 3", text);
            Assert.Contains("ERROR: an invoice with this number already exists", browser.PostBack("wf_Create", new { wf_InvoiceNumber = used }).Text);
            Assert.Contains("ERROR: please make sure invoice date is in recognizable format", browser.PostBack("wf_Create", new { wf_InvoiceDate = "someday" }).Text);
            // After errors the browser stays on the create page.
            Assert.EndsWith("/CreateInvoice/" + project.ID, browser.Url.ToString());

            string number = DataTests.Unique("NEW");
            // Indexing [0] works because the new project has no other invoice. Success redirects
            // to the new invoice's edit view.
            browser.PostBack("wf_Create", new { wf_InvoiceNumber = number, wf_InvoiceDate = "2026-11-30", wf_TaxRates = "1" });
            TTInvoice invoice = (TTInvoice)DataTests.NewDB().GetAllInvoicesForProject(project.ID)[0];
            Assert.EndsWith("/section.aspx/1/EditInvoice/" + invoice.ID, browser.Url.ToString());
            Assert.Equal(number, invoice.Number);
            Assert.Equal(new DateTime(2026, 11, 30), invoice.InvoiceDate);
            Assert.Equal(1, invoice.TaxesID);
        }

        [Fact]
        public void CreateInvoiceAutoCreatesAtOnce()
        {
            TTProject project = DataTests.NewProject(1);
            // The trailing "auto" segment sets AutoAction, so the invoice is created on this GET
            // and the browser is redirected straight away.
            Browser browser = new Browser("admin").Get("/section.aspx/1/CreateInvoice/" + project.ID + "/auto");
            TTInvoice invoice = (TTInvoice)DataTests.NewDB().GetAllInvoicesForProject(project.ID)[0];
            Assert.EndsWith("/section.aspx/1/EditInvoice/" + invoice.ID, browser.Url.ToString());
            Assert.Equal(project.ShortName + "-" + DateTime.Now.ToString("yyMMdd"), invoice.Number);
        }

        [Fact]
        public void ABillableItemIsAddedFromItsType()
        {
            TTInvoice invoice = new TTInvoice { ProjectID = 1, Number = DataTests.Unique("ITEMS"), InvoiceDate = DateTime.Now };
            DataTests.NewDB().Save(invoice);
            // Add item opens the item editor with no item id, which means a new item.
            Browser browser = new Browser("admin").Get("/section.aspx/1/EditInvoice/" + invoice.ID).PostBack("wf_AddItem");
            Assert.EndsWith("/section.aspx/1/EditBillableItem/i/" + invoice.ID, browser.Url.ToString());
            Assert.Contains("A Type must be chosen!", browser.PostBack("wf_Save").Text);

            browser.PostBack("wf_ItemType", new { wf_ItemType = "1" });
            // Type 1 fills in a unit cost of 25.00 and a quantity of 12, so the price is 300.00. A
            // quantity of 2 gives 50.00, and a unit cost of 30 then gives 60.00.
            Assert.Equal(new[] { "Monthly web hosting", "25.00", "12" }, new[] { "wf_Description", "wf_UnitCost", "wf_Quantity" }.Select(browser.Field));
            Assert.Contains("Price: 300.00", browser.Text);
            Assert.Contains("Price: 50.00", browser.PostBack("wf_Quantity", new { wf_Quantity = "2" }).Text);
            Assert.Contains("Price: 60.00", browser.PostBack("wf_UnitCost", new { wf_UnitCost = "30" }).Text);

            browser.PostBack("wf_Save");
            // Saving returns to the invoice with a "refresh" segment, which turns on AutoAction
            // for that view.
            Assert.EndsWith("/section.aspx/1/EditInvoice/" + invoice.ID + "/refresh", browser.Url.ToString());
            Assert.Contains("Hosting Monthly web hosting 30.00 2 60.00 edit Add item", browser.Text);
        }

        [Fact]
        public void ABillableItemIsEditedAndDeleted()
        {
            TTInvoice invoice = new TTInvoice { ProjectID = 1, Number = DataTests.Unique("ITEMS"), InvoiceDate = DateTime.Now };
            DataTests.NewDB().Save(invoice);
            TTBillableItem item = new TTBillableItem { InvoiceID = invoice.ID, BillableTypeID = 1, Description = "first", UnitCost = 10, Quantity = 3, Price = 30 };
            DataTests.NewDB().Save(item);
            Browser browser = new Browser("admin").Get("/section.aspx/1/EditInvoice/" + invoice.ID);
            // The edit link carries the invoice id and then the item id.
            string editLink = "/section.aspx/1/EditBillableItem/i/" + invoice.ID + "/" + item.ID;
            Assert.Contains("href='" + editLink + "'", browser.Html);

            browser.Get(editLink);
            Assert.Equal("first", browser.Field("wf_Description"));
            // Back returns to the invoice without a refresh segment.
            Assert.EndsWith("/section.aspx/1/EditInvoice/" + invoice.ID, browser.PostBack("wf_Back").Url.ToString());
            // The edit page is loaded again before each action, so each step starts from the
            // stored item.
            Assert.Contains("Hosting second 10.00 3 30.00 edit", browser.Get(editLink).PostBack("wf_Save", new { wf_Description = "second" }).Text);
            Assert.DoesNotContain("second", browser.Get(editLink).PostBack("wf_Delete").Text);
            // Delete removes the stored record, not only its row on the page.
            Assert.Empty(DataTests.NewDB().GetBillableItemsForInvoice(invoice.ID));
        }
    }
}
