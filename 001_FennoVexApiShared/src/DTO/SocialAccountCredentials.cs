using System.ComponentModel;

namespace FennoVex.ApiShared.DTO
{
	/// <summary>
	///     User credentials
	/// </summary>
	[Description("User credentials")]
	public class SocialAccountCredentials
	{
		/// <summary>
		/// Token from the social network, sent with the device id.
		/// </summary>
		public string Token { get; set; }
		public string DeviceID { get; set; }

		/// <summary>
		///     If true, Registration of user will be accepted,
		///     existed user will be signed in.
		/// </summary>
		public bool AllowNewUser { get; set; }

		/// <summary>
		///     6 symbols code that is send by a referee for signed up referral. Mandatory if there is a referral.
		///     Do not send this field if there is no referral.
		/// </summary>
		public string ReferralCode { get; set; }
	}
}
