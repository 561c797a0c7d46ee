using Acr.UserDialogs;

namespace FennoVex.Core.BLL.Abstraction.Services.UserDialogs
{
    /// <summary>
    /// User dialogs that stay behind the PIN overlay.
    /// </summary>
    public interface IPinBlockingUserDialogs : IUserDialogs
    {
    }
}
