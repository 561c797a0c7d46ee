/*
 * Turns the service-layer verification settings DTO into the business model, aliased BLLModel.
 */
using FennoVex.Core.SAL.Abstraction.Dto;
using BLLModel = FennoVex.Core.BLL.Abstraction.Models;

namespace FennoVex.Core.BLL.Implementation.Mappers
{
    public interface IPhoneNumberVerificationMapper
    {
        BLLModel.PhoneNumberVerificationSettings MapToModel(PhoneNumberVerificationSettingsDto phoneNumberVerificationDto);
    }
}
