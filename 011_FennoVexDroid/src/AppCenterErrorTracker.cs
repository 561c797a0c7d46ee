using System;

using FennoVex.Core.AL.Abstraction.ReportService;

using Microsoft.AppCenter.Crashes;

namespace FennoVex.Droid
{
    /// <summary>
    /// Reports handled exceptions to App Center. The name is spelt as Setup registers it, with a
    /// Cyrillic "с".
    /// </summary>
    public class AppCenterErrorTraсker : IErrorTracker
    {
        public void RegisterException(Exception exception)
        {
            Crashes.TrackError(exception);
        }
    }
}
