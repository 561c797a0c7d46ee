/*
 * A single flag reporting whether the KYC service is enabled.
 */
namespace FennoVex.ApiShared.DTO
{
	public class KycServiceStatus
	{
		public bool IsEnabled { get; set; }
	}
}
