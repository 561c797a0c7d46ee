/*
 * Turns a finished-transfer message into the text shown in a dialog. Declined transfers whose
 * error source is Xpay map codes 0 and 1 to localized texts. Other declines try an acquirer-error
 * text from settings first, then a fixed table of codes, then a fallback built from the server
 * message, and the code is appended in parentheses. Error transfers cast their arguments to a
 * TransferErrorResponseException and combine its code and message the same way. All fixed wording
 * is fetched by key through TextSource.
 */
using System;
using System.Linq;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.MvvmCore.Messages;
using FennoVex.Core.SAL.Implementation.Exceptions;
using FennoVex.Core.BLL.Abstraction.Services;
using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore
{
    public class TransferMessagesGenerator : BaseService, ITransferMessagesGenerator
    {
        /// <summary>
        /// Used only for the 920266 text to stamp the current UTC time, with a two-digit year and
        /// hundredths of a second.
        /// </summary>
        private const string dateFormat = "dd/MM/yy HH:mm:ss.ff";

        private ISettingsService _settingsService;
        public TransferMessagesGenerator(IMvxMessenger mvxMessenger, ISettingsService settingsService, IBuildConfiguration buildConfiguration) : 
            base(mvxMessenger, buildConfiguration)
        {
            _settingsService = settingsService;
        }

        public string GenerateDeclinedDialogMessage(TransactionFinishedMessage message)
        {
            // Throws InvalidCastException unless Args is a DeclinedTransferStatusModel, so only
            // declined messages may be passed here.
            DeclinedTransferStatusModel declined = (DeclinedTransferStatusModel)message.Args;
            int declinedErrorCode = declined.ErrorCode;
            string declinedMessage = declined.ErrorMessage;

            // Xpay declines skip the settings overrides and the acquirer code table entirely.
            if (declined.ErrorSource == TransferErrorSource.Xpay)
            {
                return GenerateFennoVexDeclinedMessage(declined);
            }

            return GenerateDeclinedMessage(declinedErrorCode, declinedMessage);
        }

        private string GenerateFennoVexDeclinedMessage(DeclinedTransferStatusModel declinedModel)
        {
            int errorCode = declinedModel.ErrorCode;
            string messageToReturn = string.Empty;
            string verificationDelayMessage;
            TimeSpan delay;

            // Code 0 builds the incomplete-verification text, code 1 gives the unsuitable-card
            // text, and any other code returns an empty string with no code appended.
            switch (declinedModel.ErrorCode)
            {
                case 0:
                    delay = declinedModel.Delay;

                    // Only the Minutes and Seconds components are passed, so hours are dropped: a
                    // delay of 1h 02m 05s gives 2 and 5. A zero or negative delay inserts an empty
                    // string.
                    verificationDelayMessage = delay > TimeSpan.Zero ?
                        TextSource.GetText("VerificationDelayMessage", delay.Minutes, delay.Seconds) : String.Empty;

                    messageToReturn = TextSource.GetText("VerificationIsNotComplited", verificationDelayMessage); break;
                case 1: messageToReturn = TextSource.GetText("UnsuitableCard"); break;
                default: messageToReturn = string.Empty; break;
            }

            return messageToReturn;
        }

        private string GetCustomErrorText(string ErrorCode)
        {
            // Codes are compared as strings and the first matching row wins. A row with empty Text
            // counts as no override for the callers.
            var customRow = _settingsService.AcquirerErrors.FirstOrDefault(x => object.Equals(x.Code, ErrorCode));
            if(customRow != null)
                return customRow.Text;
            return "" ;
        }

        private string AddCodeToText(string errorCode, string errorMessage)
        {
            // For example, ("56051", "Insufficient funds") gives "Insufficient funds (56051)". A
            // null or empty code leaves the message unchanged.
            var codeText = string.IsNullOrEmpty(errorCode) ? "" : " (" + errorCode + ")";
            return errorMessage + codeText;
        }

        private string GenerateDeclinedMessage(int declinedErrorCode, string declinedMessage)
        {
             // A settings text for this code overrides every entry in the table below.
             string messageToReturn = GetCustomErrorText(declinedErrorCode.ToString());
            if(!string.IsNullOrEmpty(messageToReturn))
            {
                return AddCodeToText(declinedErrorCode.ToString(), messageToReturn);
            }
            switch (declinedErrorCode)
            {
                case 920266: messageToReturn = TextSource.GetText("TransferDeclinedCode920266", _settingsService.SupportEmail, DateTime.UtcNow.ToString(dateFormat)); break;
                // These codes yield an empty text, but the code is still appended at the end, so
                // the result is " (56065)" or " (56096)".
                case 56065: messageToReturn = ""; break;
                case 56096: messageToReturn = ""; break;
                case 56197: messageToReturn = TextSource.GetText("Uncorrect3DsCode"); break;
                case 56051: messageToReturn = TextSource.GetText("InsufficientFunds"); break;
                case 920006: messageToReturn = TextSource.GetText("UnsuitableCard"); break;
                case 920056: messageToReturn = TextSource.GetText("UnsuitableCard"); break;
                case 920302: messageToReturn = TextSource.GetText("UnsuitableCard"); break;
                case 56014: messageToReturn = TextSource.GetText("UnsuitableCard"); break;
                case 100070: messageToReturn = TextSource.GetText("UnstableVPN"); break;
                // The ?? binds tighter than ?:, so it guards only the generic TransferDeclinedCode
                // branch. The server message is inserted into the TransferDeclinedMessageCode
                // template.
                default: messageToReturn = !string.IsNullOrWhiteSpace(declinedMessage) ?
                        string.Format(TextSource.GetText("TransferDeclinedMessageCode"), declinedMessage) : TextSource.GetText("TransferDeclinedCode") ?? "";
                    break;
            }

            return AddCodeToText(declinedErrorCode.ToString(), messageToReturn);
        }

        public string GenerateErrorDialogMessage(TransactionFinishedMessage message)
        {
            // Throws if Args is not a TransferErrorModel or if its Exception is not a
            // TransferErrorResponseException.
            var transferError = (TransferErrorResponseException)((TransferErrorModel)message.Args).Exception;
            var errorMessage = transferError.TransferErrorDto.Message;
            var errorCode = transferError.TransferErrorDto.Code;

            string messageToReturn = "";

            // Without a code, the generic text is used, followed by a space and the server message
            // when one exists.
            if (string.IsNullOrWhiteSpace(errorCode))
            {
                if (string.IsNullOrWhiteSpace(errorMessage))
                {
                    messageToReturn = TextSource.GetText("TransferError");
                }
                else
                {
                    messageToReturn = TextSource.GetText("TransferError") + " " + errorMessage;
                }
            }
            else
            {

                // Only a settings override gets the code in parentheses. Otherwise the server
                // message goes into a template, or the code follows the generic text after a
                // single space.
                messageToReturn = GetCustomErrorText(errorCode);
                if(!string.IsNullOrEmpty(messageToReturn))
                {
                    messageToReturn = AddCodeToText(errorCode, messageToReturn);
                }
                else if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    messageToReturn = TextSource.GetText("TransferErrorMessageCode", errorMessage);
                }
                else
                {
                    messageToReturn = TextSource.GetText("TransferErrorCode") + " " + errorCode;
                }
            }

            return messageToReturn;
        }
    }
}
