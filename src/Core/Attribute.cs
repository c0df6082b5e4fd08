namespace Weltara.Core
{
    /// <summary>A named value such as a STATUS, RESOLUTION or PRIORITY, enabled or not, in its Ordering.</summary>
    public class Attribute
    {
        private int m_ID;
        private string m_Name;
        private bool m_Enabled;
        private int m_Ordering;

        public virtual int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public virtual string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public virtual bool Enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public virtual int Ordering
        {
            get { return m_Ordering; }
            set { m_Ordering = value; }
        }
    }
}
