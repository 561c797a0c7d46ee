/*
 * Sends analytics events; Init takes an optional setup object.
 */
namespace FennoVex.Core.AL.Abstraction
{
    public interface IAnalyticsLogger
    {
        void Init(object data = null);

        void SendAddFundEvent(decimal amount, string currencyName);
    }
}
