using System;

namespace FennoVex.Core.AL.Abstraction.ReportService
{
    /// <summary>
    /// Base for the services that report exceptions.
    /// </summary>
    public abstract class AbstractReportService : IErrorTracker
    {
        public abstract void RegisterException(Exception ex);
    }
}
