/*
 * Takes exceptions to report; AbstractReportService implements it.
 */
using System;

namespace FennoVex.Core.AL.Abstraction.ReportService
{
    public interface IErrorTracker
    {
        void RegisterException(Exception exception);
    }
}
