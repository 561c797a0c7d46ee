/*
 * Builds the KYC wizard page address by appending "/v1/kyc/wizard/page" to the KYC server address,
 * which is read from the settings provider on every access, so a changed setting is picked up.
 */
using FennoVex.Core.SAL.Abstraction.Sevices;
using System;
using FennoVex.Core.AL.Abstraction;

namespace FennoVex.Core.SAL.Implementation.Sevices
{
    public class KYCUrlProvider : IIKYCUrlProvider
    {
        private readonly ISettingsProvider _settingsProvider;

        public KYCUrlProvider(ISettingsProvider settingsProvider)
        {
            _settingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
        }

        public string UrlString => _settingsProvider.ServersAdresses.KYC + "/v1/kyc/wizard/page";
    }
}
