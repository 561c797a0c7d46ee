/*
 * Two settings types: tech support chat credentials, and terminal options with a location link, an
 * enabled flag and a maximum sum.
 */
namespace FennoVex.ApiShared.DTO
{
	public class TechSupportChatSettings
	{
		public string AppId { get; set; }
		public string UserPassword { get; set; }
		public string UserUid { get; set; }
	}

	public class TerminalSettings
	{
		public string TerminalsLocationLink { get; set; }
		public bool IsEnabled { get; set; }
		public decimal MaxSum { get; set; }
	}
}
