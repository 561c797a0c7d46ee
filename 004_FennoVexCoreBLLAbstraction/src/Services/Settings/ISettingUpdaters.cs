namespace FennoVex.Core.BLL.Abstraction.Services.Settings
{
    /// <summary>
    /// Updates the features the server has switched on.
    /// </summary>
    public interface IFeaturesSettingsUpdater : ISettingUpdater
    {
    }

    /// <summary>
    /// Updates the addresses of the news, mailer and KYC servers.
    /// </summary>
    public interface IServerAddressesSettingsUpdater : ISettingUpdater
    {
    }
}
