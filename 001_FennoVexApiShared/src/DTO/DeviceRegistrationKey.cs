using System.ComponentModel;

namespace FennoVex.ApiShared.DTO
{
	/// <summary>
	///     Public key for device credentials exchange
	/// </summary>
	[Description("Public key for device credentials exchange")]
	public class DeviceRegistrationKey
	{
		/// <summary>
		/// Key sent as a string.
		/// </summary>
		public string Key { get; set; }
	}
}
