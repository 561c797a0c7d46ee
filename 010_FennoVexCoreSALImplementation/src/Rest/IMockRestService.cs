using FennoVex.Core.SAL.Abstraction.Rest;

namespace FennoVex.Core.SAL.Implementation.Rest
{
    /// <summary>
    /// A REST service that answers without a server.
    /// </summary>
    public interface IMockRestService : IRestService
    {
    }
}
