/*
 * Server endpoints, as strings, for news, mailer, coin sender and KYC.
 */
namespace FennoVex.Core.BLL.Abstraction.Models
{
	public class ServerAdresses
	{
		public string News { get; set; }

		public string Mailer { get; set; }

		public string CoinSender { get; set; }

		public string KYC { get; set; }
	}
}
