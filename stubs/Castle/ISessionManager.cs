// Stand-in for Castle's NHibernate facility (Castle.Facilities.NHibernateIntegration), which no
// registry serves here: only the session manager interface that the module calls. The CMS
// stand-in (stubs/Cuyahoga) implements it over its session factory.
using NHibernate;

namespace Castle.Facilities.NHibernateIntegration
{
    public interface ISessionManager
    {
        ISession OpenSession();
    }
}
