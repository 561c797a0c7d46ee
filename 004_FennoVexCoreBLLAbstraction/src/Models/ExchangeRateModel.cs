/*
 * Rate between two currencies, with a timestamp and a recency token kept as strings.
 */
namespace FennoVex.Core.BLL.Abstraction.Models
{
	public class ExchangeRateModel
	{
		public Currency From { get; set; }

		public Currency To { get; set; }

		public decimal Rate { get; set; }

		public string Timestamp { get; set; }

		public string RecencyToken { get; set; }
	}
}
