namespace FennoVex.Core.AL.Abstraction.Dto
{
    /// <summary>
    /// Base addresses of the servers besides the core API.
    /// </summary>
    public class ServerAdressesDto
    {
        public string News { get; set; }

        public string Mailer { get; set; }

        public string CoinSender { get; set; }

        public string KYC { get; set; }
    }
}
