/*
 * Reads feature flags from the remote settings service and stores on the given settings provider
 * whether exchange is available.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services.Settings;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.AL.Abstraction;
using System;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Implementation.Services.Settings
{
    public class FeaturesSettingsUpdater: IFeaturesSettingsUpdater
    {
        ISettingsRemoteService _settingRemoteService;
        public FeaturesSettingsUpdater(ISettingsRemoteService settingRemoteService)
        {
            _settingRemoteService = settingRemoteService;
        }

        public async Task UpdateSettingsAsync(Currency paymentCurrency, ISettingsProvider _settingsProvider, Currency appCurrency = Currency.HUF)
        {
            var featuresDto = await _settingRemoteService.GetFeaturesAsync();
            // When the remote service returns null, exchange is treated as available, so a missing
            // response never turns the feature off.
            if (featuresDto != null)
            {
                _settingsProvider.ExchangeAvailable = featuresDto.ExchangeAvailable;
            }
            else
            {
                _settingsProvider.ExchangeAvailable = true;
            }
        }
    }
}
