using System;

namespace Weltara.TimeTracker.Domain
{
    /// <summary>Domain class that represents a BillableMultiplier</summary>
    public class TTBillableMultiplier
    {
        #region Private variables

        private int m_ID;
        private string m_Type;
        private string m_Name;
        /// <summary>
        /// Percent is a plain decimal. This class sets no range on it.
        /// </summary>
        private decimal m_Percent;
        /// <summary>
        /// Active defaults to false, so a new multiplier is inactive until it is set.
        /// </summary>
        private bool m_Active;


        /// <summary>
        /// CreatedDate has no initializer here, so it reads DateTime.MinValue until it is set.
        /// </summary>
        private DateTime _createdDate;
        private int _createdByID;

        #endregion

        #region Public properties

        /// <summary>Gets or sets the Multiplier's ID</summary>
        /// <value>An int</value>
        public virtual int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }
        public virtual string Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }
        public virtual string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        public virtual decimal Percent
        {
            get { return m_Percent; }
            set { m_Percent = value; }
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

        /// <summary>Gets or sets the id of the user that created the multiplier</summary>
        /// <value>An Int id</value>
        public int CreatedByID
        {
            get { return _createdByID; }
            set { _createdByID = value; }
        }
        #endregion
    }
}
