/*
 * Collects the route strings, request limits and HTTP header names used by the API. Only constants
 * built from V1 carry the "v1/" prefix; the rest are bare segments with no version. The double
 * limits are named after the requests they apply to, and MaxNumberOfAttachments is a count. Every
 * member is public const, so its value is copied into each assembly compiled against it, and a
 * changed value takes effect there only after that assembly is rebuilt.
 */
namespace FennoVex.ApiShared
{
	public static class FxApi1
	{
		/// <summary>
		/// Private, so only this class builds versioned strings from it. The const concatenations
		/// are evaluated at compile time.
		/// </summary>
		private const string V1 = "v1/";

		/// <summary>
		/// Resolves to "v1/user", and Account to "v1/account"; a slash between prefix and name
		/// comes only from V1.
		/// </summary>
		public const string User = V1 + "user";
		public const string Account = V1 + "account";
		/// <summary>
		/// Has no V1, so its value is the bare "registration".
		/// </summary>
		public const string Registration = "registration";
		public const string Facebook = "facebook";
		public const string Pin = "pin";
		public const string Balance = "balance";

		/// <summary>
		///     Get exchange balance for messenger
		/// </summary>
		public const string ExchangeBalance = "exchange/balance";

		public const string Transfer = "transfer";
		public const string RecentAddresses = "recentaddresses";
		public const string Code = "code";

		/// <summary>
		/// Notifications, Status, Services, Exchange, News and the other V1 constants are the only
		/// versioned roots here.
		/// </summary>
		public const string Notifications = V1 + "notifications";
		public const string Messages = "messages";
		public const string History = "history";
		public const string SetAsRead = "setAsRead";
		public const string UnreadMessagesCount = "unreadMessageCount";

		public const string Status = V1 + "status";
		public const string FX = "fx";
		public const string Settings = "settings";
		public const string ClientFee = "clientfee";

		public const string Services = V1 + "services";
		public const string Features = "features";
		public const string Exchange = V1 + "exchange";
		public const string News = V1 + "news";

		public const string OutboundTransactions = "outboundTransactions";
		public const string Reserve = "reserve";
		public const string ForgotPassword = "forgotPassword";
		public const string ChangePassword = "changePassword";
		public const string ConfirmPassword = "confirmPassword";

		/// <summary>
		/// Its value is in Pascal case, as is SystemStatus, while most segments here start
		/// lowercase. Any case-sensitive comparison would treat it as a different string.
		/// </summary>
		public const string TransactionHistory = "TransactionHistory";

		/// <summary>
		///     Get the specified transaction history of the authenticated user
		///     self, account service API
		/// </summary>
		public const string TransactionHistorySeveralAccounts = "transactionHistorySeveralAccounts";

		public const string SystemStatus = "SystemStatus";
		public const string MessagingRegistration = "messagingregistration";
		public const string EmailOrPhoneUnique = "emailOrPhoneUnique";
		public const string ReferralCodeValidity = "referralCodeValidity";
		public const string SendReferralCode = "sendReferralCode";
		public const string MyReferralCode = "myReferralCode";
		public const string HelpMe = "helpme";
		public const string Internal = "internal";
		public const string Rollback = "rollback";
		public const string Verify = "verify";

		/// <summary>
		///     Phone number verification services;
		/// </summary>
		public const string Phone = "phone";

		/// <summary>
		///     Anonymous registration from a mobile device
		/// </summary>
		public const string Anonym = "anonym";

		/// <summary>
		///     Get sms verification code
		/// </summary>
		public const string GetCode = "getCode";

		/// <summary>
		///     Public EndPoints
		/// </summary>
		public const string EndpointSystemSettings = V1 + "system";

		/// <summary>
		/// A route segment string despite its name; it is not a limit like the doubles below.
		/// </summary>
		public const string MaximumWaitTime = "maximumWaitTime";
		public const string Bank = V1 + "bank";

		public const string Bin = "binNumber";

		public const string List = "list";

		public const string AllowedPhoneCodes = "allowedPhoneCodes";

		/// <summary>
		///     Tech support
		/// </summary>
		public const string TechSupport = "techsupport";

		public const string Acquirer = "acquirer";
		public const string PNE = "pne";
		public const string Error = "error";
		public const string Terminals = "terminals";
		public const string Rates = "rates";

		/// <summary>
		///     KYC
		/// </summary>
		public const string KYC = V1 + "kyc";

		public const string Wizard = "wizard";
		public const string WizardPage = "page";
		/// <summary>
		/// Same string "status" as KycServiceStatus, so only the member name tells the two apart.
		/// </summary>
		public const string VerificationStatus = "status";

		/// <summary>
		///     KYC Service
		/// </summary>
		public const string KycService = V1 + "service";

		public const string KycServiceStatus = "status";

		public const string Purchase = "purchase";

		public const string Feedback = "feedback";

		public const string Transaction = "transaction";
		public const string Payment = "payment";
		public const string Currencies = "currencies";

		/// <summary>
		///     Authentication
		/// </summary>
		public const string Token = "token";

		public const string Refresh = "refresh";

		/// <summary>
		///     User session management
		/// </summary>
		public const string Challenge = "challenge";

		public const string Setup = "setup";

		/// <summary>
		/// For management of the list of external addresses.
		/// </summary>
		public const string ExternalAddress = "externalAddress";

		public const string ExternalAddresses = "externalAddresses";
		public const string ExchangeTransaction = V1 + "exchangeTransaction";

		/// <summary>
		/// Same value as AuthChallenges.Password.
		/// </summary>
		public const string Password = "password";

		/// <summary>
		/// One string holding two segments, "buy" and "test", separated by a slash.
		/// </summary>
		public const string BuyTest = "buy/test";

		public const string ConfirmManually = "confirmManually";

		public const string ConfirmTransaction = "confirmTransaction";

		public const string TransactionTimeout = "transactionTimeout";

		/// <summary>
		/// Registration request blocking time.
		/// </summary>
		public const double RegistrationTimeLimit = 0.5;

		/// <summary>
		/// Get balance request blocking time.
		/// </summary>
		public const double BalanceTimeLimit = 0.5;

		/// <summary>
		/// Transfer request blocking time.
		/// </summary>
		public const double TransferTimeLimit = 0.5;

		public const double RecentAddressesTimeLimit = 0.5;

		/// <summary>
		/// The limits range from 0.1 for EmailCheckLimit to 20 for HelpMeTimeLimit, and
		/// forgotten-password and help requests get the largest values.
		/// </summary>
		public const double ForgotPasswordTimeLimit = 10;

		public const double HelpMeTimeLimit = 20;

		public const double EmailCheckLimit = 0.1;

		public const double SendReferralLimit = 1;
		/// <summary>
		/// These two lack the Limit suffix but are doubles declared among the other limits.
		/// </summary>
		public const double VerifyPhoneNumber = 0.5;
		public const double GetPhoneNumberVerificationCode = 15;
		/// <summary>
		/// The only int among these constants: a count of attachments, not a time.
		/// </summary>
		public const int MaxNumberOfAttachments = 5;

		/// <summary>
		/// Accept-Language is the standard HTTP header. The other three names are custom headers.
		/// </summary>
		public const string BuildNumberHttpHeader = "build-number";
		public const string DeviceOSHttpHeader = "device-os";
		public const string LocaleHttpHeader = "Accept-Language";
		public const string PaymentMethodsHttpHeader = "Accept-PaymentMethods";
	}
}
