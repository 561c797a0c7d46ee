/*
 * Converts phone-number verification settings between the business model and its DTO, carrying
 * only the SMS code length. It implements IPhoneNumberVerificationMapper directly instead of
 * deriving from Mapper. Each direction rejects a null argument before copying.
 */
using System;
using FennoVex.Core.SAL.Abstraction.Dto;
using BLLModel = FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.AL.Abstraction.Dto;

namespace FennoVex.Core.BLL.Implementation.Mappers
{
    public class PhoneNumberVerificationMapper : IPhoneNumberVerificationMapper
    {
        /// <param name="phoneNumberVerificationModel">Phone number verification model.</param>
        public PhoneNumberVerificationSettingsDto MapToDto(BLLModel.PhoneNumberVerificationSettings phoneNumberVerificationModel)
        {
            // Checked up front so a missing settings object is reported by parameter name rather
            // than failing on the property read below.
            if (phoneNumberVerificationModel == null)
            {
                throw new ArgumentNullException(nameof(phoneNumberVerificationModel));
            }

            return new PhoneNumberVerificationSettingsDto
            {
                SmsCodeLength = phoneNumberVerificationModel.SmsCodeLength,
            };
        }
        /// <param name="phoneNumberVerificationDto">Phone number verification dto.</param>
        public BLLModel.PhoneNumberVerificationSettings MapToModel(PhoneNumberVerificationSettingsDto phoneNumberVerificationDto)
        {
            // Same guard for the reverse direction; any SmsCodeLength value, including zero, is
            // copied without range checks.
            if (phoneNumberVerificationDto == null)
            {
                throw new ArgumentNullException(nameof(phoneNumberVerificationDto));
            }

            return new BLLModel.PhoneNumberVerificationSettings
            {
                SmsCodeLength = phoneNumberVerificationDto.SmsCodeLength,
            };
        }
    }
}
