/*
 * Records one expense against a project as plain get/set state: a date, unit cost and description,
 * with its project, expense code and vendor each held both as an id and as an object. No logic
 * runs on set.
 */
using System;


namespace Weltara.TimeTracker.Domain
{
    /// <summary>Domain class that represents a Expense</summary>
    public class TTExpense
    {
        #region Private variables

        private int m_ID;
        private int m_ProjectID;
        /// <summary>
        /// Each id field and its matching object field are independent: setting ProjectID does not
        /// load Project, and setting Project does not update ProjectID. The same holds for the
        /// expense code and the vendor.
        /// </summary>
        private TTProject m_Project;
        private int m_ExpenseCodeID;
        private TTExpenseCode m_ExpenseCode;
        private int m_VendorID;
        private TTVendor m_Vendor;
        /// <summary>
        /// No initializer or constructor sets ExpenseDate or _createdDate, so both start at
        /// DateTime.MinValue, unlike the classes here that stamp CreatedDate with the current time.
        /// </summary>
        private DateTime m_ExpenseDate;
        private decimal m_UnitCost;
        private string m_Description;


        private DateTime _createdDate;
        private int _createdByID;

        #endregion


        #region Public properties

        /// <summary>Gets or sets the Expense's ID</summary>
        /// <value>An int</value>
        public virtual int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public virtual int ProjectID
        {
            get { return m_ProjectID; }
            set { m_ProjectID = value; }
        }

        /// <summary>
        /// Project, ExpenseCode, Vendor, ExpenseDate, CreatedDate and CreatedByID are not virtual,
        /// unlike the id and value properties.
        /// </summary>
        public TTProject Project
        {
            get { return m_Project; }
            set { m_Project = value; }
        }

        public virtual int ExpenseCodeID
        {
            get { return m_ExpenseCodeID; }
            set { m_ExpenseCodeID = value; }
        }

        public TTExpenseCode ExpenseCode
        {
            get { return m_ExpenseCode; }
            set { m_ExpenseCode = value; }
        }

        public virtual int VendorID
        {
            get { return m_VendorID; }
            set { m_VendorID = value; }
        }

        public TTVendor Vendor
        {
            get { return m_Vendor; }
            set { m_Vendor = value; }
        }

        public DateTime ExpenseDate
        {
            get { return m_ExpenseDate; }
            set { m_ExpenseDate = value; }
        }

        /// <summary>
        /// UnitCost is the only amount held; the expense code's MarkupMultiplier is not applied to
        /// it here.
        /// </summary>
        public virtual decimal UnitCost
        {
            get { return m_UnitCost; }
            set { m_UnitCost = value; }
        }

        public virtual string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        /// <summary>Gets or sets the created date</summary>
        /// <value>A System.DateTime</value>
        public DateTime CreatedDate
        {
            get { return _createdDate; }
            set { _createdDate = value; }
        }

        /// <summary>Gets or sets the id of the user that created the expense</summary>
        /// <value>An Int id</value>
        public int CreatedByID
        {
            get { return _createdByID; }
            set { _createdByID = value; }
        }
        #endregion
    }
}
