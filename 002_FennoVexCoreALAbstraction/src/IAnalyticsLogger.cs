namespace FennoVex.Core.AL.Abstraction
{
    public interface IAnalyticsLogger
    {
        void SendAddFundEvent(decimal amount, string currencyName);
    }
}
