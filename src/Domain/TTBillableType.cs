/*
 * Describes a kind of billable item as plain get/set state: its name and description, unit cost,
 * default quantity and tax id, inventory count and date, category, linked issue id and active
 * flag. Only the constructor does any work.
 */
using System;

namespace Weltara.TimeTracker.Domain
{
    /// <summary>Domain class that represents a BillableType</summary>
    public class TTBillableType
    {
        #region Private variables

        private int m_ID;
        private string m_TypeName;
        private string m_Description;
        private decimal m_UnitCost;
        private int m_DefaultQuantity;
        private int m_DefaultTaxID;
        private int m_InventoryQuantity;
        private string m_UniqueName;
        private string m_CategoryName;
        private int m_CategoryID;
        private int m_IssueID;
        private bool m_Active;
        /// <summary>
        /// The only field given a non-default value when an instance is built; all the others start
        /// at zero, null or false.
        /// </summary>
        private DateTime m_InventoryDate;
        #endregion


        /// <summary>
        /// Stamps InventoryDate with the local time at construction, so a new type does not report
        /// DateTime.MinValue there unless it is later set to it.
        /// </summary>
        public TTBillableType()
        {
            m_InventoryDate = System.DateTime.Now;
        }
        #region Public properties

        /// <summary>Gets or sets the billable type's ID</summary>
        /// <value>An int</value>
        public virtual int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }


        public virtual string TypeName
        {
            get { return m_TypeName; }
            set { m_TypeName = value; }
        }

        public virtual string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public virtual int DefaultQuantity
        {
            get { return m_DefaultQuantity; }
            set { m_DefaultQuantity = value; }
        }

        /// <summary>
        /// InventoryQuantity is a plain int with no lower bound enforced, so a negative count is
        /// stored as given.
        /// </summary>
        public virtual int InventoryQuantity
        {
            get { return m_InventoryQuantity; }
            set { m_InventoryQuantity = value; }
        }

        public virtual string UniqueName
        {
            get { return m_UniqueName; }
            set { m_UniqueName = value; }
        }

        /// <summary>
        /// CategoryName and CategoryID are stored separately; nothing here keeps the name in step
        /// with the id.
        /// </summary>
        public virtual string CategoryName
        {
            get { return m_CategoryName; }
            set { m_CategoryName = value; }
        }


        public virtual decimal UnitCost
        {
            get { return m_UnitCost; }
            set { m_UnitCost = value; }
        }

        public virtual int DefaultTaxID
        {
            get { return m_DefaultTaxID; }
            set { m_DefaultTaxID = value; }
        }

        /// <summary>
        /// Unlike most properties in this class, CategoryID, IssueID and InventoryDate are not
        /// virtual, so a subclass cannot override them.
        /// </summary>
        public int CategoryID
        {
            get { return m_CategoryID; }
            set { m_CategoryID = value; }
        }
        public int IssueID
        {
            get { return m_IssueID; }
            set { m_IssueID = value; }
        }

        public virtual bool Active
        {
            get { return m_Active; }
            set { m_Active = value; }
        }

        public DateTime InventoryDate
        {
            get { return m_InventoryDate; }
            set { m_InventoryDate = value; }
        }
        #endregion
    }
}
