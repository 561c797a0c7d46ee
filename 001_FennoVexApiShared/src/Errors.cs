namespace FennoVex.ApiShared
{
	public static class Errors
	{
		/// <summary>
		/// Error codes are matched as exact strings, so the mixed casing such as "invalid_grant"
		/// against "TooOften" is part of the contract.
		/// </summary>
		public const string RegSocialMissingEmail = "RegSocialMissingEmail";
		public const string BalanceNoSuchAccount = "BalanceNoSuchAccount";
		public const string InternalEmptyArgument = "InternalEmptyArgument";
		public const string TransferInvalidAmount = "TransferInvalidAmount";
		public const string TransferInvalidRecipient = "TransferInvalidRecipient";
		public const string TransferInsufficientFunds = "TransferInsufficientFunds";
		public const string DepositInvalidAmount = "DepositInvalidAmount";
		public const string ForgotPasswordUserNotFound = "ForgotPasswordUserNotFound";
		public const string RateDeviationExceeded = "RateDeviationExceeded";

		/// <summary>
		///     Registration of a new user is attempted and it is forbidden by business rules.
		///     (e.g., if rate of new registrations is too high and approaches DoS condition)
		/// </summary>
		public const string RegistrationNotAllowed = "RegistrationNotAllowed";

		/// <summary>
		///     Trying to rewrite password for registered email
		/// </summary>
		public const string AlreadyRegistered = "AlreadyRegistered";

		public const string TooManyFilesAttached = "TooManyFilesAttached";
		public const string BtcReserveNotMet = "BtcReserveNotMet";
		public const string TooManyEnqueued = "TooManyEnqueued";

		/// <summary>
		///     Provided rate recency token is invalid
		/// </summary>
		/// <remarks>
		///     May be caused by inconsistent request or time-out
		/// </remarks>
		public const string InvalidFxRateToken = "InvalidFxRateToken";

		/// <summary>
		///     Target/Source currency amount mismatch
		/// </summary>
		/// <remarks>
		///     May be caused by inconsistent request
		/// </remarks>
		public const string TargetSourceSumMismatch = "TargetSourceSumMismatch";

		/// <summary>
		///     Rate was not found by criteria
		/// </summary>
		public const string RateNotFound = "RateNotFound";

		public const string InvalidClientFeeToken = "InvalidClientFeeToken";

		/// <summary>
		///     Method called is deprecated
		/// </summary>
		public const string ApiDeprecated = "ApiDeprecated";

		/// <summary>
		///     Server is disabled
		/// </summary>
		public const string ServerDisabled = "ServerDisabled";

		public const string AccountNotFound = "AccountNotFound";

		public const string InvalidSmsCode = "InvalidSmsCode";

		/// <summary>
		///     Sender can not transfer to themselves
		/// </summary>
		public const string SenderCannotBeRecipient = "SenderCannotBeRecipient";

		public const string WrongTransactionStatus = "WrongTransactionStatus";

		/// <summary>
		///     Phone override is ilogical
		/// </summary>
		public const string CantOverridePhone = "CantOverridePhone";

		/// <summary>
		///     Already exist request phone verification
		/// </summary>
		public const string PhoneAlreadyExist = "PhoneAlreadyExist";

		public const string InvalidOrderState = "InvalidOrderState";

		/// <summary>
		/// Lowercase snake_case values are used by the token and login flow; keep the spelling
		/// exact.
		/// </summary>
		public const string InvalidGrant = "invalid_grant";
		public const string UnregisteredDevice = "unregisteredDevice";
		public const string LoginPolicyNotMet = "loginPolicyNotMet";
		public const string PinLocked = "pinLocked";
		public const string InvalidPin = "invalid_pin";
		public const string UserNotFound = "user_not_found";
		public const string ChallengeAlreadySetup = "challenge_already_setup";
		public const string MfaRequired = "mfa_required";
		public const string TooOften = "TooOften";
		public const string UserAlreadyExists = "UserAlreadyExists";
		public const string ReferralCodeNotExists = "ReferralCodeNotExists";
		public const string PurchaseDisabled = "PurchaseDisabled";
		public const string TransferDisabled = "TransferDisabled";
		public const string NewsNotFound = "NewsNotFound";
		public const string MaxSmsVerificationAttemptsExceeded = "MaxSmsVerificationAttemptsExceeded";

		public const string AccessDenied = "AccessDenied";

		public const string DeviceKeyNotFound = "DeviceKeyNotFound";
		
		/// <summary>
		/// Reported when an order's remaining amount is smaller than the buyer's total income from
		/// AdvanceCalculationData.
		/// </summary>
		public const string OrderRemainderIsLowerBuyerTotalIncome = "OrderRemainderIsLowerBuyerTotalIncome";
	}
}
