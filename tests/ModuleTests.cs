/*
 * Drives TimeTrackerModule the way the host does: it is built with a session manager and a user
 * service, given a section and its settings, then given a module path that selects the view
 * control and the record ids. The tests check how that path is parsed, the errors thrown for bad
 * paths, how the module behaves without a licence, and when the issue tracker is switched on.
 */
using System;
using System.Web.UI.WebControls;
using Cuyahoga.Core.Domain;
using Cuyahoga.Core.Service;
using Cuyahoga.Core.Service.Membership;
using Xunit;

// One test at a time: the tests share the site's database, and Mono 6.8 has failed to load the
// module's types when several tests first touched them at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Weltara.TimeTracker.Tests
{
    public class ModuleTests
    {
        /// <summary>Builds the module for a section as the host does.</summary>
        internal static TimeTrackerModule HostModule(string modulePath, string issueTrackerSection = null)
        {
            // Settings go into the section and are read before ModulePathInfo is set. Any parse
            // error is thrown from inside this helper, which is what
            // UnknownActionsAndMissingIdsAreReported relies on.
            TimeTrackerModule module = new TimeTrackerModule(new SessionManager(), new UserService());
            module.Section = new Section { Id = 1 };
            // When null, the setting is left out, so UsingIssueTracker stays false.
            if (issueTrackerSection != null)
                module.Section.Settings["ISSUETRACKER_SECTION"] = issueTrackerSection;
            module.ReadSectionSettings();
            module.ModulePathInfo = modulePath;
            return module;
        }

        [Fact]
        public void EditBillableItemPathCarriesIdentifierInvoiceAndItem()
        {
            // The path splits into the action, the identifier "i", invoice 42 and item 7.
            TimeTrackerModule module = HostModule("/EditBillableItem/i/42/7");
            Assert.Equal("Modules/Weltara-TimeTracker/EditBillableItem.ascx", module.CurrentViewControlPath);
            Assert.Equal("i", module.Identifier);
            Assert.Equal(42, module.InvoiceID);
            Assert.Equal(7, module.BillableItemID);
            // With no item segment, BillableItemID stays -1, which marks a new item.
            Assert.Equal(-1, HostModule("/EditBillableItem/i/42").BillableItemID);
        }

        [Fact]
        public void CreateActionsBecomeTheirEditViewForANewRecord()
        {
            // A Create action maps to its Edit control and leaves the id at -1, meaning a new
            // record.
            TimeTrackerModule module = HostModule("/CreateContact");
            Assert.Equal("Modules/Weltara-TimeTracker/EditContact.ascx", module.CurrentViewControlPath);
            Assert.Equal(-1, module.ContactID);
        }

        [Fact]
        public void AThirdSegmentTurnsOnAutoAction()
        {
            // Any segment after the id sets AutoAction. Without one, the id is still parsed and
            // AutoAction stays false.
            Assert.True(HostModule("/EditInvoice/5/refresh").AutoAction);
            Assert.Equal(5, HostModule("/EditInvoice/5").InvoiceID);
            Assert.False(HostModule("/EditInvoice/5").AutoAction);
        }

        [Fact]
        public void AnEmptyPathShowsTimeEntry()
        {
            Assert.Equal("Modules/Weltara-TimeTracker/TimeEntryAll.ascx", HostModule("").CurrentViewControlPath);
        }

        [Fact]
        public void UnknownActionsAndMissingIdsAreReported()
        {
            // Both failures throw a plain Exception. For an unknown action the message holds the
            // action name without its slash; for a missing id it holds the whole path.
            Exception unknown = Assert.Throws<Exception>(() => HostModule("/NoSuchAction"));
            Assert.Equal("Error when parsing module action: NoSuchAction", unknown.Message);
            Exception missing = Assert.Throws<Exception>(() => HostModule("/EditInvoice"));
            Assert.Equal("Error when parsing module parameters: /EditInvoice", missing.Message);
        }

        [Fact]
        public void WithoutALicenceTheModuleIsTheFreeEdition()
        {
            TimeTrackerModule module = HostModule("");
            Assert.False(module.IsLicensed);
            Assert.StartsWith("Standard (Free)", module.LicenseType);
            Assert.Equal("Weltara TimeTracker", module.DisplayTitle);
            Assert.Equal(DateTime.MinValue, module.LicensedUntil);
            // Reading License throws rather than returning null, so callers must check IsLicensed
            // first.
            Assert.Throws<NullReferenceException>(() => module.License);

            // The literal starts hidden, so the assertion proves that ShowAdvertisement made it
            // visible.
            Literal ad = new Literal { Visible = false };
            module.ShowAdvertisement(ad);
            Assert.True(ad.Visible);
            Assert.Contains("web time tracker", ad.Text);
        }

        [Fact]
        public void OnlyTheAdminUserIsLicensed()
        {
            Assert.False(HostModule("").UserIsLicensed(new User { Id = 2, UserName = "jane" }));

            // A fresh module is needed because the admin check changes what ShowAdvertisement
            // does: after it, the advertisement stays hidden.
            TimeTrackerModule module = HostModule("");
            Assert.True(module.UserIsLicensed(new User { Id = 1, UserName = "admin" }));
            Literal ad = new Literal();
            module.ShowAdvertisement(ad);
            Assert.False(ad.Visible);
        }

        [Fact]
        public void TheIssueTrackerIsUsedWhenTheSectionNamesOne()
        {
            // The setting is the issue tracker's section id, given as a string.
            Assert.True(HostModule("", "2").UsingIssueTracker);
            Assert.False(HostModule("").UsingIssueTracker);
        }
    }
}
