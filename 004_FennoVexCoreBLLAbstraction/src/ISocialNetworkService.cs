/*
 * Contract that exposes only a log-out operation for a social network.
 */
namespace FennoVex.Core.BLL.Abstraction
{
    public interface ISocialNetworkService
    {
        void LogOut();
    }
}
