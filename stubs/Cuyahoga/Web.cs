// Stand-in for the Cuyahoga CMS, the host program that loads this module (see README): the web
// side that the module's controls and admin pages run in, the section page that builds the module
// for a page section, and a sign-in stand-in (a user of cuyahoga_user by name, no password).
using System;
using System.Data.Common;
using System.Security.Principal;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using Cuyahoga.Core.Domain;
using Cuyahoga.Core.Service;
using Cuyahoga.Core.Service.Membership;
using NHibernate;

namespace Cuyahoga.Web.UI
{
    public class BaseModuleControl : UserControl
    {
        public ModuleBase Module { get; set; }
    }

    /// <summary>An admin page of a module, for the node and section in the query values.</summary>
    public class ModuleAdminBasePage : Page
    {
        public ModuleBase Module { get; private set; }
        public Node Node { get; private set; }
        public Section Section { get; private set; }

        protected override void OnInit(EventArgs e)
        {
            Node = new Node { Id = Int32.Parse(Request.QueryString["NodeId"]) };
            Section = SectionPage.LoadSection(Int32.Parse(Request.QueryString["SectionId"]));
            Module = SectionPage.CreateModule(Section);
            base.OnInit(e);
        }
    }

    /// <summary>
    /// section.aspx/{sectionId}/{module path}: builds the section's module, hands it the module
    /// path and shows the view control that the module names.
    /// </summary>
    public class SectionPage : Page
    {
        private const string MODULE_TYPE = "Weltara.TimeTracker.TimeTrackerModule, Weltara.TimeTracker";

        protected Literal ModuleTitle;
        protected PlaceHolder ModuleArea;

        public static Section LoadSection(int sectionId)
        {
            Section section = new Section { Id = sectionId };
            using (ISession session = new SessionManager().OpenSession())
            using (DbCommand cmd = session.Connection.CreateCommand())
            {
                cmd.CommandText = "SELECT name, value FROM cuyahoga_sectionsetting WHERE sectionid = @section";
                DbParameter parameter = cmd.CreateParameter();
                parameter.ParameterName = "section";
                parameter.Value = sectionId;
                cmd.Parameters.Add(parameter);
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        section.Settings[reader.GetString(0)] = reader.IsDBNull(1) ? null : reader.GetString(1);
                    }
                }
            }
            return section;
        }

        public static ModuleBase CreateModule(Section section)
        {
            ModuleBase module = (ModuleBase)Activator.CreateInstance(Type.GetType(MODULE_TYPE, true), new SessionManager(), new UserService());
            module.Section = section;
            module.ReadSectionSettings();
            return module;
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            string pathInfo = Request.PathInfo;
            int moduleStart = pathInfo.IndexOf('/', 1);
            if (moduleStart < 0)
                moduleStart = pathInfo.Length;

            ModuleBase module = CreateModule(LoadSection(Int32.Parse(pathInfo.Substring(1, moduleStart - 1))));
            module.ModulePathInfo = pathInfo.Substring(moduleStart);
            Title = ModuleTitle.Text = module.DisplayTitle;

            BaseModuleControl control = (BaseModuleControl)LoadControl("~/" + module.CurrentViewControlPath);
            control.Module = module;
            ModuleArea.Controls.Add(control);
            Form.Action = Request.RawUrl;
        }
    }

    /// <summary>Sign-in stand-in: signs in the user of cuyahoga_user with the posted or given UserName.</summary>
    public class SignInPage : Page
    {
        protected Literal Message;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            string userName = Request["UserName"];
            if (String.IsNullOrEmpty(userName))
                return;
            if (new UserService().GetUserByUserName(userName) != null)
            {
                // Mono's GetRedirectUrl answers /index.aspx when there is no ReturnUrl.
                FormsAuthentication.SetAuthCookie(userName, false);
                Response.Redirect(Request.QueryString["ReturnUrl"] ?? FormsAuthentication.DefaultUrl);
            }
            else
                Message.Text = "Unknown user: " + HttpUtility.HtmlEncode(userName);
        }
    }

    /// <summary>Puts the signed-in user of cuyahoga_user into Context.User.</summary>
    public class AuthenticationModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.PostAuthenticateRequest += new EventHandler(OnPostAuthenticateRequest);
        }

        private void OnPostAuthenticateRequest(object sender, EventArgs e)
        {
            HttpContext context = ((HttpApplication)sender).Context;
            if (context.User != null && context.User.Identity.IsAuthenticated)
            {
                User user = new UserService().GetUserByUserName(context.User.Identity.Name);
                if (user != null)
                    context.User = new GenericPrincipal(user, new string[0]);
            }
        }

        public void Dispose()
        {
        }
    }
}

namespace Cuyahoga.Web.Util
{
    public class UrlHelper
    {
        public static string GetUrlFromSection(Section section)
        {
            return HttpContext.Current.Request.ApplicationPath.TrimEnd('/') + "/section.aspx/" + section.Id;
        }
    }
}
