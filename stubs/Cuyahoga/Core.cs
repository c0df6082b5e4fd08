// Stand-in for the Cuyahoga CMS, the host program that loads this module (see README): only the
// core types and services that the module calls, over the site's NHibernate session factory.
using System;
using System.Collections;
using System.Security.Principal;
using Castle.Facilities.NHibernateIntegration;
using Cuyahoga.Core.Domain;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Criterion;

namespace Cuyahoga.Core.Domain
{
    /// <summary>Marks a module whose assembly holds NHibernate mappings.</summary>
    public interface INHibernateModule
    {
    }

    public class Node
    {
        public int Id { get; set; }
    }

    public class Section
    {
        public int Id { get; set; }

        /// <summary>Setting values by name; null when unset.</summary>
        public IDictionary Settings { get; } = new Hashtable();
    }

    /// <summary>A user of cuyahoga_user; the identity of a signed-in request.</summary>
    public class User : IIdentity
    {
        public virtual int Id { get; set; }
        public virtual string UserName { get; set; }
        public virtual string Name { get { return UserName; } }
        public virtual string AuthenticationType { get { return "Cuyahoga"; } }
        public virtual bool IsAuthenticated { get { return true; } }
    }

    /// <summary>Base of a module instance that the host builds for one page section.</summary>
    public class ModuleBase
    {
        private string _modulePathInfo;

        public Section Section { get; set; }
        public string DisplayTitle { get; set; }
        public string[] ModuleParams { get; private set; } = new string[0];

        /// <summary>The part of the URL after the section; setting it parses it.</summary>
        public string ModulePathInfo
        {
            get { return _modulePathInfo; }
            set
            {
                _modulePathInfo = value;
                ParsePathInfo();
            }
        }

        protected virtual void ParsePathInfo()
        {
            ModuleParams = (_modulePathInfo ?? "").Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public virtual void ReadSectionSettings()
        {
        }

        public virtual string CurrentViewControlPath
        {
            get { return null; }
        }
    }
}

namespace Cuyahoga.Core.Service
{
    /// <summary>
    /// The site's one NHibernate session factory, configured by the hibernate-configuration section
    /// of the application's config file (connection string and module mapping assemblies), with the
    /// host's own mappings added.
    /// </summary>
    public class SessionFactory
    {
        private static SessionFactory _instance;
        private static readonly object _lock = new object();
        private readonly ISessionFactory _nhibernateFactory;

        private SessionFactory()
        {
            Configuration configuration = new Configuration().Configure();
            configuration.AddAssembly(typeof(User).Assembly);
            _nhibernateFactory = configuration.BuildSessionFactory();
        }

        public static SessionFactory GetInstance()
        {
            lock (_lock)
            {
                if (_instance == null)
                    _instance = new SessionFactory();
                return _instance;
            }
        }

        public ISessionFactory GetNHibernateFactory()
        {
            return _nhibernateFactory;
        }
    }

    /// <summary>Hands out sessions of the site's session factory.</summary>
    public class SessionManager : ISessionManager
    {
        public ISession OpenSession()
        {
            return SessionFactory.GetInstance().GetNHibernateFactory().OpenSession();
        }
    }
}

namespace Cuyahoga.Core.Service.Membership
{
    public interface IUserService
    {
        User GetUserById(int userId);
    }

    /// <summary>The host's users, read from cuyahoga_user.</summary>
    public class UserService : IUserService
    {
        public User GetUserById(int userId)
        {
            using (ISession session = new SessionManager().OpenSession())
            {
                return session.Get<User>(userId);
            }
        }

        public User GetUserByUserName(string userName)
        {
            using (ISession session = new SessionManager().OpenSession())
            {
                return session.CreateCriteria(typeof(User))
                    .Add(Restrictions.Eq("UserName", userName))
                    .UniqueResult<User>();
            }
        }
    }
}
