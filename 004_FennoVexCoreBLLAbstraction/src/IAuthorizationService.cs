/*
 * Declares sign-in by login and password, PIN or Facebook token, plus an authorized flag and
 * log-out.
 */
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction
{
    public interface IAuthorizationService
    {
        Task LoginAuthorize(string login, string password);

        Task PinAuthorize(string pin);

        Task FacebookAuthorize(string facebookToken);

        bool IsAuthorized { get; }

        void LogOut();
    }
}
