using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace FennoVex.ApiShared.DTO
{
	/// <summary>
	///     Server settings
	/// </summary>
	[Description("Server settings")]
	public class Settings
	{
		/// <summary>
		///     Minimum outgoing transaction amount
		/// </summary>
		[Description("Minimum outgoing transaction amount")]
		public decimal MinOutAmount { get; set; }

		/// <summary>
		///     Minimum incoming transaction amount
		/// </summary>
		[Description("Minimum incoming transaction amount")]
		public decimal MinInAmount { get; set; }

		/// <summary>
		///     Refferal reward, %
		/// </summary>
		[Description("Refferal reward, %")]
		public decimal ReferralReward { get; set; }

		/// <summary>
		///     Count of Recommended Confirmations for transaction
		/// </summary>
		[Description("Count of Recommended Confirmations for transaction")]
		public int ConfirmationsRecommended { get; set; }

		/// <summary>
		///     Maximum deposit amount
		/// </summary>
		[Description("Maximum deposit amount")]
		public decimal MaxDepositSum { get; set; }

		/// <summary>
		///     Maximum withdrawal amount
		/// </summary>
		[Description("Maximum withdrawal amount")]
		public decimal MaxWithdrawSum { get; set; }

		/// <summary>
		///     Minimum withdrawal amount
		/// </summary>
		[Description("Minimum withdrawal amount")]
		public decimal MinWithdrawSum { get; set; }

		/// <summary>
		///     Maximum fiat purchase sum
		/// </summary>
		[Description("Maximum fiat purchase sum")]
		public decimal MaxFiatPurchaseSum { get; set; }

		/// <summary>
		///     Maximum rate deviation between user and system max rates
		/// </summary>
		[Description("Maximum rate for exchange order")]
		public decimal MaxFXPeopleRate { get; set; }


		/// <summary>
		///     Minimum fiat purchase sum
		/// </summary>
		[Description("Minimum fiat purchase sum")]
		public decimal MinFiatPurchaseSum { get; set; }

		/// <summary>
		///     Promo site url
		/// </summary>
		[Description("Url of promo site")]
		public string PromoSiteUrl { get; set; }

		/// <summary>
		///     Telegram chat
		/// </summary>
		[Description("Url of telegram chat")]
		public string TelegramChat { get; set; }

		/// <summary>
		/// Plain string contact details passed to the client as-is.
		/// </summary>
		public string SupportEmail { get; set; }

		public string SupportTelegramChannel { get; set; }

		/// <summary>
		/// HockeyApp id.
		/// </summary>
		[Description("Id of hockey app")]
		public string HockeyAppId { get; set; }

		/// <summary>
		///     Interval for data update in info messages (hh:mm:ss)
		/// </summary>
		[Description("Interval for data update in info messages (hh:mm:ss)")]
		public TimeSpan InfoMessagesDataUpdateInterval { get; set; }

		/// <summary>
		///     Interval for collection update in info messages
		/// </summary>
		[Description("Interval for collection update in info messages (hh:mm:ss)")]
		public TimeSpan InfoMessagesCollectionUpdateInterval { get; set; }

		/// <summary>
		///     Indicates whether support chat is available or not
		/// </summary>
		[Description("Support chat is available")]
		public bool SupportChatEnabled { get; set; }

		/// <summary>
		///     Help site
		/// </summary>
		[Description("Url of help page")]
		public string HelpPageUrl { get; set; }

		/// <summary>
		///     Gets challenges that were setup for user
		/// </summary>
		[Description("Challenges that were setup for user")]
		public IEnumerable<string> Challenges { get; set; }

		/// <summary>
		///     Min order purchase sum as the counter currency
		/// </summary>
		[Description("Min order purchase sum as the counter currency")]
		public decimal MinOrderBuySum { get; set; }
	}
}
