/*
 * Contract for per-user data and actions: remembered credentials and current user, paged
 * transaction history, credit cards looked up by number or as the last used one, push-notification
 * token saving, reading and sending, support messages with attached files and their limits, the
 * phone number, and the crypto wallet for a currency. Card and token storage calls are
 * synchronous, while the calls that return or await a Task are asynchronous.
 */
namespace FennoVex.Core.BLL.Abstraction
{
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using FennoVex.Core.BLL.Abstraction.Models;
    using System.Threading;
    using FennoVex.ApiShared.DTO;
    using FennoVex.Core.BLL.Abstraction.Models;
    using Currency = FennoVex.Core.BLL.Abstraction.Models.Currency;
    using CryptoWallet = FennoVex.Core.BLL.Abstraction.Models.CryptoWallet;

    public interface IUserService
	{
        string RememberedCredentials { get; set; }

        string CurrentUser { get; set; }

        /// <summary>
        /// Pages through the history by the skip and take counts.
        /// </summary>
        Task<List<TransactionInfo>> GetTransactionsHistory(int skip, int take);

        void SaveCreditcard(Creditcard card);

        long RememberedWithdrawNumber { get; set; }

        /// <summary>
        /// Get credit card by zhe card number
        /// </summary>
        Creditcard GetCreditcard(long number);

        Creditcard GetLastUsedCreditcard();

        /// <summary>
        /// Remove credit card
        /// </summary>
        void RemoveCreditcard(Creditcard creditcard);

        void RemoveLastUsedCreditcard();

        void RemoveAllCreditcards();

        Task ClearUserData();

        Task SendPushNotificationToken(string token);

        void SavePushNitificationToken(string token);

        string GetPushNitificationToken();

        Task SendMessageToSupport(string message,string email, byte[][] files);

        Task<AttachmentLimits> GetAttachmentLimits();

        string GetPhoneNumber();

        /// <summary>
        /// The cancellation token defaults to none, so callers may leave it out.
        /// </summary>
        Task<CryptoWallet> GetCryptoWalletAsync(Currency currentCurrency, CancellationToken ct = default);

        void SetPhoneNumber(string phoneNumber);
    }
}
