using System;
using System.ComponentModel;

namespace FennoVex.ApiShared.DTO
{
	/// <summary>
	///     Info message sent to the user by the mailer
	/// </summary>
	[Description("Info message")]
	public class MessageInfo
	{
		public string MessageKey { get; set; }

		public string Title { get; set; }

		public string Body { get; set; }

		public bool IsRead { get; set; }

		public DateTime Date { get; set; }
	}
}
