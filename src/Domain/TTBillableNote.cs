using System;

namespace Weltara.TimeTracker.Domain
{
    /// <summary>Domain class that represents a BillableNote</summary>
    public class TTBillableNote
    {
        #region Private variables

        private int m_ID;
        /// <summary>
        /// BillableType here is a plain string, not a TTBillableType reference or id.
        /// </summary>
        private string m_BillableType;
        private string m_Title;
        private string m_Notes;
        /// <summary>
        /// IsCustom and Active both default to false, so a new note is inactive until Active is set
        /// to true.
        /// </summary>
        private bool m_IsCustom;
        private bool m_Active;
        /// <summary>
        /// CreatedDate takes the local clock time at construction. Set it explicitly to keep a
        /// stored value.
        /// </summary>
        private DateTime _createdDate = System.DateTime.Now;
        private int _createdByID;
        #endregion

        #region Public properties

        /// <summary>Gets or sets the billing note's ID</summary>
        /// <value>An int</value>
        public virtual int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        /// <summary>Gets or sets the billing template's BillableType</summary>
        /// <value>A string</value>
        public virtual string BillableType
        {
            get { return m_BillableType; }
            set { m_BillableType = value; }
        }

        /// <summary>Gets or sets the billing template's title</summary>
        /// <value>A string</value>
        public virtual string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        /// <summary>Gets or sets the billing template's notes</summary>
        /// <value>A string</value>
        public virtual string Notes
        {
            get { return m_Notes; }
            set { m_Notes = value; }
        }

        /// <summary>Gets or sets whether the billing template is custom</summary>
        /// <value>A Boolean</value>
        public virtual bool IsCustom
        {
            get { return m_IsCustom; }
            set { m_IsCustom = value; }
        }

        /// <summary>Gets or sets whether the billing template is active</summary>
        /// <value>A Boolean</value>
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

        /// <summary>Gets or sets the id of the user that created the note</summary>
        /// <value>An Int id</value>
        public int CreatedByID
        {
            get { return _createdByID; }
            set { _createdByID = value; }
        }
        #endregion
    }
}
