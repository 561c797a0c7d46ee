/*
 * Fetches payment terminal settings from the remote settings service. It copies the locations
 * link, the enabled flag and the maximum sum onto the given settings provider. The currency
 * parameters are not used.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.AL.Abstraction;
using System;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Implementation.Services.Setting
{
    public class PaymentTerminalSettingsUpdater : IPaymentTerminalSettingsUpdater
    {
        ISettingsRemoteService _settingRemoteService;

        public PaymentTerminalSettingsUpdater(ISettingsRemoteService settingRemoteService)
        {
            _settingRemoteService = settingRemoteService;
        }

        public async Task UpdateSettingsAsync(Currency paymentCurrency, ISettingsProvider _settingsProvider, Currency appCurrency = Currency.HUF)
        {
            var paymentTerminalSettingsDto = await _settingRemoteService.RetrieveTerminalSettingsAsync();

            // All three values come from the same response and are overwritten together.
            _settingsProvider.PaymentTerminalLocationUrl = paymentTerminalSettingsDto.TerminalsLocationLink;
            _settingsProvider.PaymentTerminalIsEnabled = paymentTerminalSettingsDto.IsEnabled;
            _settingsProvider.PaymentTerminalMaxSum = paymentTerminalSettingsDto.MaxSum;
        }
    }
}
