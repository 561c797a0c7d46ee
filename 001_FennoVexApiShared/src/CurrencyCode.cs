namespace FennoVex.ApiShared
{
	/// <summary>
	/// Currency codes as the API sends them. The numeric values are the Currencies numeric codes
	/// (XBT 1001, LTC 1002, RUB 643, USD 840), which the mappers cast to and from; the other names
	/// are aliases of these four.
	/// </summary>
	public enum CurrencyCode
	{
		XBT = 1001,
		BTC = XBT,
		Bitcoin = XBT,
		Btc = XBT,
		XRP = XBT,
		EXC = XBT,

		LTC = 1002,
		Litecoin = LTC,
		Ltc = LTC,

		RUB = 643,
		Rub = RUB,
		Ruble = RUB,
		Rubles = RUB,
		FIATRUB = RUB,

		USD = 840,
		FIATUSD = USD
	}
}
