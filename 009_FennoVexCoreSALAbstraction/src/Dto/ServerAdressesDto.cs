/*
 * Holds the addresses of the news, mailer, coin sender and KYC servers as strings.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class ServerAdressesDto
    {
        public string News { get; set; }
        public string Mailer { get; set; }
        public string CoinSender { get; set; }
        public string KYC { get; set; }
    }
}
