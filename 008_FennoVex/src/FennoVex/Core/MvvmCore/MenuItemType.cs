namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// Menu entries. Default is the zero value that an unset field takes.
    /// </summary>
    public enum MenuItemType
    {
        Default,
        Home,
        Transactions,
        Referral,
        Share,
        Help,
        ContactUs,
        Notifications,
        Phone,
        Exit,
        Livechat,
        KYC,
        QiwiWallet,

        // Icons the menu image binding knows for items no menu lists now.
        CardToCard = 13,
        CashIn = 14,
        CreditCardMgmt = 15,
        PaymentInvoice = 16,
        QrCode = 17,
        AllPayments = 18,
        Statement = 19,
        CashOut = 20,
        ChangeAccount = 21,
        AppStore = 22,
        LoginOut = 23
    }
}
