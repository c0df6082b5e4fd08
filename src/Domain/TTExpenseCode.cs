using System;


namespace Weltara.TimeTracker.Domain
{
    /// <summary>Domain class that represents a ExpenseCode</summary>
    public class TTExpenseCode
    {
        #region Private variables

        private int m_ID;
        private string m_FullName;
        private string m_Description;
        /// <summary>
        /// MarkupMultiplier is a plain decimal that defaults to 0. No range is set on it here.
        /// </summary>
        private decimal m_MarkupMultiplier;
        /// <summary>
        /// Active defaults to false, so a new code is inactive until it is set.
        /// </summary>
        private bool m_Active;

        /// <summary>
        /// CreatedDate has no initializer, so it reads DateTime.MinValue until it is set.
        /// </summary>
        private DateTime _createdDate;
        private int _createdByID;

        #endregion

         

        #region Public properties

        /// <summary>Gets or sets the ExpenseCode's ID</summary>
        /// <value>An int</value>
        public virtual int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public virtual string FullName
        {
            get { return m_FullName; }
            set { m_FullName = value; }
        }

        public virtual string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public virtual decimal MarkupMultiplier
        {
            get { return m_MarkupMultiplier; }
            set { m_MarkupMultiplier = value; }
        }

        public virtual bool Active
        {
            get { return m_Active; }
            set { m_Active = value; }
        }


        /// <summary>Gets or sets the created date</summary>
        /// <value>A System.DateTime</value>
        public DateTime CreatedDate
        {
            get { return _createdDate; }
            set { _createdDate = value; }
        }

        /// <summary>Gets or sets the id of the user that created the expense code</summary>
        /// <value>An Int id</value>
        public int CreatedByID
        {
            get { return _createdByID; }
            set { _createdByID = value; }
        }
        #endregion
    }
}
