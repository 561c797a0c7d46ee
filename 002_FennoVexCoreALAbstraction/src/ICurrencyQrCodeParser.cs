namespace FennoVex.Core.AL.Abstraction
{
    public interface ICurrencyQrCodeParser
    {
        CryptoCurrencyQRCodeData Parse(string qrString);
    }

    /// <summary>
    /// What a payment QR code holds.
    /// </summary>
    public class CryptoCurrencyQRCodeData
    {
        public string WalletAddress { get; set; }

        public string Amount { get; set; }
    }
}
