namespace Weltara.TimeTracker.Web
{
    /// <summary>The module's navigation control, declared by its views.</summary>
    public class TimeTrackerNav : System.Web.UI.UserControl
    {
    }
}
