/*
 * Contract to update settings through an ISettingsProvider for a payment currency; the app
 * currency defaults to BTC.
 */
namespace FennoVex.Core.BLL.Abstraction
{
    using System.Threading.Tasks;
    using FennoVex.Core.AL.Abstraction;
    using FennoVex.Core.BLL.Abstraction.Models;

    public interface ISettingUpdater
    {
        Task UpdateSettingsAsync(Currency paymentCurrency, ISettingsProvider settingsProvider, Currency appCurrency = Currency.BTC);
    }
}
