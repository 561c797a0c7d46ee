using System.ComponentModel;

namespace FennoVex.ApiShared.DTO
{
	/// <summary>
	///     User credentials
	/// </summary>
	[Description("User credentials")]
	public class Credentials
	{
		public string Login { get; set; }
		public string Password { get; set; }
		/// <summary>
		/// Device identifier sent with the login and password.
		/// </summary>
		public string DeviceID { get; set; }

		/// <summary>
		///     6 symbols code that is send by a referee for signed up referral. Mandatory if there is a referral.
		///     Do not send this field if there is no referral.
		/// </summary>
		public string ReferralCode { get; set; }

		/// <summary>
		///     Phone number that will be used for account.
		/// </summary>
		public string PhoneNumber { get; set; }

		/// <summary>
		///     SMS code that will be used to verify phone number.
		/// </summary>
		public string SmsVerificationCode { get; set; }
	}
}
