/*
 * Holds a forum's ID, short name and the IDs of its client and contact person as plain settable
 * values, with no checks on any of them; every property is virtual, so a subclass or proxy can
 * override it.
 */
namespace Weltara.Core
{
    /// <summary>A forum: the base of a project, with its short name, client and contact person.</summary>
    public class Forum
    {
        private int m_ID;
        private string m_ShortName;
        /// <summary>
        /// Only an ID: no client record is loaded or checked through it.
        /// </summary>
        private int m_ClientID;
        private int m_ContactPersonID;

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

        public virtual int ClientID
        {
            get { return m_ClientID; }
            set { m_ClientID = value; }
        }

        public virtual int ContactPersonID
        {
            get { return m_ContactPersonID; }
            set { m_ContactPersonID = value; }
        }
    }
}
