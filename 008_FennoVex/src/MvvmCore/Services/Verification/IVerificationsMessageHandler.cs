/*
 * Handles incoming message content passed as one string.
 */
namespace MvvmCore.Services.Verification
{
    public interface IVerificationsMessageHandler
    {
        void Handle(string messageContent);
    }
}
