using System;

using FennoVex.Core.AL.Abstraction.ReportService;

using Microsoft.AppCenter.Crashes;

namespace FennoVex.Droid
{
    /// <summary>
    /// Reports handled exceptions to App Center.
    /// </summary>
    public class AppCenterErrorTracker : IErrorTracker
    {
        public void RegisterException(Exception exception)
        {
            Crashes.TrackError(exception);
        }
    }
}
