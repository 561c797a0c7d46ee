/*
 * Shared constants for two payment gateways, transaction statuses, a notification title, and
 * purchase and transfer type codes. Each gateway class takes its Id from the internal
 * PaymentGateways enum and holds string keys. Many keys use nameof, so each such key's text is the
 * constant's own name. The enums give alias members the same value as a primary member, so an
 * alias compares equal to its primary and casts to the same integer.
 */
namespace FennoVex.ApiShared
{
    /// <summary>
    /// Internal, so code in other assemblies sees these numbers only through a class's Id constant;
    /// values start at 1, so zero matches no gateway.
    /// </summary>
    enum PaymentGateways
    {
        PaynetEasy = 1,
        RalnoTec = 2,
        PaynetEasyWebApi = 3
    }

    public static class PaynetEasy
    {
        /// <summary>
        /// Casting a const enum member keeps Id a compile-time constant, so it can be used in
        /// switch cases and attribute arguments.
        /// </summary>
        public const int Id = (int)PaymentGateways.PaynetEasy;
        public const string Name = nameof(PaynetEasy);
        public const string Verification = "PaynetEasyMapping";

        /// <summary>
        /// nameof makes the value the literal text "PerformTransferUrl", so renaming the constant
        /// also changes the key.
        /// </summary>
        public const string PerformTransferUrl = nameof(PerformTransferUrl);
        public const string TransferStatusUrl = nameof(TransferStatusUrl);

        /// <summary>
        /// These keys are written as literals, and some differ from their constant names; for
        /// example, DestinationCardReferenceField holds "DestinationRef".
        /// </summary>
        public const string EndpointIdField = "EndpointId";
        public const string InvoiceIdField = "InvoiceId";
        public const string AccessTokenField = "AccessToken";
        public const string NonceField = "Nonce";
        public const string DestinationCardReferenceField = "DestinationRef";
        public const string SignatureField = "Signature";
        public const string ProcessedPaymentPageUrlField = "ProcessedPaymentPageUrl";

        public const string SourceClientCardIdField = "SourceClientCardId";
        public const string DelayField = "Delay";
        public const string RetryInField = "RetryIn";
                
    }

    /// <summary>
    /// Has only a Name; it defines no Id and no keys.
    /// </summary>
    public static class PaynetEasyV2FormSale
    {
        public const string Name = nameof(PaynetEasyV2FormSale);


    }

    public static class RalnoTec
    {
        public const int Id = (int)PaymentGateways.RalnoTec;
        public const string Name = nameof(RalnoTec);
        public const string Verification = "RalnoTecMapping";

        public const string PerformTransferUrl = nameof(PerformTransferUrl);
        public const string TransferStatusUrl = nameof(TransferStatusUrl);
        public const string TransferDate = nameof(TransferDate);

        public const string Authorization = nameof(Authorization);
        public const string AuthorizationHeader = "TB1-HMAC-SHA25";
        public const string TBContentHeader = "tb-content-sha256";
        public const string TBContent = nameof(TBContent);
        public const string TransferBody = nameof(TransferBody);
        public const string RequestHeaders = nameof(RequestHeaders);

        /// <summary>
        /// Several keys hold text that differs from their names: ClientId is "UserId", and Token is
        /// "AccessToken", the same text as PaynetEasy.AccessTokenField.
        /// </summary>
        public const string ClientId = "UserId";
        public const string OrderId = nameof(OrderId);
        public const string Token = "AccessToken";
        public const string InvoiceIdField = "InvoiceId";
        public const string ProcessedPaymentPageUrl = nameof(ProcessedPaymentPageUrl);
        public const string DelayField = "Delay";
        public const string TokenStatus = nameof(TokenStatus);
        
        //for retrieve transaction status
        public const string RetreiveTransferStatusUrl = nameof(RetreiveTransferStatusUrl);
    }

    /// <summary>
    /// Status values are lowercase strings, so ordinary string equality only matches them in
    /// exactly this case.
    /// </summary>
    public static class TransactionStatuses
    {
        public const string New = "new";
        public const string Unconfirmed = "unconfirmed";
        public const string Confirmed = "confirmed";
        public const string Invalid = "invalid";

        public const string ConfirmedPending = "confirmed_pending";
        
    }

    public static class NotificationTitle
    {
        public const string Title = "FennoVex";
    }

    /// <summary>
    /// Card shares 0 with FundsFiat, and BorrowCreation shares 1 with Exchange, so ToString on such
    /// a value may return either name.
    /// </summary>
    public enum PurchaseTypes
    {
        FundsFiat = 0
        ,Exchange = 1
        ,Card = FundsFiat
        ,BorrowCreation = Exchange
    }
    
    /// <summary>
    /// Values 0 to 9 are the primary types, and the aliases only add names for them. One switch
    /// cannot have case labels for both an alias and its primary, because they are the same
    /// constant. Values 10 to 12 continue after 9, so they match no primary value.
    /// </summary>
    public enum TransferTypes
    {
        Blockchain = 0      
        ,InternalByEmail = 1
        ,InternalByPhone = 2
        ,Withdraw = 3
        ,InboundExternal = 4
        ,Exchange = 5
        ,CreditCard = 6

        ,P2P = 7
        ,AchToCoiniServTo3rdParty = 8
        ,CreditCardNonReccurentFromFpp = 9

        // Other names the code uses for the types above.
        ,CurrencyAddress = Blockchain
        ,ToExternalBlockchain = Blockchain
        ,Email = InternalByEmail
        ,SMS = InternalByPhone
        ,Phone = InternalByPhone
        ,PhoneNumber = InternalByPhone
        ,ToInternalPhone = InternalByPhone
        ,ToExternalPhone = InternalByPhone
        ,Bank = Withdraw
        ,WithdrawalToAccount = Withdraw
        ,WithdrawalForFiat = Withdraw
        ,BlockchainInbound = InboundExternal
        ,ExchangeOrder = Exchange
        ,ExchangeOrderCreation = Exchange
        ,ToExchange = Exchange
        ,WithdrawalForP2P = P2P
        ,FppFundViaP2PWires = P2P

        // Types the transaction list tells apart that the server does not send.
        ,Check = 10
        ,Receipt = 11
        ,Transfer = 12
    }
}
