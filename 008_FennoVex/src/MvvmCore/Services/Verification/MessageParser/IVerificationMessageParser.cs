/*
 * Parses a message string and exposes a VerificationCode string property.
 */
namespace MvvmCore.Services.Verification.MessageParser
{
    public interface IVerificationMessageParser
    {
        string VerificationCode { get; }
        void ParseVerificationMessage(string message);
    }
}
