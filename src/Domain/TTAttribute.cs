using Weltara.Core;

namespace Weltara.TimeTracker.Domain
{
    /// <summary>Domain class that represents the Attribute entity in the database</summary>
    public class TTAttribute : Weltara.Core.Attribute
    {
        /// <summary>
        /// A public parameterless constructor lets NHibernate instantiate this class.
        /// </summary>
        public TTAttribute(){}
    }
}
