/*
 * Runs an incoming verification message through the injected parser and stores the resulting code
 * in settings.
 */
using System;
using FennoVex.Core.BLL.Abstraction.Services;
using MvvmCore.Services.Verification.MessageParser;

namespace MvvmCore.Services.Verification
{
    public class VerificationSmsHandler : IVerificationsMessageHandler
    {
        readonly IVerificationMessageParser _verificationMessageParser;
        readonly ISettingsService _settingsService;

        public VerificationSmsHandler(IVerificationMessageParser verificationMessageParser, ISettingsService settingsService)
        {
            _verificationMessageParser = verificationMessageParser ?? throw new ArgumentNullException(nameof(verificationMessageParser));
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
        }

        public void Handle(string messageContent)
        {
            _verificationMessageParser.ParseVerificationMessage(messageContent);
            // With VerificationSmsParser, a null or empty message stores the previously parsed
            // code again, and a message without digits stores an empty string.
            _settingsService.VerificationSmsCode = _verificationMessageParser.VerificationCode;
        }
    }
}
