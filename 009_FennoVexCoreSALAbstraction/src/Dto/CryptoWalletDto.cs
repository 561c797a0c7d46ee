namespace FennoVex.Core.SAL.Abstraction.Dto
{
    public class CryptoWalletDto
    {
        /// <summary>
        /// Gets or sets the string that represents the wallet as a QR code.
        /// </summary>
        public string Qr { get; set; }

        /// <summary>
        /// Gets or sets the address of the wallet.
        /// </summary>
        public string Address { get; set; }
    }
}
