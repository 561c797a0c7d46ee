/*
 * Builds one process-wide table of currencies, BTC and LTC followed by a long list of other
 * currency codes, each mapped to a CurrencyInfo that holds a letter code, a numeric code, a symbol
 * and its own Currency value. The static constructor runs once, on first use of the class: it
 * fills the main table keyed by Currency, then derives a second index keyed by the numeric-code
 * string. Callers look entries up through GetCurrencyInfo by string or int numeric code, or
 * through CurrenciesDictionary by Currency. Both tables are static and shared by all callers,
 * nothing rebuilds the numeric index after construction, and a missing key throws rather than
 * returning null.
 */
namespace FennoVex.Core.BLL.Abstraction.Models
{
	using System.Collections.Generic;

	/// <summary>
	/// All members are static; the class keeps no per-instance state.
	/// </summary>
	public class Currencies
	{
		/// <summary>
		/// Primary table keyed by Currency. Only InitCurrenciesDictionary fills it, during static
		/// construction, and CurrenciesDictionary then hands it out as is.
		/// </summary>
		private static IDictionary<Currency, CurrencyInfo> _currenciesDictionary;

		/// <summary>
		/// Reverse index from the numeric-code string to the same CurrencyInfo objects that the
		/// primary table holds, so both lookups return one shared instance per currency.
		/// </summary>
		private static IDictionary<string, CurrencyInfo> _currenciesDictionaryByCode;

		/// <summary>
		/// Runs once, before any member is first used. If any step throws, for example on a
		/// repeated Currency or numeric code, the type fails to initialize and every later use of
		/// Currencies throws TypeInitializationException.
		/// </summary>
		static Currencies()
		{
			// This call must come first: the next line reads _currenciesDictionary.Count, which
			// would throw NullReferenceException while the field is still null.
			InitCurrenciesDictionary();

			// Sized from the primary table's count, because each entry adds exactly one key here.
			_currenciesDictionaryByCode = new Dictionary<string, CurrencyInfo>(_currenciesDictionary.Count);

			// Walks the primary table once. Iteration order does not matter, because each numeric
			// code becomes its own key.
			foreach (var keyValuePair in _currenciesDictionary)
			{
				// Add is used instead of the indexer, so two currencies that share a numeric code
				// fail at startup rather than one quietly replacing the other. Keys use the
				// default ordinal string comparison, so "008" and "8" are different keys.
				_currenciesDictionaryByCode.Add(keyValuePair.Value.NumericCode, keyValuePair.Value);
			}
		}

		/// <summary>
		/// Needs an exact string match, leading zeros included: "008" finds ALL, while "8" throws
		/// KeyNotFoundException. A null argument throws ArgumentNullException from the dictionary.
		/// </summary>
		public static CurrencyInfo GetCurrencyInfo(string numericCode)
		{
			return _currenciesDictionaryByCode[numericCode];
		}

		/// <summary>
		/// The int is zero-padded to at least three digits, so 8 becomes "008" and matches the key;
		/// longer codes are kept as they are.
		/// </summary>
		public static CurrencyInfo GetCurrencyInfo(int numericCode)
		{
			// A negative value formats with a minus sign, so -8 becomes "-008" and never matches.
			// An unknown code throws KeyNotFoundException. For example, 1002 formats to "1002" and
			// finds LTC.
			return _currenciesDictionaryByCode[numericCode.ToString("D3")];
		}

		/// <summary>
		/// Returns the live primary table, not a copy. Entries added or removed through it are not
		/// mirrored into the numeric-code index, so GetCurrencyInfo would not see them.
		/// </summary>
		public static IDictionary<Currency, CurrencyInfo> CurrenciesDictionary => _currenciesDictionary;

		/// <summary>
		/// Заполнение словаря валют
		/// </summary>
		private static void InitCurrenciesDictionary()
		{
			// 180 is only an initial capacity hint. The dictionary grows if needed, and the real
			// count is whatever the calls below insert.
			_currenciesDictionary = new Dictionary<Currency, CurrencyInfo>(180);
            // One shared empty symbol for entries that have none, so Symbol is never null for any
            // entry in the table.
            var SymbolNothing = string.Empty;
            
			// криптовалюты
			AddCurrenciesDictionaryItem(Currency.BTC, "XBT", "1001", "₿");
			// BTC and LTC use four-digit numeric strings, "1001" and "1002", so the int lookup
			// passes them through unchanged. BTC's letter code is "XBT", so LetterCode is not
			// always the name of the enum member.
			AddCurrenciesDictionaryItem(Currency.LTC, "LTC", "1002", "Ł");
            
            // валюты
            AddCurrenciesDictionaryItem(Currency.AED, "AED", "784", SymbolNothing);
            // From here on every entry passes SymbolNothing except EUR, RUB and USD, which carry
            // literal symbols.
            AddCurrenciesDictionaryItem(Currency.AFN, "AFN", "971", SymbolNothing);
            // Numeric codes are stored as three-character strings with leading zeros;
            // GetCurrencyInfo(8) reaches this "008" after D3 padding.
            AddCurrenciesDictionaryItem(Currency.ALL, "ALL", "008", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.AMD, "AMD", "051", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.ANG, "ANG", "532", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.AOA, "AOA", "973", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.ARS, "ARS", "032", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.AUD, "AUD", "036", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.AWG, "AWG", "533", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.AZN, "AZN", "944", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.BAM, "BAM", "977", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.BBD, "BBD", "052", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.BDT, "BDT", "050", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.BGN, "BGN", "975", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.BHD, "BHD", "048", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.BIF, "BIF", "108", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.BMD, "BMD", "060", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.BND, "BND", "096", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.BOB, "BOB", "068", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.BOV, "BOV", "984", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.BRL, "BRL", "986", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.BSD, "BSD", "044", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.BTN, "BTN", "064", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.BWP, "BWP", "072", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.BYN, "BYN", "933", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.BZD, "BZD", "084", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.CAD, "CAD", "124", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.CDF, "CDF", "976", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.CHE, "CHE", "947", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.CHF, "CHF", "756", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.CHW, "CHW", "948", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.CLF, "CLF", "990", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.CLP, "CLP", "152", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.CNY, "CNY", "156", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.COP, "COP", "170", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.COU, "COU", "970", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.CRC, "CRC", "188", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.CUC, "CUC", "931", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.CUP, "CUP", "192", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.CVE, "CVE", "132", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.CZK, "CZK", "203", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.DJF, "DJF", "262", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.DKK, "DKK", "208", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.DOP, "DOP", "214", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.DZD, "DZD", "012", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.EGP, "EGP", "818", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.ERN, "ERN", "232", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.ETB, "ETB", "230", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.EUR, "EUR", "978", "€");
            AddCurrenciesDictionaryItem(Currency.FJD, "FJD", "242", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.FKP, "FKP", "238", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.GBP, "GBP", "826", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.GEL, "GEL", "981", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.GHS, "GHS", "936", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.GIP, "GIP", "292", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.GMD, "GMD", "270", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.GNF, "GNF", "324", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.GTQ, "GTQ", "320", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.GYD, "GYD", "328", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.HKD, "HKD", "344", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.HNL, "HNL", "340", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.HRK, "HRK", "191", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.HTG, "HTG", "332", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.HUF, "HUF", "348", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.IDR, "IDR", "360", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.ILS, "ILS", "376", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.INR, "INR", "356", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.IQD, "IQD", "368", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.IRR, "IRR", "364", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.ISK, "ISK", "352", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.JMD, "JMD", "388", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.JOD, "JOD", "400", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.JPY, "JPY", "392", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.KES, "KES", "404", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.KGS, "KGS", "417", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.KHR, "KHR", "116", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.KMF, "KMF", "174", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.KPW, "KPW", "408", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.KRW, "KRW", "410", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.KWD, "KWD", "414", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.KYD, "KYD", "136", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.KZT, "KZT", "398", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.LAK, "LAK", "418", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.LBP, "LBP", "422", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.LKR, "LKR", "144", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.LRD, "LRD", "430", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.LSL, "LSL", "426", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.LYD, "LYD", "434", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.MAD, "MAD", "504", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.MDL, "MDL", "498", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.MGA, "MGA", "969", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.MKD, "MKD", "807", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.MMK, "MMK", "104", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.MNT, "MNT", "496", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.MOP, "MOP", "446", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.MRU, "MRU", "929", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.MUR, "MUR", "480", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.MVR, "MVR", "462", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.MWK, "MWK", "454", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.MXN, "MXN", "484", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.MXV, "MXV", "979", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.MYR, "MYR", "458", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.MZN, "MZN", "943", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.NAD, "NAD", "516", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.NGN, "NGN", "566", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.NIO, "NIO", "558", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.NOK, "NOK", "578", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.NPR, "NPR", "524", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.NZD, "NZD", "554", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.OMR, "OMR", "512", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.PAB, "PAB", "590", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.PEN, "PEN", "604", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.PGK, "PGK", "598", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.PHP, "PHP", "608", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.PKR, "PKR", "586", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.PLN, "PLN", "985", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.PYG, "PYG", "600", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.QAR, "QAR", "634", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.RON, "RON", "946", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.RSD, "RSD", "941", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.RUB, "RUB", "643", "₽");
            AddCurrenciesDictionaryItem(Currency.RWF, "RWF", "646", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.SAR, "SAR", "682", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.SBD, "SBD", "090", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.SCR, "SCR", "690", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.SDG, "SDG", "938", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.SEK, "SEK", "752", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.SGD, "SGD", "702", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.SHP, "SHP", "654", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.SLL, "SLL", "694", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.SOS, "SOS", "706", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.SRD, "SRD", "968", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.SSP, "SSP", "728", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.STN, "STN", "930", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.SVC, "SVC", "222", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.SYP, "SYP", "760", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.SZL, "SZL", "748", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.THB, "THB", "764", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.TJS, "TJS", "972", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.TMT, "TMT", "934", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.TND, "TND", "788", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.TOP, "TOP", "776", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.TRY, "TRY", "949", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.TTD, "TTD", "780", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.TWD, "TWD", "901", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.TZS, "TZS", "834", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.UAH, "UAH", "980", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.UGX, "UGX", "800", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.USD, "USD", "840", "$");
            AddCurrenciesDictionaryItem(Currency.USN, "USN", "997", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.UYI, "UYI", "940", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.UYU, "UYU", "858", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.UYW, "UYW", "927", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.UZS, "UZS", "860", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.VES, "VES", "928", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.VND, "VND", "704", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.VUV, "VUV", "548", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.WST, "WST", "882", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.XAF, "XAF", "950", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.XAG, "XAG", "961", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.XAU, "XAU", "959", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.XBA, "XBA", "955", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.XBB, "XBB", "956", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.XBC, "XBC", "957", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.XBD, "XBD", "958", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.XCD, "XCD", "951", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.XDR, "XDR", "960", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.XOF, "XOF", "952", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.XPD, "XPD", "964", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.XPF, "XPF", "953", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.XPT, "XPT", "962", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.XSU, "XSU", "994", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.XTS, "XTS", "963", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.XUA, "XUA", "965", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.XXX, "XXX", "999", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.YER, "YER", "886", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.ZAR, "ZAR", "710", SymbolNothing);
            AddCurrenciesDictionaryItem(Currency.ZMW, "ZMW", "967", SymbolNothing);
            // Last entry. To add a currency, add one more call here; its Currency value and its
            // numeric code must both be new, or the static constructor throws.
            AddCurrenciesDictionaryItem(Currency.ZWL, "ZWL", "932", SymbolNothing);
		}

		/// <summary>
		/// Builds one CurrencyInfo per call and copies the Currency into CurrencyType, so each
		/// object carries its own key. CurrencyInfo equality and hashing use that field alone.
		/// </summary>
		private static void AddCurrenciesDictionaryItem(Currency currencyType, string letterCode, string numericCode, string symbol)
		{
			// Add throws ArgumentException on a repeated Currency key. Because this runs inside
			// the static constructor, the error shows up as TypeInitializationException on first
			// use.
			_currenciesDictionary.Add(
				key: currencyType,
				value: new CurrencyInfo()
				{
					LetterCode = letterCode,
					NumericCode = numericCode,
					Symbol = symbol,
					CurrencyType = currencyType
				});
		}
	}
}
