namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    /// <summary>
    /// Address of the KYC wizard page.
    /// </summary>
    public interface IIKYCUrlProvider : IUrlProvider
    {
    }

    /// <summary>
    /// Address of the live-chat page.
    /// </summary>
    public interface ILiveChatUrlProvider : IUrlProvider
    {
    }
}
