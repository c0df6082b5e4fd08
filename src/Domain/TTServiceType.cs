using System;


namespace Weltara.TimeTracker.Domain
{
    /// <summary>Domain class that represents a ServiceType</summary>
    public class TTServiceType
    {
        #region Private variables

        private int m_ID;
        private string m_ShortName;
        private string m_Description;
        /// <summary>
        /// RatePerHour is an hourly rate, while TTTimeEntry stores Minutes, so an amount needs a
        /// division by 60. For example, 90 minutes at 40 per hour is 60.
        /// </summary>
        private decimal m_RatePerHour;
        private string m_Name;
        /// <summary>
        /// Active defaults to false, so a new service type is inactive until it is set.
        /// </summary>
        private bool m_Active;
        /// <summary>
        /// Ordering defaults to 0, so new service types tie with each other until it is set.
        /// </summary>
        private int m_Ordering;


        /// <summary>
        /// CreatedDate takes the local clock time at construction.
        /// </summary>
        private DateTime _createdDate = DateTime.Now;
        private int _createdByID;
        #endregion


        #region Public properties

        /// <summary>Gets or sets the ServiceType's ID</summary>
        /// <value>An int</value>
        public virtual int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        /// <summary>Gets or sets the ServiceType's description</summary>
        /// <value>A string</value>
        public virtual string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        /// <summary>Gets or sets the ServiceType's name</summary>
        /// <value>A string</value>
        public virtual string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public virtual string ShortName
        {
            get { return m_ShortName; }
            set { m_ShortName = value; }
        }

        public virtual decimal RatePerHour
        {
            get { return m_RatePerHour; }
            set { m_RatePerHour = value; }
        }

        public virtual bool Active
        {
            get { return m_Active; }
            set { m_Active = value; }
        }


        public virtual int Ordering
        {
            get { return m_Ordering; }
            set { m_Ordering = value; }
        }

        /// <summary>Gets or sets the created date</summary>
        /// <value>A System.DateTime</value>
        public DateTime CreatedDate
        {
            get { return _createdDate; }
            set { _createdDate = value; }
        }

        /// <summary>Gets or sets the id of the user that created the service type</summary>
        /// <value>An Int id</value>
        public int CreatedByID
        {
            get { return _createdByID; }
            set { _createdByID = value; }
        }
        #endregion
    }
}
