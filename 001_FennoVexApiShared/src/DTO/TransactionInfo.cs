using System;
using System.ComponentModel;

namespace FennoVex.ApiShared.DTO
{
	/// <summary>
	///     All type transactions
	/// </summary>
	[Description("All type transactions")]
	public class TransactionInfo
	{
		/// <summary>
		///     Transaction Id
		/// </summary>
		[Description("Transaction Id")]
		public int Id { get; set; }

		/// <summary>
		///     Transaction type discriminator
		/// </summary>
		[Description("Transaction type")]
		public TransactionType TransactionType { get; set; }

		/// <summary>
		///     Transaction created date
		/// </summary>
		[Description("Transaction created RFC 3339 5.6 date-time")]
		public DateTime Created { get; set; }

		/// <summary>
		///     Amount BTC
		/// </summary>
		[Description("Amount BTC")]
		public decimal Amount { get; set; }

		/// <summary>
		/// Currency code as text, unlike the Currency enum further down.
		/// </summary>
		[Description("CurrencyCode")]
		public string SourceCode { get; set; }

		/// <summary>
		///     Amount currency
		/// </summary>
		[Description("Amount currency")]
		public decimal SourceAmount { get; set; }

		/// <summary>
		///     Payment card type
		/// </summary>
		[Description("Payment card type")]
		public string PaymentType { get; set; }

		/// <summary>
		///     Sub payment type
		/// </summary>
		[Description("Sub payment type")]
		public string SubPaymentType { get; set; }

		/// <summary>
		///     Transaction status
		/// </summary>
		[Description("Transaction status")]
		public string Status { get; set; }

		/// <summary>
		///     Recipient address
		/// </summary>
		[Description("Recipient address")]
		public string Recipient { get; set; }

		/// <summary>
		///     Recipient address description
		/// </summary>
		[Description("Recipient address description")]
		public string RecipientDescription { get; set; }

		/// <summary>
		/// Balance after this transaction, as sent by the server.
		/// </summary>
		public decimal InstantBalance { get; set; }
		public decimal ClientFee { get; set; }
		public CurrencyCode Currency { get; set; }
		public TransferTypes TransferType { get; set; }
		public string TxId { get; set; }
		public int TotalConfirmations { get; set; }
		public string Sender { get; set; }
		public string TxKey { get; set; }
		public string TransactionPageUrl { get; set; }

		/// <summary>
		///     Related transaction id (InBoundInternal -> TransactionId for OutBoundInternal)
		/// </summary>
		public int? OriginId { get; set; }

		/// <summary>
		/// Null when there is no linked transaction.
		/// </summary>
		public decimal? RelatedAmount { get; set; }
		public decimal? RelatedBalance { get; set; }
	}

	/// <summary>
	/// Values compared against TransactionInfo.PaymentType; they are lower case, so a
	/// case-sensitive match needs that exact spelling.
	/// </summary>
	public static class PaymentTypeCollection
	{
		public static string CreditCard => "creditcard";
		public static string Reward => "reward";
		public static string Gift => "gift";
		public static string InboundExternal => "inboundexternal";
		public static string Terminal => "terminal";
		public static string Exchange => "exchange";
		public static string P2P => "p2p";
	}

	/// <summary>
	/// Values for TransactionInfo.SubPaymentType on exchange transactions; unlike
	/// PaymentTypeCollection they are PascalCase.
	/// </summary>
	public static class ExchangeSubPaymentTypeCollection
	{
		public static string BuyerInbound => "BuyerInbound";
		public static string SellerInbound => "SellerInbound";
		public static string Cancel => "Cancel";
	}
}
