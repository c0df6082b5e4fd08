/*
 * Serves as the data-access layer for time-tracking entities, wrapping one NHibernate session that
 * the constructor opens and every other method shares. Single-entity getters load by primary key,
 * list getters build criteria queries with equality, range, pattern and ordering filters, and
 * Save, Update and Delete each wrap one session call in its own transaction. The two project
 * summary methods bypass that session, running grouped SQL on a raw connection from the Cuyahoga
 * session factory and handing the open reader to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using NHibernate;
using NHibernate.Criterion;
using Castle.Facilities.NHibernateIntegration;


namespace Weltara.TimeTracker.Domain
{
    public class TimeTrackerDB
    {
        /// <summary>
        /// The one session for this instance, set in the constructor. Every query and write goes
        /// through it, so an object loaded by one call is tracked by the same session when later
        /// passed to Update, Delete or RefreshObject. Nothing in this class closes it.
        /// </summary>
        private ISession _session;

        /// <summary>
        /// The session is opened here, so a TimeTrackerDB must exist before any getter or write is
        /// called.
        /// </summary>
        public TimeTrackerDB(ISessionManager sesmgr)
        {
            if (_session == null)
                _session = sesmgr.OpenSession();
        }


        /// <summary>
        /// Load may return an uninitialised proxy without reading the database, so an id with no
        /// row surfaces as an NHibernate exception when the object is first used, not as a null
        /// return. The other GetSingle methods behave the same way.
        /// </summary>
        public TTProject GetSingleProject(int projectID)
        {
            TTProject project = (TTProject)GetNHSession().Load(typeof(TTProject), projectID);
            return project;
        }

        public TTContact GetSingleContact(int contactID)
        {
            TTContact contact = (TTContact)GetNHSession().Load(typeof(TTContact), contactID);
            return contact;
        }
        public TTClient GetSingleClient(int clientID)
        {
            TTClient client = (TTClient)GetNHSession().Load(typeof(TTClient), clientID);
            return client;
        }
        public TTTimeEntry GetSingleTimeEntry(int timeEntryID)
        {
            TTTimeEntry timeEntry = (TTTimeEntry)GetNHSession().Load(typeof(TTTimeEntry), timeEntryID);
            return timeEntry;
        }
        public TTExpense GetSingleExpense(int expenseID)
        {
            TTExpense expense = (TTExpense)GetNHSession().Load(typeof(TTExpense), expenseID);
            return expense;
        }
        public TTServiceType GetSingleServiceType(int serviceTypeID)
        {
            TTServiceType serviceType = (TTServiceType)GetNHSession().Load(typeof(TTServiceType), serviceTypeID);
            return serviceType;
        }
        public TTExpenseCode GetSingleExpenseCode(int expenseCodeID)
        {
            return (TTExpenseCode)GetNHSession().Load(typeof(TTExpenseCode), expenseCodeID);
        }
        public TTBillableMultiplier GetSingleMultiplier(int multiplierID)
        {
            return (TTBillableMultiplier)GetNHSession().Load(typeof(TTBillableMultiplier), multiplierID);
        }
        public TTBillableItem GetSingleBillableItem(int billableItemID)
        {
            return (TTBillableItem)GetNHSession().Load(typeof(TTBillableItem), billableItemID);
        }
        public TTBillableType GetSingleBillableType(int billableTypeID)
        {
            return (TTBillableType)GetNHSession().Load(typeof(TTBillableType), billableTypeID);
        }
        public TTBillableNote GetSingleBillableNote(int billableNoteID)
        {
            return (TTBillableNote)GetNHSession().Load(typeof(TTBillableNote), billableNoteID);
        }
        public TTInvoice GetSingleInvoice(int invoiceID)
        {
            return (TTInvoice)GetNHSession().Load(typeof(TTInvoice), invoiceID);
        }
        public TTVendor GetSingleVendor(int vendorID)
        {
            return (TTVendor)GetNHSession().Load(typeof(TTVendor), vendorID);
        }


        /// <summary>
        /// A criteria with no restrictions lists every row of the mapped type, and gives an empty
        /// list when the table is empty. The other unfiltered GetAll methods work the same way.
        /// </summary>
        public IList GetAllProjects()
        {
            ICriteria criteria = GetNHSession().CreateCriteria(typeof(TTProject));
            return criteria.List();
        }

        public IList GetAllContacts()
        {
            ICriteria criteria = GetNHSession().CreateCriteria(typeof(TTContact));
            return criteria.List();
        }

        public IList GetAllClients()
        {
            ICriteria criteria = GetNHSession().CreateCriteria(typeof(TTClient));
            return criteria.List();
        }
        public IList GetAllVendors()
        {
            ICriteria criteria = GetNHSession().CreateCriteria(typeof(TTVendor));
            return criteria.List();
        }
        /// <summary>
        /// Only vendors whose Active property is true are returned.
        /// </summary>
        public IList GetActiveVendors()
        {
            ICriteria criteria = GetNHSession().CreateCriteria(typeof(TTVendor))
                .Add(Expression.Eq("Active", true));
            return criteria.List();
        }
        /// <summary>
        /// Priorities are attribute rows named PRIORITY that are enabled, sorted by Ordering from
        /// highest to lowest. Status and resolution lists below sort the other way.
        /// </summary>
        public IList GetAllPriorities()
        {
            ICriteria criteria = GetNHSession().CreateCriteria(typeof(TTAttribute))
                .Add(Expression.Eq("Name", "PRIORITY"))
            .Add(Expression.Eq("Enabled", true))
            .AddOrder(Order.Desc("Ordering"));
            return criteria.List();
        }

        public IList GetAllAttributes()
        {
            ICriteria criteria = GetNHSession().CreateCriteria(typeof(TTAttribute));
            return criteria.List();
        }
        public IList GetAllServiceTypes()
        {
            ICriteria criteria = GetNHSession().CreateCriteria(typeof(TTServiceType));
            return criteria.List();
        }
        public IList GetAllBillableMultipliers()
        {
            ICriteria criteria = GetNHSession().CreateCriteria(typeof(TTBillableMultiplier));
            return criteria.List();
        }

        /// <summary>
        /// Tax rates are stored as billable multipliers, told apart by a Type of TAX, and only
        /// active ones are listed.
        /// </summary>
        public IList GetActiveTaxRates()
        {
            ICriteria criteria = GetNHSession().CreateCriteria(typeof(TTBillableMultiplier))
                .Add(Expression.Eq("Type", "TAX"))
                .Add(Expression.Eq("Active", true));
            return criteria.List();
        }

        public IList GetAllBillableItemTypes()
        {
            ICriteria criteria = GetNHSession().CreateCriteria(typeof(TTBillableType));
            return criteria.List();
        }
        public IList GetAllBillableNotes()
        {
            ICriteria criteria = GetNHSession().CreateCriteria(typeof(TTBillableNote));
            return criteria.List();
        }
        /// <summary>
        /// Notes and terms share the TTBillableNote table and differ only in the BillableType
        /// string, NOTE here and TERMS in GetBillableTerms.
        /// </summary>
        public IList GetBillableNotes()
        {
            ICriteria criteria = GetNHSession().CreateCriteria(typeof(TTBillableNote))
                .Add(Expression.Eq("BillableType", "NOTE"));
            return criteria.List();
        }
        public IList GetBillableTerms()
        {
            ICriteria criteria = GetNHSession().CreateCriteria(typeof(TTBillableNote))
                .Add(Expression.Eq("BillableType", "TERMS"));
            return criteria.List();
        }
        public IList GetAllExpenseCodes()
        {
            return GetNHSession().CreateCriteria(typeof(TTExpenseCode)).List();
        }
        public IList GetActiveExpenseCodes()
        {
            return GetNHSession().CreateCriteria(typeof(TTExpenseCode))
                .Add(Expression.Eq("Active", true))
                .List();
        }

        public IList GetActiveServiceTypes()
        {
            return GetNHSession().CreateCriteria(typeof(TTServiceType))
                .Add(Expression.Eq("Active", true))
                .List();
        }

        public IList GetAllTimeEntries()
        {
            return GetNHSession().CreateCriteria(typeof(TTTimeEntry)).List();
        }
        /// <summary>
        /// Matches on the ProjectID property, so only entries whose project id equals the argument
        /// are listed.
        /// </summary>
        public IList GetAllTimeEntriesForProject(int projectID)
        {
            return GetNHSession().CreateCriteria(typeof(TTTimeEntry))
                .Add(Expression.Eq("ProjectID", projectID))
                .List();
        }
        public IList GetAllTimeEntriesForIssue(int issueID)
        {
            return GetNHSession().CreateCriteria(typeof(TTTimeEntry))
                .Add(Expression.Eq("IssueID", issueID))
                .List();
        }

        public IList GetAllExpensesForProject(int projectID)
        {
            return GetNHSession().CreateCriteria(typeof(TTExpense))
                .Add(Expression.Eq("ProjectID", projectID))
                .List();
        }
        /// <summary>
        /// Newest invoices come first, ordered by CreatedDate.
        /// </summary>
        public IList GetAllInvoicesForProject(int projectID)
        {
            return GetNHSession().CreateCriteria(typeof(TTInvoice))
                .Add(Expression.Eq("ProjectID", projectID))
                .AddOrder(new Order("CreatedDate", false)) //false sets the order to descending (true = ascending)
                .List();
        }
        /// <summary>
        /// A prefix match: an argument of INV-1 gives the pattern INV-1%, which matches INV-1,
        /// INV-10 and INV-123. Any % or _ in the argument also acts as a wildcard.
        /// </summary>
        public IList GetInvoicesStartingWith(string invNumber)
        {
            return GetNHSession().CreateCriteria(typeof(TTInvoice))
                .Add(Expression.Like("Number", invNumber + "%"))
                .AddOrder(new Order("CreatedDate", false)) //false sets the order to descending (true = ascending)
                .List();
        }

        public IList GetBillableItemsForInvoice(int invoiceID)
        {
            return GetNHSession().CreateCriteria(typeof(TTBillableItem))
                .Add(Expression.Eq("InvoiceID", invoiceID))
                .List();
        }

        public IList GetClientContactsFor(int clientID)
        {
            return GetNHSession().CreateCriteria(typeof(TTContact))
                .Add(Expression.Eq("ClientID", clientID))
                .List();
        }
        public IList GetProjectsForClient(int clientID)
        {
            return GetNHSession().CreateCriteria(typeof(TTProject))
                .Add(Expression.Eq("ClientID", clientID))
                .List();
        }
        public IList GetProjectsWhereContactIs(int contactID)
        {
            return GetNHSession().CreateCriteria(typeof(TTProject))
                .Add(Expression.Eq("ContactPersonID", contactID))
                .List();
        }
        /// <summary>
        /// This runs on a connection taken straight from the Cuyahoga session factory, not the
        /// NHibernate session, so it sees only committed data and joins no transaction started
        /// here. The reader comes back open, and closing it closes its connection.
        /// </summary>
        public IDataReader GetTimeEntriesForProjectByServiceType(int projectID)
        {
            // The factory comes from the Cuyahoga singleton, not from the session manager passed
            // to the constructor.
            ISessionFactory sessionFactory = GetNHibernateSessionFactory();
            IDbConnection dbConn = ((NHibernate.Engine.ISessionFactoryImplementor)sessionFactory).ConnectionProvider.GetConnection();
            // One row per service type. Because rows are grouped by the service type key, MAX over
            // name and rate just yields that type's single value. For example, three entries of
            // 30, 45 and 60 minutes under one type give item_count 3 and sum_minutes 135.
            string SQLText = String.Format("SELECT COUNT(te.pk_id) AS item_count, "
            + "MAX(st.name) AS type_name, "
            + "MAX(st.rate_per_hour) AS type_rate, "
            + "SUM(te.minutes) AS sum_minutes "
            + "FROM weltara_timeentries te, weltara_servicetypes st "
            + "WHERE te.fk_servicetype=st.pk_id AND te.fk_project={0} "
            + "GROUP BY st.pk_id", projectID.ToString());
            IDbCommand cmd = dbConn.CreateCommand();
            cmd.CommandText = SQLText;

            try
            {
                // On success the connection is not closed here: ownership moves to the reader, and
                // the caller must close or dispose it to free the connection.
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                // If the command fails, no reader exists to own the connection, so it is closed
                // before the exception is passed on.
                dbConn.Close();
                throw;
            }
        }

        /// <summary>
        /// This uses a separate connection with the same ownership rules as the service-type
        /// summary: closing the reader closes the connection.
        /// </summary>
        public IDataReader GetTimeEntriesForProjectByPerson(int projectID)
        {
            ISessionFactory sessionFactory = GetNHibernateSessionFactory();
            IDbConnection dbConn = ((NHibernate.Engine.ISessionFactoryImplementor)sessionFactory).ConnectionProvider.GetConnection();
            // One row per user. The fee of each entry is minutes times the service type's hourly
            // rate divided by 60, and these are summed. For example, 90 minutes at a rate of 40
            // adds 60 to user_fees.
            string SQLText = String.Format("SELECT COUNT(te.pk_id) AS item_count, "
            + "MAX(cu.username) AS user_name, "
            + "SUM((te.minutes* st.rate_per_hour)/60 ) AS user_fees, "
            + "SUM(te.minutes) AS sum_minutes "
            + "FROM weltara_timeentries te, weltara_servicetypes st, cuyahoga_user cu "
            + "WHERE te.fk_servicetype=st.pk_id AND te.fk_user=cu.userid AND te.fk_project={0} "
            + "GROUP BY cu.userid", projectID.ToString());
            IDbCommand cmd = dbConn.CreateCommand();
            cmd.CommandText = SQLText;

            // The connection is handled as in the service-type summary: the reader owns it on
            // success, and it is closed here on failure.
            try
            {
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                dbConn.Close();
                throw;
            }
        }


        /// <summary>
        /// The date range is half-open: WorkDate must be at or after startTime and strictly before
        /// endTime. A start of Monday 00:00 and an end of the next Monday 00:00 covers seven whole
        /// days without double counting the boundary.
        /// </summary>
        public IList GetTimeEntries(int userID, DateTime startTime, DateTime endTime)
        {
            return GetNHSession().CreateCriteria(typeof(TTTimeEntry))
                .Add(Expression.Eq("UserID", userID))
                .Add(Expression.Ge("WorkDate", startTime))
                .Add(Expression.Lt("WorkDate", endTime))
                .List();
        }


        /// <summary>
        /// Enabled STATUS attributes, in ascending Ordering.
        /// </summary>
        public IList GetAllStatus()
        {
            return GetNHSession().CreateCriteria(typeof(TTAttribute))
            .Add(Expression.Eq("Name", "STATUS"))
            .Add(Expression.Eq("Enabled", true))
            .AddOrder(Order.Asc("Ordering"))
            .List();
        }

        /// <summary>
        /// Enabled RESOLUTION attributes, sorted the same way as the status list.
        /// </summary>
        public IList GetAllResolutions()
        {
            return GetNHSession().CreateCriteria(typeof(TTAttribute))
            .Add(Expression.Eq("Name", "RESOLUTION"))
            .Add(Expression.Eq("Enabled", true))
            .AddOrder(Order.Asc("Ordering"))
            .List();
        }

        /// <summary>
        /// Opens a transaction on the shared session, saves the new object and commits. On any
        /// exception the transaction is rolled back and the exception is thrown again to the
        /// caller.
        /// </summary>
        public void Save(Object obj)
        {
            ITransaction tx = GetNHSession().BeginTransaction();
            try
            {
                GetNHSession().Save(obj);
                tx.Commit();
            }
            catch (Exception e)
            {
                tx.Rollback();
                throw e;
            }
        }

        /// <summary>
        /// Rereads the object's state from the database into the session, replacing any unsaved
        /// in-memory changes to it.
        /// </summary>
        public void RefreshObject(Object obj)
        {
            GetNHSession().Refresh(obj);
        }

        /// <summary>
        /// Writes pending changes tracked by the session to the database without committing a
        /// transaction of its own.
        /// </summary>
        public void Flush()
        {
            GetNHSession().Flush();
        }

        /// <summary>
        /// Runs the same begin, commit and roll-back pattern as Save, for an object that already
        /// has a persistent identity.
        /// </summary>
        public void Update(Object obj)
        {
            ITransaction tx = GetNHSession().BeginTransaction();
            try
            {
                GetNHSession().Update(obj);
                tx.Commit();
            }
            catch (Exception e)
            {
                tx.Rollback();
                throw e;
            }
        }

        /// <summary>
        /// Removes the object inside its own transaction, rolling back and rethrowing if the delete
        /// or commit fails.
        /// </summary>
        public void Delete(Object obj)
        {
            ITransaction tx = GetNHSession().BeginTransaction();
            try
            {
                GetNHSession().Delete(obj);
                tx.Commit();
            }
            catch (Exception e)
            {
                tx.Rollback();
                throw e;
            }
        }

        /// <summary>
        /// Returns the session opened in the constructor; no new session is created here.
        /// </summary>
        private ISession GetNHSession()
        {
            return _session;
        }

        /// <summary>
        /// Static, and used only by the two reader methods to reach the connection provider behind
        /// the Cuyahoga factory.
        /// </summary>
        private static ISessionFactory GetNHibernateSessionFactory()
        {
            Cuyahoga.Core.Service.SessionFactory sessFactory = Cuyahoga.Core.Service.SessionFactory.GetInstance();
            return sessFactory.GetNHibernateFactory();
        }
    }
}
