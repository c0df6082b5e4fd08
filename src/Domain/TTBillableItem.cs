/*
 * Holds one billable line as plain get/set state: a description, unit cost, quantity, tax and
 * price, plus ids tying it to an invoice or an estimate. No logic runs on set, so every value
 * stays as the caller left it.
 */
namespace Weltara.TimeTracker.Domain
{
    /// <summary>Domain class that represents a BillableItem</summary>
    public class TTBillableItem
    {
        #region Private variables

        /// <summary>
        /// With no constructor, a new item starts with zero ids, null strings and a null
        /// BillableType.
        /// </summary>
        private int m_ID;
        private string m_ItemForType;
        private int m_InvoiceID;
        private int m_EstimateID;
        private int m_BillableTypeID;
        /// <summary>
        /// BillableTypeID and BillableType are independent; setting one does not change the other,
        /// so both must be set to keep them consistent.
        /// </summary>
        private TTBillableType m_BillableType;
        private string m_Description;
        private decimal m_UnitCost;
        private int m_Quantity;
        private decimal m_Tax;
        /// <summary>
        /// Price is only stored: nothing here computes it from UnitCost, Quantity or Tax, so it
        /// changes only when assigned, for example it stays 0 after setting UnitCost to 5 and
        /// Quantity to 2.
        /// </summary>
        private decimal m_Price;

        #endregion

        #region Public properties

        /// <summary>Gets or sets the billing item's ID</summary>
        /// <value>An int</value>
        public virtual int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public virtual string ItemForType
        {
            get { return m_ItemForType; }
            set { m_ItemForType = value; }
        }

        public virtual int InvoiceID
        {
            get { return m_InvoiceID; }
            set { m_InvoiceID = value; }
        }

        public virtual int EstimateID
        {
            get { return m_EstimateID; }
            set { m_EstimateID = value; }
        }

        public virtual int BillableTypeID
        {
            get { return m_BillableTypeID; }
            set { m_BillableTypeID = value; }
        }

        public virtual TTBillableType BillableType
        {
            get { return m_BillableType; }
            set { m_BillableType = value; }
        }

        public virtual string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public virtual decimal UnitCost
        {
            get { return m_UnitCost; }
            set { m_UnitCost = value; }
        }

        public virtual int Quantity
        {
            get { return m_Quantity; }
            set { m_Quantity = value; }
        }

        public virtual decimal Tax
        {
            get { return m_Tax; }
            set { m_Tax = value; }
        }

        public virtual decimal Price
        {
            get { return m_Price; }
            set { m_Price = value; }
        }
        #endregion
    }
}
