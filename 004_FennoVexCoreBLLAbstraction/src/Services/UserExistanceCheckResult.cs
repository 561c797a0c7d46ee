/*
 * Immutable result of a user-existence check: a flag and an email, both set once by the
 * constructor.
 */
namespace FennoVex.Core.BLL.Abstraction.Services
{
    public class UserExistanceCheckResult
    {
        public UserExistanceCheckResult(bool isUserExists, string userEmail)
        {
            this.IsUserExists = isUserExists;
            this.UserEmail = userEmail;
        }

        public bool IsUserExists { get; }

        public string UserEmail { get; }
    }
}
