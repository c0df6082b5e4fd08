using Weltara.Core;

namespace Weltara.TimeTracker.Domain
{
    /// <summary>Domain class that represents a Project</summary>
    public class TTProject : Weltara.Core.Forum
    {
    }
}
