/*
 * Holds the expected length of SMS verification codes.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    public class PhoneNumberVerificationSettingsDto
    {
        public int SmsCodeLength { get; set; }
    }
}
