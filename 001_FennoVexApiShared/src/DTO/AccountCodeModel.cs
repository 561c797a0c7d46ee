using System.ComponentModel;

namespace FennoVex.ApiShared.DTO
{
	/// <summary>
	/// Holds a per-user, per-currency account code issued by the server.
	/// </summary>
	public class AccountCodeModel
	{
		/// <summary>
		///     Personal account code for authenticated user and account of required currency
		/// </summary>
		[Description("Personal account code for authenticated user and account of required currency")]
		public string Code { get; set; }
	}
}
