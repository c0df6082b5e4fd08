/*
 * Holds a vendor's short and full names, contact and account text, a linked issue id and an active
 * flag as plain get/set state.
 */
using System;


namespace Weltara.TimeTracker.Domain
{
    /// <summary>Domain class that represents a Vendor</summary>
    public class TTVendor
    {
        #region Private variables

        private int m_ID;
        private string m_ShortName;
        private string m_FullName;
        private string m_ContactInfo;
        private string m_AccountInfo;
        /// <summary>
        /// IssueID starts at 0, unlike TTClient, whose constructor sets its IssueID to -1.
        /// </summary>
        private int m_IssueID;
        /// <summary>
        /// Active has no initializer, so a new vendor is inactive until it is set to true.
        /// </summary>
        private bool m_Active;


        /// <summary>
        /// CreatedDate is stamped with the local time when the object is built, and assigning
        /// CreatedDate later replaces that value. Unlike the other properties, CreatedDate and
        /// CreatedByID are not virtual.
        /// </summary>
        private DateTime _createdDate = DateTime.Now;
        private int _createdByID;

        #endregion

        #region Public properties

        /// <summary>Gets or sets the Vendor's ID</summary>
        /// <value>An int</value>
        public virtual int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public virtual string ShortName
        {
            get { return m_ShortName; }
            set { m_ShortName = value; }
        }

        public virtual string FullName
        {
            get { return m_FullName; }
            set { m_FullName = value; }
        }

        public virtual string ContactInfo
        {
            get { return m_ContactInfo; }
            set { m_ContactInfo = value; }
        }

        /// <summary>
        /// ContactInfo and AccountInfo are free text with no format check, and both start null.
        /// </summary>
        public virtual string AccountInfo
        {
            get { return m_AccountInfo; }
            set { m_AccountInfo = value; }
        }

        public virtual int IssueID
        {
            get { return m_IssueID; }
            set { m_IssueID = value; }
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

        /// <summary>Gets or sets the id of the user that created the vendor</summary>
        /// <value>An Int id</value>
        public int CreatedByID
        {
            get { return _createdByID; }
            set { _createdByID = value; }
        }
        #endregion
    }
}
