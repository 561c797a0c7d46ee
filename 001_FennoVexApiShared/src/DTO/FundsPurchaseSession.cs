/*
 * Card data for a purchase plus error strings, with two helpers that cut the card id down to short
 * prefixes.
 */
using System.Collections.Generic;

namespace FennoVex.ApiShared.DTO
{
	public class FundsPurchaseSession
	{
		public string CardId { get; set; }
		public string CardHolder { get; set; }
		public int Month { get; set; }
		public int Year { get; set; }
		public string CVV { get; set; }
		public IEnumerable<string> Errors { get; set; }

		public string GetTrimmedCardId()
		{
			var result = "";
			// Needs more than 10 characters, so a 16-character id yields its first 6 and last 4
			// joined by a hyphen. Blank or shorter ids give "".
			if (!string.IsNullOrWhiteSpace(CardId) && CardId.Length > 10)
			{
				var first6 = CardId.Substring(0, 6);
				var last4 = CardId.Substring(CardId.Length - 4, 4);

				result = first6 + "-" + last4;
			}

			return result;
		}

		public string GetBIN()
		{
			var result = "";
			// Exactly 6 characters is not enough and gives "".
			if (!string.IsNullOrWhiteSpace(CardId) && CardId.Length > 6)
			{
				result = CardId.Substring(0, 6);
			}

			return result;
		}
	}
}
