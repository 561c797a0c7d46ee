/*
 * Business-layer wrapper over the remote phone verification service. Sending and checking a code
 * pass straight through, and the caller's token is forwarded on every call. Retrieving settings
 * also converts the returned DTO into a model with the injected mapper.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.BLL.Implementation.Mappers;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Sevices.VerificationPhone;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Implementation.Services.PhoneNumberVerification
{
    public class VerificationService : IVerificationService
    {
        IVerificationRemoteService _phoneNumberVerificationService;
        IPhoneNumberVerificationMapper _phoneNumberVerificationMapper;

        public VerificationService(IVerificationRemoteService phoneNumberVerificationService,
                                   IPhoneNumberVerificationMapper phoneNumberVerificationMapper)
        {
            // Both dependencies are required; a null argument fails here rather than on first use.
            _phoneNumberVerificationService = phoneNumberVerificationService ?? throw new ArgumentNullException(nameof(phoneNumberVerificationService));
            _phoneNumberVerificationMapper = phoneNumberVerificationMapper ?? throw new ArgumentNullException(nameof(phoneNumberVerificationMapper));
        }

        public async Task SendCodeAsync(string phoneNumber, CancellationToken ct)
        { 
            // Asks the remote side to send a code to the number; the number is forwarded as given,
            // without formatting or validation.
            await _phoneNumberVerificationService.RequestCodeAsync(phoneNumber, ct);
        }

        public async Task<PhoneNumberVerificationSettings> RetrieveSettingsAsync(CancellationToken ct)
        {
            var dto = await _phoneNumberVerificationService.RetrieveSettingsAsync(ct);
            // The DTO is converted here, so how a null or partial DTO is handled depends on the
            // mapper.
            return _phoneNumberVerificationMapper.MapToModel(dto);
        }

        public async Task<bool> VerifyCodeAsync(string phoneNumber, string code, CancellationToken ct)
        {
            // The boolean outcome comes from the remote service unchanged; no extra checks are
            // made here.
            return await _phoneNumberVerificationService.SendVerificationCodeAsync(phoneNumber, code, ct);
        }
    }
}
