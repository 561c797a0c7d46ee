/*
 * Model for a news item with an id, title, body, date and an image string.
 */
using System;

namespace FennoVex.Core.BLL.Abstraction.Models
{
	public class News
	{
		public int NewsId { get; set; }

		public string Title { get; set; }

		public string Body { get; set; }

		public DateTime NewsDate { get; set; }

		public string Image { get; set; }
	}
}
