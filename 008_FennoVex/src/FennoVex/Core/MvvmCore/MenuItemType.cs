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
        QiwiWallet
    }
}
