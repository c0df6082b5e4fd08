/*
 * Holds a client's organization name, short name and links to contacts and an issue by id, with a
 * constructor that seeds the links and the name.
 */
using System;

namespace Weltara.TimeTracker.Domain
{
    /// <summary>Domain class that represents a Client</summary>
    public class TTClient
    {
        #region Private variables

        private int m_ID;
        private string m_Organization;
        private string m_ShortName;
        private int m_AddressContactID;
        private int m_ContactID;
        private int m_IssueID;
        #endregion

        /// <summary>
        /// Sets the three link ids to -1 rather than the int default 0, so code testing a new
        /// client's links sees -1, while ID is left at 0.
        /// </summary>
        public TTClient() {
            m_IssueID = m_ContactID = m_AddressContactID = -1;
            // The placeholder name uses the current culture's short date format, so its text
            // varies by locale; ShortName stays null.
            m_Organization = "Created: " + DateTime.Now.ToShortDateString();
        }

        #region Public properties

        /// <summary>Gets or sets the client's ID</summary>
        /// <value>An int</value>
        public virtual int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        /// <summary>Gets or sets the client's ShortName</summary>
        /// <value>A string</value>
        public virtual string ShortName
        {
            get { return m_ShortName; }
            set { m_ShortName = value; }
        }

        /// <summary>Gets or sets the client's name</summary>
        /// <value>A string</value>
        public virtual string Organization
        {
            get { return m_Organization; }
            set { m_Organization = value; }
        }

        public virtual int ContactID
        {
            get { return m_ContactID; }
            set { m_ContactID = value; }
        }

        public virtual int AddressContactID
        {
            get { return m_AddressContactID; }
            set { m_AddressContactID = value; }
        }


        /// <summary>
        /// IssueID is one of the links seeded with -1 and keeps that value until assigned.
        /// </summary>
        public virtual int IssueID
        {
            get { return m_IssueID; }
            set { m_IssueID = value; }
        }
        
        #endregion
    }
}
