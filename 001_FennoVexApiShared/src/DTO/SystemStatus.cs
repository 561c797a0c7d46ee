/*
 * Seven boolean check results, one for each named system check, such as reserves, rate deviation,
 * outbound queue size and credentials.
 */
namespace FennoVex.ApiShared.DTO
{
	public class SystemStatus
	{
		public bool BtcReserve { get; set; }
		public bool LtcReserve { get; set; }
		public bool BtcReserveNotificationCheck { get; set; }
		public bool LtcReserveNotificationCheck { get; set; }
		public bool FxRateDeviation { get; set; }
		public bool OutboundQueueSize { get; set; }
		public bool SecurityCredentialsCheck { get; set; }
	}
}
