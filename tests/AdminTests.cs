/*
 * Drives the module's admin pages over HTTP as the signed-in admin user. Most tests open
 * Admin.aspx for node and section 1, post back a New button to reach an edit form, submit field
 * values, and then read the Admin list's text to check what was saved. Records get names from
 * DataTests.Unique, so each test can find its own row among any others in the same tables. A
 * second edit goes through EditLinkOf, which finds a row by its shown name and follows the link in
 * that row.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Weltara.TimeTracker.Tests
{
    /// <summary>The module's admin pages in the started site, used as an admin user does.</summary>
    public class AdminTests
    {
        /// <summary>
        /// Every admin URL carries these node and section IDs. The edit URL checked in
        /// ServiceTypeIsCreatedFromNewAndThenUpdated keeps them and appends its own ID.
        /// </summary>
        private const string Ids = "?NodeId=1&SectionId=1";

        private static Browser AdminPage()
        {
            // Each call makes a new Browser with its own cookies, signs in and loads the list
            // again, so the text it reads reflects what was saved by then.
            return new Browser("admin").Get(Browser.Admin + "Admin.aspx" + Ids);
        }

        /// <summary>Opens the Admin list's edit link of the row that shows name.</summary>
        private static Browser EditLinkOf(string name)
        {
            Browser browser = AdminPage();
            // The tempered part (?:(?!<tr>).)*? stops the search at the next row start, so the
            // href taken is the first one after the cell whose text is exactly name, in that same
            // row. Because RegexOptions.Singleline is not set, '.' does not cross a line break, so
            // that link must be on the same line as the cell. The name goes into the pattern
            // unescaped; Unique names are letters and hex digits only.
            Match link = Regex.Match(browser.Html, ">" + name + "</td>(?:(?!<tr>).)*?href=\"([^\"]+)\"");
            Assert.True(link.Success, name + " is not listed");
            // In the HTML attribute, & is written as &amp;. Decoding it restores the query string,
            // which Get then resolves against the admin page's URL.
            return browser.Get(link.Groups[1].Value.Replace("&amp;", "&"));
        }

        [Fact]
        public void AdminNeedsASignedInUser()
        {
            // A Browser made without a user name never signs in. The default HttpClientHandler
            // follows the redirect, so Url is the sign-in page's address.
            Assert.Contains("/SignIn.aspx", new Browser().Get(Browser.Admin + "Admin.aspx" + Ids).Url.ToString());
        }

        [Fact]
        public void AdminListsTheRecordsAndTheLicence()
        {
            // Text joins cells with single spaces, so each expected string is one list row read
            // left to right. The rows, such as the 8% tax and the Hosting type, must already be in
            // the site's database.
            string text = AdminPage().Text;
            Assert.Contains("DEV Development", text);
            Assert.Contains("Sales tax 8% TAX 8.00 True", text);
            Assert.Contains("Hosting Monthly web hosting 25.00 12 True", text);
            Assert.Contains("TERMS Net 30", text);
            Assert.Contains("Licensed: False", text);
            // These lines are what the page shows while no licence is granted.
            Assert.Contains("Standard (Free) - (Professional Evaluation expired on:", text);
            // Accepts a release date in any format, provided the year 2008 follows the label with
            // no space anywhere in between.
            Assert.Matches("Release date: [^ ]*2008", text);
        }

        [Fact]
        public void ServiceTypeIsCreatedFromNewAndThenUpdated()
        {
            // Firing the New button opens the edit page with ServiceTypeId=-1, which is the ID the
            // next check expects for a record not yet saved.
            Browser browser = AdminPage().PostBack("wf_NewServiceType");
            Assert.EndsWith("EditServiceType.aspx" + Ids + "&ServiceTypeId=-1", browser.Url.ToString());
            string name = DataTests.Unique("Service");
            // After the first submit, the same page updates the record it created. Assert.Single
            // then shows that the two submits left one row, not two.
            Assert.Contains("service type has been created", browser.PostBack("wf_Submit", new { wf_FullName = name, wf_Rate = "33.00" }).Text);
            Assert.Contains("service type has been updated", browser.PostBack("wf_Submit", new { wf_Rate = "33.50" }).Text);
            Assert.Single(Regex.Matches(AdminPage().Text, name));

            browser = EditLinkOf(name);
            // Field reads the value the reloaded form would post, which shows the second rate was
            // stored.
            Assert.Equal("33.50", browser.Field("wf_Rate"));
            // A submit through the edit link must update the row, not add one. The list then shows
            // the new rate and the still active flag.
            Assert.Contains("service type has been updated", browser.PostBack("wf_Submit", new { wf_Rate = "41.25" }).Text);
            Assert.Contains(name + " 41.25 True", AdminPage().Text);
        }

        [Fact]
        public void ExpenseCodeIsCreatedAndThenUpdated()
        {
            string name = DataTests.Unique("Travel");
            Browser browser = AdminPage().PostBack("wf_NewExpenseCode");
            // The second submit posts only a new description, while every other field keeps the
            // value now in the form.
            Assert.Contains("expense code has been created", browser.PostBack("wf_Submit", new { wf_FullName = name, wf_MarkupMultiplier = "1.10" }).Text);
            Assert.Contains("expense code has been updated", browser.PostBack("wf_Submit", new { wf_Description = "fares" }).Text);
            Assert.Single(Regex.Matches(AdminPage().Text, name));

            browser = EditLinkOf(name);
            // A null value removes wf_Active from the post, just as an unticked checkbox is left
            // out. The record is therefore saved inactive and listed as False.
            Assert.Contains("expense code has been updated", browser.PostBack("wf_Submit", new { wf_MarkupMultiplier = "1.20", wf_Active = (string)null }).Text);
            Assert.Contains(name + " 1.20 False", AdminPage().Text);
        }

        [Fact]
        public void MultiplierIsCreatedAndThenUpdated()
        {
            string name = DataTests.Unique("VAT");
            // The page shown after the submit already holds the list, where a Percent of 20
            // appears as 20.00.
            Browser browser = AdminPage().PostBack("wf_NewMultiplier").PostBack("wf_Submit", new { wf_Name = name, wf_Type = "TAX", wf_Percent = "20" });
            Assert.Contains(name + " TAX 20.00 True", browser.Text);

            browser = EditLinkOf(name);
            Assert.Contains("multiplier has been updated", browser.PostBack("wf_Submit", new { wf_Percent = "19.5" }).Text);
            Assert.Contains(name + " TAX 19.50 True", AdminPage().Text);
        }

        [Fact]
        public void BillableTypeIsCreatedAndThenUpdated()
        {
            string name = DataTests.Unique("Domain");
            // A unit cost of 12.5 is listed as 12.50, followed by the default quantity 2 and the
            // active flag.
            Browser browser = AdminPage().PostBack("wf_NewBillableType").PostBack("wf_Submit", new { wf_TypeName = name, wf_UnitCost = "12.5", wf_DefaultQuantity = "2" });
            Assert.Contains(name + " 12.50 2 True", browser.Text);

            browser = EditLinkOf(name);
            // Fields that are not named are posted with their current values, so the quantity
            // stays 2 while the cost becomes 13.00.
            Assert.Contains("billable type has been updated", browser.PostBack("wf_Submit", new { wf_UnitCost = "13" }).Text);
            Assert.Contains(name + " 13.00 2 True", AdminPage().Text);
        }

        [Fact]
        public void ABadNumberIsNotSaved()
        {
            string name = DataTests.Unique("Bad");
            // Each of the four forms must reject its number field with its own message, whether
            // the value is a word, an empty string or a single letter.
            Browser browser = AdminPage().PostBack("wf_NewBillableType").PostBack("wf_Submit", new { wf_TypeName = name, wf_UnitCost = "twelve" });
            Assert.Contains("Please put a proper decimal number for Unit Cost", browser.Text);
            browser = AdminPage().PostBack("wf_NewServiceType").PostBack("wf_Submit", new { wf_FullName = name, wf_Rate = "" });
            Assert.Contains("Please put a proper decimal number for Rate", browser.Text);
            browser = AdminPage().PostBack("wf_NewExpenseCode").PostBack("wf_Submit", new { wf_FullName = name, wf_MarkupMultiplier = "x" });
            Assert.Contains("Please put a proper decimal number for Markup Multiplier", browser.Text);
            browser = AdminPage().PostBack("wf_NewMultiplier").PostBack("wf_Submit", new { wf_Name = name, wf_Percent = "" });
            Assert.Contains("Please put a proper decimal number for Percent", browser.Text);
            // None of the four rejected records may reach the list.
            Assert.DoesNotContain(name, AdminPage().Text);
        }

        [Fact]
        public void BillableNotesAreCreatedAsNotesOrTermsAndThenUpdated()
        {
            string note = DataTests.Unique("Note"), terms = DataTests.Unique("Terms");
            // wf_BillableTypes is a select. Posting NOTE or TERMS decides which kind the record
            // is, and the list shows that kind before the title.
            AdminPage().PostBack("wf_NewBillableNote").PostBack("wf_Submit", new { wf_BillableTypes = "NOTE", wf_Title = note, wf_Notes = "thanks" });
            string text = AdminPage().PostBack("wf_NewBillableNote").PostBack("wf_Submit", new { wf_BillableTypes = "TERMS", wf_Title = terms }).Text;
            Assert.Contains("NOTE " + note + " thanks True", text);
            Assert.Contains("TERMS " + terms, text);

            Browser browser = EditLinkOf(terms);
            // Field gives the option marked selected, so the form opened through the edit link
            // must show the saved kind.
            Assert.Equal("TERMS", browser.Field("wf_BillableTypes"));
            // Changing only the kind turns the terms record into a note; it keeps its title.
            Assert.Contains("billable note has been updated", browser.PostBack("wf_Submit", new { wf_BillableTypes = "NOTE" }).Text);
            Assert.Contains("NOTE " + terms, AdminPage().Text);
        }
    }
}
