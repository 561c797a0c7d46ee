/*
 * PIN login input: the PIN together with the device id it comes from.
 */
using System.ComponentModel;

namespace FennoVex.ApiShared.DTO
{
	/// <summary>
	///     Pin access credentials
	/// </summary>
	[Description("Pin access credentials")]
	public class PinCredentials
	{
		public string Pin { get; set; }
		public string DeviceId { get; set; }
	}
}
