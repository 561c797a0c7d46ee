/*
 * A stored external address, returned with an integer Id, its type and public address, but without
 * a token.
 */
using System.ComponentModel;

namespace FennoVex.ApiShared.DTO
{
	/// <summary>
	///     User external address info
	/// </summary>
	[Description("User external address info")]
	public class ExternalAddressInfo
	{
		public int Id { get; set; }
		public ExternalAddressType Type { get; set; }
		public string PublicAddress { get; set; }
	}
}
