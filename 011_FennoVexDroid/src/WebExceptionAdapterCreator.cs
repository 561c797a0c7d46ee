using System.Net;

using FennoVex.Core.SAL.Abstraction.Exceptions.WebException;

namespace FennoVex.Droid
{
    /// <summary>
    /// Reads a web exception's status: a trust failure is reported as such, anything else as
    /// Default.
    /// </summary>
    public class WebExceptionAdapterCreator : IWebExceptionAdapterCreator
    {
        public IWebExceptionAdapter Create(WebException webException)
        {
            return new WebExceptionAdapter(webException);
        }

        private class WebExceptionAdapter : IWebExceptionAdapter
        {
            public WebExceptionAdapter(WebException webException)
            {
                Status = webException?.Status == WebExceptionStatus.TrustFailure
                    ? WebExceptionAdaptingStatus.TrustFailure
                    : WebExceptionAdaptingStatus.Default;
            }

            public WebExceptionAdaptingStatus Status { get; }
        }
    }
}
