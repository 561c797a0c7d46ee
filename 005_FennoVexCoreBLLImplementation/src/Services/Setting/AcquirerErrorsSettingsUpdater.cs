/*
 * Loads custom error texts for the acquirer from the remote settings service and stores them on
 * the settings provider passed in. The currency parameters play no part in the request.
 */
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Exceptions;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.SAL.Abstraction.Sevices;
using System;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Implementation.Services.Setting
{
    public class AcquirerErrorsSettingsUpdater : IAcquirerErrorsSettingsUpdater
    {
        readonly ISettingsRemoteService _settingRemoteService;

        public AcquirerErrorsSettingsUpdater(ISettingsRemoteService settingRemoteService)
        {
            _settingRemoteService = settingRemoteService ?? throw new ArgumentNullException(nameof(settingRemoteService));
        }

        public async Task UpdateSettingsAsync(Currency paymentCurrency, ISettingsProvider _settingsProvider, Currency appCurrency = Currency.HUF)
        {
            // Starting with an empty list means a RemoteSyncException leaves the provider with an
            // empty list.
            System.Collections.Generic.List<AcquirerErrorCustomText> errorsList = new System.Collections.Generic.List<AcquirerErrorCustomText>();
            try
            {
                errorsList = await _settingRemoteService.RetrieveAcquirerErrorsCustomTextAsync("acquirer", "pne");

            }
            catch (RemoteSyncException)
            {
            }
            finally
            {
                // Also runs before any other exception propagates, so the provider is still set to
                // the empty list in that case too.
                _settingsProvider.AcquirerErrors = errorsList;
            }
        }
    }
}
