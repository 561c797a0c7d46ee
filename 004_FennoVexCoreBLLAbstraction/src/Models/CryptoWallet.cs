/*
 * Wallet model that pairs an address with a QR value, both strings.
 */
namespace FennoVex.Core.BLL.Abstraction.Models
{
    public class CryptoWallet
    {
        public string Qr { get; set; }
        public string Address { get; set; }
    }
}
