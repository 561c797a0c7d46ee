/*
 * Tells the client the length of an SMS verification code.
 */
namespace FennoVex.ApiShared.NetStandard.DTO
{
	public class UserPhoneVerificationSettings
	{
		public int SmsCodeLength { get; set; }
	}
}
