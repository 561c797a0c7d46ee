/*
 * Remote configuration values: contact and site links, minimum and maximum sums for deposits,
 * withdrawals, purchases, transfers and orders, a referral reward, a confirmation count and
 * refresh intervals.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using System;

    public class RemoteSettings
    {
        public string PromoSiteUrl { get; set; }
        public string TelegramChat { get; set; }
        public string SupportEmail { get; set; }
        public decimal MinOutAmount { get; set; }
        public decimal MinInAmount { get; set; }
        public decimal ReferralReward { get; set; }
        public decimal MaxFXPeopleRate { get; set; }
        public int ConfirmationsRecommended { get; set; }
        public decimal MaxFiatPurchaseSum { get; set; }
        public decimal MinFiatPurchaseSum { get; set; }
        public decimal MaxDepositSum { get; set; }
        public decimal MaxWithdrawSum { get; set; }
        public decimal MinWithdrawSum { get; set; }
        public decimal MinTransferSum { get; set; }
        public decimal MinOrderBuySum { get; set; }
        /// <summary>
        /// Both intervals are TimeSpan values, so the JSON must give them in a form Newtonsoft
        /// parses, such as 00:05:00.
        /// </summary>
        public TimeSpan InfoMessagesDataUpdateInterval { get; set; }
        public TimeSpan InfoMessagesCollectionUpdateInterval { get; set; }
        /// <summary>
        /// supportChatEnabled keeps its lower-case name. Newtonsoft still matches the key
        /// case-insensitively when reading, but writes it exactly as spelled.
        /// </summary>
        public bool supportChatEnabled { get; set; }

        public string HelpPageUrl { get; set; }

    }
}
