// Stand-in for the issue tracker module, a separate product: only what the time tracker calls,
// the open issues of one project, read from the issuetracker_issues table (schema.sql beside it).
using System.Collections;
using System.Data.Common;
using Castle.Facilities.NHibernateIntegration;
using NHibernate;

namespace IssueTracker.Domain
{
    public class Issue
    {
        public int ID { get; set; }
        public string Title { get; set; }
    }

    public class IssueTrackerDB
    {
        private ISessionManager _sessionManager;

        public IssueTrackerDB(ISessionManager sessionManager)
        {
            _sessionManager = sessionManager;
        }

        public IList GetOpenIssuesInProject(int projectID)
        {
            IList issues = new ArrayList();
            using (ISession session = _sessionManager.OpenSession())
            using (DbCommand cmd = session.Connection.CreateCommand())
            {
                cmd.CommandText = "SELECT pk_id, title FROM issuetracker_issues WHERE fk_project = @project AND NOT closed ORDER BY pk_id";
                DbParameter project = cmd.CreateParameter();
                project.ParameterName = "project";
                project.Value = projectID;
                cmd.Parameters.Add(project);
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        issues.Add(new Issue { ID = reader.GetInt32(0), Title = reader.GetString(1) });
                    }
                }
            }
            return issues;
        }
    }
}
