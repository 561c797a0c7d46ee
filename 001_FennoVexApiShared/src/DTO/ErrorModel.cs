using System;
using System.ComponentModel;

namespace FennoVex.ApiShared.DTO
{
	/// <summary>
	///     Generic error model
	/// </summary>
	[Description("Generic error model")]
	public class ErrorModel
	{
		/// <summary>
		///     Unique error identifier
		/// </summary>
		public string IncidentID { get; set; }

		/// <summary>
		///     Error description intended for users that can be safely displayed in client software.
		/// </summary>
		public string Message { get; set; }

		/// <summary>
		///     Symbolic value identifying an error not related to user input (internal server errors)
		/// </summary>
		public string Error { get; set; }

		/// <summary>
		///     Symbolic value identifying a more precise description, if available
		/// </summary>
		public string SubError { get; set; }

		/// <summary>
		/// Null unless the server asks the client to wait, as for rate-limited calls, before
		/// retrying.
		/// </summary>
		public DateTime? WaitUntil { get; set; }
	}
}
