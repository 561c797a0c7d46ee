using System.Text.RegularExpressions;

using MvvmCore.Helpers;

namespace FennoVex.Droid.Stuff
{
    /// <summary>
    /// Checks an address against the pattern of Android's Patterns.EmailAddress: a local part, an
    /// "@" and a host with at least one dot.
    /// </summary>
    public class DroidEmailValidator : IEmailValidator
    {
        private static readonly Regex EmailAddress = new Regex(
            @"^[a-zA-Z0-9+._%\-]{1,256}@[a-zA-Z0-9][a-zA-Z0-9\-]{0,64}(\.[a-zA-Z0-9][a-zA-Z0-9\-]{0,25})+$");

        public bool ValidateEmail(string email)
        {
            return !string.IsNullOrEmpty(email) && EmailAddress.IsMatch(email);
        }
    }
}
