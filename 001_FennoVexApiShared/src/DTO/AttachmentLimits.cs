/*
 * Two integer limits on attached files: how many files, and their total size.
 */
using System.ComponentModel;

namespace FennoVex.ApiShared.DTO
{
	[Description("Attachments limit")]
	public class AttachmentLimits
	{
		public int AttachedFilesCount { get; set; }
		public int AttachmentsTotalSize { get; set; }
	}
}
