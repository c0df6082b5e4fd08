/*
 * Holds an invoice as plain state: number, dates, PO number, client address, discount settings,
 * sent status and delivery, ids for taxes, terms and notes, and stored money totals. The
 * constructor and the field initializers set three dates; every other value starts at zero, null
 * or DateTime.MinValue. No property computes anything, so SubTotal, Discount, Taxes and Total stay
 * as set, and whoever fills them must keep them consistent.
 */
using System;

namespace Weltara.TimeTracker.Domain
{
    /// <summary>Domain class that represents a Invoice</summary>
    public class TTInvoice
    {
        #region Private variables

        private int m_ID;
        private int m_ProjectID;
        private string m_Number;
        private DateTime m_InvoiceDate;
        private string m_PONumber;
        private string m_ClientAddress;
        private string m_DiscountName;
        private decimal m_DiscountPercent;
        private string m_SentStatus;
        private DateTime m_SentDate;
        private string m_SentDelivery;
        private int m_TaxesID;
        private int m_TermsID;
        private int m_NotesID;
        private decimal m_SubTotal;
        private decimal m_Discount;
        private decimal m_Taxes;
        private decimal m_Total;
        private DateTime m_CalculatedDate;
        /// <summary>
        /// Field initializers run before the constructor body, so a new invoice gets CreatedDate
        /// and CalculatedDate from two separate reads of the clock, which can differ slightly.
        /// </summary>
        private DateTime _createdDate = DateTime.Now;
        private int _createdByID;
        #endregion

        /// <summary>
        /// A new invoice has SentDate at DateTime.MaxValue instead of MinValue, so it sorts after
        /// any real date, and a test such as SentDate &lt; someDate is false until a real date is
        /// set.
        /// </summary>
        public TTInvoice()
        {
            m_SentDate = DateTime.MaxValue;
            m_CalculatedDate = DateTime.Now;
        }

        #region Public properties

        /// <summary>Gets or sets the invoice's ID</summary>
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

        public virtual string Number
        {
            get { return m_Number; }
            set { m_Number = value; }
        }

        /// <summary>
        /// InvoiceDate has no initializer, so it stays DateTime.MinValue until assigned.
        /// </summary>
        public DateTime InvoiceDate
        {
            get { return m_InvoiceDate; }
            set { m_InvoiceDate = value; }
        }

        public virtual string PONumber
        {
            get { return m_PONumber; }
            set { m_PONumber = value; }
        }

        public virtual string ClientAddress
        {
            get { return m_ClientAddress; }
            set { m_ClientAddress = value; }
        }

        public virtual string DiscountName
        {
            get { return m_DiscountName; }
            set { m_DiscountName = value; }
        }

        /// <summary>
        /// DiscountPercent is stored apart from Discount; changing it does not change the discount
        /// amount or Total.
        /// </summary>
        public virtual decimal DiscountPercent
        {
            get { return m_DiscountPercent; }
            set { m_DiscountPercent = value; }
        }

        public virtual string SentStatus
        {
            get { return m_SentStatus; }
            set { m_SentStatus = value; }
        }

        public DateTime SentDate
        {
            get { return m_SentDate; }
            set { m_SentDate = value; }
        }

        public virtual string SentDelivery
        {
            get { return m_SentDelivery; }
            set { m_SentDelivery = value; }
        }

        /// <summary>
        /// TaxesID, TermsID and NotesID start at 0 rather than the -1 that TTClient uses for its
        /// links.
        /// </summary>
        public virtual int TaxesID
        {
            get { return m_TaxesID; }
            set { m_TaxesID = value; }
        }

        public virtual int TermsID
        {
            get { return m_TermsID; }
            set { m_TermsID = value; }
        }

        public virtual int NotesID
        {
            get { return m_NotesID; }
            set { m_NotesID = value; }
        }

        public virtual decimal SubTotal
        {
            get { return m_SubTotal; }
            set { m_SubTotal = value; }
        }

        public virtual decimal Discount
        {
            get { return m_Discount; }
            set { m_Discount = value; }
        }

        public virtual decimal Taxes
        {
            get { return m_Taxes; }
            set { m_Taxes = value; }
        }

        /// <summary>
        /// Total is not derived from SubTotal, Discount and Taxes; for example, setting SubTotal to
        /// 100 leaves Total at whatever it held before.
        /// </summary>
        public virtual decimal Total
        {
            get { return m_Total; }
            set { m_Total = value; }
        }


        /// <summary>
        /// CalculatedDate is only stamped at construction; nothing here refreshes it when the
        /// amounts change.
        /// </summary>
        public DateTime CalculatedDate
        {
            get { return m_CalculatedDate; }
            set { m_CalculatedDate = value; }
        }

        /// <summary>Gets or sets the created date</summary>
        /// <value>A System.DateTime</value>
        public DateTime CreatedDate
        {
            get { return _createdDate; }
            set { _createdDate = value; }
        }

        /// <summary>Gets or sets the id of the user that created the invoice</summary>
        /// <value>An Int id</value>
        public int CreatedByID
        {
            get { return _createdByID; }
            set { _createdByID = value; }
        }
        #endregion
    }
}
