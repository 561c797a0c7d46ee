using FennoVex.Core.BLL.Abstraction;

namespace FennoVex.Core.BLL.Implementation.Services
{
    /// <summary>
    /// Applies the password rule shared with the API.
    /// </summary>
    public class PasswordValidationService : IPasswordValidationService
    {
        public bool Validate(string password)
        {
            return FennoVex.ApiShared.Services.PasswordValidator.Validate(password);
        }
    }
}
