/*
 * An external address as the client sends it: its type, a token and a public address.
 */
using System.ComponentModel;

namespace FennoVex.ApiShared.DTO
{
	/// <summary>
	///     User external address
	/// </summary>
	[Description("User external address")]
	public class ExternalAddress
	{
		public ExternalAddressType Type { get; set; }
		public string Token { get; set; }
		public string PublicAddress { get; set; }
	}
}
