using System.ComponentModel;

namespace FennoVex.ApiShared.DTO
{
	/// <summary>
	///     Information about phone code
	/// </summary>
	[Description("Information about phone code")]
	public class PhoneCodeModel
	{
		/// <summary>
		///     Country name
		/// </summary>
		[Description("Country name")]
		public string CountryName { get; set; }

		/// <summary>
		///     Country code
		/// </summary>
		[Description("Country code")]
		public string CountryCode { get; set; }

		/// <summary>
		///     Phone code
		/// </summary>
		[Description("Phone code")]
		public string PhoneCode { get; set; }

		/// <summary>
		///     Flag encoded as a base64 string
		/// </summary>
		[Description("Image of country flag encoded in base64 string")]
		public string Flag { get; set; }
	}
}
