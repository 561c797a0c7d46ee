/*
 * A full news article: an integer id, a title, an HTML-encoded body, a publish date and a Base64
 * image, each labeled by a Description attribute.
 */
using System;
using System.ComponentModel;

namespace FennoVex.ApiShared.NetStandard.DTO
{
	/// <summary>
	///     News article
	/// </summary>
	[Description("News Article")]
	public class NewsArticleModel
	{
		[Description("Unique identifier")]
		public int Id { get; set; }

		[Description("Title")]
		public string Title { get; set; }

		[Description("Html encoded article body")]
		public string Body { get; set; }

		[Description("Article publish date")]
		public DateTime Date { get; set; }

		[Description("Base64 encoded image")]
		public string Image { get; set; }
	}
}
