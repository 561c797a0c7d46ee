/*
 * Fetches configuration from the server's status and services endpoints. These cover app settings
 * for a currency pair, terminal settings, acquirer error texts, payment currencies, server
 * addresses and features. Every request except the app settings request attaches the token from
 * the base class's GetAuthToken. Two of the results are reshaped into lists before they are
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.SAL.Implementation.Sevices.Reserve;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.ApiShared.DTO;
using FennoVex.ApiShared;

namespace FennoVex.Core.SAL.Implementation.Sevices.Setting
{
	public class SettingRestService :
		BaseRemoteService,
		ISettingsRemoteService
	{
		public SettingRestService(
			IRestService restService,
			ITokenService tokenService,
			IBuildConfiguration buildConfiguration,
			ISettingsProvider settingsProvider)
			: base(restService, tokenService, buildConfiguration, settingsProvider)
		{
		}

		public async Task<RemoteSettings> RetrieveSettingsAsync(CurrencyCode appCurrency, CurrencyCode paymentCurrency = CurrencyCode.RUB)
		{
			// Both currencies are sent as their integer enum values, not their names. When
			// paymentCurrency is left at its default, RUB's value is sent. Unlike the other
			// requests here, this one passes no auth token.
			var url = string.Format("{0}?currencyCode={1}&paymentCurrencyCode={2}", Utils.MakeUrl("v1/status", "settings"), (int)appCurrency, (int)paymentCurrency);
			return await _restService.GetRequestAsync<RemoteSettings>(url);
		}


		public async Task<PaymentTerminalSettingsDto> RetrieveTerminalSettingsAsync()
		{
			var authToken = GetAuthToken();

			// The coalesce turns a null URL from MakeUrl into an empty string before the request
			// is made.
			var url = Utils.MakeUrl(new[] { "v1/status", "terminals", "settings" }) ?? "";

			return await _restService.GetRequestAsync<PaymentTerminalSettingsDto>(url, authToken: authToken);
		}

		public async Task<List<AcquirerErrorCustomText>> RetrieveAcquirerErrorsCustomTextAsync(string Type, string Source)
		{
			var authToken = GetAuthToken();

			// Type and Source are joined to the URL exactly as given. For example, Type "card" and
			// Source "bank" append "/card/error/bank" to the status URL.
			var url = Utils.MakeUrl("v1/status") + "/" + Type + "/error/" + Source;

			var errorCodesDictionary = await _restService.GetRequestAsync<Dictionary<string,string>>(url, authToken: authToken);
			var errorCodesList = new List<AcquirerErrorCustomText>();
			// Each code-to-text pair in the response becomes one AcquirerErrorCustomText, in the
			// dictionary's enumeration order.
			foreach (KeyValuePair<string, string> elem in errorCodesDictionary)
			{
			    errorCodesList.Add(new AcquirerErrorCustomText{Code = elem.Key, Text = elem.Value});
			};
			
			return errorCodesList ;
		}

		public async Task<List<string>> RetrieveAvailablePaymentCurrencyCodesAsync()
		{
			var authToken = GetAuthToken();

			var url = Utils.MakeUrl("v1/status", "payment", "currencies") ?? "";

			var currencyCodesList = await _restService.GetRequestAsync<List<int>>(url, authToken: authToken);

			// The server sends codes as integers, and they are returned as decimal strings, so [1,
			// 2] becomes ["1", "2"].
			return currencyCodesList.Select(x => x.ToString()).ToList();
		}

		public async Task<ServerAdressesDto> RetrieveServerAdressesAsync()
		{
			var authToken = GetAuthToken();

			var url = Utils.MakeUrl("v1/services") ?? "";

			return await _restService.GetRequestAsync<ServerAdressesDto>(url, authToken: authToken);
		}

		public async Task<FeaturesDto> GetFeaturesAsync()
		{
			var authToken = GetAuthToken();

			var url = Utils.MakeUrl("v1/services", "features") ?? "";

			return await _restService.GetRequestAsync<FeaturesDto>(url, authToken: authToken);
		}
	}
}
