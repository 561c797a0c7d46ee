/*
 * Settings holding the expected SMS code length for phone verification.
 */
namespace FennoVex.Core.BLL.Abstraction.Models
{
	public class PhoneNumberVerificationSettings
	{
		public int SmsCodeLength { get; set; }
	}
}
