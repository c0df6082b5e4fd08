/*
 * Tests TimeTrackerDB directly against the site's PostgreSQL database, using the session manager
 * of a module built by ModuleTests.HostModule. Each test saves its own records, often with Unique
 * names or a new project, and then checks only its own IDs, so other rows in the same tables do
 * not affect the result. IDs reads each list item's ID property by reflection, so one helper
 * serves every record type. The last test also counts the database's sessions, to check that
 * closed summary readers give back their connections.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using NHibernate;
using Weltara.TimeTracker.Domain;
using Xunit;

namespace Weltara.TimeTracker.Tests
{
    /// <summary>TimeTrackerDB over the site's PostgreSQL database, as the module's pages create it.</summary>
    public class DataTests
    {
        internal static TimeTrackerDB NewDB()
        {
            // Each call makes a new TimeTrackerDB. Tests use a second instance to read what
            // another one saved, so the read comes from the database.
            return new TimeTrackerDB(ModuleTests.HostModule("").SessMgr);
        }

        internal static string Unique(string prefix)
        {
            // Adds the first 8 hex digits of a new GUID: Unique("P") gives "P" followed by 8
            // characters.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        internal static TTProject NewProject(int clientID)
        {
            TTProject project = new TTProject { ShortName = Unique("P"), ClientID = clientID, ContactPersonID = -1 };
            // Save fills in the project's ID, which callers then use for their entries.
            NewDB().Save(project);
            return project;
        }

        private static int[] IDs(IList list)
        {
            // Throws if an item has no readable ID property. The cast unboxes, so ID must be
            // exactly an int.
            return list.Cast<object>().Select(o => (int)o.GetType().GetProperty("ID").GetValue(o)).ToArray();
        }

        private static long Connections()
        {
            // Counts all sessions on the weltara database, including the one this query runs in.
            // Both calls in a comparison count their own session, so the numbers stay comparable.
            // PostgreSQL returns count(*) as a bigint, hence Convert.ToInt64.
            using (ISession session = ModuleTests.HostModule("").SessMgr.OpenSession())
                return Convert.ToInt64(session.CreateSQLQuery("SELECT count(*) FROM pg_stat_activity WHERE datname = 'weltara'").UniqueResult());
        }

        [Fact]
        public void AnEntityIsSavedLoadedUpdatedRefreshedAndDeleted()
        {
            TimeTrackerDB db = NewDB();
            TTServiceType serviceType = new TTServiceType { Name = Unique("S"), RatePerHour = 45.5m, Active = true };
            db.Save(serviceType);
            // Save must give the new record a positive ID.
            Assert.True(serviceType.ID > 0);

            // A second instance loads and updates the record. The first instance's object stays
            // stale until RefreshObject reloads it.
            TimeTrackerDB other = NewDB();
            TTServiceType loaded = other.GetSingleServiceType(serviceType.ID);
            Assert.Equal(serviceType.Name, loaded.Name);
            Assert.Equal(45.5m, loaded.RatePerHour);
            loaded.Name = "renamed";
            other.Update(loaded);

            db.RefreshObject(serviceType);
            Assert.Equal("renamed", serviceType.Name);

            db.Delete(serviceType);
            // After Delete, a fresh instance throws NHibernate's ObjectNotFoundException for the
            // ID instead of returning null.
            Assert.Throws<ObjectNotFoundException>(() => NewDB().GetSingleServiceType(serviceType.ID));
        }

        [Fact]
        public void ActiveListsLeaveOutInactiveRecords()
        {
            TimeTrackerDB db = NewDB();
            // Records saved without Active = true are inactive, because false is the bool default.
            TTVendor vendor = new TTVendor { ShortName = "on", Active = true }, oldVendor = new TTVendor { ShortName = "off" };
            TTExpenseCode code = new TTExpenseCode { FullName = "on", Active = true }, oldCode = new TTExpenseCode { FullName = "off" };
            TTServiceType service = new TTServiceType { Name = "on", Active = true }, oldService = new TTServiceType { Name = "off" };
            TTBillableMultiplier tax = new TTBillableMultiplier { Type = "TAX", Name = "on", Active = true };
            TTBillableMultiplier oldTax = new TTBillableMultiplier { Type = "TAX", Name = "off" };
            // An active DISCOUNT multiplier, which must still stay out of the tax rates.
            TTBillableMultiplier discount = new TTBillableMultiplier { Type = "DISCOUNT", Name = "on", Active = true };
            foreach (object record in new object[] { vendor, oldVendor, code, oldCode, service, oldService, tax, oldTax, discount })
                db.Save(record);

            Assert.Contains(vendor.ID, IDs(db.GetActiveVendors()));
            Assert.DoesNotContain(oldVendor.ID, IDs(db.GetActiveVendors()));
            // GetAllVendors, unlike GetActiveVendors, includes the inactive vendor.
            Assert.Contains(oldVendor.ID, IDs(db.GetAllVendors()));
            Assert.Contains(code.ID, IDs(db.GetActiveExpenseCodes()));
            Assert.DoesNotContain(oldCode.ID, IDs(db.GetActiveExpenseCodes()));
            Assert.Contains(service.ID, IDs(db.GetActiveServiceTypes()));
            Assert.DoesNotContain(oldService.ID, IDs(db.GetActiveServiceTypes()));
            int[] taxRates = IDs(db.GetActiveTaxRates());
            Assert.Contains(tax.ID, taxRates);
            Assert.DoesNotContain(oldTax.ID, taxRates);
            Assert.DoesNotContain(discount.ID, taxRates);
        }

        [Fact]
        public void NotesAndTermsAreToldApartByType()
        {
            TimeTrackerDB db = NewDB();
            // Both records are TTBillableNote. Only BillableType puts a record in one list or the
            // other.
            TTBillableNote note = new TTBillableNote { BillableType = "NOTE", Title = "n" };
            TTBillableNote terms = new TTBillableNote { BillableType = "TERMS", Title = "t" };
            db.Save(note);
            db.Save(terms);

            Assert.Contains(note.ID, IDs(db.GetBillableNotes()));
            Assert.DoesNotContain(terms.ID, IDs(db.GetBillableNotes()));
            Assert.Contains(terms.ID, IDs(db.GetBillableTerms()));
            Assert.DoesNotContain(note.ID, IDs(db.GetBillableTerms()));
        }

        [Fact]
        public void AttributesListEnabledOnesInTheirOrder()
        {
            TimeTrackerDB db = NewDB();
            int[] status = new int[3], resolution = new int[3], priority = new int[3];
            foreach (var list in new[] { Tuple.Create("STATUS", status), Tuple.Create("RESOLUTION", resolution), Tuple.Create("PRIORITY", priority) })
            {
                // Saved as orderings 2, 1 and a disabled 3.
                for (int i = 0; i < 3; i++)
                {
                    // Enabled is true for i = 0 and 1 only, so the record saved third is the
                    // disabled one.
                    TTAttribute attribute = new TTAttribute { Name = list.Item1, Ordering = new[] { 2, 1, 3 }[i], Enabled = i < 2 };
                    db.Save(attribute);
                    list.Item2[i] = attribute.ID;
                }
            }

            // Where keeps only this test's IDs, in list order. status[1] (ordering 1) must come
            // before status[0] (ordering 2), and status[2] is missing because it is disabled.
            Assert.Equal(new[] { status[1], status[0] }, IDs(db.GetAllStatus()).Where(status.Contains));
            Assert.Equal(new[] { resolution[1], resolution[0] }, IDs(db.GetAllResolutions()).Where(resolution.Contains));
            // Priorities are expected the other way round: priority[0] (ordering 2) comes before
            // priority[1] (ordering 1).
            Assert.Equal(new[] { priority[0], priority[1] }, IDs(db.GetAllPriorities()).Where(priority.Contains));
        }

        [Fact]
        public void RecordsAreFoundByProjectIssueInvoiceClientAndContact()
        {
            TimeTrackerDB db = NewDB();
            TTClient client = new TTClient();
            db.Save(client);
            TTContact contact = new TTContact { ClientID = client.ID };
            db.Save(contact);
            TTProject project = new TTProject { ShortName = Unique("P"), ClientID = client.ID, ContactPersonID = contact.ID };
            db.Save(project);
            // The issue ID is derived from the new project's ID, so the issue lookup can be
            // checked to return exactly this entry.
            TTTimeEntry entry = new TTTimeEntry { ProjectID = project.ID, IssueID = project.ID + 1000, UserID = 1, Minutes = 30, WorkDate = DateTime.Now };
            TTExpense expense = new TTExpense { ProjectID = project.ID, ExpenseDate = DateTime.Now, CreatedDate = DateTime.Now };
            // Newer's Number extends older's. A prefix search for older.Number therefore finds
            // both invoices, while one for newer.Number finds only newer.
            TTInvoice older = new TTInvoice { ProjectID = project.ID, Number = Unique("INV"), InvoiceDate = DateTime.Now, CreatedDate = DateTime.Now.AddDays(-1) };
            TTInvoice newer = new TTInvoice { ProjectID = project.ID, Number = older.Number + "-2", InvoiceDate = DateTime.Now };
            foreach (object record in new object[] { entry, expense, older, newer })
                db.Save(record);
            // Billable type 1 must already exist. The check below expects it to load as the
            // Hosting type.
            TTBillableItem item = new TTBillableItem { InvoiceID = newer.ID, BillableTypeID = 1 };
            db.Save(item);

            Assert.Equal(new[] { entry.ID }, IDs(db.GetAllTimeEntriesForProject(project.ID)));
            Assert.Equal(new[] { entry.ID }, IDs(db.GetAllTimeEntriesForIssue(project.ID + 1000)));
            Assert.Equal(new[] { expense.ID }, IDs(db.GetAllExpensesForProject(project.ID)));
            // Both invoice lists are expected with newer, the one saved second, first.
            Assert.Equal(new[] { newer.ID, older.ID }, IDs(db.GetAllInvoicesForProject(project.ID)));
            Assert.Equal(new[] { newer.ID, older.ID }, IDs(db.GetInvoicesStartingWith(older.Number)));
            Assert.Equal(new[] { newer.ID }, IDs(db.GetInvoicesStartingWith(newer.Number)));
            Assert.Equal(new[] { item.ID }, IDs(db.GetBillableItemsForInvoice(newer.ID)));
            // A fresh instance reads the item from the database, and its BillableType comes loaded
            // with it.
            Assert.Equal("Hosting", NewDB().GetSingleBillableItem(item.ID).BillableType.TypeName);
            Assert.Equal(new[] { contact.ID }, IDs(db.GetClientContactsFor(client.ID)));
            Assert.Equal(new[] { project.ID }, IDs(db.GetProjectsForClient(client.ID)));
            Assert.Equal(new[] { project.ID }, IDs(db.GetProjectsWhereContactIs(contact.ID)));
        }

        [Fact]
        public void TimeEntriesOfADayIncludeItsStartAndNotTheNextDay()
        {
            TimeTrackerDB db = NewDB();
            TTProject project = NewProject(-1);
            // Each project ID gives its own day, so no earlier run of this test has entries for
            // user 2 on it.
            DateTime day = new DateTime(2001, 1, 1).AddDays(project.ID);
            TTTimeEntry start = new TTTimeEntry { UserID = 2, ProjectID = project.ID, ServiceTypeID = 1, WorkDate = day, Minutes = 15 };
            // 23:00 on the same day must be included, while next midnight and user 1's entry must
            // not be.
            TTTimeEntry evening = new TTTimeEntry { UserID = 2, ProjectID = project.ID, ServiceTypeID = 1, WorkDate = day.AddHours(23), Minutes = 15 };
            TTTimeEntry nextDay = new TTTimeEntry { UserID = 2, ProjectID = project.ID, ServiceTypeID = 1, WorkDate = day.AddDays(1), Minutes = 15 };
            TTTimeEntry otherUser = new TTTimeEntry { UserID = 1, ProjectID = project.ID, ServiceTypeID = 1, WorkDate = day, Minutes = 15 };
            foreach (object record in new object[] { start, evening, nextDay, otherUser })
                db.Save(record);

            // The range runs from day to day + 1: the entry at its start is included, and the one
            // at its end is left out.
            IList entries = NewDB().GetTimeEntries(2, day, day.AddDays(1));
            // Sorted by ID, because the order of the result is not checked.
            Assert.Equal(new[] { start.ID, evening.ID }, IDs(entries).OrderBy(id => id));
            // Entries come back with User and Project loaded. User 2 must already exist as jane.
            Assert.Equal("jane", ((TTTimeEntry)entries[0]).User.UserName);
            Assert.Equal(project.ShortName, ((TTTimeEntry)entries[0]).Project.ShortName);
        }

        [Fact]
        public void ProjectTimeIsSummedByServiceTypeAndByPerson()
        {
            TimeTrackerDB db = NewDB();
            TTProject project = NewProject(-1);
            TTServiceType cheap = new TTServiceType { Name = Unique("cheap"), RatePerHour = 40 };
            TTServiceType dear = new TTServiceType { Name = Unique("dear"), RatePerHour = 60 };
            db.Save(cheap);
            db.Save(dear);
            db.Save(new TTTimeEntry { UserID = 1, ProjectID = project.ID, ServiceTypeID = cheap.ID, Minutes = 60, WorkDate = DateTime.Now });
            db.Save(new TTTimeEntry { UserID = 1, ProjectID = project.ID, ServiceTypeID = cheap.ID, Minutes = 30, WorkDate = DateTime.Now });
            db.Save(new TTTimeEntry { UserID = 1, ProjectID = project.ID, ServiceTypeID = dear.ID, Minutes = 30, WorkDate = DateTime.Now });

            using (IDataReader reader = db.GetTimeEntriesForProjectByServiceType(project.ID))
            {
                // Expects one row per service type. The rows are sorted by rate, because their
                // order is not checked.
                var rows = Enumerable.Range(0, 2).Select(_ =>
                {
                    Assert.True(reader.Read());
                    return Tuple.Create(Convert.ToInt32(reader["item_count"]), (string)reader["type_name"], Convert.ToDecimal(reader["type_rate"]), Convert.ToInt32(reader["sum_minutes"]));
                }).OrderBy(row => row.Item3).ToArray();
                // There must be exactly two rows, one for each service type.
                Assert.False(reader.Read());
                // Cheap has 2 entries totalling 60 + 30 = 90 minutes at a rate of 40; dear has 1
                // entry of 30 minutes at 60.
                Assert.Equal(Tuple.Create(2, cheap.Name, 40m, 90), rows[0]);
                Assert.Equal(Tuple.Create(1, dear.Name, 60m, 30), rows[1]);
            }

            using (IDataReader reader = db.GetTimeEntriesForProjectByPerson(project.ID))
            {
                Assert.True(reader.Read());
                // User 1, listed as admin, has all 3 entries totalling 120 minutes. The fees are
                // 1.5 h × 40 = 60 plus 0.5 h × 60 = 30, giving 90.
                Assert.Equal(3, Convert.ToInt32(reader["item_count"]));
                Assert.Equal("admin", reader["user_name"]);
                Assert.Equal(90m, Convert.ToDecimal(reader["user_fees"]));
                Assert.Equal(120, Convert.ToInt32(reader["sum_minutes"]));
                Assert.False(reader.Read());
            }

            // Closing a summary's reader gives its connection back, so further summaries open no more.
            long open = Connections();
            // If each closed reader kept its connection, three rounds of both summaries would add
            // sessions to the count.
            for (int i = 0; i < 3; i++)
            {
                db.GetTimeEntriesForProjectByServiceType(project.ID).Close();
                db.GetTimeEntriesForProjectByPerson(project.ID).Close();
            }
            Assert.Equal(open, Connections());
        }
    }
}
