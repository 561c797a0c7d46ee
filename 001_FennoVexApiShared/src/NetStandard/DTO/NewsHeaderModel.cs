/*
 * The short form of a news article, with only the id, publish date and title, using the same names
 * and types as NewsArticleModel.
 */
using System;
using System.ComponentModel;

namespace FennoVex.ApiShared.NetStandard.DTO
{
	/// <summary>
	///     Article header
	/// </summary>
	[Description("Article header")]
	public class NewsHeaderModel
	{
		[Description("Unique identifier")]
		public int Id { get; set; }

		[Description("Article publish date")]
		public DateTime Date { get; set; }

		[Description("Title")]
		public string Title { get; set; }
	}
}
