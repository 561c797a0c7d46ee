/*
 * Three string constants: the name "CryptoCurrency" and two lowercase keys.
 */
namespace FennoVex.ApiShared.NetStandard
{
	public class CryptoCurrency
	{
		public const string Name = "CryptoCurrency";
		public const string CryptoAddress = "cryptoAddress";
		public const string QR = "qr";
	}
}
