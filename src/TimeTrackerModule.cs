/*
 * Implements a content-management module that turns the request path into a current action plus
 * record IDs, maps that action to a user control, and works out at construction time whether the
 * install counts as licensed. The constructor stores the session manager and user service and
 * reads the license file. The ParsePathInfo and ReadSectionSettings overrides fill the fields that
 * the view controls read back through the read-only properties. The licensing result sets the
 * display title, decides whether ShowAdvertisement shows its literal, and is the starting point
 * for UserIsLicensed, which can still admit the admin account.
 */
using System;
using System.Web;
using System.Web.UI;

using Castle.Facilities.NHibernateIntegration;
using Cuyahoga.Core.Domain;
using Cuyahoga.Core.Service.Membership;
using Cuyahoga.Core;

using Infralution.Licensing;
using System.Web.UI.WebControls;

namespace Weltara.TimeTracker
{
    public class TimeTrackerModule : ModuleBase, INHibernateModule
    {
        #region privates

        /// <summary>
        /// Serves two purposes: a license only counts if its expiry date is later than this, and
        /// the evaluation period is counted from it.
        /// </summary>
        private readonly DateTime RELEASE_DATE = new DateTime(2008, 3, 22);
        /// <summary>
        /// Added to RELEASE_DATE to get the end of the evaluation period used when no license file
        /// is found.
        /// </summary>
        private const int EVALUATION_DAYS_LENGTH = 175;

        /// <summary>
        /// Passed to the license provider together with LICENSE_PARAMETERS, and repeated in the
        /// error and license-type texts so the user knows which file to fix or remove.
        /// </summary>
        private const string LICENSE_FILE = "TTLicense.Config";

        /// <summary>
        /// Parsed from the license's product info; left at DateTime.MinValue in both evaluation
        /// branches.
        /// </summary>
        private DateTime _licensedUntil;

        /// <summary>
        /// Handed as-is to EncryptedLicenseProvider.GetLicense; the module does not read any of its
        /// parts itself.
        /// </summary>
        private const string LICENSE_PARAMETERS = "<LicenseParameters>\r\n"
                                    + "            <RSAKeyValue>\r\n"
                                        + "                <Modulus>"
                                            + "z7ijwu7osE4HcGZH7+PhOYw3WuZp/+1szNEjrEo61WVO2sklsdVJpjShXPzUDjlDDvnIFZo4d0l8IFswCYleRS+5PVOkqH0OnAHOSIvoHMNxRyKi9klj7ZD55sKfDJu17MUsjLFLc741B8EvQ3dXPLQoTc+TF5mKOm6o8BnrSuU="
                                        + "</Modulus>\r\n"
                                        + "                <Exponent>"
                                            + "AQAB"
                                        + "</Exponent>\r\n"
                                    + "            </RSAKeyValue>\r\n"
                                    + "            <DesignSignature>"
                                        + "NqPti5+oayvPPlaETb5gNi9u32sze0o9AhlVEtWm3rfo3gGV/jKXDqQBd9Icy9xgfrEOVKvCyrhnCUEowQDOBPaVMiDqdm9UBRM/KAQt4kUAb2bhl8W47R09bikvahfJWfP+zyic3oin61B1jvuI2CSYjiRi4a5Qz2hudDP5MxM="
                                    + "</DesignSignature>\r\n"
                                    + "            <RuntimeSignature>"
                                        + "lL2tfh7eUgkZS+I0/yoRowAP7p++zXma4JgO/Npf0QXnbBy3pKw+B5U9jtfwydKleM22Wgk/KBG5uyYXWaJeG/Pe6I29uLD1s5uo+Y9EzVaXDdi9HMQwIIvrv7dcgZlPPkzmkSm1X3uqfHl9R4+NfP9noDBKiQBVSWkem/iH87E="
                                    + "</RuntimeSignature>\r\n"
                                    + "            <KeyStrength>"
                                        + "7"
                                    + "</KeyStrength>\r\n"
                                + "        </LicenseParameters>";

        /// <summary>
        /// Set only by ParsePathInfo for ViewInvoice, EditInvoice and CreateInvoice when the path
        /// has a third segment; it is never reset to false.
        /// </summary>
        private bool _autoAction = false;

        private bool _isLicensed = false;
        private EncryptedLicense _license;

        /// <summary>
        /// Unlike the ID fields below it starts at 0; ParsePathInfo sets it only for CreateExpense
        /// (-1) and EditExpense (parsed).
        /// </summary>
        private int _expenseID;

        /// <summary>
        /// For these IDs, -1 stands for no record or a new one; ParsePathInfo resets some of them
        /// to -1 for the Create actions.
        /// </summary>
        private int _billableItemID = -1;
        private int _projectID = -1;
        private int _contactID = -1;
        private int _clientID = -1;
        private int _invoiceID = -1;
        private int _timeEntryID = -1;
        /// <summary>
        /// Filled by ReadSectionSettings from the ISSUETRACKER_SECTION setting; stays -1 when that
        /// setting is absent.
        /// </summary>
        private int _issueTrackerSectionID = -1;
        private int _vendorID = -1;

        private ISessionManager _sessionManager;
        private IUserService _userService;

        private string _identifier;

        // view
        private string _viewFeature;

        private string _licenseType;
        private string _licensedToCompany;

        /// <summary>
        /// Starts as TimeEntryAll in the constructor and is replaced by ParsePathInfo; its name
        /// picks the .ascx control in CurrentViewControlPath.
        /// </summary>
        private TimeTrackerModuleAction _currentAction;
        #endregion

        #region publics

        public bool AutoAction
        {
            get
            {
                return _autoAction;
            }
        }

        public bool IsLicensed
        {
            get
            {
                return _isLicensed;
            }
        }

        /// <summary>
        /// True for any ID of zero or above, so only the -1 that ReadSectionSettings writes for a
        /// missing setting turns it off.
        /// </summary>
        public bool UsingIssueTracker
        {
            get
            {
                return _issueTrackerSectionID >= 0;
            }
        }

        public DateTime LicensedUntil
        {
            get
            {
                return _licensedUntil;
            }
        }

        public DateTime ReleaseDate
        {
            get
            {
                return RELEASE_DATE;
            }
        }

        /// <summary>
        /// Throws when no license file was loaded, as in both evaluation branches; check IsLicensed
        /// first, and note an expired license still has a non-null value here.
        /// </summary>
        public EncryptedLicense License
        {
            get
            {
                if (_license != null)
                {
                    return _license;
                }
                else
                {
                    throw new NullReferenceException("No license found to read from - please use 'if IsLicensed' before reading from the license");
                }
            }
        }

        public int ProjectID
        {
            get
            {
                return _projectID;
            }
        }

        public int BillableItemID
        {
            get
            {
                return _billableItemID;
            }
        }

        public int ContactID
        {
            get
            {
                return _contactID;
            }
        }

        public int ClientID
        {
            get
            {
                return _clientID;
            }
        }

        public int TimeEntryID
        {
            get
            {
                return _timeEntryID;
            }
        }

        public int ExpenseID
        {
            get
            {
                return _expenseID;
            }
        }

        public int InvoiceID
        {
            get
            {
                return _invoiceID;
            }
        }

        public int IssueTrackerSectionID
        {
            get
            {
                return _issueTrackerSectionID;
            }
        }

        /// <summary>
        /// The only ID with a setter, so code outside ParsePathInfo can change which vendor is
        /// shown.
        /// </summary>
        public int VendorID
        {
            get
            {
                return _vendorID;
            }
            set
            {
                _vendorID = value;
            }
        }

        public ISessionManager SessMgr
        {
            get
            {
                return _sessionManager;
            }
        }

        public IUserService UserService
        {
            get
            {
                return _userService;
            }
        }

        public string Identifier
        {
            get
            {
                return _identifier;
            }
        }

        public string ViewFeature
        {
            get
            {
                return _viewFeature;
            }
        }

        public string CompanyName
        {
            get
            {
                return _licensedToCompany;
            }
        }

        public string LicenseType
        {
            get
            {
                return _licenseType;
            }
        }

        public string LicenseFile
        {
            get
            {
                return LICENSE_FILE;
            }
        }
        #endregion

        #region ctor
        /// <summary>
        /// Licensing is checked here, so IsLicensed, LicenseType, CompanyName and the display title
        /// are ready before any path parsing or section settings are read.
        /// </summary>
        public TimeTrackerModule(ISessionManager sessionManager, IUserService userService)
        {
            _sessionManager = sessionManager;
            _userService = userService;
            _currentAction = TimeTrackerModuleAction.TimeEntryAll;
            CheckAndReadLicensing();
        }
        #endregion

        #region public methods

        public User GetUserById(int userId)
        {
            return _userService.GetUserById(userId);
        }

        /// <summary>
        /// Reads ModuleParams after the base call; the first segment names the action,
        /// case-insensitively, and later segments carry IDs. For example "EditContact/12" gives
        /// action EditContact with _contactID 12, and "CreateContact" gives EditContact with
        /// _contactID -1. With no segments the action stays TimeEntryAll.
        /// </summary>
        protected override void ParsePathInfo()
        {
            base.ParsePathInfo();

            if (ModuleParams.Length > 0)
            {
                try
                {
                    _currentAction = (TimeTrackerModuleAction)Enum.Parse(typeof(TimeTrackerModuleAction), ModuleParams[0], true);
                    // Several actions are rewritten so that one edit control serves both create
                    // and edit; the matching ID is then -1 to mark a new record.
                    switch (_currentAction)
                    {
                        case TimeTrackerModuleAction.NewTask:
                            this._currentAction = TimeTrackerModuleAction.EditTask;
                            break;
                        case TimeTrackerModuleAction.NewTimeEntry:
                            _currentAction = TimeTrackerModuleAction.EditTimeEntry;
                            break;
                        case TimeTrackerModuleAction.Management:
                        case TimeTrackerModuleAction.ViewVendors:
                            _currentAction = TimeTrackerModuleAction.ViewVendors;
                            break;
                        case TimeTrackerModuleAction.CreateContact:
                            _contactID = -1;
                            _currentAction = TimeTrackerModuleAction.EditContact;
                            break;
                        case TimeTrackerModuleAction.EditContact:
                        case TimeTrackerModuleAction.ViewContact:
                            _contactID = Int32.Parse(ModuleParams[1]);
                            break;
                        case TimeTrackerModuleAction.CreateClient:
                            _clientID = -1;
                            _currentAction = TimeTrackerModuleAction.EditClient;
                            break;
                        case TimeTrackerModuleAction.EditClient:
                        case TimeTrackerModuleAction.ViewClient:
                            _clientID = Int32.Parse(ModuleParams[1]);
                            break;
                        case TimeTrackerModuleAction.CreateVendor:
                            _vendorID = -1;
                            _currentAction = TimeTrackerModuleAction.EditVendor;
                            break;
                        case TimeTrackerModuleAction.ViewVendor:
                        case TimeTrackerModuleAction.EditVendor:
                            _vendorID = Int32.Parse(ModuleParams[1]);
                            break;
                        case TimeTrackerModuleAction.ViewInvoice:
                        case TimeTrackerModuleAction.EditInvoice:
                            // A third segment of any value switches on AutoAction; its content is
                            // not read.
                            _invoiceID = Int32.Parse(ModuleParams[1]);
                            if (ModuleParams.Length >= 3)
                            {
                                _autoAction = true;
                            }
                            break;
                        // Needs at least three segments: an identifier string, the invoice ID and,
                        // when there are exactly four segments, the billable item ID; with three
                        // it means a new item (-1). For example "EditBillableItem/x/5/7" gives
                        // invoice 5, item 7.
                        case TimeTrackerModuleAction.EditBillableItem:
                            _identifier = ModuleParams[1];
                            _invoiceID = Int32.Parse(ModuleParams[2]);
                            if (ModuleParams.Length == 4)
                            {
                                _billableItemID = Int32.Parse(ModuleParams[3]);
                            }
                            else
                            {
                                _billableItemID = -1;
                            }
                            break;
                        // Placed before other cases but still only catches values not listed
                        // elsewhere; those keep their parsed action and touch no fields.
                        case TimeTrackerModuleAction.TimeEntryAll:
                        default:
                            break;
                        case TimeTrackerModuleAction.CreateExpense:
                            _currentAction = TimeTrackerModuleAction.EditExpense;
                            _expenseID = -1;
                            break;
                        case TimeTrackerModuleAction.EditExpense:
                            _expenseID = Int32.Parse(ModuleParams[1]);
                            break;
                        case TimeTrackerModuleAction.EditTimeEntry:
                            // Only exactly two segments parse an ID; one segment, or more than
                            // two, leave _timeEntryID at -1 as a new entry.
                            if (ModuleParams.Length == 2)
                                _timeEntryID = Int32.Parse(ModuleParams[1]);
                            else
                                _timeEntryID = -1;
                            break;
                        case TimeTrackerModuleAction.EditProject:
                        case TimeTrackerModuleAction.ViewProjectOverview:
                        case TimeTrackerModuleAction.ViewProjectByServiceType:
                        case TimeTrackerModuleAction.ViewProjectByUser:
                        case TimeTrackerModuleAction.ViewProjectTime:
                        case TimeTrackerModuleAction.ViewProjectExpenses:
                        case TimeTrackerModuleAction.ViewProjectInvoices:
                            // All project views share this ID; a missing second segment throws
                            // IndexOutOfRangeException, which the general catch below wraps.
                            _projectID = Int32.Parse(ModuleParams[1]);
                            break;
                        case TimeTrackerModuleAction.CreateInvoice:
                            _projectID = Int32.Parse(ModuleParams[1]);
                            if (ModuleParams.Length >= 3)
                            {
                                _autoAction = true;
                            }
                            break;
                        case TimeTrackerModuleAction.View:
                            // With no second segment the feature falls back to "default"; more
                            // than two segments also give "default".
                            if (ModuleParams.Length == 2)
                                _viewFeature = ModuleParams[1];
                            else
                                _viewFeature = "default";
                            break;
                    }//switch
                }
                catch (ArgumentException ex)
                {
                    // Enum.Parse throws ArgumentException for an unknown action name, so this
                    // message names the bad segment; this clause must stay before the general one,
                    // or C# will not compile it.
                    throw new Exception("Error when parsing module action: " + ModuleParams[0], ex);
                }
                catch (Exception ex)
                {
                    // Catches FormatException from Int32.Parse and missing segments, and reports
                    // the whole path instead of one segment.
                    throw new Exception("Error when parsing module parameters: " + ModulePathInfo, ex);
                }
            }
        }


        /// <summary>
        /// Builds the control path from the enum name, so each action value needs a matching .ascx
        /// file; for example EditContact gives the root path plus "EditContact.ascx".
        /// </summary>
        public override string CurrentViewControlPath
        {
            get
            {
                string RootPath = "Modules/Weltara-TimeTracker/";
                return RootPath + _currentAction.ToString() + ".ascx";

            }
        }

        public override void ReadSectionSettings()
        {
            base.ReadSectionSettings();
            // A present but non-numeric setting makes Convert.ToInt32 throw, with no fallback to
            // -1.
            if (Section.Settings["ISSUETRACKER_SECTION"] != null)
            {
                _issueTrackerSectionID = Convert.ToInt32(Section.Settings["ISSUETRACKER_SECTION"]);
            }
            else
            {
                _issueTrackerSectionID = -1;
            }
        }
        #endregion

        #region licensing code

        /// <summary>
        /// Has two main branches: a license file found by the provider is checked against
        /// RELEASE_DATE, otherwise the evaluation period decides. Either way it ends by setting the
        /// display title from the result.
        /// </summary>
        void CheckAndReadLicensing()
        {
            EncryptedLicenseProvider elp = new EncryptedLicenseProvider();
            
            EncryptedLicense el = (EncryptedLicense)elp.GetLicense(LICENSE_PARAMETERS,LICENSE_FILE);
            if (el != null)
            {
                _license = el;
                // The expiry date is read from ten characters starting at index 2 of ProductInfo,
                // and the company name from index 2 + 1 + 10 + 1 = 14 to the end, so indexes 12
                // and 13 are skipped. A ProductInfo shorter than twelve characters makes Substring
                // throw ArgumentOutOfRangeException, not the message below.
                int realStart = 2;
                int realDateLength = 10;
                DateTime dt;
                if (DateTime.TryParse(el.ProductInfo.Substring(realStart, realDateLength), out dt))
                {

                    _licensedUntil = dt;
                    _licensedToCompany = el.ProductInfo.Substring((realStart + 1 + realDateLength + 1));
                }
                else
                {
                    // A loaded license whose date cannot be parsed stops construction of the
                    // module with this exception.
                    throw new Exception("Error reading license info - please fix, remove or request a new license file: [" + LICENSE_FILE + "]");
                }

                // The comparison is strict: a license expiring exactly on RELEASE_DATE does not
                // cover this release.
                if (RELEASE_DATE < _licensedUntil)
                {
                    _isLicensed = true;
                    _licenseType = "Professional License";
                }
                else
                {
                    _isLicensed = false;
                    _licenseType = "YOU ARE NOT LICENSED FOR THIS RELEASE with this LICENSE - EITHER USE THE PREVIOUS RELEASE THAT WORKED, BUY A NEW LICENSE OR TRY REMOVING (or Renaming) the license file: " + LICENSE_FILE;
                }
            }
            else // pre-release evaluation
            {
                // Uses local time. For example, 100 days after RELEASE_DATE is before the 175-day
                // limit, so the module counts as licensed; on day 175 or later it falls to the
                // Standard (Free) branch.
                DateTime now = DateTime.Now;
                DateTime relDatePlus = RELEASE_DATE.AddDays(EVALUATION_DAYS_LENGTH);

                if (now < relDatePlus)
                {
                    _isLicensed = true;
                    _licensedToCompany = "[Your Company Name Here]";
                    // The date shown is the same RELEASE_DATE plus 175 days that was compared
                    // above.
                    _licenseType = "Professional Evaluation expiring: " + RELEASE_DATE.AddDays((double)EVALUATION_DAYS_LENGTH).ToShortDateString();
                    _licensedUntil = DateTime.MinValue;
                }
                else
                {
                    _licensedToCompany = "[Your Company Name Here]";
                    _licenseType = "Standard (Free) - (Professional Evaluation expired on: " + RELEASE_DATE.AddDays((double)EVALUATION_DAYS_LENGTH).ToShortDateString() + ")";
                    _licensedUntil = DateTime.MinValue;
                    _isLicensed = false;
                }
            }

            // Reads the property, not the field, but both give the same value here; a licensed
            // title uses CompanyName, which can be the placeholder text from the evaluation
            // branch.
            if (IsLicensed)
            {
                base.DisplayTitle = CompanyName + " TimeTracker";
            }
            else
            {
                base.DisplayTitle = "Weltara TimeTracker";
            }
        }

        /// <summary>
        /// Returns the module-wide flag if it is set; otherwise only a user named exactly "admin"
        /// is let through. That call also sets _isLicensed and the company text on this instance,
        /// so IsLicensed and ShowAdvertisement change for any later calls on it.
        /// </summary>
        public bool UserIsLicensed(User currentUser)
        {
            if (IsLicensed)
            {
                return true;
            }
            else
            {
                // The comparison is case-sensitive, and a null currentUser throws
                // NullReferenceException here, though only when the module is unlicensed.
                if (currentUser.UserName == "admin")
                {
                    _isLicensed = true;
                    _licensedToCompany = "Your Company Name Here [ADMIN USER]";
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Depends on IsLicensed at call time, so calling it after UserIsLicensed has admitted the
        /// admin user hides the literal.
        /// </summary>
        public void ShowAdvertisement(Literal adArea)
        {
            if (!IsLicensed)
            {
                // Sets the literal's text only in this branch; when licensed the old text stays
                // but the control is hidden.
                adArea.Text = "<span style='color: #ccc; margin: 0 auto;'>"
                    + "<hr />"
                    + "<a style='color: #aaa;' href='http://www.Weltara.example'>http://www.Weltara.example</a> - web time tracker and issue tracker for Windows .NET"
                    + "</span>";
                adArea.Visible = true;
            }
            else
            {
                adArea.Visible = false;
            }
        }

        #endregion
    }
}
