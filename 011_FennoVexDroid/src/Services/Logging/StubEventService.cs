using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Abstraction.ReportService;
using System;

namespace FennoVex.Droid.Services.Logging
{
    /// <summary>
    /// Используется для быстрой замены крашлитик сервиса по мере необходимости. 
    /// </summary>
    public class StubEventService : AbstractReportService
    {
        /// <summary>
        /// Swallows every exception, so nothing is reported while this service is registered.
        /// </summary>
        public override void RegisterException(Exception ex) { }
    }
}
