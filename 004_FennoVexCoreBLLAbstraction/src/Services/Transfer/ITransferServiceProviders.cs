namespace FennoVex.Core.BLL.Abstraction.Services.Transfer
{
    /// <summary>
    /// Card transfers through PaynetEasy.
    /// </summary>
    public interface ITransferServicePNE : ITransferServiceProvider
    {
    }

    /// <summary>
    /// Card transfers through RalnoTec.
    /// </summary>
    public interface ITransferServiceRalnoTec : ITransferServiceProvider
    {
    }
}
