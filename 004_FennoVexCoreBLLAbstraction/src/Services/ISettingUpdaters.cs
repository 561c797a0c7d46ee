namespace FennoVex.Core.BLL.Abstraction.Services
{
    /// <summary>
    /// Updates the acquirers' error texts.
    /// </summary>
    public interface IAcquirerErrorsSettingsUpdater : ISettingUpdater
    {
    }

    /// <summary>
    /// Updates the list of payment currencies the server accepts.
    /// </summary>
    public interface IAvailablePaymentCurrencyCodesUpdater : ISettingUpdater
    {
    }

    /// <summary>
    /// Updates the limits of the payment currency.
    /// </summary>
    public interface IPaymentCurrencySettingsUpdater : ISettingUpdater
    {
    }

    /// <summary>
    /// Updates the payment terminal settings.
    /// </summary>
    public interface IPaymentTerminalSettingsUpdater : ISettingUpdater
    {
    }

    public interface IKYCUrlService : IURLService
    {
    }

    public interface ILiveChatURLService : IURLService
    {
    }
}
