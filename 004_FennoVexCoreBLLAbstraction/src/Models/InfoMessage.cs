/*
 * Model for an info message with a key, title, body, read flag and the time it was retrieved.
 */
using System;

namespace FennoVex.Core.BLL.Abstraction.Models
{
	public class InfoMessage
	{
        public string MessageKey { get; set; }
        
        public string Title { get; set; }

		public string Body { get; set; }

		public bool IsRead { get; set; }

		public DateTime RetrievingDateTime { get; set; }
	}
}
