/*
 * Takes the first run of digits in a message as VerificationCode; null or empty input leaves the
 * previous code unchanged.
 */
using System.Text.RegularExpressions;

namespace MvvmCore.Services.Verification.MessageParser
{
    public class VerificationSmsParser : IVerificationMessageParser
    {
        public string VerificationCode { get; private set; }

        public void ParseVerificationMessage(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                return;
            }
            // "Code 4821 expires" yields "4821", and text with no digits yields an empty string.
            VerificationCode = Regex.Match(message, @"\d+").Value;
        }
    }
}
