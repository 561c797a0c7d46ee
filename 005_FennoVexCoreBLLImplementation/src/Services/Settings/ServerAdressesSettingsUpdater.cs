/*
 * Fetches server addresses from the remote settings service and stores them on the given settings
 * provider. The remote SAL DTO is converted by the SAL mapper into the AL ServerAdressesDto, which
 * is assigned to ServersAdresses. The currency parameters take no part.
 */
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Abstraction.Dto;
using FennoVex.Core.Common;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services.Settings;
using FennoVex.Core.SAL.Abstraction.Sevices;
using System;
using System.Threading.Tasks;
using ServerAdresses = FennoVex.Core.BLL.Abstraction.Models.ServerAdresses;
using Currency = FennoVex.Core.BLL.Abstraction.Models.Currency;

namespace FennoVex.Core.BLL.Implementation.Services.Settings
{
    public class ServerAdressesSettingsUpdater : IServerAddressesSettingsUpdater
    {
        ISettingsRemoteService _settingRemoteService;

        /// <summary>
        /// Maps between the AL DTO and the BLL ServerAdresses model.
        /// </summary>
        readonly IMapper<ServerAdressesDto, ServerAdresses> _alServerAdressesMapper;
        /// <summary>
        /// Converts the remote SAL DTO into the AL DTO; its ToModel goes from the first type
        /// argument to the second.
        /// </summary>
        readonly IMapper<SAL.Abstraction.Dto.ServerAdressesDto, ServerAdressesDto> _salServerAdressesMapper;


        public ServerAdressesSettingsUpdater(ISettingsRemoteService settingRemoteService,
                                             IMapper<ServerAdressesDto, ServerAdresses> alServerAdressesMapper,
                                             IMapper<SAL.Abstraction.Dto.ServerAdressesDto, ServerAdressesDto> salServerAdressesMapper)
        {
            _settingRemoteService = settingRemoteService ?? throw new ArgumentNullException(nameof(settingRemoteService));
            _alServerAdressesMapper = alServerAdressesMapper ?? throw new ArgumentNullException(nameof(alServerAdressesMapper));

            _salServerAdressesMapper = salServerAdressesMapper ?? throw new ArgumentNullException(nameof(salServerAdressesMapper));
        }

        public async Task UpdateSettingsAsync(Currency paymentCurrency, ISettingsProvider settingsProvider, Currency appCurrency = Currency.HUF)
        {
            var serverAdressesDto = await _settingRemoteService.RetrieveServerAdressesAsync();
            // The stored value is the AL DTO produced by the SAL mapper, replacing any earlier
            // addresses.
            settingsProvider.ServersAdresses = _salServerAdressesMapper.ToModel(serverAdressesDto);
        }
    }
}
