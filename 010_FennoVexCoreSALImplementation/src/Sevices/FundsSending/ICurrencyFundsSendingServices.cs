using FennoVex.Core.SAL.Abstraction.Sevices;

namespace FennoVex.Core.SAL.Implementation.Sevices.FundsSending
{
    /// <summary>
    /// Funds-sending service of one currency, resolved by the currency's services factory.
    /// </summary>
    public interface IBitcoinsSendingRestService : IFundsSendingRemoteService
    {
    }

    /// <summary>
    /// Funds-sending service of one currency, resolved by the currency's services factory.
    /// </summary>
    public interface ILitecoinsSendingRestService : IFundsSendingRemoteService
    {
    }

    /// <summary>
    /// Funds-sending service of one currency, resolved by the currency's services factory.
    /// </summary>
    public interface IRublesSendingRestService : IFundsSendingRemoteService
    {
    }
}
