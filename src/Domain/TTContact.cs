using System;

namespace Weltara.TimeTracker.Domain
{
    /// <summary>Domain class that represents a Contact</summary>
    public class TTContact
    {
        #region Private variables

        private int m_ID;
        private string m_FirstName;
        private string m_LastName;
        private string m_Email;
        private string m_Phone;
        private string m_Address;
        private string m_Password;
        /// <summary>
        /// ClientID and IssueID default to 0. In TTClient, by contrast, the link ids start at -1.
        /// </summary>
        private int m_ClientID;
        private int m_IssueID;

        /// <summary>
        /// CreatedDate takes the local clock time at construction.
        /// </summary>
        private DateTime _createdDate = DateTime.Now;
        private int _createdByID;
        #endregion

        #region Public properties

        /// <summary>Gets or sets the contact's ID</summary>
        /// <value>An int</value>
        public virtual int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        /// <summary>
        /// FullName has no setter and is rebuilt on each read from FirstName and LastName, with one
        /// space between them. A null part adds nothing: with only LastName "Lee" set it returns "
        /// Lee", and with neither set it returns a single space.
        /// </summary>
        public virtual string FullName
        {
            get { return m_FirstName + " " + m_LastName; }
        }

        /// <summary>Gets or sets the contact's firstname</summary>
        /// <value>A string</value>
        public virtual string FirstName
        {
            get { return m_FirstName; }
            set { m_FirstName = value; }
        }

        /// <summary>Gets or sets the contact's lastname</summary>
        /// <value>A string</value>
        public virtual string LastName
        {
            get { return m_LastName; }
            set { m_LastName = value; }
        }

        /// <summary>Gets or sets the contact's email</summary>
        /// <value>A string</value>
        public virtual string Email
        {
            get { return m_Email; }
            set { m_Email = value; }
        }
        /// <summary>Gets or sets the contact's phone</summary>
        /// <value>A string</value>
        public virtual string Phone
        {
            get { return m_Phone; }
            set { m_Phone = value; }
        }
        /// <summary>Gets or sets the contact's address</summary>
        /// <value>A string</value>
        public virtual string Address
        {
            get { return m_Address; }
            set { m_Address = value; }
        }

        /// <summary>Gets or sets the contact's password</summary>
        /// <value>A string</value>
        public virtual string Password
        {
            get { return m_Password; }
            set { m_Password = value; }
        }

        public virtual int ClientID
        {
            get { return m_ClientID; }
            set { m_ClientID = value; }
        }

        public virtual int IssueID
        {
            get { return m_IssueID; }
            set { m_IssueID = value; }
        }

        #endregion


        /// <summary>Gets or sets the created date</summary>
        /// <value>A System.DateTime</value>
        public DateTime CreatedDate
        {
            get { return _createdDate; }
            set { _createdDate = value; }
        }

        /// <summary>Gets or sets the id of the user that created the contact</summary>
        /// <value>An Int id</value>
        public int CreatedByID
        {
            get { return _createdByID; }
            set { _createdByID = value; }
        }
    }
}
