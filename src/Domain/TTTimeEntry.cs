/*
 * Records time worked as plain get/set state: a number of minutes on a work date, with notes, tied
 * to a user, project, issue and service type. The user, project and service type are each held
 * both as an id and as an object.
 */
using System;


namespace Weltara.TimeTracker.Domain
{
    /// <summary>Domain class that represents a TimeEntry</summary>
    public class TTTimeEntry
    {
        #region Private variables

        private int m_ID;
        private int m_UserID;
        /// <summary>
        /// UserID and User, ProjectID and Project, and ServiceTypeID and ServiceType are
        /// independent pairs; setting one side leaves the other unchanged.
        /// </summary>
        private Cuyahoga.Core.Domain.User m_User;
        private int m_ProjectID;
        private TTProject m_Project;
        private int m_IssueID;
        private int m_ServiceTypeID;
        private TTServiceType m_ServiceType;
        private DateTime m_WorkDate;
        /// <summary>
        /// Minutes is an int with no range check, so zero or negative durations are stored as
        /// given; a value of 90 stands for an hour and a half.
        /// </summary>
        private int m_Minutes;
        private string m_Notes;


        private DateTime _createdDate = DateTime.Now;
        private int _createdByID;
        #endregion


        /// <summary>
        /// WorkDate starts at DateTime.MaxValue rather than MinValue, so a new entry's work date
        /// compares later than any real date until it is set. CreatedDate is taken from the clock
        /// by its field initializer.
        /// </summary>
        public TTTimeEntry()
        {
            m_WorkDate = DateTime.MaxValue;
        }

        #region Public properties

        /// <summary>Gets or sets the TimeEntry's ID</summary>
        /// <value>An int</value>
        public virtual int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public virtual int UserID
        {
            get { return m_UserID; }
            set { m_UserID = value; }
        }

        /// <summary>
        /// User, Project, ServiceType, CreatedDate and CreatedByID are not virtual, unlike the id
        /// and value properties.
        /// </summary>
        public Cuyahoga.Core.Domain.User User
        {
            get { return m_User; }
            set { m_User = value; }
        }

        public virtual int ProjectID
        {
            get { return m_ProjectID; }
            set { m_ProjectID = value; }
        }

        public TTProject Project
        {
            get { return m_Project; }
            set { m_Project = value; }
        }

        /// <summary>
        /// IssueID has no matching object property.
        /// </summary>
        public virtual int IssueID
        {
            get { return m_IssueID; }
            set { m_IssueID = value; }
        }

        public virtual int ServiceTypeID
        {
            get { return m_ServiceTypeID; }
            set { m_ServiceTypeID = value; }
        }

        public TTServiceType ServiceType
        {
            get { return m_ServiceType; }
            set { m_ServiceType = value; }
        }

        public virtual int Minutes
        {
            get { return m_Minutes; }
            set { m_Minutes = value; }
        }

        public virtual DateTime WorkDate
        {
            get { return m_WorkDate; }
            set { m_WorkDate = value; }
        }

        public virtual string Notes
        {
            get { return m_Notes; }
            set { m_Notes = value; }
        }


        /// <summary>Gets or sets the created date</summary>
        /// <value>A System.DateTime</value>
        public DateTime CreatedDate
        {
            get { return _createdDate; }
            set { _createdDate = value; }
        }

        /// <summary>Gets or sets the id of the user that created the time entry</summary>
        /// <value>An Int id</value>
        public int CreatedByID
        {
            get { return _createdByID; }
            set { _createdByID = value; }
        }
        #endregion
    }
}
